/*
 * Plays out one salvo volley for either side. It shows an updating tip on both boards, clears aims
 * and makes each shot through GameInfo, recording every result plus the first result per ship
 * type. It then plays the salvo cut scene, followed by per-ship hit animations when anything hit
 * or a single salvo-miss animation otherwise. Finally it adds peg markers and shows ship status on
 * the enemy board. Callers drive it with MoveNext and read both output dictionaries afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class SalvoModeHelper : HelperBase
    {
        public static IEnumerator AllAnimationShotShow(IEnumerable<CellPoint> attackCells, BoardSide enemy, IResourcesProvider provider,
                                                       Dictionary<AttackInfo, CellPoint> outAttackInfos,
                                                       Dictionary<AttackInfo, CellPoint> outUniqueAttackInfos)
        {

            ShowTextUnderBoard(provider, new[] { TextOnBoardHelper.UpdatindTip }, BoardSide.Right, ContextDisplayMode.Blink);
            ShowTextUnderBoard(provider, new[] { TextOnBoardHelper.UpdatindTip }, BoardSide.Left, ContextDisplayMode.Blink);

            CleareAimOnBoards(provider);
            ClearCrossAimOnBoards(provider);
            foreach (CellPoint attackCell in attackCells)
            {
                AttackInfo info = provider.GameInfo.MakeShot(attackCell);
                outAttackInfos.Add(info, attackCell);
                // Keeps only the first result for each ship type, so three hits on one ship give a
                // single entry in outUniqueAttackInfos.
                bool find = false;
                foreach (var pair in outUniqueAttackInfos)
                {
                    if (pair.Key.Ship.Type == info.Ship.Type)
                    {
                        find = true;
                        break;
                    }
                }
                if (!find)
                {
                    outUniqueAttackInfos.Add(info, attackCell);
                }
            }

            // The salvo cut scene is given the total number of shots.
            int indexAnimation = provider.CutSceneManager.ShowSalvoGameModeShot(outAttackInfos.Count);
            while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                yield return null;

            // Any hit, protected or not, among the unique results switches to per-ship animations
            // that skip misses; if every unique result missed, one combined miss animation plays
            // instead.
            bool discardMisses = outUniqueAttackInfos.Any(info => info.Key.Result == AttackResult.Hit ||
                                                                  info.Key.Result == AttackResult.ProtectedHit);
            if (discardMisses)
            {
                foreach (var pair in outUniqueAttackInfos)
                {
                    if (discardMisses && pair.Key.Result == AttackResult.Miss)
                    {
                        continue;
                    }
                    indexAnimation = HelperBase.ShowHitOrMissesOnShip(provider, SuperWeapon.SimpleShot, pair.Key, true);
                    while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                        yield return null;
                }
            }
            else
            {
                indexAnimation = provider.CutSceneManager.ShowSalvoMiss(outAttackInfos.Count);
                while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                    yield return null;

            }

            // Pegs are added for every result, while ship status uses one result per ship type.
            IEnumerator e = HelperBase.ShowAddPegMarkers(provider, enemy, outAttackInfos);
            while (e.MoveNext())
                yield return null;
            e = HelperBase.ShowShipStatus(provider, enemy, outUniqueAttackInfos);
            while (e.MoveNext())
                yield return null;
        }
    }
}
