/*
 * Prepares a super-mode turn for the side in You. It unlocks a copy of every weapon that side has
 * in its ammunition and locks the four fire buttons. It then moves on to MineState with the same
 * pair of sides.
 */
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
  public class PrepareSuperModeState : PrepareBaseState<SuperGameContext>
  {
    public PrepareSuperModeState(IResourcesProvider provider, SuperGameContext context, GamePlayHUD.BoardSide you, GamePlayHUD.BoardSide enemy) : base(provider, context, you, enemy)
    {
    }

    protected override IGameState GetNextState()
    {
      return new MineState(this.Provider, this.Context, this.You, this.Enemy);
    }

    protected override List<SuperWeaponBase> GetWeaponsForUnlock()
    {
      // ToList builds a new list, so the base state works on a snapshot rather than the
      // ammunition's own collection.
      return Context[You].Weapons.ToList();
    }

    protected override List<GamePlayHUD.ButtonID> GetButtonsForLock()
    {
      return new List<GamePlayHUD.ButtonID> { GamePlayHUD.ButtonID.Fire1 , GamePlayHUD.ButtonID.Fire2, GamePlayHUD.ButtonID.Fire3, GamePlayHUD.ButtonID.Fire4 };
    }
  }
}
