/*
 * Holds the shared state and shot cycle for computer opponents. MakeShot runs the subclass's
 * BeforeShot, which fills attackedCells and shows fake targets, then DoShot, which asks the
 * provider to fire at those cells and builds activeShot from the outcome, then AfterShot, which
 * folds that outcome into HitShips, DestroyedShips and ProtectedCells and archives it in
 * PreviousShots. MineMoveResult and PlayerTorpedoResult send results of other attacks through the
 * same AfterShot path, so the AI's memory also covers those. Targeting helpers derive candidate
 * cells from earlier hits and read the enemy board through the provider, which must be set before
 * any shot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.AI
{
	public abstract class AIBase
	{
		/// <summary>
		/// Base count of decoy targets shown while thinking; also used as an initial list capacity.
		/// </summary>
		protected const int NumberOfThoughts = 4;

		protected readonly BoardSide EnemyBoardSide;
		protected readonly List<ShotResult> PreviousShots;
		/// <summary>
		/// Hits recorded per ship that is still alive; a ship's entry is removed once it sinks, so
		/// a non-empty map means a wounded ship remains to finish.
		/// </summary>
		protected readonly Dictionary<IShip, int> HitShips;
		/// <summary>
		/// Cells whose latest attack came back as ProtectedHit, kept so subclasses can fire at them
		/// again.
		/// </summary>
		protected readonly List<CellPoint> ProtectedCells;
		protected readonly List<IShip> DestroyedShips;
		/// <summary>
		/// Cells chosen for the current turn; filled by BeforeShot and handed to the provider in
		/// DoShot.
		/// </summary>
		protected List<CellPoint> attackedCells;
		
		/// <summary>
		/// Result being processed; it is set before AfterShot runs, and AfterShot archives it and
		/// sets it back to null.
		/// </summary>
		protected ShotResult activeShot;

		protected IAILogicProvider provider;

		protected abstract IEnumerator BeforeShot();

		protected AIBase(BoardSide enemyBoardSide)
		{
			EnemyBoardSide = enemyBoardSide;
			PreviousShots = new List<ShotResult>();
			HitShips = new Dictionary<IShip, int>();
			DestroyedShips = new List<IShip>();
			attackedCells = new List<CellPoint>();
			ProtectedCells = new List<CellPoint>();
		}

		
		/// <summary>
		/// Cells occupied by each ship type; an unknown type is logged and yields -1, which makes
		/// the outward extension in GetAllPosiablesCellsOf add nothing.
		/// </summary>
		protected int GetLenghtOfShip(ShipType type)
		{
			switch (type)
			{
				case ShipType.AircraftCarrier: return 5;
				case ShipType.Battleship: return 4;
				case ShipType.Cruiser: return 3;
				case ShipType.Submarine: return 3;
				case ShipType.Destroyer: return 2;
				case ShipType.Reinforcement: return 3;
				default:
					Logger.Error("Error: there is no ShipType with name: " + type);
					return -1;
			}
		}

		public virtual void SetProvider(IAILogicProvider provider)
		{
			this.provider = provider;
		}

		/// <summary>
		/// The dictionary maps each AttackInfo to the cell it concerns, and AddResultOfPoint takes
		/// them as cell then info.
		/// </summary>
		public void MineMoveResult(Dictionary<AttackInfo, CellPoint> result)
		{
			activeShot = new ShotResult();
			foreach (var pair in result)
			{
				activeShot.AddResultOfPoint(pair.Value, pair.Key);
			}
			AfterShot();
		}

		/// <summary>
		/// Same recording path as MineMoveResult, used for the player's torpedo results.
		/// </summary>
		public void PlayerTorpedoResult(Dictionary<AttackInfo, CellPoint> result)
		{
			activeShot = new ShotResult();
			foreach (var pair in result)
			{
				activeShot.AddResultOfPoint(pair.Value, pair.Key);
			}
			AfterShot();
		}

		/// <summary>
		/// Drains each nested enumerator by hand, yielding once per inner step, so whoever runs
		/// MakeShot sees one flat sequence; AfterShot runs only after DoShot has finished filling
		/// activeShot.
		/// </summary>
		public IEnumerator MakeShot()
		{
			//show targets for thinking
			IEnumerator beforeShot = BeforeShot();
			while (beforeShot.MoveNext())
			{
				yield return 0;
			}
			//finaly shot
			IEnumerator doShot = DoShot();
			while (doShot.MoveNext())
			{
				yield return 0;
			}

			AfterShot();
		}

		//after that we will get result of the finally shot
		protected virtual IEnumerator DoShot()
		{
			// The provider fills this dictionary while its enumerator runs, so it is read only
			// after that enumerator is exhausted.
			Dictionary<AttackInfo, CellPoint> outDictionaty =
				new Dictionary<AttackInfo, CellPoint>();
			IEnumerator shot = provider.Shot(outDictionaty, attackedCells);
			while (shot.MoveNext())
			{
				yield return 0;
			}
			activeShot = new ShotResult();
			foreach (var pair in outDictionaty)
			{
				activeShot.AddResultOfPoint(pair.Value, pair.Key);
			}
			yield return null;
		}

		protected void AfterShot()
		{

			// Keys are the attacked cells, values hold the result and the ship that was struck.
			foreach (var pair in activeShot.ResultOfPoints)
			{
				// A renewed attack on a protected cell first removes every copy of it; if it is
				// still protected, the ProtectedHit branch below adds it back once.
				if (ContainInList(ProtectedCells, pair.Key))
				{
					for (int i = 0; i < ProtectedCells.Count; i++)
					{
						CellPoint point = ProtectedCells[i];
						if (point.Equals(pair.Key))
						{
							ProtectedCells.RemoveAt(i);
							// Steps back after RemoveAt so the element that shifted into slot i is
							// also checked.
							i--;
						}
					}
				}
				if (pair.Value.Result == AttackResult.Hit)
				{
					if (!HitShips.ContainsKey(pair.Value.Ship))
					{
						HitShips.Add(pair.Value.Ship, 0);
					}
					HitShips[pair.Value.Ship]++;
					// A sunk ship leaves HitShips so targeting stops chasing it, and
					// DestroyedShips keeps each sunk ship only once.
					if (!pair.Value.Ship.Alive)
					{
						HitShips.Remove(pair.Value.Ship);
						if (!DestroyedShips.Contains(pair.Value.Ship))
						{
							DestroyedShips.Add(pair.Value.Ship);
						}
					}
				}
				else if (pair.Value.Result == AttackResult.ProtectedHit)
				{
					ProtectedCells.Add(pair.Key);
				}
			}
			AddShotResultToList();
		}

		protected bool ContainInList(List<CellPoint> list, CellPoint point)
		{
			foreach (CellPoint p in list)
			{
				if (p.Equals(point)) return true;
			}
			return false;
		}

		protected bool ContainInList(List<CellPoint> list, int row, int column)
		{
			foreach (var point in list)
			{
				if (point.Row == row && point.Column == column) return true;
			}
			return false;
		}

		protected virtual CellPoint FindRandomCellForShot()
		{
			return GetRandomCellPoint();
		}

		private CellPoint GetRandomCellPoint()
		{
			// Integer Random.Range excludes its upper bound, so rows and columns fall in 0..9;
			// draws repeat until a Clear cell comes up.
			var row = Random.Range(0, 10);
			var column = Random.Range(0, 10);
			while (IsCellMarked(row,column))
			{
				row = Random.Range(0, 10);
				column = Random.Range(0, 10);
			}
			return new CellPoint(row, column);
		}

		protected bool IsCellMarked(CellPoint cell)
		{
			return CellState.Clear != provider.GetBoard(EnemyBoardSide)[cell];
		}
		protected bool IsCellMarked(int row, int column)
		{
			return CellState.Clear != provider.GetBoard(EnemyBoardSide)[row, column];
		}

		protected bool IsAnyHitShip()
		{
			return HitShips.Count > 0;
		}

		/// <summary>
		/// Scans every archived shot and collects the distinct cells whose result names this ship,
		/// in the order they were attacked.
		/// </summary>
		protected List<CellPoint> FindAllHittedCellsTo(IShip ship)
		{
			List<CellPoint> listCell = new List<CellPoint>(NumberOfThoughts);
			foreach (var prevShot in PreviousShots)
			{
				foreach (var attackedCell in prevShot.ResultOfPoints.Keys)
				{
					if (ship != prevShot.ResultOfPoints[attackedCell].Ship) continue;
					if (ContainInList(listCell, attackedCell)) continue;
					listCell.Add(attackedCell);
				}
			}
			return listCell; 
		}

		private void AddShotResultToList()
		{
			PreviousShots.Add(activeShot);
			activeShot = null;
		}

		/// <summary>
		/// Judges the orientation from the first two cells only: a shared row means Horizontal, a
		/// shared column means Vertical, and fewer than two cells or a diagonal pair give Unknown.
		/// </summary>
		protected ShipOrientation CheckOrientation(List<CellPoint> cells)
		{
			ShipOrientation orientation = ShipOrientation.Unknown;
			if (cells.Count < 2)
			{
				return orientation;
			}
			CellPoint first = cells[0];
			CellPoint second = cells[1];
			if (first.Row == second.Row)
			{
				orientation = ShipOrientation.Horizontal;
			}
			else if (first.Column == second.Column)
			{
				orientation = ShipOrientation.Vertical;
			}
			return orientation;
		}

		/// <summary>
		/// The position is a column for Horizontal and a row otherwise, so Unknown is treated like
		/// Vertical; the other coordinate is copied from another.
		/// </summary>
		protected CellPoint GetCellPoint(
			int position, 
			CellPoint another, 
			ShipOrientation orientation)
		{
			if (orientation == ShipOrientation.Horizontal)
			{
				return new CellPoint(another.Row, position);
			}
			return new CellPoint(position, another.Column);
			
		}

		/// <summary>
		/// Returns the unhit gaps between the outermost hits, followed by clear cells beyond both
		/// ends in random interleaving. For example, a Battleship (length 4) hit at columns 3 and 4
		/// gives min 3, max 4 and available 3, so columns 2 and 1 on the left and 5 and 6 on the
		/// right can be added, each side stopping early at the edge or a non-Clear cell.
		/// </summary>
		protected List<CellPoint> GetAllPosiablesCellsOf(
			IShip ship, 
			ShipOrientation orientation,
			List<CellPoint> hitCells)
		{

			List<CellPoint> cells = new List<CellPoint>();
			int length = GetLenghtOfShip(ship.Type);
			Logger.Log("Call to GetAllPosiablesCellsOf()"
				+ orientation + " " + hitCells.Count, LoggerActor.AI);
			// GetAttackList only widens these bounds, so they start out of range: max below any
			// index and min at the row count.
			int max = -1;
			int min = provider.GetBoard(EnemyBoardSide).CountRows;
			List<int> positions = GetAttackList(orientation, hitCells, ref min, ref max);
			// Gap cells strictly between min and max are added without checking the board state.
			int position = min + 1;
			for (; position < max; position++)
			{
				if (positions.Contains(position)) continue;
				cells.Add(
					GetCellPoint(position, hitCells[0], orientation));
			}
			bool isLeftAccesible = true;
			bool isRightAccesible = true;
			int subOffset = 1;
			int offset = 1;
			// Each side may add up to available - 1 cells, since its offset must stay below
			// available.
			int available = length - (max - min);
			while (isLeftAccesible || isRightAccesible)
			{
				// A random side is tried each pass, and the loop ends only after both sides have
				// been blocked.
				int r = Random.Range(0, 2); 
				switch (r)
				{
					case 0:
						if (min - subOffset >= 0 && subOffset < available)
						{
							position = min - subOffset;
							CellPoint cell = GetCellPoint(position, hitCells[0], orientation);
							if (provider.GetBoard(EnemyBoardSide)[cell] == CellState.Clear)
							{
								cells.Add(cell);
								subOffset++;
							}
							else
							{
								isLeftAccesible = false;
							}
						}
						else
						{
							isLeftAccesible = false;
						}
						break;
					case 1:
						if (max + offset <= 9 && offset < available)
						{
							position = max + offset;
							CellPoint cell = GetCellPoint(position, hitCells[0], orientation);
							if (provider.GetBoard(EnemyBoardSide)[cell] == CellState.Clear)
							{
								cells.Add(cell);
								offset++;
							}
							else
							{
								isRightAccesible = false;
							}
						}
						else
						{
							isRightAccesible = false;
						}
						break;
				}
			}
			return cells;
		}

		/// <summary>
		/// Projects each hit onto the ship's axis (columns for Horizontal, rows otherwise), keeping
		/// the order of hitCells and widening min and max to cover every value.
		/// </summary>
		protected static List<int> GetAttackList(
			ShipOrientation orientation,
			List<CellPoint> hitCells,
			ref int min, ref int max)
		{
			List<int> rows = new List<int>(hitCells.Count);
			for (int i = 0; i < hitCells.Count; i++)
			{
				if (orientation == ShipOrientation.Horizontal)
				{
					rows.Add(hitCells[i].Column);
				}
				else
				{
					rows.Add(hitCells[i].Row);
				}
				if (rows[i] > max) { max = rows[i]; }
				if (rows[i] < min) { min = rows[i]; }
			}
			return rows;
		}

		/// <summary>
		/// Expects a non-empty list because it logs the last cell, then steps through the
		/// provider's decoy display one yield at a time.
		/// </summary>
		protected virtual IEnumerator ShowAIThinking(List<CellPoint> list)
		{
			Logger.Log("Show AI Thinking: " + list[list.Count - 1].Row + list[list.Count - 1].Column, LoggerActor.AI);
			IEnumerator fakeTargets = provider.ShowAIFakeTargets(list, EnemyBoardSide);
			while (fakeTargets.MoveNext())
			{
				yield return null;
			}
		}

		protected bool IsCellCorrect(CellPoint cell)
		{
			return IsCellCorrect(cell.Row, cell.Column);
		}

		/// <summary>
		/// Checks the cell against the enemy board's actual row and column counts.
		/// </summary>
		protected bool IsCellCorrect(int row, int column)
		{
			IReadOnlyBoard board = provider.GetBoard(EnemyBoardSide);
			if (column < 0 || column >= board.CountColumns 
				|| row < 0 || row >= board.CountRows)
			{
				return false;
			}
			return true;
		}
	}
}
