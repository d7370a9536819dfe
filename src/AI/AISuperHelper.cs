/*
 * Builds the super weapon set for an AI opponent from a fixed table of ten rank rows. Each row
 * holds three groups of three weapons. GetSuperWeaponForAI picks one group at random and creates a
 * new instance for each entry, so every call returns fresh objects.
 */
using System;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.AI
{
    public static class AISuperHelper
    {
        /// <summary>
        /// Rows are indexed by rank 0 to 9, and columns 0 to 8 form groups starting at 0, 3 and 6.
        /// The last column of every row is None, so the third group names only two weapons.
        /// </summary>
        private static SuperWeapon[,] superWeaponForAI =
        {
            { SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.ChainGun, SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.Shield, SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.None },
            { SuperWeapon.SeaMine, SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.FragBomb, SuperWeapon.SeaMine, SuperWeapon.ChainGun, SuperWeapon.None },
            { SuperWeapon.CherryBomb, SuperWeapon.SeaMine, SuperWeapon.FragBomb, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.Shield, SuperWeapon.CherryBomb, SuperWeapon.ChainGun, SuperWeapon.None },
            { SuperWeapon.Decoy, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.ChainGun, SuperWeapon.AirStrike, SuperWeapon.FragBomb, SuperWeapon.CherryBomb, SuperWeapon.ChainGun, SuperWeapon.None },
            { SuperWeapon.Torpedo, SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.ChainGun, SuperWeapon.CherryBomb, SuperWeapon.FragBomb, SuperWeapon.Torpedo, SuperWeapon.AirStrike, SuperWeapon.None },
            { SuperWeapon.EmpShell, SuperWeapon.ChainGun, SuperWeapon.FragBomb, SuperWeapon.Torpedo, SuperWeapon.SeaMine, SuperWeapon.FragBomb, SuperWeapon.EmpShell, SuperWeapon.FragBomb, SuperWeapon.None },
            { SuperWeapon.Supernova, SuperWeapon.AirStrike, SuperWeapon.Torpedo, SuperWeapon.Torpedo, SuperWeapon.CherryBomb, SuperWeapon.FragBomb, SuperWeapon.Supernova, SuperWeapon.AirStrike, SuperWeapon.None },
            { SuperWeapon.Reinforcement, SuperWeapon.SeaMine, SuperWeapon.AirStrike, SuperWeapon.Supernova, SuperWeapon.CherryBomb, SuperWeapon.SeaMine, SuperWeapon.Reinforcement, SuperWeapon.CherryBomb, SuperWeapon.None },
            { SuperWeapon.WhiteStar, SuperWeapon.CherryBomb, SuperWeapon.ChainGun, SuperWeapon.Supernova, SuperWeapon.AirStrike, SuperWeapon.SeaMine, SuperWeapon.WhiteStar, SuperWeapon.FragBomb, SuperWeapon.None },
            { SuperWeapon.SkySword, SuperWeapon.FragBomb, SuperWeapon.AirStrike, SuperWeapon.WhiteStar, SuperWeapon.CherryBomb, SuperWeapon.FragBomb, SuperWeapon.SkySword, SuperWeapon.FragBomb, SuperWeapon.None }
        };

        /// <summary>
        /// A rank outside 0..9 makes the array lookup throw IndexOutOfRangeException. For example,
        /// rank 0 with random group 1 reads columns 3 to 5 and returns FragBomb, AirStrike and
        /// Shield.
        /// </summary>
        public static List<SuperWeaponBase> GetSuperWeaponForAI(int rank)
        {
            var list = new List<SuperWeaponBase>(3);

            // The int overload of Random.Range excludes the maximum, so this gives 0, 3 or 6.
            var index = UnityEngine.Random.Range(0, 3) * 3;
            for (int i = 0; i < 3; i++)
            {
                // None matches no case and adds nothing, so picking the third group returns a list
                // of two.
                switch (superWeaponForAI[rank, index + i])
                {
                    case SuperWeapon.AirStrike: list.Add(new AirStrike());
                        break;
                    case SuperWeapon.ChainGun: list.Add(new ChainGun());
                        break;
                    case SuperWeapon.CherryBomb: list.Add(new CherryBomb());
                        break;
                    case SuperWeapon.Decoy: list.Add(new Decoy());
                        break;
                    case SuperWeapon.EmpShell: list.Add(new EmpShell());
                        break;
                    case SuperWeapon.FragBomb: list.Add(new FragBomb());
                        break;
                    case SuperWeapon.Reinforcement: list.Add(new Reinforcement());
                        break;
                    case SuperWeapon.SeaMine: list.Add(new SeaMine());
                        break;
                    case SuperWeapon.Shield: list.Add(new Shield());
                        break;
                    case SuperWeapon.SimpleShot: list.Add(new SimpleShot());
                        break;
                    case SuperWeapon.SkySword: list.Add(new SkySword());
                        break;
                    case SuperWeapon.Supernova: list.Add(new Supernova());
                        break;
                    case SuperWeapon.Torpedo: list.Add(new Torpedo());
                        break;
                    case SuperWeapon.WhiteStar: list.Add(new WhiteStar());
                        break;
                }
            }

            return list;
        }
    }
}
