/*
 * Static helpers shared by the game states for turn set-up and shot presentation. They clear aims,
 * play hit, miss and peg animations, update ship status panels, show hints, and count living ships
 * or clear cells. Helpers that start several HUD animations collect the ids and return a coroutine
 * that yields one frame at a time while any of them still plays, so callers step it with MoveNext.
 * The single-board overloads wrap their input in a dictionary keyed by board and call the
 * multi-board versions. Methods that return an int give a cut-scene animation id for the caller to
 * poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.UI.GamePlay;

using UnityEngine;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public class HelperBase
    {
        /// <summary>
        /// Both coordinates are -1.
        /// </summary>
        public static CellPoint InvalidPoint = new CellPoint(-1, -1);
        /// <summary>
        /// The player's board is the left side and the AI's is the right, matching the sides the
        /// classic states use.
        /// </summary>
        public const GamePlayHUD.BoardSide PlayerBoard = GamePlayHUD.BoardSide.Left;
        public const GamePlayHUD.BoardSide AIBoard = GamePlayHUD.BoardSide.Right;
        /// <summary>
        /// Length in seconds of the WaitForSeconds yielded after each cross aim during the AI's
        /// fake targeting.
        /// </summary>
        public const float WaitCrossAim = 0.5f; 

        /// <summary>
        /// Returns true as soon as any listed id is still playing. An empty list gives false, so
        /// the waits built on this end at once.
        /// </summary>
        public static bool CheckAnimationSet(IResourcesProvider provider, IEnumerable<int> aniamtionsID)
        {
            foreach (var idAnimation in aniamtionsID)
            {
                if (provider.GameHUD.IsPlayingAnimation(idAnimation))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts only the ships on that side whose Alive is true.
        /// </summary>
        public static int GetAliveShips(IResourcesProvider provider, GamePlayHUD.BoardSide board)
        {
            return provider.GameInfo[board].Ships.Count(ship => ship.Alive);
        }

        /// <summary>
        /// Makes the enemy the active player, makes its board active and waits for that animation.
        /// It then clears single aims on both sides, shows the cross aim on the enemy board and
        /// hides it on yours. The last yield gives the HUD one more frame.
        /// </summary>
        public static IEnumerator PrepareFoTurn(IResourcesProvider provider, GamePlayHUD.BoardSide you,
            GamePlayHUD.BoardSide enemy)
        {
            provider.GameInfo.SetActivePlayer(enemy);
            var id = provider.GameHUD.SetActiveBoard(enemy);
            while (provider.GameHUD.IsPlayingAnimation(id))
                yield return 0;

            CleareAimOnBoards(provider);
            provider.GameHUD.ShowCrossAim(enemy, true, true);
            provider.GameHUD.ShowCrossAim(you, false, false);

            yield return 0;
        }

        public static void CleareAimOnBoards(IResourcesProvider provider)
        {
            provider.GameHUD.ClearSingleAims(GamePlayHUD.BoardSide.Right);
            provider.GameHUD.ClearSingleAims(GamePlayHUD.BoardSide.Left);
        }

        public static void ClearCrossAimOnBoards(IResourcesProvider provider)
        {
            provider.GameHUD.ShowCrossAim(GamePlayHUD.BoardSide.Right, false, false);
            provider.GameHUD.ShowCrossAim(GamePlayHUD.BoardSide.Left, false, false);
        }

        /// <summary>
        /// A sunk ship reports sunk whatever the result. A hit reports first_hit when the ship's
        /// NumberOfHits is one, its first hit, and second_hit otherwise. Protected hits and all other results
        /// report ok.
        /// </summary>
        public static GamePlayHUD.ShipStatus GetShipStatus(AttackInfo info)
        {
            if (!info.Ship.Alive)
                return GamePlayHUD.ShipStatus.sunk;
            switch (info.Result)
            {
                case AttackResult.Hit:
                    return info.Ship.NumberOfHits == 1 ? GamePlayHUD.ShipStatus.first_hit : GamePlayHUD.ShipStatus.second_hit;
                case AttackResult.ProtectedHit:
                    return GamePlayHUD.ShipStatus.ok;
                default:
                    return GamePlayHUD.ShipStatus.ok;
            }
        }

        /// <summary>
        /// Wraps the results under the given board and calls the multi-board version.
        /// </summary>
        public static IEnumerator ShowShipStatus(IResourcesProvider provider, GamePlayHUD.BoardSide enemy,
            IEnumerable<KeyValuePair<AttackInfo, CellPoint>> uniqueAttackInfos)
        {

            return ShowShipStatus(provider,
                new Dictionary<GamePlayHUD.BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>{
                    {enemy, uniqueAttackInfos}});
        }

        /// <summary>
        /// For each board, builds the status entries for its results and sends them as one array,
        /// keeping the returned animation id. It then waits until none of those animations plays.
        /// </summary>
        public static IEnumerator ShowShipStatus(IResourcesProvider provider, 
            Dictionary< GamePlayHUD.BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> uniqueAttackInfos)
        {
            var aniamtionsID = new List<int>();
            foreach (var boardPair in uniqueAttackInfos)
            {
                var shipStatusArgs = new List<ShipStatusArg>();
                
                foreach (var pair in boardPair.Value)
                {
                    var attackInfo = pair.Key;
                    var status = GetShipStatus(attackInfo);
                    // A result whose ship Type equals TypesCount adds no entry.
                    if (attackInfo.Ship.Type != ShipType.TypesCount)
                    {
                        // A decoy adds two entries: one under ShipType.Decoy with its real status,
                        // then one under the ship's own Type with an adjusted status. Example: a
                        // sunk decoy whose MimicryShip has Shield set gives Decoy 'sunk' and then
                        // 'shield'; without the shield the second entry is 'ok'.
                        var decoy = attackInfo.Ship as DecoyShip;
                        if (decoy != null)
                        {
                            shipStatusArgs.Add(new ShipStatusArg
                            {
                                ShipType = ShipType.Decoy,
                                Status = status,
                                NumberOfHit = attackInfo.Ship.NumberOfHits
                            });
                            if (status == GamePlayHUD.ShipStatus.sunk)
                            {
                                status = GamePlayHUD.ShipStatus.ok;
                            }
                            if (decoy.MimicryShip != null && decoy.MimicryShip.Shield)
                            {
                                status = GamePlayHUD.ShipStatus.shield;
                            }
                        }
                        
                        shipStatusArgs.Add(new ShipStatusArg
                        {
                            ShipType = attackInfo.Ship.Type,
                            Status = status,
                            NumberOfHit = attackInfo.Ship.NumberOfHits
                        });
                    }
                    
                    
                }
                // A board with no entries sends nothing, so it adds no id to wait on.
                if (shipStatusArgs.Count>0)
                    aniamtionsID.Add(provider.GameHUD.SetShipStatusArray(boardPair.Key, shipStatusArgs));
            }
            while (CheckAnimationSet(provider, aniamtionsID))
                yield return 0;
        }

        /// <summary>
        /// One row of a ship status update: the ship type, its status and its hit count after the
        /// shot.
        /// </summary>
        public struct ShipStatusArg
        {
            public ShipType ShipType;
            public GamePlayHUD.ShipStatus Status;
            public int NumberOfHit;
        }

        /// <summary>
        /// Starts the cut scene for one attack result and returns its id. Outside SuperWeapons
        /// mode, with the HiddenTargets preference on, a hit on a ship that is still alive plays
        /// the hidden-ship hit instead. Otherwise a hit plays the weapon's hit for the ship's type,
        /// and a protected hit plays the protected animation. Any other result plays a miss only
        /// when showMiss is true. UnusedIndexesAnimation is returned wherever nothing plays.
        /// </summary>
        public static int ShowHitOrMissesOnShip(IResourcesProvider provider, SuperWeapon weaponType,
            AttackInfo attackInfo, bool showMiss = true)
        {
            if (provider.UIBoard.GetChoiceGameMode() != GFxCamera.GameMode.SuperWeapons && attackInfo.Result == AttackResult.Hit && attackInfo.Ship.Alive && 
                PlayerPreferences.GetBool("HiddenTargets"))
            {
                return provider.CutSceneManager.ShowHitOnHiddenShip();
            }
            
            var idAnimation = provider.CutSceneManager.UnusedIndexesAnimation;
            switch (attackInfo.Result)
            {
                case AttackResult.Hit:
                    // A hit that sinks a decoy keeps UnusedIndexesAnimation, so no hit scene plays
                    // for it.
                    if (!(attackInfo.Ship is DecoyShip && !attackInfo.Ship.Alive))
                        idAnimation = provider.CutSceneManager.ShowSuperWeaponHitOnShip(weaponType,attackInfo.Ship.Type, (BaseShip)attackInfo.Ship);
                    break;
                case AttackResult.ProtectedHit:
                    idAnimation = provider.CutSceneManager.ShowProtectedHitOnShip(attackInfo.Ship.Type);
                    break;
                default:
                    if (showMiss)
                        idAnimation = provider.CutSceneManager.ShowMiss(weaponType);
                    else
                        idAnimation = provider.CutSceneManager.UnusedIndexesAnimation;
                    break;
            }
            return idAnimation;
        }

        /// <summary>
        /// Wraps the one result and its cell into a dictionary for the board-level overload.
        /// </summary>
        public static IEnumerator ShowAddPegMarkers(IResourcesProvider provider, GamePlayHUD.BoardSide board,
            AttackInfo result, CellPoint target)
        {
            return ShowAddPegMarkers(provider, board,
                new Dictionary<AttackInfo, CellPoint>
                {
                    {
                        result, target
                    }
                });
        }

        /// <summary>
        /// Wraps the results under the given board and calls the multi-board version.
        /// </summary>
        public static IEnumerator ShowAddPegMarkers(IResourcesProvider provider, GamePlayHUD.BoardSide board,
            IEnumerable<KeyValuePair<AttackInfo, CellPoint>> infos)
        {
            return ShowAddPegMarkers(provider, new Dictionary<GamePlayHUD.BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>{{board,infos}});
        }

        /// <summary>
        /// Only Miss, Hit and ProtectedHit results get a peg. The drop sound plays at most once
        /// per call, even across several boards. A board whose entries are all filtered out still
        /// gets a call with an empty dictionary.
        /// </summary>
        public static IEnumerator ShowAddPegMarkers(IResourcesProvider provider, 
            Dictionary<GamePlayHUD.BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> infos)
        {
            var idAnimations = new List<int>();
            bool soundIsplay = false;
            foreach (var boardPair in infos)
            {
                var validateResult = new Dictionary<AttackInfo, CellPoint>();
                foreach (var pair in boardPair.Value)
                {
                    if (pair.Key.Result == AttackResult.Miss
                        || pair.Key.Result == AttackResult.Hit
                        || pair.Key.Result == AttackResult.ProtectedHit)
                    {
                        if (!soundIsplay)
                        {
                            AudioManager.PlaySound(BoardActionFileNames.Peg_Drop1_1);
                            soundIsplay = true;
                        }
                        // Add throws if the same AttackInfo key appears twice for one board.
                        validateResult.Add(pair.Key, pair.Value);
                    }
                }
                idAnimations.Add(provider.GameHUD.AddPegMarkerArray(boardPair.Key, validateResult));
            }
            // Waits on every board's id, including those of boards that received an empty
            // dictionary.
            while (CheckAnimationSet(provider, idAnimations))
                yield return 0;
        }

        /// <summary>
        /// True when any weapon has the given type; an empty sequence gives false.
        /// </summary>
        public static bool CheckTypeWeapon(IEnumerable<SuperWeaponBase> weapons, SuperWeapon weaponType)
        {
            return weapons.Any(weapon => weapon.Type == weaponType);
        }
        
        public static void ShowTextUnderBoard(IResourcesProvider provider, IEnumerable<string> text,
            GamePlayHUD.BoardSide boardSide, GamePlayHUD.ContextDisplayMode typeShowText = GamePlayHUD.ContextDisplayMode.Type)
        {
            // The text is copied to a list for the HUD; Type is the default display mode.
            provider.GameHUD.DisplayContextHint(text.ToList(), boardSide, typeShowText);
        }
        
        /// <summary>
        /// On a 10 by 10 board where 3 cells are no longer Clear, this returns 97.
        /// </summary>
        public static int GetAmountNotFiredCell(IResourcesProvider provider, GamePlayHUD.BoardSide typeBoard)
        {
            var result = 0;
            var board = provider.GameInfo[typeBoard].Board;
            for (var column = 0; column < board.CountColumns; column++)
            for (var row = 0; row < board.CountRows; row++)
            {
                // Only cells exactly in the Clear state count; every other state is excluded.
                if (board[row, column] == CellState.Clear)
                {
                    result++;
                }
            }
            
            return result;
        }
    }
}
