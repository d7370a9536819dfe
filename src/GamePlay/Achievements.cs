using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay
{
    /// <summary>
    /// Rank and weapon unlocks. The static part reads the profile: the lifetime count of enemy
    /// ships sunk ("ShipsDestroyed") sets the rank and opens weapons by count, and the weapons won
    /// by a feat are kept there. An instance follows one match and records what it earned.
    /// </summary>
    public class Achievements
    {
        /// <summary>
        /// Enemy ships to sink in all: each rank from SubLieutenant up, then the weapons that open
        /// by count.
        /// </summary>
        private static readonly int[] RankSinks = { 0, 5, 10, 20, 30, 45, 60, 80, 100, 125 };
        private static readonly Dictionary<SuperWeapon, int> WeaponSinks = new Dictionary<SuperWeapon, int>
        {
            { SuperWeapon.Decoy, 1 },
            { SuperWeapon.SeaMine, 5 },
            { SuperWeapon.Torpedo, 10 },
            { SuperWeapon.EmpShell, 15 },
            { SuperWeapon.Supernova, 20 },
            { SuperWeapon.WhiteStar, 30 }
        };

        private static readonly string[] RankNames =
        {
            "Sub-Lieutenant", "Lieutenant", "Lieutenant Commander", "Commander", "Captain", "Commodore",
            "Rear Admiral", "Vice Admiral", "Admiral", "Admiral of the Fleet"
        };

        private static readonly SuperWeapon[] StartWeapons =
        {
            SuperWeapon.FragBomb, SuperWeapon.Shield, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.SimpleShot
        };

        private const int SkySwordTurns = 10;
        private const int ReinforcementSalvoShips = 5;

        private readonly List<SuperWeapon> unlockedWeapons = new List<SuperWeapon>();
        private bool playerShipSunk;

        public bool NewRank { get; private set; }

        /// <summary>
        /// The weapons this match unlocked, in the order they opened.
        /// </summary>
        public IEnumerable<SuperWeapon> UnlockedWeapons
        {
            get { return unlockedWeapons; }
        }

        public static Rank GetPlayerRank()
        {
            var sunk = PlayerPreferences.GetInt("ShipsDestroyed");
            var rank = 0;
            while (rank + 1 < RankSinks.Length && sunk >= RankSinks[rank + 1])
            {
                rank++;
            }
            return (Rank)rank;
        }

        public static string GetPlayerRankName()
        {
            return RankNames[(int)GetPlayerRank()];
        }

        /// <summary>
        /// Ships still to sink for the next rank; 0 at the top rank.
        /// </summary>
        public static int GetShipToNextRank()
        {
            var next = (int)GetPlayerRank() + 1;
            return next < RankSinks.Length ? RankSinks[next] - PlayerPreferences.GetInt("ShipsDestroyed") : 0;
        }

        /// <summary>
        /// Ships to sink in all to open the weapon; 0 for one that does not open by count.
        /// </summary>
        public static int GetNecesserySink(SuperWeapon weapon)
        {
            int sinks;
            return WeaponSinks.TryGetValue(weapon, out sinks) ? sinks : 0;
        }

        public static bool IsWeaponUnlocked(SuperWeapon weapon)
        {
            return StartWeapons.Contains(weapon)
                || (WeaponSinks.ContainsKey(weapon) && PlayerPreferences.GetInt("ShipsDestroyed") >= WeaponSinks[weapon])
                || PlayerPreferences.GetBool("Unlocked" + weapon);
        }

        /// <summary>
        /// Notes a ship sunk on the given board; the player's own board is Left.
        /// </summary>
        public void ShipSunk(GamePlayHUD.BoardSide board, IShip ship, int turn)
        {
            if (board == GamePlayHUD.BoardSide.Left)
            {
                playerShipSunk = true;
            }
        }

        /// <summary>
        /// Hits on 5 enemy ships with one salvo open Reinforcement.
        /// </summary>
        public void PlayerAttackSalvo(List<AttackInfo> attackInfos)
        {
            var shipsHit = attackInfos.Where(info => info.Result == AttackResult.Hit).Select(info => info.Ship).Distinct().Count();
            if (shipsHit >= ReinforcementSalvoShips)
            {
                Unlock(SuperWeapon.Reinforcement);
            }
        }

        /// <summary>
        /// Adds the enemy ships the player sank to the lifetime count, then opens what the count and
        /// the match earned: Sky Sword for a win in 10 turns or less, Cherry Bomb for a win without
        /// losing a ship.
        /// </summary>
        public void OnMatchOver(GamePlayHUD.BoardSide winnerBoard, int turn, int sunkAIShips)
        {
            var rank = GetPlayerRank();
            var lockedByCount = WeaponSinks.Keys.Where(weapon => !IsWeaponUnlocked(weapon)).ToList();

            PlayerPreferences.SetInt("ShipsDestroyed", PlayerPreferences.GetInt("ShipsDestroyed") + sunkAIShips);
            NewRank = GetPlayerRank() != rank;
            unlockedWeapons.AddRange(lockedByCount.Where(IsWeaponUnlocked));

            if (winnerBoard == GamePlayHUD.BoardSide.Left)
            {
                if (turn <= SkySwordTurns)
                {
                    Unlock(SuperWeapon.SkySword);
                }
                if (!playerShipSunk)
                {
                    Unlock(SuperWeapon.CherryBomb);
                }
            }
        }

        private void Unlock(SuperWeapon weapon)
        {
            if (!IsWeaponUnlocked(weapon))
            {
                PlayerPreferences.SetBool("Unlocked" + weapon, true);
                unlockedWeapons.Add(weapon);
            }
        }
    }
}
