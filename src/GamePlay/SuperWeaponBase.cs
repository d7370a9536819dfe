/*
 * Common charge-and-use logic for board super weapons, plus a factory from a type value. NextTurn
 * adds one charge per turn. A weapon is Available once Charge reaches MaxCharge and its uses stay
 * under MaxNumberOfUse, and Use counts a use and empties the charge. Attack areas come from a
 * per-weapon mask of cell offsets added to the target cell. A MaxCharge of int.MaxValue acts as a
 * weapon that never charges, and ForcedLoad leaves Charge alone for it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.GamePlay
{
    public abstract class SuperWeaponBase : ISuperWeapon
    {
        readonly object targetLocker = new object();
        private CellPoint target;

        protected SuperWeaponBase(List<CellPoint> attackAreaMask)
        {
            AttackAreaMask = attackAreaMask;
        }

        protected virtual int MaxNumberOfUse { get { return int.MaxValue; } }
        protected int NumberOfUse { get; private set; }
        public int Charge { get; protected set; }
        public abstract int MaxCharge { get; }
        public abstract SuperWeapon Type { get; }
        public virtual List<CellPoint> AttackAreaMask { get; protected set; }

        public virtual bool Available
        {
            // MaxCharge 5 from Charge 0 needs five NextTurn calls; with MaxCharge int.MaxValue,
            // Charge does not get there in practice.
            get { return MaxCharge <= Charge && NumberOfUse < MaxNumberOfUse; }
        }

        /// <summary>
        /// The integer is parsed as a numeric enum string, so a value with no named member still
        /// parses and falls to the default case below.
        /// </summary>
        public static SuperWeaponBase CreateInstance(int weaponType)
        {
            var type = (SuperWeapon)Enum.Parse(
                typeof(SuperWeapon), weaponType.ToString(CultureInfo.InvariantCulture), true);
            return CreateInstance(type);
        }

        public static SuperWeaponBase CreateInstance(SuperWeapon weaponType)
        {
            switch (weaponType)
            {
                case SuperWeapon.AirStrike:
                    return new AirStrike();

                case SuperWeapon.ChainGun:
                    return new ChainGun();

                case SuperWeapon.CherryBomb:
                    return new CherryBomb();

                case SuperWeapon.Decoy:
                    return new Decoy();

                case SuperWeapon.EmpShell:
                    return new EmpShell();

                case SuperWeapon.FragBomb:
                    return new FragBomb();

                case SuperWeapon.Reinforcement:
                    return new Reinforcement();

                case SuperWeapon.SeaMine:
                    return new SeaMine();

                case SuperWeapon.Shield:
                    return new Shield();

                case SuperWeapon.SimpleShot:
                    return new SimpleShot();

                case SuperWeapon.SkySword:
                    return new SkySword();

                case SuperWeapon.Supernova:
                    return new Supernova();

                case SuperWeapon.Torpedo:
                    return new Torpedo();

                case SuperWeapon.WhiteStar:
                    return new WhiteStar();

                // Unknown types are logged and become a SimpleShot instead of failing.
                default:
                    Logger.Log(string.Format("Error not faund type superweapon: {0}", weaponType.ToString()));
                    return new SimpleShot();
            }
        }

        /// <summary>
        /// Drains the charge without counting a use.
        /// </summary>
        public void EmpAttack()
        {
            Charge = 0;
        }

        /// <summary>
        /// Adds each mask offset to the target and keeps the points the checker accepts, or all of
        /// them when the checker is null. A five-offset mask gives up to five points, and an empty
        /// mask gives an empty list.
        /// </summary>
        public List<CellPoint> GetAttackArea(CellPoint target, BoundsChecker checker)
        {
            var area = new List<CellPoint>();
            lock (targetLocker)
            {
                foreach (var cellPoint in AttackAreaMask)
                {
                    var point = target + cellPoint;
                    if (checker == null || checker(point))
                        area.Add(point);
                }
            }
            return area;
        }

        public virtual void NextTurn()
        {
            Charge++;
        }

        public virtual void Use()
        {
            NumberOfUse++;
            Charge = 0;
        }

        public virtual void Reset()
        {
            NumberOfUse = 0;
            Charge = 0;
        }

        /// <summary>
        /// Refills a weapon as if fully charged and clears its use count; types whose MaxCharge is
        /// int.MaxValue keep their current charge.
        /// </summary>
        public virtual void ForcedLoad()
        {
            NumberOfUse = 0;
            if (MaxCharge != int.MaxValue)
            {
                Charge = MaxCharge;
            }

        }
    }
}
