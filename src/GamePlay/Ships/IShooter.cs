/*
 * Lists shot outcomes and a ship contract that reports whether it is alive, its type, its hit
 * count, its cells and an Attack result.
 */
namespace Drasanex.Battleship.GamePlay.Ships
{
	using System.Collections.Generic;

	public enum AttackResult
	{
		Miss
		,Hit
		,ProtectedHit
		,InvalidShot
		,DecoyClose
		,DecoyOpen
	}

	public interface IShip
	{
		bool Alive { get; }
		ShipType Type { get; }
		int NumberOfHits { get; }

		AttackResult Attack();
		IEnumerable<CellPoint> GetCells();
	}
}
