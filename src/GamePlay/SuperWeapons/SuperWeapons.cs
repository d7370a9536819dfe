/*
 * Concrete super weapons, each fixing a mask of cell offsets and a MaxCharge on top of
 * SuperWeaponBase. Most differ only in shape and charge time. Reinforcement and Shield have empty
 * masks and an int.MaxValue charge, so they hit no cells and cannot in practice charge to
 * Available. SimpleShot can switch every instance to a large square mask through a static flag.
 * SkySword allows one use, and SeaMine allows one use and moves to a random neighbouring cell
 * through SetNextTarget.
 */
using System.Collections.Generic;
using System.Linq;

namespace Drasanex.Battleship.GamePlay.SuperWeapons
{
    public class EmpShell : SuperWeaponBase
    {
        public EmpShell()
            : base(new List<CellPoint> { new CellPoint(0, 0) })
        {
        }

        public override SuperWeapon Type
        {
            get { return SuperWeapon.EmpShell; }
        }
        /// <summary>
        /// Eleven NextTurn calls from empty make it Available.
        /// </summary>
        public override int MaxCharge { get { return 11; } }
    }

    public class Reinforcement : SuperWeaponBase
    {
        public Reinforcement()
            : base(new List<CellPoint> { })
        {
        }

        public override SuperWeapon Type
        {
            get { return SuperWeapon.Reinforcement; }
        }
        /// <summary>
        /// int.MaxValue keeps it from charging to Available and makes ForcedLoad leave Charge
        /// alone.
        /// </summary>
        public override int MaxCharge { get { return int.MaxValue; } }
    }

