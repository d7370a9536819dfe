/*
 * An immutable board coordinate with value equality: ==, != and Equals all compare Row and Column,
 * and GetHashCode mixes the same two fields, so equal points hash alike.
 */
namespace Drasanex.Battleship.GamePlay
{
    /// <summary>
    /// A cell of a board, row first. Weapon and mine masks are offsets, so + adds both coordinates.
    /// </summary>
    public struct CellPoint
    {
        public CellPoint(int row, int column)
            : this()
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }

        public static CellPoint operator +(CellPoint a, CellPoint b)
        {
            return new CellPoint(a.Row + b.Row, a.Column + b.Column);
        }

        public static bool operator ==(CellPoint a, CellPoint b)
        {
            return a.Row == b.Row && a.Column == b.Column;
        }

        public static bool operator !=(CellPoint a, CellPoint b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is CellPoint && this == (CellPoint)obj;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so (2, 3) gives 794 ^ 3 = 793.
            return Row * 397 ^ Column;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", Row, Column);
        }
    }
}
