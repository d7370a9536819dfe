/*
 * Chooses a whole salvo of cells per turn, with as many shots as provider.GetNumbersAliveShip
 * reports for BoardSide.Right. BeforeShot clears attackedCells, then, when some ship is wounded,
 * spends shots around each ship in HitShips: around a lone hit it walks outward in four
 * directions, and with several hits it takes line cells from GetAllPosiablesCellsOf. Whatever
 * shots remain, or all of them when no ship is wounded, go to random unmarked cells not already in
 * the salvo. The full salvo is then shown as thinking before the base DoShot fires it.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.StateMachine;
using Drasanex.Battleship.GamePlay.Ships;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.AI
{
	public class AISalvo : AIBase
	{

		public AISalvo(BoardSide enemyBoardSide) : base(enemyBoardSide)
		{
		}

		protected int GetNumberOfShots()
		{
			return provider.GetNumbersAliveShip(BoardSide.Right);
		}

		protected override IEnumerator BeforeShot()
		{
			attackedCells.Clear();
			if (!IsAnyHitShip())
			{
				FindCellsForRandomShot(GetNumberOfShots()); 
			}
			else
			{
				int leftShots = GetNumberOfShots();
				// Ships are served in dictionary order, and each call returns the shots still
				// unspent, so later ships may receive none.
				foreach (IShip ship in HitShips.Keys)
				{
					List<CellPoint> hittedCells = FindAllHittedCellsTo(ship);
					if (hittedCells.Count == 1)
					{
						CellPoint hitCell = hittedCells[0];
						leftShots = FindVariantForSalvoShot(ship, hitCell, leftShots);
					}
					else
					{
						leftShots = FindVariantForSalvoShot(ship, hittedCells, leftShots);
					}
				}
				FindCellsForRandomShot(leftShots);
			}
			IEnumerator thinking = ShowAIThinking(attackedCells);
			while (thinking.MoveNext())
			{
				yield return 0;
			}
			yield return null;
		}

		protected override CellPoint FindRandomCellForShot()
		{
			// Redraws up to 100 times to avoid cells already in this salvo; if all draws collide,
			// the invalid point is returned.
			for (int i = 0; i < 100; i++)
			{
				CellPoint cell = base.FindRandomCellForShot();
				if (ContainInList(attackedCells, cell)) continue;
				
				return cell;
			}
			return HelperBase.InvalidPoint;
		}

		private void FindCellsForRandomShot(int leftShots)
		{
			for (int i = 0; i < leftShots; i++)
			{
				CellPoint random = FindRandomCellForShot();
				// Invalid draws are skipped rather than retried, so the salvo can end up shorter
				// than leftShots.
				if (random.Row < 0 || random.Column < 0)
				{
					continue;
				}
				attackedCells.Add(random);
			}
		}


		/// <summary>
		/// Spreads shots outward from a lone hit in all four directions in random order, up to
		/// length - 1 cells each. A direction stops at the board edge, a marked cell or a cell
		/// already in this salvo.
		/// </summary>
		private int FindVariantForSalvoShot(IShip ship, CellPoint hitCell, int leftShots)
		{
			// With no shots left, nothing is added and the count passes through unchanged.
			if (leftShots < 1) return leftShots;

			int length = GetLenghtOfShip(ship.Type);
			bool rightAccessible = true;
			bool leftAccessible = true;
			bool upAccessible = true;
			bool downAccessible = true;
			int rightOffset = 1;
			int leftOffset = 1;
			int upOffset = 1;
			int downOffset = 1;
			while ((rightAccessible || leftAccessible
				|| downAccessible || upAccessible)
				&& leftShots > 0)
			{
				int r = Random.Range(0, 4); 
				switch ((Side)r)
				{
					case Side.Right:
						if (!rightAccessible)
						{
							// Inside the while loop, continue skips the rest of this pass and
							// draws a new direction.
							continue;
						}
						else if (rightOffset >= length
							|| (hitCell.Column + rightOffset) > 9
							|| IsCellMarked(hitCell.Row, hitCell.Column + rightOffset)
							|| ContainInList(attackedCells, hitCell.Row, hitCell.Column + rightOffset))
						{
							rightAccessible = false;
						}
						else
						{
							attackedCells.Add(
								new CellPoint(hitCell.Row, hitCell.Column + rightOffset));
							leftShots--;
							rightOffset++;
						}
						break;
					case Side.Left:
						if (!leftAccessible)
						{
							continue;
						}
						else if (leftOffset >= length
							|| (hitCell.Column - leftOffset) < 0
							|| IsCellMarked(hitCell.Row, hitCell.Column - leftOffset)
							|| ContainInList(attackedCells, hitCell.Row, hitCell.Column - leftOffset))
						{
							leftAccessible = false;
						}
						else
						{
							attackedCells.Add(
								new CellPoint(hitCell.Row, hitCell.Column - leftOffset));
							leftShots--;
							leftOffset++;
						}
						break;
					case Side.Up:
						if (!upAccessible)
						{
							continue;
						}
						else if (upOffset >= length
							|| (hitCell.Row - upOffset) < 0
							|| IsCellMarked(hitCell.Row - upOffset, hitCell.Column)
							|| ContainInList(attackedCells, hitCell.Row - upOffset, hitCell.Column))
						{
							upAccessible = false;
						}
						else
						{
							attackedCells.Add(
								new CellPoint(hitCell.Row - upOffset, hitCell.Column));
							leftShots--;
							upOffset++;
						}
						break;
					case Side.Down:
						if (!downAccessible)
						{
							continue;
						}
						else if (downOffset >= length
							|| (hitCell.Row + downOffset) > 9
							|| IsCellMarked(hitCell.Row + downOffset, hitCell.Column)
							|| ContainInList(attackedCells, hitCell.Row + downOffset, hitCell.Column))
						{
							downAccessible = false;
						}
						else
						{
							attackedCells.Add(
								new CellPoint(hitCell.Row + downOffset, hitCell.Column));
							leftShots--;
							downOffset++;
						}
						break;
				}
			}
			return leftShots;
		}

		private int FindVariantForSalvoShot(IShip ship, List<CellPoint> hitCells, int leftShots)
		{
			if (leftShots < 1) return leftShots;
			List<CellPoint> cells = GetAllPosiablesCellsOf(
				ship,
				CheckOrientation(hitCells), 
				hitCells);
			// Takes candidates in the order returned, up to the shots left; for example, 5
			// candidates with 3 shots left adds 3 cells and returns 0.
			List<CellPoint> ranged = 
				cells.GetRange(
					0, 
					cells.Count > leftShots ? leftShots : cells.Count);
			leftShots -= ranged.Count;
			attackedCells.AddRange(ranged);
			cells.Clear();
			ranged.Clear();
			return leftShots;
		}
	}
}
