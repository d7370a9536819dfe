using System;
using System.Collections.Generic;

namespace Drasanex.Battleship.GamePlay.Ships
{
    /// <summary>
    /// A ship on a board. It lies from Position, one cell per step along its orientation, and is
    /// sunk once every cell is hit. A shield deflects the first hit.
    /// </summary>
    public abstract class BaseShip : IShip
    {
        protected BaseShip(CellPoint position, ShipOrientation orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        public CellPoint Position { get; set; }
        public ShipOrientation Orientation { get; set; }
        public bool Shield { get; set; }
        public int NumberOfHits { get; private set; }
        public abstract int Length { get; }
        public abstract ShipType Type { get; }

        public bool Alive
        {
            get { return NumberOfHits < Length; }
        }

        public static BaseShip CreateInstance(ShipType type)
        {
            var position = new CellPoint(0, 0);
            switch (type)
            {
                case ShipType.Destroyer:
                    return new Destroyer(position, ShipOrientation.Horizontal);
                case ShipType.Cruiser:
                    return new Cruiser(position, ShipOrientation.Horizontal);
                case ShipType.Submarine:
                    return new SubmarineX3(position, ShipOrientation.Horizontal);
                case ShipType.Battleship:
                    return new Battleship(position, ShipOrientation.Horizontal);
                case ShipType.AircraftCarrier:
                    return new AircraftCarrier(position, ShipOrientation.Horizontal);
                case ShipType.Decoy:
                    return new DecoyShip(position, ShipOrientation.Horizontal);
                case ShipType.Reinforcement:
                    return new ReinforcementCruiser(position, ShipOrientation.Horizontal);
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// The cells from Position onward, taken when called.
        /// </summary>
        public IEnumerable<CellPoint> GetCells()
        {
            int row, column;
            GetMultiplicators(out row, out column);
            var cells = new List<CellPoint>(Length);
            for (int i = 0; i < Length; i++)
            {
                cells.Add(new CellPoint(Position.Row + i * row, Position.Column + i * column));
            }
            return cells;
        }

        /// <summary>
        /// The step from one cell to the next: (1, 0) for vertical, (0, 1) for horizontal.
        /// </summary>
        public void GetMultiplicators(out int row, out int column)
        {
            row = Orientation == ShipOrientation.Vertical ? 1 : 0;
            column = Orientation == ShipOrientation.Horizontal ? 1 : 0;
        }

        public AttackResult Attack()
        {
            if (Shield)
            {
                Shield = false;
                return AttackResult.ProtectedHit;
            }
            NumberOfHits++;
            return AttackResult.Hit;
        }
    }

    public class Destroyer : BaseShip
    {
        public Destroyer(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 2; } }
        public override ShipType Type { get { return ShipType.Destroyer; } }
    }

    public class Cruiser : BaseShip
    {
        public Cruiser(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 3; } }
        public override ShipType Type { get { return ShipType.Cruiser; } }
    }

    public class SubmarineX3 : BaseShip
    {
        public SubmarineX3(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 3; } }
        public override ShipType Type { get { return ShipType.Submarine; } }
    }

    public class Battleship : BaseShip
    {
        public Battleship(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 4; } }
        public override ShipType Type { get { return ShipType.Battleship; } }
    }

    public class AircraftCarrier : BaseShip
    {
        public AircraftCarrier(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 5; } }
        public override ShipType Type { get { return ShipType.AircraftCarrier; } }
    }

    /// <summary>
    /// The extra cruiser of the Reinforcement weapon.
    /// </summary>
    public class ReinforcementCruiser : BaseShip
    {
        public ReinforcementCruiser(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }
        public override int Length { get { return 3; } }
        public override ShipType Type { get { return ShipType.Reinforcement; } }
    }

    /// <summary>
    /// Gives false ship indication to the enemy. On its board it mimics a real ship of its length:
    /// until revealed it shows as that ship. Sinking it, or a hit on the real ship, reveals it.
    /// </summary>
    public class DecoyShip : BaseShip
    {
        private bool revealed;

        public DecoyShip(CellPoint position, ShipOrientation orientation) : base(position, orientation) { }

        public override int Length { get { return 3; } }

        /// <summary>
        /// Set when the decoy joins its board; null before.
        /// </summary>
        public BaseShip MimicryShip { get; set; }

        public bool Hidden
        {
            get { return MimicryShip != null && !revealed; }
        }

        public override ShipType Type
        {
            get { return Hidden ? MimicryShip.Type : ShipType.Decoy; }
        }

        public void Reveal()
        {
            revealed = true;
        }
    }

    /// <summary>
    /// The ship of a shot that found none: a miss or an invalid shot.
    /// </summary>
    internal class NoShip : IShip
    {
        public static readonly NoShip Instance = new NoShip();

        public bool Alive { get { return false; } }
        public ShipType Type { get { return ShipType.TypesCount; } }
        public int NumberOfHits { get { return 0; } }

        public AttackResult Attack()
        {
            return AttackResult.Miss;
        }

        public IEnumerable<CellPoint> GetCells()
        {
            return new CellPoint[0];
        }
    }
}
