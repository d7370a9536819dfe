/*
 * Fires the player's confirmed salvo at the right board. The selected cells are reduced to points,
 * and the salvo helper makes and animates every shot. The full result set then goes to the
 * achievements tracker. The game either ends or passes the turn to the right side's prepare state,
 * which leads to the AI turn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.Ships;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class PlayerShotSalvoState : GameBaseState<GameContext>
    {
        private readonly List<CellPoint> attackCells;

        public PlayerShotSalvoState(IResourcesProvider provider, GameContext context, IEnumerable<SelectedCell> attackCells)
            : base(provider, context)
        {
            // Only the points are kept, because firing does not need the selection IDs.
            this.attackCells = new List<CellPoint>();
            foreach(var cell in attackCells)
            {
                this.attackCells.Add(cell.Point);
            }
        }

        public override IEnumerator DoWork()
        {

            var attackInfos = new Dictionary<AttackInfo, CellPoint>();
            var uniqueAttackInfos = new Dictionary<AttackInfo, CellPoint>();

            IEnumerator allAnimatinShotShow = SalvoModeHelper.AllAnimationShotShow(attackCells, BoardSide.Right, Provider, attackInfos,
                                                    uniqueAttackInfos);
            while (allAnimatinShotShow.MoveNext())
                yield return null;

            // The achievement check gets every shot's result, not just one result per ship type.
            Provider.GameInfo.Achievements.PlayerAttackSalvo(attackInfos.Keys.ToList());
            
            // Checked after the shots so that a winning salvo goes straight to the end state.
            if (Provider.GameInfo.IsFinished)
            {
                NextGameState = new EndGameState(Provider);
                yield break;
            }

            NextGameState = new PrepareSalvoModeState(Provider, Context, BoardSide.Right, BoardSide.Left);
            yield return null;
        }


    }
}
