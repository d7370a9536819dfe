/*
 * Runs the player's turn with an area super weapon fired from the left board at the right board.
 * It spends the weapon, works out the attack cells from the target and the right board's bounds
 * check, and steps SuperGameModeHelper.MakeSimpleShot one frame at a time. A sea mine is then
 * placed or reset according to the distinct results. The turn ends by handing the right side the
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
  public class PlayerShotSimpleSuperState : GameBaseState<SuperGameContext>
  {
    private readonly SelectedCell target;
    private readonly SuperWeaponBase weapon;

    public PlayerShotSimpleSuperState(IResourcesProvider provider, SuperGameContext context, SelectedCell target, SuperWeaponBase weapon) : base(provider, context)
    {
      this.target = target;
      this.weapon = weapon;
    }

    public override IEnumerator DoWork()
    {
      weapon.Use();
      var attackCells = weapon.GetAttackArea(target.Point, Provider.GameInfo[GamePlayHUD.BoardSide.Right].Board.BoundsChecking);

      Dictionary<AttackInfo, CellPoint> attackInfos = new Dictionary<AttackInfo, CellPoint>();
      Dictionary<AttackInfo, CellPoint> uniqueAttackInfos = new Dictionary<AttackInfo, CellPoint>();
      SuperWeaponShotData superWeaponShotData = new SuperWeaponShotData(Provider, Context, attackCells, GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right, attackInfos);
      IEnumerator e = SuperGameModeHelper.MakeSimpleShot(superWeaponShotData, weapon.Type, uniqueAttackInfos);
      // Each step of the helper yields one frame, so the shot plays out over frames instead of
      // finishing inside one call.
      while (e.MoveNext())
      {
        yield return 0;
      }
      
      foreach (var attackInfo in uniqueAttackInfos)
      {
        // Only a sea mine reacts to results: a miss arms it at the chosen point, while a hit or
        // protected hit resets it.
        if (weapon.Type == SuperWeapon.SeaMine)
        {
          if (attackInfo.Key.Result == AttackResult.Miss)
          {
            ((SeaMine) weapon).Target = target.Point;
            Context[GamePlayHUD.BoardSide.Right].SetMine((SeaMine) weapon);
          }
          else if(attackInfo.Key.Result == AttackResult.Hit || attackInfo.Key.Result == AttackResult.ProtectedHit)
          {
            weapon.Reset();
          }
        }
      }

      NextGameState = new PrepareSuperModeState(Provider, Context, GamePlayHUD.BoardSide.Right, GamePlayHUD.BoardSide.Left);
      yield return 0;
    }
  }
}
