/*
 * Collects the player's salvo targets on the right board. HUD events arrive through handlers
 * attached in Start and detached in Cleanup: right-board mouse presses, aim drags and the Fire1
 * click. Cell events are queued into newSelectedCells under a lock, and the DoWork coroutine
 * drains that queue each frame. Each drain drops out-of-bounds cells, moves or removes existing
 * aims, toggles off re-selected points and appends new aims up to MaxAttackCells. After Fire1 the
 * chosen cells are checked, and the state moves either to the invalid-shot state, which comes back
 * here with the same list, or to the shot state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.Common;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class PlayerChoiseTargetSalvoState : GameBaseState<GameContext>
    {
        /// <summary>
        /// Pending selections from HUD events, shared with the handlers and guarded by
        /// collectionLocker; DoWork empties it on every pass.
        /// </summary>
        private readonly List<SelectedCell> newSelectedCells;
        /// <summary>
        /// Aims accepted so far, in the order they were added; only DoWork and its two helpers
        /// change it.
        /// </summary>
        private readonly List<SelectedCell> attackCells;
        /// <summary>
        /// Set by the Fire1 handler; once true the loop exits on its next pass and any
        /// still-pending selections are dropped.
        /// </summary>
        private bool shotDone;

        public PlayerChoiseTargetSalvoState(IResourcesProvider provider, GameContext context,
            List<SelectedCell> attackCells)
            : this(provider, context)
        {
            // The passed list becomes the pending queue rather than the accepted list, so its
            // cells are processed on the first pass like fresh selections and get their aims shown
            // again.
            newSelectedCells = attackCells;
        }

        /// <summary>
        /// Guards newSelectedCells, which HUD handlers add to while DoWork reads and clears it.
        /// </summary>
        private readonly object collectionLocker = new object();
        public PlayerChoiseTargetSalvoState(IResourcesProvider provider, GameContext context)
            : base(provider, context)
        {
            newSelectedCells = new List<SelectedCell>();
            attackCells = new List<SelectedCell>();
        }

        public override IEnumerator DoWork()
        {
            var chooseTargetTip = TextOnBoardHelper.SalvoSelectOneTargetTip;
            // With one target available the singular tip is shown; otherwise the count is
            // formatted into the plural tip, so a max of 3 shows the targets tip with 3.
            if (MaxAttackCells > 1)
            {
                chooseTargetTip = string.Format(TextOnBoardHelper.SalvoSelectTargetsTip, MaxAttackCells);
            }

            HelperBase.ShowTextUnderBoard(Provider,
                                          new[] {chooseTargetTip, TextOnBoardHelper.SalvoPressFireTip},
                                          BoardSide.Right, ContextDisplayMode.Type);
            HelperBase.ShowTextUnderBoard(Provider, new string[] { }, BoardSide.Left, ContextDisplayMode.Type);

            // Lets placed aims be dragged on the right board; switched off again at the end of
            // DoWork.
            Provider.GameHUD.SetDraggingSingleAimsMode(BoardSide.Right, true);

            while (true)
            {
                bool waitForInput;
                lock (collectionLocker)
                {
                    waitForInput = newSelectedCells.Count == 0 && !shotDone;
                }
                // Waits a frame while nothing is pending and Fire1 has not been pressed.
                if (waitForInput)
                {
                    yield return null;
                    continue;
                }
                if (shotDone)
                    break;

                var addAttackCells = new List<SelectedCell>();
                lock (collectionLocker)
                {
                    var removeNewCells = new List<SelectedCell>();
                    foreach (SelectedCell newCell in newSelectedCells)
                    {
                        // Cells outside the active player's board are dropped.
                        if (!Provider.GameInfo.ActivePlayer.Board.BoundsChecking(newCell.Point))
                        {
                            removeNewCells.Add(newCell);
                            continue;
                        }

                        // A cell whose ID matches an existing aim is a drag of that aim and is
                        // fully handled by Dragging.
                        if (Dragging(removeNewCells, newCell))
                            continue;

                        // Otherwise a cell on an already aimed point switches that aim off; if
                        // nothing is removed the cell stays queued as a new target.
                        RemoveRepeatSelect(removeNewCells, newCell);

                    }
                    // Removal is deferred because newSelectedCells is being enumerated in the loop
                    // above.
                    foreach (SelectedCell removeCell in removeNewCells)
                        newSelectedCells.Remove(removeCell);

                    // Takes queued cells in arrival order until accepted plus new reach
                    // MaxAttackCells; with 2 aims placed, a max of 3 and 4 queued cells, only the
                    // first queued cell is taken.
                    while (attackCells.Count + addAttackCells.Count < MaxAttackCells && newSelectedCells.Count > 0)
                    {
                        addAttackCells.Add(newSelectedCells[0]);
                        newSelectedCells.RemoveAt(0);
                    }

                    // Whatever did not fit is discarded, so clicks beyond the limit are ignored.
                    newSelectedCells.Clear();
                }

                // Aim animations are started outside the lock so the handlers are not held up.
                var animationsID = new int[addAttackCells.Count];
                for (int i = 0; i < addAttackCells.Count; i++)
                {
                    animationsID[i] = Provider.GameHUD.ShowSingleAim(BoardSide.Right, addAttackCells[i].ID, true,
                                                                     addAttackCells[i].Point.Row,
                                                                     addAttackCells[i].Point.Column);                    
                }
                // Waits for the aim animations only when this batch alone holds MaxAttackCells
                // cells, as when a full target list is queued before the first pass.
                if (addAttackCells.Count == MaxAttackCells)
                {
                    while (HelperBase.CheckAnimationSet(Provider, animationsID))
                    {
                        yield return null;
                    }
                }
                attackCells.AddRange(addAttackCells);

                yield return null;
            }

            // After Fire1, every chosen cell on the right board that is no longer Clear counts as
            // invalid.
            var invalidTargets = new List<SelectedCell>();
            foreach (SelectedCell cell in attackCells)
            {
                if (Provider.GameInfo[BoardSide.Right].Board[cell.Point] != PlayingBoard.CellState.Clear)
                {
                    invalidTargets.Add(cell);
                }
            }

            // A short salvo or any invalid cell goes through the invalid-shot state with the count
            // of missing targets; a max of 3 with 1 chosen passes 2.
            if (attackCells.Count < MaxAttackCells || invalidTargets.Count > 0)
            {
                NextGameState = new PlayerInvalidShotSalvoState(Provider, Context, attackCells, invalidTargets,
                                                                MaxAttackCells - attackCells.Count);
            }
            else
            {
                Provider.GameHUD
                        .SetFireButtonState(ButtonID.Fire1, true,0,1);
                NextGameState = new PlayerShotSalvoState(Provider, Context, attackCells);
            }

            Provider.GameHUD.SetDraggingSingleAimsMode(BoardSide.Right, false);

            yield return null;
        }

        /// <summary>
        /// Treats newCell as a move of the aim with the same ID. If a different aim already sits on
        /// the new point, the dragged aim is removed and its display hidden; otherwise its point is
        /// updated if it changed. In every match the cell is marked for removal and true is
        /// returned; false means no aim has that ID.
        /// </summary>
        private bool Dragging(List<SelectedCell> removeNewCells, SelectedCell newCell)
        {
            for (int i = 0; i < attackCells.Count; i++)
            {
                if (attackCells[i].ID == newCell.ID)
                {
                    if (attackCells.Any(cell => cell.Point == newCell.Point && !(cell.ID == newCell.ID)))
                    {
                        attackCells.RemoveAt(i);
                        Provider.GameHUD.ShowSingleAim(BoardSide.Right, newCell.ID, false,
                                               newCell.Point.Row,
                                               newCell.Point.Column);
                    }
                    else if (attackCells[i].Point != newCell.Point)
                    {
                        attackCells[i].Point = newCell.Point;
                    }
                    removeNewCells.Add(newCell);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selecting an already aimed point removes the first aim there, hides it and marks the
        /// selection as consumed.
        /// </summary>
        private bool RemoveRepeatSelect(List<SelectedCell> removeNewCells, SelectedCell newCell)
        {
            for (int i = 0; i < attackCells.Count; i++)
            {
                if (attackCells[i].Point == newCell.Point)
                {
                    Provider.GameHUD.ShowSingleAim(BoardSide.Right, attackCells[i].ID,
                                                   false,
                                                   attackCells[i].Point.Row,
                                                   attackCells[i].Point.Column);
                    attackCells.RemoveAt(i);
                    removeNewCells.Add(newCell);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The salvo size is the smaller of the right board's unfired cells and the left side's
        /// living ships; 4 living ships and 2 unfired cells give 2. It is recomputed on every read.
        /// </summary>
        protected int MaxAttackCells
        {
            get
            {
                return Math.Min(HelperBase.GetAmountNotFiredCell(Provider, BoardSide.Right),
                                HelperBase.GetAliveShips(Provider, BoardSide.Left));
            }
        }

        /// <summary>
        /// Attaches the three HUD handlers that feed this state; Cleanup detaches the same three.
        /// </summary>
        public override void Start()
        {
            Provider.GameHUD.MouseDown += GameHUDMouseDown;
            Provider.GameHUD.ButtonClick += GameHUDButtonClick;
            Provider.GameHUD.AimMove += GameHUDAimMove;
        }

        public override void Cleanup()
        {
            Provider.GameHUD.MouseDown -= GameHUDMouseDown;
            Provider.GameHUD.ButtonClick -= GameHUDButtonClick;
            Provider.GameHUD.AimMove -= GameHUDAimMove;
        }

        private void GameHUDMouseDown(object sender, EventArgs<SelectedCell> e)
        {
            // Only presses on the right board are queued.
            if (e.Value.Board == BoardSide.Right)
            {
                lock (collectionLocker)
                {
                    newSelectedCells.Add(e.Value);
              }
            }
        }

        private void GameHUDButtonClick(object sender, EventArgs<ButtonID> e)
        {
            switch (e.Value)
            {
                // Only Fire1 ends selection; other buttons are ignored.
                case ButtonID.Fire1:
                    shotDone = true;
                    break;
            }
        }

        private void GameHUDAimMove(object sender, EventArgs<SelectedCell> e)
        {
            // Aim moves are queued whatever their board; DoWork matches them to existing aims by
            // ID in Dragging.
            lock (collectionLocker)
            {
                newSelectedCells.Add(e.Value);
            }
        }


    }
}
