/*
 * Runs the player's supernova turn against the right board. It spends the supernova and builds
 * shot data for the single target point. It then steps SuperGameModeHelper.MakeSupernovaShot one
 * frame at a time and passes the move to the right side.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
  public class PlayerSupernovaState : GameBaseState<SuperGameContext>
  {
    private readonly Supernova supernova;
    private readonly CellPoint target;

    public PlayerSupernovaState(IResourcesProvider provider, SuperGameContext context, CellPoint target, Supernova supernova)
        : base(provider, context)
    {
      this.supernova = supernova;
      this.target = target;
    }

    public override IEnumerator DoWork()
    {
      supernova.Use();

      // The helper takes this dictionary as part of the shot data, but this state never reads it
      // afterwards.
      var refInfos = new Dictionary<AttackInfo, CellPoint>();
      var superWeaponShotData = new SuperWeaponShotData(this.Provider, this.Context, target, GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right, refInfos);

      IEnumerator e = SuperGameModeHelper.MakeSupernovaShot(superWeaponShotData);
      while (e.MoveNext())
      {
        yield return 0;
      }

      // Right becomes the side to move and left its enemy, so the turn goes to the opponent.
      NextGameState = new PrepareSuperModeState(Provider, Context, GamePlayHUD.BoardSide.Right, GamePlayHUD.BoardSide.Left);
      yield return 0;
    }
  }
}
