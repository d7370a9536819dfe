/*
 * Plays the whole presentation of one classic-mode shot in a fixed order. A blinking updating tip
 * appears under both boards and all aims are cleared. Then the shot cut scene, the hit or miss
 * animation, a peg at the cell and the ship status update follow. Each step waits until the
 * animation before it has finished, so the caller must step the returned coroutine to the end.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.GamePlay.StateMachine;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class ClassicGameModeHelper : HelperBase
    {
        public static IEnumerator AllAniamtionShotShow(AttackInfo attackInfo,
            CellPoint position, GamePlayHUD.BoardSide board, IResourcesProvider provider)
        {
            ShowTextUnderBoard(provider, new[] { TextOnBoardHelper.UpdatindTip }, GamePlayHUD.BoardSide.Right, GamePlayHUD.ContextDisplayMode.Blink);
            ShowTextUnderBoard(provider, new[] { TextOnBoardHelper.UpdatindTip }, GamePlayHUD.BoardSide.Left, GamePlayHUD.ContextDisplayMode.Blink);
            CleareAimOnBoards(provider);
            ClearCrossAimOnBoards(provider);
            var indexAnimation = provider.CutSceneManager.ShowClassicGameModeShot();
            while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                yield return 0;
            // Uses the SimpleShot weapon type. The returned id is polled through the cut-scene
            // manager, like the shot scene before it.
            indexAnimation = ShowHitOrMissesOnShip(provider, SuperWeapon.SimpleShot, attackInfo);

            while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                yield return 0;
            var itor = ShowAddPegMarkers(provider, board, attackInfo, position);
            while (itor.MoveNext())
                yield return 0;
            // The single result is wrapped in a one-entry dictionary to reuse the multi-result
            // status helper.
            itor = ShowShipStatus(provider, board,
                new Dictionary<AttackInfo, CellPoint>
                {
                    {
                        attackInfo, position
                    }
                });
            while (itor.MoveNext())
                yield return 0;
        }
    }
}
