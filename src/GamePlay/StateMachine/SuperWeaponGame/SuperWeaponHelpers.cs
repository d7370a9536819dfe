/*
 * Runs super-weapon shots as coroutines. Each Make*Shot method fires through GameInfo and records
 * every AttackInfo in the caller's PointerAttackInfos dictionary. It then cuts the results down to
 * one entry per ship type with GetUnique and steps ShowAnimationShot to completion. Nested
 * enumerators are driven by hand with MoveNext, yielding 0 at each step, so the caller sees one
 * flat coroutine. ShowAnimationShot plays its animations in a fixed order and waits on
 * CutSceneManager between steps: weapon cutscene, opened decoys, hit or miss, closed decoys, peg
 * markers, closed-decoy pegs, then ship status. SuperWeaponShotData bundles the inputs and the
 * output dictionary that these methods share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.AI;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    /// <summary>
    /// Argument bundle for one shot. Copying the struct copies only the PointerAttackInfos
    /// reference, so entries that the shot methods add stay visible to the caller.
    /// </summary>
    public struct SuperWeaponShotData
    {
        public IResourcesProvider Provider;
        public BoardSide You;
        public BoardSide Enemy;
        public List<CellPoint> Targets;
        public Dictionary<AttackInfo, CellPoint> PointerAttackInfos;
        public SuperGameContext GameContext;
        /// <summary>
        /// Both constructors set this to true; a default-constructed struct leaves it false and
        /// every reference field null.
        /// </summary>
        public bool IsInit;

        public SuperWeaponShotData(IResourcesProvider provider, SuperGameContext gameContext,CellPoint target, BoardSide you, BoardSide enemy, Dictionary<AttackInfo, CellPoint> outAttackInfos)
        {
            Provider = provider;
            GameContext = gameContext;
            // A single target is wrapped in a new one-element list, so the shot methods can always
            // read Targets[0].
            Targets = new List<CellPoint> { target };
            You = you;
            Enemy = enemy;
            PointerAttackInfos = outAttackInfos;
            IsInit = true;
        }

        public SuperWeaponShotData(IResourcesProvider provider, SuperGameContext gameContext, List<CellPoint> targets, BoardSide you, BoardSide enemy, Dictionary<AttackInfo, CellPoint> outAttackInfos)
        {
            Provider = provider;
            GameContext = gameContext;
            // The list is stored by reference, not copied, so later changes the caller makes to it
            // show up here.
            Targets = targets;
            You = you;
            Enemy = enemy;
            PointerAttackInfos = outAttackInfos;
            IsInit = true;
        }
    }

    public class SuperGameModeHelper : HelperBase
    {
        /// <summary>
        /// GetUnique drops these results, so they never get ship hit or miss animations.
        /// ShowAnimationShot handles decoy results separately, from the full result set.
        /// </summary>
        public static List<AttackResult> StandartDiscardedAttackResults = new List<AttackResult>
        { AttackResult.InvalidShot,
          AttackResult.DecoyClose,
          AttackResult.DecoyOpen
        };

        /// <summary>
        /// Fires at every target at once. Full results go to PointerAttackInfos and the
        /// per-ship-type reduction goes to outUniqueAttackInfos. Both use Dictionary.Add, so an
        /// AttackInfo key already present in either dictionary throws ArgumentException.
        /// </summary>
        public static IEnumerator MakeSimpleShot(SuperWeaponShotData superWeaponShotData, SuperWeapon weaponType, Dictionary<AttackInfo, CellPoint> outUniqueAttackInfos)
        {
            var infos = MakeShot(superWeaponShotData.Provider.GameInfo, superWeaponShotData.Targets);

            foreach (KeyValuePair<AttackInfo, CellPoint> pair in GetUnique(infos))
            {
                outUniqueAttackInfos.Add(pair.Key, pair.Value);
            }

            foreach (var pair in infos)
            {
                superWeaponShotData.PointerAttackInfos.Add(pair.Key, pair.Value);
            }

            // Sea mine shots pass showMiss as false to the hit-or-miss animation; every other
            // weapon passes true.
            bool showMiss = (weaponType != SuperWeapon.SeaMine);
            var e = ShowAnimationShot(superWeaponShotData.Provider, superWeaponShotData.Enemy, weaponType, 
                infos, outUniqueAttackInfos, showWeaponShot: true, showMiss: showMiss);
            // Forwarding each inner step with yield return 0 keeps this method suspended until the
            // whole animation sequence has finished.
            while (e.MoveNext())
            {
                yield return 0;
            }
        }

        public static IEnumerator MakeTorpedoShot(SuperWeaponShotData superWeaponShotData)
        {
            // Overload for callers without a dictionary for own-board results; those results go
            // into a fresh dictionary that nobody reads.
            return MakeTorpedoShot(superWeaponShotData, new Dictionary<AttackInfo, CellPoint>());
        }

        /// <summary>
        /// Sweeps down the main target's column on the enemy board and stops at the first hit. If
        /// nothing there is hit, it sweeps the same column on the shooter's own board. Enemy
        /// results go into PointerAttackInfos, while own-board results are copied to
        /// refFriendlyShortDataForPlayer only when the shooter is the Right side.
        /// </summary>
        public static IEnumerator MakeTorpedoShot(SuperWeaponShotData superWeaponShotData, Dictionary<AttackInfo, CellPoint> refFriendlyShortDataForPlayer)
        {
            List<KeyValuePair<AttackInfo, CellPoint>> friendlyAttackInfos = null;
            // The first target is main target
            var target = superWeaponShotData.Targets[0];
            List<KeyValuePair<AttackInfo, CellPoint>> enemyAttackInfos;
            AttackInfo shipAttack;

            // Try find for enemy ship
            if (!SetHit(superWeaponShotData.Provider.GameInfo.MakeMultiShot, superWeaponShotData.Provider.GameInfo[superWeaponShotData.Enemy].Board.CountRows,
                        target, out enemyAttackInfos, out shipAttack))
            {
                // Try find for friendly ship
                SetHit(superWeaponShotData.Provider.GameInfo.MakeFriendlyShot, superWeaponShotData.Provider.GameInfo[superWeaponShotData.You].Board.CountRows,
                       target, out friendlyAttackInfos, out shipAttack);
            }

            // The out parameter from SetHit always assigns enemyAttackInfos, possibly as an empty
            // list, so this loop runs even when the enemy column held nothing.
            foreach (var pair in enemyAttackInfos)
            {
                superWeaponShotData.PointerAttackInfos.Add(pair.Key, pair.Value);
            }

            var infos = new Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>();
            infos.Add(superWeaponShotData.Enemy, enemyAttackInfos);
            // friendlyAttackInfos stays null unless the enemy sweep found no Hit or ProtectedHit.
            if (friendlyAttackInfos != null)
            {
                // Special for clear dictionary for Player
                if (superWeaponShotData.You == BoardSide.Right && refFriendlyShortDataForPlayer != null)
                {
                    // Cleared first so the dictionary holds only this shot's own-board results,
                    // not those of an earlier torpedo.
                    refFriendlyShortDataForPlayer.Clear();
                    foreach (var pair in friendlyAttackInfos)
                    {
                        refFriendlyShortDataForPlayer.Add(pair.Key, pair.Value);
                    }
                }

                // Both boards go into one animation pass, each keyed by its side, so markers land
                // on the matching board.
                infos.Add(superWeaponShotData.You, friendlyAttackInfos);
            }

            var uniqueAttackInfos = GetUnique(infos, StandartDiscardedAttackResults);
            var e = ShowAnimationShot(superWeaponShotData.Provider, SuperWeapon.Torpedo, infos, uniqueAttackInfos);
            while (e.MoveNext())
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Fires at all targets, then takes the first Hit in enumeration order and shoots every
        /// cell of that ship. Only cells that come back as Hit are added to the results, so one
        /// struck ship has its remaining cells hit as well.
        /// </summary>
        public static IEnumerator MakeSupernovaShot(SuperWeaponShotData superWeaponShotData)
        {
            var infos = superWeaponShotData.Provider.GameInfo.MakeMultiShot(superWeaponShotData.Targets);

            foreach (KeyValuePair<AttackInfo, CellPoint> pair in infos)
            {
                if (pair.Key.Result == AttackResult.Hit)
                {
                    IEnumerable<CellPoint> points = pair.Key.Ship.GetCells();
                    foreach (CellPoint point in points)
                    {
                        AttackInfo info = superWeaponShotData.Provider.GameInfo.MakeShot(point);
                        if (info.Result == AttackResult.Hit)
                        {
                            // The dictionary grows while it is being enumerated. The break right
                            // after this loop leaves the foreach before its next MoveNext, which
                            // would otherwise throw InvalidOperationException.
                            infos.Add(info, point);
                        }
                    }
                    // Only the first Hit ship gets the whole-ship sweep; any other hit ships keep
                    // just their direct hits.
                    break;
                }
            }

            foreach (var pair in infos)
            {
                superWeaponShotData.PointerAttackInfos.Add(pair.Key, pair.Value);
            }

            var e = ShowAnimationShot(superWeaponShotData.Provider, superWeaponShotData.Enemy, SuperWeapon.Supernova,
                infos, GetUnique(infos), showWeaponShot: true, showMiss: true);
            while (e.MoveNext())
            {
                yield return 0;
            }

            Logger.Trace("SUPERNOVA END");
        }

        /// <summary>
        /// Plays a plain EMP shell shot and applies EmpAttack to the enemy side's context entry
        /// only after the animation ends. Its unique results go into a dictionary that is then
        /// dropped.
        /// </summary>
        public static IEnumerator MakeEMPShot(SuperWeaponShotData superWeaponShotData)
        {
            var e = MakeSimpleShot(superWeaponShotData, SuperWeapon.EmpShell, new Dictionary<AttackInfo, CellPoint>());
            while (e.MoveNext())
            {
                yield return 0;
            }

            // EMP shot
            superWeaponShotData.GameContext[superWeaponShotData.Enemy].EmpAttack();
        }

        public static Dictionary<AttackInfo, CellPoint> MakeShot(GameInfo gameInfo, List<CellPoint> targets)
        {
            return gameInfo.MakeMultiShot(targets);
        }

        public static Dictionary<AttackInfo, CellPoint> GetUnique(Dictionary<AttackInfo, CellPoint> infos)
        {
            return GetUnique(infos, StandartDiscardedAttackResults);
        }

        /// <summary>
        /// Reuses the per-side overload by putting the results under BoardSide.Right. That key only
        /// serves as a container and is flattened away before returning.
        /// </summary>
        public static Dictionary<AttackInfo, CellPoint> GetUnique(Dictionary<AttackInfo, CellPoint> infos, List<AttackResult> discardedResults)
        {
            var dictForOneSide = GetUnique(new Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>()
            { {BoardSide.Right, infos} }, discardedResults);
            Dictionary<AttackInfo, CellPoint> result = new Dictionary<AttackInfo, CellPoint>();
            foreach (var boardData in dictForOneSide)
            {
                foreach (var data in boardData.Value)
                {
                    result.Add(data.Key, data.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// For each board, walks the results in enumeration order and skips any whose Result is
        /// listed in discardedResults. It then keeps only the first entry for each Ship.Type.
        /// Example: a Carrier hit at two cells followed by a Submarine hit leaves two entries, the
        /// first Carrier cell and the Submarine. A later entry whose ship shares a Type is dropped
        /// even when it is a different ship object.
        /// </summary>
        public static Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> GetUnique(
            Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> infos, List<AttackResult> discardedResults)
        {
            var outDictionary = new Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>();
            foreach (var boardData in infos)
            {
                // A fresh dictionary per board, so each ship type can still appear once on each
                // side.
                Dictionary<AttackInfo, CellPoint> boardUniqueInfos = new Dictionary<AttackInfo, CellPoint>();
                var boardInfos = boardData.Value;
                foreach (KeyValuePair<AttackInfo, CellPoint> entry in boardInfos)
                {
                    CellPoint point = entry.Value;
                    AttackInfo currentInfo = entry.Key;

                    bool isDiscardedResult = false;
                    foreach (AttackResult result in discardedResults)
                    {
                        if (currentInfo.Result == result)
                        {
                            isDiscardedResult = true;
                            break;
                        }
                    }
                    if (isDiscardedResult)
                    {
                        continue;
                    }

                    bool isMatch = false;
                    foreach (KeyValuePair<AttackInfo, CellPoint> pair in boardUniqueInfos)
                    {
                        if (pair.Key.Ship.Type == currentInfo.Ship.Type)
                        {
                            isMatch = true;
                            break;
                        }
                    }
                    if (!isMatch)
                    {
                        boardUniqueInfos.Add(currentInfo, point);
                    }
                }
                outDictionary.Add(boardData.Key, boardUniqueInfos);
            }
            return outDictionary;
        }

        /// <summary>
        /// Plays the charged sound, then enables one fire button per weapon in enumeration order,
        /// with the first four mapped to Fire1 through Fire4. A weapon whose MaxCharge is
        /// int.MaxValue, as Decoy reports, gets a charge of 0 of 0 instead of its real values.
        /// </summary>
        public static void RefreshWeaponButton(IResourcesProvider provider, IEnumerable<SuperWeaponBase> weapons)
        {
            // Play refresh sound
            AudioManager.PlaySound(BoardActionFileNames.Weapon_Charged1_1);

            int buttonNumber = 0;
            foreach (var weapon in weapons)
            {
                ButtonID id = ButtonID.Fire1;
                // The pre-increment makes the first weapon hit case 1.
                switch (++buttonNumber)
                {
                    case 1:
                        id = ButtonID.Fire1;
                        break;
                    case 2:
                        id = ButtonID.Fire2;
                        break;
                    case 3:
                        id = ButtonID.Fire3;
                        break;
                    case 4:
                        id = ButtonID.Fire4;
                        break;
                }
                if (weapon.MaxCharge == Int32.MaxValue)
                {
                    provider.GameHUD.SetFireButtonState(id, true, 0, 0);
                }
                else
                {
                    provider.GameHUD.SetFireButtonState(id, true, weapon.Charge, weapon.MaxCharge);
                }
            }
        }

        /// <summary>
        /// Matches both GameInfo.MakeMultiShot and MakeFriendlyShot as passed to SetHit, so one
        /// sweep routine serves either board.
        /// </summary>
        private delegate Dictionary<AttackInfo, CellPoint> MakeShotDelegate(List<CellPoint> selectedCells);

        /// <summary>
        /// Shoots one cell at a time down the target's column, starting at index 0, and collects
        /// every result except InvalidShot. Returns true as soon as a shot yields Hit or
        /// ProtectedHit, leaving the remaining cells unshot; returns false after rowCount cells.
        /// Example: rowCount 10 with the first hit at index 4 means five shots, up to five
        /// collected entries, and a return of true.
        /// </summary>
        private static bool SetHit(
            MakeShotDelegate makeShot, 
            int rowCount,
            CellPoint target,
            out List<KeyValuePair<AttackInfo, CellPoint>> attackInfos,
            out AttackInfo shipAttack)
        {
            attackInfos = new List<KeyValuePair<AttackInfo, CellPoint>>();
            shipAttack = null;

            for (int i = 0; i < rowCount; i++)
            {
                CellPoint cell = new CellPoint(i, target.Column);
                Dictionary<AttackInfo, CellPoint> results = makeShot(new List<CellPoint> { cell });
                foreach (KeyValuePair<AttackInfo, CellPoint> pair in results)
                {
                    if (pair.Key.Result != AttackResult.InvalidShot)
                    {
                        attackInfos.Add(new KeyValuePair<AttackInfo, CellPoint>(pair.Key, pair.Value));
                    }
                }

                foreach (KeyValuePair<AttackInfo, CellPoint> pair in results)
                {
                    if (pair.Key.Result == AttackResult.Hit || pair.Key.Result == AttackResult.ProtectedHit)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Single-board overload that wraps both dictionaries under the same side key.
        /// </summary>
        public static IEnumerator ShowAnimationShot(IResourcesProvider provider, BoardSide board, 
                                                    SuperWeapon weaponType, Dictionary<AttackInfo, CellPoint> attackInfos, 
                                                    Dictionary<AttackInfo, CellPoint> uniqueAttackInfos, bool showWeaponShot = true, bool showMiss = true)
        {
            return ShowAnimationShot(provider, weaponType, new Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>() { { board, attackInfos } },
                new Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>>() { { board, uniqueAttackInfos } }, showWeaponShot, showMiss);
        }

        public static IEnumerator ShowAnimationShot(IResourcesProvider provider,
                                                    SuperWeapon weaponType, 
                                                    Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> attackInfos,
                                                    Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> uniqueAttackInfos,
                                                    bool showWeaponShot = true, bool showMiss = true)
        {
            // The Updating tip blinks under both boards during the sequence, and aim markers are
            // cleared before any animation plays.
            ShowTextUnderBoard(provider, new string[] { TextOnBoardHelper.UpdatindTip }, BoardSide.Right, ContextDisplayMode.Blink);
            ShowTextUnderBoard(provider, new string[] { TextOnBoardHelper.UpdatindTip }, BoardSide.Left, ContextDisplayMode.Blink);

            CleareAimOnBoards(provider);
            ClearCrossAimOnBoards(provider);

            // Show super weapon shot
            int indexAnimation;
            // Each animation is awaited by polling CheckPlayingAnimation with its returned index
            // once per step.
            if (showWeaponShot)
            {
                indexAnimation = provider.CutSceneManager.ShowSuperWeaponShot(weaponType);
                while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                {
                    yield return 0;
                }
            }

            // Set decoy
            foreach (var boardPair in attackInfos)
            {
                foreach (var pair in boardPair.Value)
                {
                    // Only the first DecoyOpen on each board is placed on the HUD; the break ends
                    // that board's scan.
                    if (pair.Key.Result == AttackResult.DecoyOpen)
                    {
                        DecoyShip decoyShip = (DecoyShip)pair.Key.Ship;
                        provider.GameHUD.SetDecoy(boardPair.Key, decoyShip.Position, decoyShip.Orientation, decoyShip.Length);
                        break;
                    }
                }
            }

            // True if the unique results of any board contain a Hit or ProtectedHit. The flag is
            // shared across all boards rather than reset per board.
            bool discardMisses = false;
            foreach (var boardPair in uniqueAttackInfos)
            {
                discardMisses = discardMisses || boardPair.Value.Any(info => info.Key.Result == AttackResult.Hit || info.Key.Result == AttackResult.ProtectedHit);
            }

            // Show hit/miss on ships
            foreach (var boardPair in uniqueAttackInfos)
            {
                foreach (var pair in boardPair.Value)
                {
                    if (discardMisses && pair.Key.Result == AttackResult.Miss)
                    {
                        // Don't show misses if already hit an enemy ship
                        continue;
                    }
                    else if (pair.Key.Result == AttackResult.Miss)
                    {
                        // The first miss shown sets the flag, so at most one miss animation plays
                        // across all boards, and none plays when any hit exists. Example: unique
                        // results of Miss, Miss on one board and Miss on the other show only the
                        // first.
                        discardMisses = true;
                    }

                    var attackInfo = pair.Key;
                    // Show hit result
                    indexAnimation = ShowHitOrMissesOnShip(provider, weaponType, attackInfo, showMiss);
                    while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                    {
                        yield return 0;
                    }
                }
            }

            // Closed decoys are left out of the unique results, so their animation is found in the
            // full results, once per board.
            foreach (var boardInfos in attackInfos)
            {
                foreach (var info in boardInfos.Value)
                {
                    if (info.Key.Result == AttackResult.DecoyClose)
                    {
                        indexAnimation = provider.CutSceneManager.ShowSuperWeaponHitOnShip(weaponType, ShipType.Decoy, (BaseShip)info.Key.Ship);
                        while (provider.CutSceneManager.CheckPlayingAnimation(indexAnimation))
                        {
                            yield return 0;
                        }
                        break;
                    }
                }
            }

            // Add markers on boards
            var e = ShowAddPegMarkers(provider, attackInfos);
            while (e.MoveNext())
            {
                yield return 0;
            }

            // Show close decoys
            e = ShowDecoyClose(provider, attackInfos);
            while (e.MoveNext())
            {
                yield return 0;
            }

            // Show ship icon
            e = ShowShipStatus(provider, uniqueAttackInfos);
            // Ship status uses the unique set, one entry per ship type, while the peg markers
            // above use every result so each shot cell is marked.
            while (e.MoveNext())
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Adds a peg marker for every DecoyClose on every board, unlike the once-per-board
        /// animation. It then waits until CheckAnimationSet reports the whole id set finished.
        /// </summary>
        private static IEnumerator ShowDecoyClose(IResourcesProvider provider, Dictionary<BoardSide, IEnumerable<KeyValuePair<AttackInfo, CellPoint>>> attackInfos)
        {
            List<int> idAnimations = new List<int>();
            foreach (var boardData in attackInfos)
            {
                foreach (KeyValuePair<AttackInfo, CellPoint> pair in boardData.Value)
                {
                    if (pair.Key.Result == AttackResult.DecoyClose)
                    {
                        idAnimations.Add(provider.GameHUD.AddPegMarker(boardData.Key, pair.Key.Result, pair.Value));
                    }
                }
            }

            while (CheckAnimationSet(provider, idAnimations))
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Numbers the cells from 1 in list order and shows them as one aim array, so the returned
        /// list always holds exactly one id. Because the keys are indices, a repeated cell causes
        /// no duplicate-key error.
        /// </summary>
        public static List<int> SetAims(List<CellPoint> attackArea, bool visibility, BoardSide boardSide, IResourcesProvider provider)
        {
            List<int> ids = new List<int>();

            int index = 0;
            Dictionary<int, CellPoint> cellPoints = new Dictionary<int, CellPoint>();
            foreach (CellPoint cellPoint in attackArea)
            {
                cellPoints.Add(++index, cellPoint);
            }
            ids.Add(provider.GameHUD.ShowSingleAimArray(boardSide, visibility, cellPoints));

            return ids;
        }
    }
}
