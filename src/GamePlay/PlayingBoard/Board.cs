using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.Ships;

namespace Drasanex.Battleship.GamePlay.PlayingBoard
{
    /// <summary>
    /// One side's sea: the state of each cell and the ships on it. Cells start Clear.
    /// </summary>
    public class Board : IReadOnlyBoard
    {
        private readonly CellState[,] cells;
        private readonly List<IShip> ships = new List<IShip>();

        public Board(int rows, int columns)
        {
            cells = new CellState[rows, columns];
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    cells[row, column] = CellState.Clear;
                }
            }
        }

        public IEnumerable<IShip> Ships
        {
            get { return ships; }
        }

        public int CountRows
        {
            get { return cells.GetLength(0); }
        }

        public int CountColumns
        {
            get { return cells.GetLength(1); }
        }

        public CellState this[int row, int column]
        {
            get { return cells[row, column]; }
            set { cells[row, column] = value; }
        }

        public CellState this[CellPoint point]
        {
            get { return this[point.Row, point.Column]; }
            set { this[point.Row, point.Column] = value; }
        }

        public static bool BoundsChecking(CellPoint point, CellPoint dimension)
        {
            return point.Row >= 0 && point.Row < dimension.Row && point.Column >= 0 && point.Column < dimension.Column;
        }

        public bool BoundsChecking(CellPoint point)
        {
            return BoundsChecking(point, new CellPoint(CountRows, CountColumns));
        }

        /// <summary>
        /// True when the ship lies inside the board and on no ship of it. Ships may touch.
        /// </summary>
        public bool TestSetShip(IShip ship)
        {
            return ship.GetCells().All(cell => BoundsChecking(cell) && GetShip(cell) == null);
        }

        public void AddShip(IShip ship)
        {
            ships.Add(ship);
        }

        /// <summary>
        /// The ship on the cell, or null.
        /// </summary>
        public IShip GetShip(CellPoint point)
        {
            return ships.FirstOrDefault(ship => ship.GetCells().Contains(point));
        }
    }
}
