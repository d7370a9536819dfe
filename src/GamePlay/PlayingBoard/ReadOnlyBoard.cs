/*
 * Defines four cell states and a read-only board that exposes its ships, row and column counts,
 * and cell lookup by row and column or by CellPoint. It also offers bounds checking and ship
 * placement tests.
 */
namespace Drasanex.Battleship.GamePlay.PlayingBoard
{
	using global::System.Collections.Generic;
    using Drasanex.Battleship.GamePlay.Ships;

    public enum CellState
	{
		Unknown,
		Clear,
		Miss,
		Hit
	}

    public interface IReadOnlyBoard
    {
		IEnumerable<IShip> Ships
		{
			get;
		}
		
        int CountRows { get; }
        int CountColumns { get; }
        CellState this[int row, int column] { get; }
        CellState this[CellPoint point] { get; }
		bool BoundsChecking(CellPoint point);
		bool TestSetShip(IShip ship);
    }
}
