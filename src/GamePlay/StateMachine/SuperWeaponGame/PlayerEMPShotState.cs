/*
 * Fires the EMP shell from the left side at the right board, then passes play to
 * PrepareSuperModeState with the two sides in the opposite order.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class PlayerEMPShotState : GameBaseState<SuperGameContext>
    {
        #region Private Fields

        private readonly CellPoint target;
        private readonly EmpShell weapon;

        #endregion

        #region Constructors and Destructors

        public PlayerEMPShotState(IResourcesProvider provider, SuperGameContext context, CellPoint target, EmpShell weapon)
            : base(provider, context)
        {
            this.target = target;
            this.weapon = weapon;
        }

        #endregion

        #region Public Methods and Operators

        public override IEnumerator DoWork()
        {
            // Marks the weapon as used before any part of the shot runs.
            weapon.Use();

            var outresult = new Dictionary<AttackInfo, CellPoint>();
            var shotData = new SuperWeaponShotData(Provider, Context, target, BoardSide.Left, BoardSide.Right, outresult);
            // MakeEMPShot is stepped to the end, yielding once per step so its animations play
            // across frames. outresult goes in through the shot data and is not read here
            // afterwards.
            var e = SuperGameModeHelper.MakeEMPShot(shotData);
            while (e.MoveNext())
            {
                yield return 0;
            }

            NextGameState = new PrepareSuperModeState(Provider, Context, BoardSide.Right, BoardSide.Left);
        }

        #endregion
    }
}
