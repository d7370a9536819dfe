/*
 * Chooses one target cell per turn for the classic one-shot game. BeforeShot tries, in order, a
 * random cell that earlier returned ProtectedHit, then cells around the ship with the most
 * recorded hits, and otherwise a random unmarked cell, and puts that single cell in attackedCells
 * for the base DoShot. With one known hit it probes a clear neighbour; with several it fills a gap
 * between hits or extends the line at an end, falling back to a random cell if neither works.
 * Before firing it shows a few nearby decoy cells with the real target last.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.AI
{
	public class AIClassic : AIBase
	{

		/// <summary>
		/// The single target of the current turn; it keeps its value between turns when no branch
		/// assigns a new one.
		/// </summary>
		private CellPoint attackedCell;

		public AIClassic(BoardSide enemyBoardSide) : base(enemyBoardSide)
		{
		}

		protected override IEnumerator BeforeShot()
		{
			if (ProtectedCells.Count > 0)
			{
				int index = Random.Range(0, ProtectedCells.Count);
				attackedCell = ProtectedCells[index];
			}
			else if (IsAnyHitShip())
			{
				IShip shipTarget = FindMaxHitShip();
				Logger.Assert(shipTarget != null, "There is no hit ship");
				List<CellPoint> hittedCells = FindAllHittedCellsTo(shipTarget);
				// FindAllHittedCellsTo returns distinct cells, so a count of one means only a
				// single hit on this ship is known.
				if (hittedCells.Count == 1)
				{
					FindVariationForOneHit(hittedCells);
				}
				else
				{
					FindVariationForFewHits(hittedCells);
				}
			}
			else
			{
				attackedCell = FindRandomCellForShot();
			}
			attackedCells.Clear();
			attackedCells.Add(attackedCell);

			IEnumerator thinking = ShowAIThinking(attackedCell);
			while (thinking.MoveNext())
			{
				yield return 0;
			}
			yield return null;
		}

		private void FindVariationForOneHit(List<CellPoint> cells)
		{
			CellPoint cell = cells[0];
			// Caps the random direction draws at 100; setting it to 0 after a success ends the
			// loop, and if no draw succeeds attackedCell keeps its previous value.
			int deadlock = 100;

			while (deadlock-- > 0)
			{
				int r = UnityEngine.Random.Range(0, 4); 
				switch ((Side)r)
				{
					case Side.Left:
						if (cell.Column > 0
							&& provider.GetBoard(EnemyBoardSide)[cell.Row, cell.Column - 1]
							== CellState.Clear)
						{
							attackedCell = new CellPoint(cell.Row, cell.Column - 1);
							deadlock = 0;
						}
						break;
					case Side.Up:
						if (cell.Row > 0
							&& provider.GetBoard(EnemyBoardSide)[cell.Row - 1, cell.Column]
							== CellState.Clear)
						{
							attackedCell = new CellPoint(cell.Row - 1, cell.Column);
							deadlock = 0;
						}
						break;
					case Side.Right:
						if (cell.Column < 9
							&& provider.GetBoard(EnemyBoardSide)[cell.Row, cell.Column + 1] 
							== CellState.Clear)
						{
							attackedCell = new CellPoint(cell.Row, cell.Column + 1);
							deadlock = 0;
						}
						break;
					case Side.Down:
						if (cell.Row < 9
							&& provider.GetBoard(EnemyBoardSide)[cell.Row + 1, cell.Column] 
							== CellState.Clear)
						{
							attackedCell = new CellPoint(cell.Row + 1, cell.Column);
							deadlock = 0;
						}
						break;
					default:
						Logger.Log("Error with chose side for next shot", LoggerActor.Test);
                        break;
				}
			}
		}

		

		private void FindVariationForFewHits(List<CellPoint> cells)
		{
			ShipOrientation orientation = CheckOrientation(cells);
			CellPoint suitable = FindSuitableCell(cells, orientation);
			// A negative row or column from FindSuitableCell means no candidate, which triggers
			// the random fallback.
			if (suitable.Row >= 0 && suitable.Column >= 0)
			{
				attackedCell = suitable;
			}
			else
			{
				attackedCell = FindRandomCellForShot();
			}
		}

		private CellPoint FindSuitableCell(
			List<CellPoint> cells, 
			ShipOrientation orientation)
		{
			Logger.Log("Call to FindSuitableCell()"
				+ orientation + " " + cells.Count, LoggerActor.AI);
			int max = -1;
			int min = 10;
			List<int> positions = new List<int>(cells.Count);
			for (int i = 0; i < cells.Count; i++)
			{
				if (orientation == ShipOrientation.Horizontal)
				{
					positions.Add(cells[i].Column);
				}
				else
				{
					positions.Add(cells[i].Row);
				}
				if (positions[i] > max) { max = positions[i]; }
				if (positions[i] < min) { min = positions[i]; }
			}
			// The first unhit position between the outermost hits is returned without a board
			// check; for example, hits at columns 4 and 6 in row 2 give (2,5), while hits at 4 and
			// 5 leave no gap and fall through to the ends.
			int position = min + 1;
			for (; position != max; position++)
			{
				if (positions.Contains(position))
				{
					continue;
				}
				return GetCellPoint(position, cells[0], orientation);
			}
			bool isLeftAccesible = true;
			bool isRightAccesible = true;
			// Picks an end at random and looks one cell past it; a side is given up after a failed
			// check, and when both fail the invalid point is returned.
			while (isLeftAccesible || isRightAccesible)
			{
				int r = Random.Range(0, 2); 
				switch (r)
				{
					case 0:
						if (min > 0)
						{
							position = min - 1;
							CellPoint cell = GetCellPoint(position, cells[0], orientation);
							if (provider.GetBoard(EnemyBoardSide)[cell] == CellState.Clear)
							{
								return cell;
							}
						}
						isLeftAccesible = false;
						break;
					case 1:
						if (max < 9)
						{
							position = max + 1;
							CellPoint cell = GetCellPoint(position, cells[0], orientation);
							if (provider.GetBoard(EnemyBoardSide)[cell] == CellState.Clear)
							{
								return cell;
							}
						}
						isRightAccesible = false;
						break;
				}
			}
			return HelperBase.InvalidPoint;
		}

		/// <summary>
		/// Only a strictly larger count replaces the current choice, so ties keep the ship met
		/// first in dictionary order; the result is null when HitShips is empty.
		/// </summary>
		protected IShip FindMaxHitShip()
		{
			int maxNubmer = 0;
			IShip maxShip = null;
			foreach (IShip ship in HitShips.Keys)
			{
				int number = HitShips[ship];
				if (number > maxNubmer)
				{
					maxNubmer = number;
					maxShip = ship;
				}
			}
			return maxShip;
		}

		protected IEnumerator ShowAIThinking(CellPoint cell)
		{
			List<CellPoint> listForThinkingShow = FindRandomListOfCellsFor(cell);

			IEnumerator thinking = ShowAIThinking(listForThinkingShow);
			while (thinking.MoveNext())
			{
				yield return 0;
			}
			yield return null;

		}

		protected List<CellPoint> FindRandomListOfCellsFor(CellPoint cell)
		{
			// Makes 5 to 7 draws, each offset by -2..2 in row and column; draws that are off the
			// board, already marked, repeated or equal to the target are dropped, so fewer decoys
			// may result.
			int number = NumberOfThoughts + Random.Range(1, 4);
			List<CellPoint> list = new List<CellPoint>(number);
			for (int i = 0; i < number; i++)
			{
				int row = cell.Row + Random.Range(-2, 3);
				int column = cell.Column + Random.Range(-2, 3);
				if (!IsCellCorrect(row, column) || IsCellMarked(row, column)
				    || ContainInList(list, row, column))
				{
					continue;
				}
				if (cell.Row != row || cell.Column != column)
				    list.Add(new CellPoint(row, column));
			}
			// The real target always comes last, which is the cell ShowAIThinking logs.
			list.Add(cell);
			return list;
		}
	}
}
