/*
 * Runs the player's torpedo turn from the left board into the right board. It spends the torpedo
 * and steps SuperGameModeHelper.MakeTorpedoShot one frame at a time. The helper collects
 * friendly-fire results in a separate dictionary. If any are collected, they go to the AI before
 * the move passes to the right side.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
  public class PlayerTorpedoState : GameBaseState<SuperGameContext>
  {
    private readonly CellPoint target;
    private readonly Torpedo torpedo;

    public PlayerTorpedoState(IResourcesProvider provider, SuperGameContext context, CellPoint target, Torpedo torpedo) : base(provider, context)
    {
      this.target = target;
      this.torpedo = torpedo;
    }

    public override IEnumerator DoWork()
    {
      torpedo.Use();

      Dictionary<AttackInfo, CellPoint> outAttackInfos = new Dictionary<AttackInfo, CellPoint>();
      SuperWeaponShotData superWeaponShotData = new SuperWeaponShotData(Provider, Context, target, GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right, outAttackInfos);
      
      // This dictionary is filled by the helper while the shot runs, apart from the results in the
      // shot data.
      Dictionary<AttackInfo, CellPoint> refPlayerFriendlyFire = new Dictionary<AttackInfo, CellPoint>();
      IEnumerator e = SuperGameModeHelper.MakeTorpedoShot(superWeaponShotData, refPlayerFriendlyFire);
      while (e.MoveNext())
      {
        yield return 0;
      }

      // The AI is told only when the torpedo produced at least one friendly-fire result; with an
      // empty dictionary the call is skipped.
      if (refPlayerFriendlyFire.Count > 0)
      {
        Context.AI.PlayerTorpedoResult(refPlayerFriendlyFire);
      }

      NextGameState = new PrepareSuperModeState(Provider, Context, GamePlayHUD.BoardSide.Right, GamePlayHUD.BoardSide.Left);
      yield return 0;
    }
  }
}