    public class Shield : SuperWeaponBase
    {
        public Shield()
            : base(new List<CellPoint> { })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.Shield; }
        }
        public override int MaxCharge { get { return int.MaxValue; } }
    }

    public class AirStrike : SuperWeaponBase
    {
        /// <summary>
        /// Three cells: the target and the cells two steps away on either side along the second
        /// coordinate.
        /// </summary>
        public AirStrike()
            : base(new List<CellPoint> { new CellPoint(0, 0), new CellPoint(0, -2), new CellPoint(0, 2) })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.AirStrike; }
        }
        public override int MaxCharge { get { return 5; } }
    }

    public class ChainGun : SuperWeaponBase
    {
        /// <summary>
        /// A line of five cells, offsets -2 to 2 on the first coordinate.
        /// </summary>
        public ChainGun()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 0),
                new CellPoint(2, 0),
                new CellPoint(-1, 0),
                new CellPoint(-2, 0),
            })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.ChainGun; }
        }
        public override int MaxCharge { get { return 8; } }
    }

    public class CherryBomb : SuperWeaponBase
    {
        /// <summary>
        /// A plus shape: the target and its four orthogonal neighbours.
        /// </summary>
        public CherryBomb()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 0),
                new CellPoint(-1, 0),
                new CellPoint(0, 1),
                new CellPoint(0, -1)
            })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.CherryBomb; }
        }
        public override int MaxCharge { get { return 7; } }
    }

    public class FragBomb : SuperWeaponBase
    {
        /// <summary>
        /// An X shape: the target and its four diagonal neighbours.
        /// </summary>
        public FragBomb()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 1),
                new CellPoint(-1, -1),
                new CellPoint(-1, 1),
                new CellPoint(1, -1)
            })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.FragBomb; }
        }
        public override int MaxCharge { get { return 6; } }
    }

    public class SimpleShot : SuperWeaponBase
    {
        /// <summary>
        /// Static, so setting it switches the mask of every SimpleShot at once.
        /// </summary>
        public static bool IsNuke;

        public SimpleShot()
            : base(new List<CellPoint> { new CellPoint(0, 0) })
        {
        }


        /// <summary>
        /// Built fresh on each read. Both coordinates run from -9 to 8, giving 18 by 18 = 324
        /// offsets, with one more on the negative side than the positive.
        /// </summary>
        private static List<CellPoint> NukeMask
        {
            get
            {
                var nukeMask = new List<CellPoint>();
                for (int h = -9; h < 9; h++)
                {
                    for (int w = -9; w < 9; w++)
                    {
                        nukeMask.Add(new CellPoint(h, w));
                    }
                }
                return nukeMask;

            }
        }

        public override List<CellPoint> AttackAreaMask
        {
            get
            {
                if (IsNuke)
                    return NukeMask;
                return base.AttackAreaMask;
            }
            protected set
            {
                base.AttackAreaMask = value;
            }
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.SimpleShot; }
        }
        /// <summary>
        /// One NextTurn after a use makes it Available again.
        /// </summary>
        public override int MaxCharge { get { return 1; } }
    }

    public class SkySword : SuperWeaponBase
    {
        private const int FullCharge = 6;

        /// <summary>
        /// Not constant: Use raises it to int.MaxValue after the last allowed use, and Reset and
        /// ForcedLoad set it back.
        /// </summary>
        private int skySwordMaxCharge = FullCharge;

        /// <summary>
        /// Thirteen cells: the full 3 by 3 block around the target plus the four cells two steps
        /// away along each axis.
        /// </summary>
        public SkySword()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 1),
                new CellPoint(-1, -1),
                new CellPoint(-1, 1),
                new CellPoint(1, -1),
                new CellPoint(1, 0),
                new CellPoint(-1, 0),
                new CellPoint(0, 1),
                new CellPoint(0, -1),
                new CellPoint(0, 2),
                new CellPoint(0, -2),
                new CellPoint(2, 0),
                new CellPoint(-2, 0),
            })
        {
        }
        protected override int MaxNumberOfUse { get { return 1; } }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.SkySword; }
        }
        public override int MaxCharge { get { return skySwordMaxCharge; } }

        /// <summary>
        /// With MaxNumberOfUse 1, the first use already sets MaxCharge to int.MaxValue, so later
        /// NextTurn calls never refill it.
        /// </summary>
        public override void Use()
        {
            base.Use();
            if (NumberOfUse >= MaxNumberOfUse)
                skySwordMaxCharge = int.MaxValue;
        }

        public override void Reset()
        {
            skySwordMaxCharge = FullCharge;
            base.Reset();
        }

        /// <summary>
        /// The MaxCharge reset must come before base.ForcedLoad, which skips charging when
        /// MaxCharge is int.MaxValue; in this order Charge becomes 6 even after the weapon was
        /// used.
        /// </summary>
        public override void ForcedLoad()
        {
            skySwordMaxCharge = FullCharge;
            base.ForcedLoad();
        }
    }

    public class WhiteStar : SuperWeaponBase
    {
        /// <summary>
        /// Nine cells: the target, its four diagonals and the four cells two steps away along each
        /// axis, leaving out the orthogonal neighbours.
        /// </summary>
        public WhiteStar()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 1),
                new CellPoint(-1, -1),
                new CellPoint(-1, 1),
                new CellPoint(1, -1),
                new CellPoint(0, 2),
                new CellPoint(0, -2),
                new CellPoint(2, 0),
                new CellPoint(-2, 0),
            })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.WhiteStar; }
        }
        public override int MaxCharge { get { return 10; } }
    }

    public class SeaMine : SuperWeaponBase
    {
        /// <summary>
        /// Set by Use and cleared by Reset and ForcedLoad. While it is set, MaxCharge is
        /// int.MaxValue, Available is false and NextTurn adds no charge.
        /// </summary>
        private bool isUsed;
        /// <summary>
        /// The mine's current cell, moved by SetNextTarget.
        /// </summary>
        public CellPoint Target;

        readonly System.Random rnd = new System.Random();
        /// <summary>
        /// The eight neighbour offsets a mine can move by.
        /// </summary>
        readonly List<CellPoint> possibleNewTargets = new List<CellPoint>
                                                          {
                                                              new CellPoint(0, 1), new CellPoint(0, -1),
                                                              new CellPoint(1, 0), new CellPoint(-1, 0),
                                                              new CellPoint(1, 1), new CellPoint(1, -1),
                                                              new CellPoint(-1, -1), new CellPoint(-1, 1)
                                                          };

        public SeaMine()
            : base(new List<CellPoint> { new CellPoint(0, 0) })
        {
        }

        public override SuperWeapon Type
        {
            get { return SuperWeapon.SeaMine; }
        }
        public override int MaxCharge
        {
            get
            {
                if (isUsed)
                    return int.MaxValue;
                return 4;
            }
        }

        public override bool Available
        {
            get
            {
                if (isUsed)
                    return false;
                return base.Available;

            }
        }

        public override void Use()
        {
            base.Use();
            isUsed = true;
        }

        public override void Reset()
        {
            base.Reset();
            isUsed = false;
        }

        public override void ForcedLoad()
        {
            // isUsed is cleared first so that MaxCharge reads 4, not int.MaxValue, when
            // base.ForcedLoad decides whether to fill Charge.
            isUsed = false;
            base.ForcedLoad();
        }

        /// <summary>
        /// Moves Target by one random neighbour offset. It prefers in-bounds Clear cells, then any
        /// in-bounds cell, and picks from all eight only if no neighbour is in bounds. If only two
        /// neighbours are in bounds and just one is Clear, that one is chosen.
        /// </summary>
        public void SetNextTarget(PlayingBoard.IReadOnlyBoard board)
        {
            var availablePoints = new List<CellPoint>();
            foreach (var item in possibleNewTargets)
            {
                var point = (Target + item);
                if (board.BoundsChecking(point) && board[point] == PlayingBoard.CellState.Clear)
                    availablePoints.Add(item);
            }
            if (availablePoints.Count == 0)//if missed variants wit clear cell
            {
                foreach (var item in possibleNewTargets)
                {
                    var point = (Target + item);
                    if (board.BoundsChecking(point))
                        availablePoints.Add(item);
                }
            }
            Target = GetNewRandomTarget(availablePoints.Count == 0 ? possibleNewTargets : availablePoints);
        }

        public override void NextTurn()
        {
            if (isUsed)
                return;
            base.NextTurn();
        }

        /// <summary>
        /// Picks uniformly from the offsets given, a list that here always holds at least one
        /// entry, and adds the pick to Target.
        /// </summary>
        CellPoint GetNewRandomTarget(List<CellPoint> possibleTargets)
        {
            var index = rnd.Next(0, possibleTargets.Count);
            return Target + possibleTargets[index];
        }
    }

    public class Supernova : SuperWeaponBase
    {
        public Supernova()
            : base(new List<CellPoint> { new CellPoint(0, 0) })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.Supernova; }
        }
        public override int MaxCharge { get { return 8; } }
    }

    public class Torpedo : SuperWeaponBase
    {
        /// <summary>
        /// Nineteen cells in a line, offsets -9 to 9 on the first coordinate.
        /// </summary>
        public Torpedo()
            : base(new List<CellPoint> {
                new CellPoint(0, 0),
                new CellPoint(1, 0),
                new CellPoint(2, 0),
                new CellPoint(3, 0),
                new CellPoint(4, 0),
                new CellPoint(5, 0),
                new CellPoint(6, 0),
                new CellPoint(7, 0),
                new CellPoint(8, 0),
                new CellPoint(9, 0),
                new CellPoint(-1, 0),
                new CellPoint(-2, 0),
                new CellPoint(-3, 0),
                new CellPoint(-4, 0),
                new CellPoint(-5, 0),
                new CellPoint(-6, 0),
                new CellPoint(-7, 0),
                new CellPoint(-8, 0),
                new CellPoint(-9, 0),
            })
        {
        }
        public override SuperWeapon Type
        {
            get { return SuperWeapon.Torpedo; }
        }
        public override int MaxCharge { get { return 9; } }
    }
}
