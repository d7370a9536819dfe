/*
 * Drives an AI opponent's turn that prefers a super weapon over a plain shot whenever any weapon
 * other than SimpleShot is available. BeforeShot gathers candidate cells next to ships already
 * hit. ChoseOptimalShot then scores every board position for each available weapon, with Supernova
 * using its own rule, and stores the winning weapon and target in usedSuperWeapon and
 * superWeaponTargetCell. DoShot reads those two fields, so BeforeShot must run first in each turn.
 * When no usable target is found, both coroutines defer to the AIClassic versions instead.
 * SetProvider must be given a provider that also implements IAISupeWeaponLogicProvider, since it
 * is cast to that interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.UI.GamePlay;
using Drasanex.Battleship.GamePlay.StateMachine;

namespace Drasanex.Battleship.AI
{
    public class AISuper: AIClassic
    {
        /// <summary>
        /// Scoring weights used by ChoseOptimalShot: each clear cell under a weapon's area adds 1,
        /// plus 2 more if it is in potentialCells and 3 more if it is in ProtectedCells, so a clear
        /// cell in both lists adds 6. SeaMine scoring takes only the base 1.
        /// </summary>
        private const int CostOfClearCell = 1;
        private const int CostOfPotentialCell = 2;
        private const int CostOfProtectedCell = 3;
        /// <summary>
        /// Clear cells beside hit ships, rebuilt each turn by FindPotentialCells and cleared at the
        /// start of BeforeShot so that candidates from an earlier turn do not raise scores.
        /// </summary>
        private readonly List<CellPoint> potentialCells;
        private readonly List<CellPoint> seaMineAreaMask;
        /// <summary>
        /// Columns a Torpedo may not target, recomputed by FindBannedColumns before each torpedo
        /// scan.
        /// </summary>
        private readonly List<int> bannedColumsForTorpedo;

        /// <summary>
        /// Weapon list fetched on the first ReadySuperWeapon call and reused afterwards;
        /// availability is read from these same objects every turn.
        /// </summary>
        private List<ISuperWeapon> weapons;
        /// <summary>
        /// Weapon chosen in BeforeShot for this turn; null makes DoShot take the classic path.
        /// </summary>
        private ISuperWeapon usedSuperWeapon;
        private IAISupeWeaponLogicProvider superWeaponProvider;
        /// <summary>
        /// Target chosen by ChoseOptimalShot, or (-1, -1) when no position was chosen.
        /// </summary>
        private CellPoint superWeaponTargetCell;

        public AISuper(GamePlayHUD.BoardSide enemyBoardSide) : base(enemyBoardSide)
        {
            potentialCells = new List<CellPoint>(5);
            bannedColumsForTorpedo = new List<int>(10);
            // Fixed 5x5 mask of offsets -2..2 around the target, used for SeaMine in place of the
            // weapon's own AttackAreaMask.
            seaMineAreaMask = new List<CellPoint>(25)
            {
                new CellPoint(-2, -2), new CellPoint(-2, -1), new CellPoint(-2, 0), new CellPoint(-2, 1), new CellPoint(-2, 2),
                new CellPoint(-1, -2), new CellPoint(-1, -1), new CellPoint(-1, 0), new CellPoint(-1, 1), new CellPoint(-1, 2),
                new CellPoint(0, -2), new CellPoint(0, -1), new CellPoint(0,  0), new CellPoint(0,  1), new CellPoint(0,  2),
                new CellPoint(1, -2), new CellPoint(1, -1), new CellPoint(1,  0), new CellPoint(1,  1), new CellPoint(1,  2),
                new CellPoint(2, -2), new CellPoint(2, -1), new CellPoint(2,  0), new CellPoint(2,  1), new CellPoint(2,  2),
            };
        }

        public override void SetProvider(IAILogicProvider provider)
        {
            // The cast throws InvalidCastException if the provider does not implement
            // IAISupeWeaponLogicProvider; the same object is also handed to the base class.
            superWeaponProvider = (IAISupeWeaponLogicProvider)provider;
            base.SetProvider(provider);
        }

        // Check available superweapon to use (exclude simple shot)
        private bool ReadySuperWeapon()
        {
            // ToList takes the provider's weapons once; later calls only re-check Available on the
            // same objects.
            if (weapons == null)
            {
                weapons = superWeaponProvider.GetAIWeapons().ToList();
            }
            foreach (var weapon in weapons)
            {
                // Exact type comparison, so only SimpleShot itself is excluded; any other
                // available weapon makes this return true.
                if (weapon.Available && weapon.GetType() != typeof(SimpleShot))
                {
                    return true;
                }
            }
            return false;
        }

        protected override IEnumerator BeforeShot()
        {
            // Per-turn state is reset first so that a weapon chosen last turn is not fired again
            // by DoShot.
            usedSuperWeapon = null;
            potentialCells.Clear();

            // Check potential cells if super weapon are ready
            if (ReadySuperWeapon())
            {
                // Potential cells exist only when a ship has been hit; otherwise scoring relies on
                // clear and protected cells alone.
                if (IsAnyHitShip())
                {
                    FindPotentialCells();
                }

                // Find optimal cell
                superWeaponTargetCell = ChoseOptimalShot();

                // usedSuperWeapon may still be set when IsCellCorrect rejects the target, because
                // Supernova can choose a weapon with row and column left at -1. It is nulled here
                // so that DoShot also takes the classic path.
                if (!IsCellCorrect(superWeaponTargetCell))
                {
                    potentialCells.Clear();
                    usedSuperWeapon = null;
                    // Do simple shot
                    var simpleShot = base.BeforeShot();
                    // The base coroutine is drained step by step, yielding once per step so that
                    // it runs inside this one.
                    while (simpleShot.MoveNext())
                    {
                        yield return 0;
                    }
                    yield break;
                }

                // Show AI Target what use super weapon
                var listForThinkingShow = FindRandomListOfCellsFor(superWeaponTargetCell);
                // usedSuperWeapon is set here, because ChoseOptimalShot only stores a target
                // together with a weapon, so ShowAIThinking shows that weapon's fake targets.
                var thinking = ShowAIThinking(listForThinkingShow, usedSuperWeapon);
                while (thinking.MoveNext())
                {
                    yield return 0;
                }
            }
            // Else default
            else
            {
                var defaultShot = base.BeforeShot();
                while (defaultShot.MoveNext())
                {
                    yield return 0;
                }
            }
            // Yields one final step after either path.
            yield return null;
        }

        protected override IEnumerator DoShot()
        {
            // ReadySuperWeapon is checked again so that the super shot fires only if an eligible
            // weapon is still available at fire time.
            if (usedSuperWeapon != null && ReadySuperWeapon())
            {
                // The provider fills this map with AttackInfo keys and cell values; the loop below
                // inverts it into the cell-keyed ShotResult.
                var dicForResult = new Dictionary<AttackInfo, CellPoint>();
                // Shot by super weapon
                var superShot = superWeaponProvider.Shot(dicForResult, usedSuperWeapon, superWeaponTargetCell);
                while (superShot.MoveNext())
                {
                    yield return 0;
                }

                activeShot = new ShotResult();
                foreach (var pair in dicForResult)
                {
                    // AddResultOfPoint uses Dictionary.Add, so each cell may appear only once
                    // among the values.
                    activeShot.AddResultOfPoint(pair.Value, pair.Key);
                }
            }
            // Else default
            else
            {
                var defaultShot = base.DoShot();
                while (defaultShot.MoveNext())
                {
                    yield return 0;
                }
            }
            yield return 0;
        }

        /// <summary>
        /// For each hit ship, adds the clear cells that could still hold the rest of it. With a
        /// single hit it walks outward in all four directions up to the ship's length, stopping a
        /// direction at the board edge or at the first non-clear cell. For example, a hit at (4, 4)
        /// on a length-3 ship with row 4 clear to the right adds (4, 5), (4, 6) and (4, 7). With
        /// two or more hits it uses the hits' orientation and GetAllPosiablesCellsOf.
        /// </summary>
        private void FindPotentialCells()
        {
            var board = provider.GetBoard(EnemyBoardSide);

            foreach (var ship in HitShips.Keys)
            {
                var hittedCells = FindAllHittedCellsTo(ship);
                int len = GetLenghtOfShip(ship.Type);
                if (hittedCells.Count == 1)
                {
                    // find cells around that
                    var cell = hittedCells.First();
                    bool rightSide = true;
                    bool leftSide = true;
                    bool upSide = true;
                    bool downSide = true;
                    // The loop ends once all four directions are blocked or i passes len.
                    for (int i = 1; (rightSide || leftSide || upSide || downSide) && i <= len; i++)
                    {
                        if (rightSide && cell.Column + i < board.CountColumns && board[cell.Row, cell.Column + i] == CellState.Clear)
                        {
                            potentialCells.Add(new CellPoint(cell.Row, cell.Column + i));
                        }
                        else
                        {
                            rightSide = false;
                        }

                        if (leftSide && cell.Column - i >= 0 && board[cell.Row, cell.Column - i] == CellState.Clear)
                        {
                            potentialCells.Add(new CellPoint(cell.Row, cell.Column - i));
                        }
                        else
                        {
                            leftSide = false;
                        }

                        if (upSide && cell.Row - i >= 0 && board[cell.Row - i, cell.Column] == CellState.Clear)
                        {
                            potentialCells.Add(new CellPoint(cell.Row - i, cell.Column));
                        }
                        else
                        {
                            upSide = false;
                        }

                        if (downSide && cell.Row + i < board.CountRows && board[cell.Row + i, cell.Column] == CellState.Clear)
                        {
                            potentialCells.Add(new CellPoint(cell.Row + i, cell.Column));
                        }
                        else
                        {
                            downSide = false;
                        }
                    }
                }
                else
                {
                    var orientation = CheckOrientation(hittedCells);
                    potentialCells.AddRange(GetAllPosiablesCellsOf(ship, orientation, hittedCells));
                }

                // Logged after each ship, so the count is cumulative over the ships handled so
                // far.
                Logger.Log(string.Format("Potential Cells count = {0}", potentialCells.Count), LoggerActor.AISupe);
            }
        }

        // Return optimal cell for super weapon shot
        private CellPoint ChoseOptimalShot()
        {
            // Slides each weapon's area over every board position and sums the cell costs. A
            // position replaces the best so far when it scores higher, or on an equal score by a
            // random tie-break. The best cost carries across weapons, so a later weapon must match
            // or beat the earlier ones. Starting at 1 means a position scoring 0 is never picked,
            // and row and column stay -1 if nothing is.
            int optimalRow = -1;
            int optimalColumn = -1;
            int optimalCost = 1;
            var board = provider.GetBoard(EnemyBoardSide);

            // Check wich super weapon is better to use
            var listOfSuperWeapons = superWeaponProvider.GetAIWeapons();
            foreach (SuperWeaponBase weapon in listOfSuperWeapons)
            {
                if (!weapon.Available)
                {
                    continue;
                }

				// Exclude from calculating
				if (weapon.GetType() == typeof(SimpleShot))
				{
					continue;
				}

				// If use Supernova, check potential cells and use it when can destroy ship with full HP
				if (weapon.Type == SuperWeapon.Supernova)
                {
                    // A successful Supernova target wins outright and ends the loop, replacing any
                    // earlier choice and skipping weapons later in the list. If it fails,
                    // Supernova is not scored by area.
                    if (ApplyOptimalShotForSuperNova(out int novaRow, out int novaColumn))
                    {
                        usedSuperWeapon = weapon;
                        optimalRow = novaRow;
                        optimalColumn = novaColumn;
                        break;
                    }
                    continue;
                }

                var area = GetSuperWeaponArea(weapon);
                if (area.Count <= 0)
                {
                    continue;
                }

                // The chance to replace the best on a tie is 1 in tieBreakOdds. A 25-cell area
                // gives 100 / 25 = 4, so Random.Range(0, 4) returns 0 one time in four. An area of
                // 51 to 100 cells gives 1, so ties always replace.
                int tieBreakOdds = (int) (100.0f / area.Count);
                for (int i = 0; i < provider.GetBoard(EnemyBoardSide).CountRows; i ++)
                {
                    // Find banned columns
                    if (weapon.Type == SuperWeapon.Torpedo)
                    {
                        // Rebuilt for the torpedo before its columns are scanned.
                        bannedColumsForTorpedo.Clear();
                        FindBannedColumns();
                    }

                    for (int j = 0; j < provider.GetBoard(EnemyBoardSide).CountColumns; j ++)
                    {
                        if (weapon.Type == SuperWeapon.Torpedo && bannedColumsForTorpedo.Contains(j))
                        {
                            continue;
                        }
                        int costForThisPoint = 0;
                        foreach (var cell in area)
                        {
                            int rowPoint = i + cell.Row;
                            int columnPoint = j + cell.Column;
                            // Mask offsets that fall outside the board add nothing, so positions
                            // near an edge score lower.
                            if (rowPoint >= board.CountRows || rowPoint < 0 ||
                                columnPoint >= board.CountColumns || columnPoint < 0)
                            {
                                continue;
                            }
                            var curCell = provider.GetBoard(EnemyBoardSide)[rowPoint, columnPoint];
                            // Only clear cells score; any other state contributes 0.
                            if (curCell == CellState.Clear)
                            {
                                costForThisPoint += CostOfClearCell;

                                // SeaMine gets no potential or protected bonus, so its score is
                                // just the count of clear cells, at most 25.
                                if (weapon.Type != SuperWeapon.SeaMine
                                    && ContainInList(potentialCells, rowPoint, columnPoint))
                                {
                                    costForThisPoint += CostOfPotentialCell;
                                }

                                if (weapon.Type != SuperWeapon.SeaMine
                                    && ContainInList(ProtectedCells, rowPoint, columnPoint))
                                {
                                    costForThisPoint += CostOfProtectedCell;
                                }
                            }
                        }

                        if (costForThisPoint > optimalCost)
                        {
                            usedSuperWeapon = weapon;
                            optimalRow = i;
                            optimalColumn = j;
                            optimalCost = costForThisPoint;
                        }
                        else if (costForThisPoint == optimalCost && UnityEngine.Random.Range(0, tieBreakOdds) == 0)
                        {
                            usedSuperWeapon = weapon;
                            optimalRow = i;
                            optimalColumn = j;
                            optimalCost = costForThisPoint;
                        }
                    }

                    // skip row when board is torpedo, becouse i not matter for torpedo
                    if (weapon.Type == SuperWeapon.Torpedo)
                    {
                        // Torpedo is scored only with row 0, after which the row loop ends, so its
                        // target row is always 0.
                        i = provider.GetBoard(EnemyBoardSide).CountRows;
                    }
                }
            }


            return new CellPoint(optimalRow, optimalColumn);
        }

        // Find banned columns for torpedo
        private void FindBannedColumns()
        {
            // Uses the Right board regardless of EnemyBoardSide. A column is banned when any alive
            // ship there has a cell whose state is still Clear, and each column is listed once.
            var userBoard = provider.GetBoard(GamePlayHUD.BoardSide.Right);
            foreach (var ship in userBoard.Ships)
            {
                if (!ship.Alive)
                {
                    continue;
                }
                var cells = ship.GetCells();
                foreach (var cell in cells)
                {
                    if (userBoard[cell] == CellState.Clear && !bannedColumsForTorpedo.Contains(cell.Column))
                    {
                        bannedColumsForTorpedo.Add(cell.Column);
                    }
                }
            }
        }

        // Return mask for weapon
        private List<CellPoint> GetSuperWeaponArea(SuperWeaponBase superWeapon)
        {
            // SeaMine uses the fixed 5x5 mask and every other weapon supplies its own; an empty
            // mask makes ChoseOptimalShot skip the weapon.
            if (superWeapon.Type == SuperWeapon.SeaMine)
            {
                return seaMineAreaMask;
            }

            return superWeapon.AttackAreaMask;
        }

		// If will have chance to destroy ship with full hp - use supernova
		private bool ApplyOptimalShotForSuperNova(out int optimalRow, out int optimalColumn)
		{
			// Picks one Supernova target among hit ships. shootenCells holds the remaining unhit
			// length of the ship chosen so far. A ship is considered only if more than one of its
			// cells is unhit and its remainder exceeds that value, so with remainders 3 and then 3
			// the first ship stays.
			var shootenCells = 0;
            int optimalRowForSuppernova = -1;
            int optimalColumnForSuppernova = -1;

            var board = provider.GetBoard(EnemyBoardSide);
			foreach (var ship in HitShips.Keys)
			{
				var hittedCells = FindAllHittedCellsTo(ship);
				// Unhit cells left on the ship: a length-4 ship with 1 hit gives 3.
				var shutableLen = this.GetLenghtOfShip(ship.Type) - hittedCells.Count;

				if (shutableLen == 1)
				{
					continue;
				}

				if (shootenCells >= shutableLen)
				{
					continue;
				}

				// find one cell and get near cells
				if (hittedCells.Count == 1)
				{
					// Counts clear orthogonal neighbours; the target becomes the last clear one
					// checked, in the order below, above, right, left.
					int totalArountCells = 0;
					int potentialRow = -1;
					int potentialColumn = -1;

					var cell = hittedCells.First();

					if (cell.Row + 1 < board.CountRows && board[cell.Row + 1, cell.Column] == CellState.Clear)
					{
						totalArountCells++;
						potentialColumn = cell.Column;
						potentialRow = cell.Row + 1;
					}

					if (cell.Row - 1 >= 0 && board[cell.Row - 1, cell.Column] == CellState.Clear)
					{
						totalArountCells++;
						potentialColumn = cell.Column;
						potentialRow = cell.Row - 1;
					}
                    
					if (cell.Column + 1 < board.CountColumns && board[cell.Row, cell.Column + 1] == CellState.Clear)
					{
						totalArountCells++;
						potentialColumn = cell.Column + 1;
						potentialRow = cell.Row;
					}

					if (cell.Column - 1 >= 0 && board[cell.Row, cell.Column - 1] == CellState.Clear)
					{
						totalArountCells++;
						potentialColumn = cell.Column - 1;
						potentialRow = cell.Row;
					}
                
					// The ship is chosen only with fewer than two clear neighbours. With none, the
					// row and column stay -1 but the ship still counts as chosen.
					if (totalArountCells < 2)
					{
						shootenCells = shutableLen;
						optimalColumnForSuppernova = potentialColumn;
						optimalRowForSuppernova = potentialRow;
					}
				}

				// find two cells and find next cell on one line
				else
				{
					var orientation = CheckOrientation(hittedCells);
					// Sentinels, before GetAttackList sets the lowest and highest index of the
					// hits along the line.
					var maxIndex = -1;
                    var minIndex = board.CountColumns;
                    var attackList = GetAttackList(orientation, hittedCells, ref minIndex, ref maxIndex);
					var indexForExplorer = minIndex + 1;

					// Scans from minIndex + 1 toward maxIndex for the first index not in
					// attackList. A gap found there becomes the target.
					while (indexForExplorer < maxIndex)
					{
						if (!attackList.Contains(indexForExplorer))
						{
							break;
						}

						indexForExplorer++;
					}
					// indexForExplorer equals maxIndex only when no gap was found. Hits at indexes
					// 2 and 4 stop the scan at 3 and target it, while hits at 2, 3 and 4 reach 4
					// and fall to the end checks.
					if (indexForExplorer != maxIndex)
					{
						var cell = GetCellPoint(indexForExplorer, hittedCells[0], orientation);

						shootenCells = shutableLen;
						optimalRowForSuppernova = cell.Row;
						optimalColumnForSuppernova = cell.Column;
					}
					else
					{
						int totalArountCells = 0;
						int potentialColumn = -1;
						int potentialRow = -1;

						// Checks the cell just before the lowest hit, unless that hit is at index
						// 0.
						if (minIndex > 0)
						{
							indexForExplorer = minIndex - 1;
							var minCell = GetCellPoint(indexForExplorer, hittedCells[0], orientation);

                            if (provider.GetBoard(EnemyBoardSide)[minCell] == CellState.Clear)
                            {
                                totalArountCells ++;
                                potentialColumn = minCell.Column;
                                potentialRow = minCell.Row;
                            }
						}

						// The cell after the highest hit is checked only when maxIndex is below 9.
						if (maxIndex < 9)
						{
							indexForExplorer = maxIndex + 1;
							var maxCell = GetCellPoint(indexForExplorer, hittedCells[0], orientation);

                            if (provider.GetBoard(EnemyBoardSide)[maxCell] == CellState.Clear)
                            {
                                potentialColumn = maxCell.Column;
                                potentialRow = maxCell.Row;
                                totalArountCells ++;
                            }
						}

						// As in the single-hit case, a ship whose line is open at both ends is
						// passed over. With neither end open, the target stays -1.
						if (totalArountCells < 2)
						{
							shootenCells = shutableLen;
							optimalColumnForSuppernova = potentialColumn;
							optimalRowForSuppernova = potentialRow;
						}
					}
				}
			}

            optimalColumn = optimalColumnForSuppernova;
            optimalRow = optimalRowForSuppernova;

			// True when any ship was chosen; the out values then hold that ship's target.
			if (shootenCells > 0)
			{
				Logger.Log("Use SuperNova", LoggerActor.AISupe);
				return true;
			}

			return false;
		}

        /// <summary>
        /// Branches on the usedSuperWeapon field, not on the weapon parameter. When the field is
        /// set, fake targets are shown for the weapon; otherwise plain fake targets are shown.
        /// </summary>
        protected IEnumerator ShowAIThinking(List<CellPoint> list, ISuperWeapon weapon)
        {
            if (usedSuperWeapon != null)
            {
                var superTargets = superWeaponProvider.ShowAIFakeTargets(list, EnemyBoardSide, weapon);
                while (superTargets.MoveNext())
                {
                    yield return 0;
                }
            }
            else
            {
                var simpleTargets = superWeaponProvider.ShowAIFakeTargets(list, EnemyBoardSide);
                while (simpleTargets.MoveNext())
                {
                    yield return 0;
                }
            }
        }
    }
}
