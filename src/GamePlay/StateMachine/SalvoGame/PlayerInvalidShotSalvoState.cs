/*
 * Shown when a salvo was fired short or at cells already fired on. It pads the invalid list with
 * up to CountMissingTargets clear cells from the right board and plays an invalid-shot animation
 * for each listed cell. Once every animation has finished it returns to target selection with the
 * previously chosen cells.
 */
using System.Collections;
using System.Collections.Generic;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class PlayerInvalidShotSalvoState : GameBaseState<GameContext>
    {
        private readonly List<SelectedCell> AttackCells;
        private readonly List<SelectedCell> InvalidTargets;
        private readonly int CountMissingTargets;

        public PlayerInvalidShotSalvoState(IResourcesProvider provider, GameContext context,
                                           List<SelectedCell> attackCells, List<SelectedCell> invalidTargets,
                                           int countMissingTargets)
            : base(provider, context)
        {
            AttackCells = attackCells;
            InvalidTargets = invalidTargets;
            CountMissingTargets = countMissingTargets;
        }

        public override IEnumerator DoWork()
        {
            var idAnimations = new List<int>();

            int amount = 0;
            // Scans rows, then columns, from the top-left and takes the first clear cells to mark
            // where missing targets could go; 2 missing on a board whose first row is clear marks
            // (0,0) and (0,1).
            for (int i = 0; i < Provider.UIBoard.GetDimenstion().Row; i++)
            {
                for (int j = 0; j < Provider.UIBoard.GetDimenstion().Column; j++)
                {
                    // Both loops stop once enough cells are found, so a CountMissingTargets of 0
                    // adds nothing.
                    if (amount >= CountMissingTargets)
                        break;
                    if (Provider.GameInfo[BoardSide.Right].Board[i, j] == PlayingBoard.CellState.Clear)
                    {
                        InvalidTargets.Add(new SelectedCell(BoardSide.Right, new CellPoint(i, j)));
                        amount++;
                    }
                }
                if (amount >= CountMissingTargets)
                    break;
            }

            foreach (var selectedCell in InvalidTargets)
            {
                idAnimations.Add(Provider.GameHUD.DisplayInvalidShot(BoardSide.Left, selectedCell.Point));
            }

            while (HelperBase.CheckAnimationSet(Provider, idAnimations)) yield return null;
            // AttackCells is handed back, and the selection state re-queues it as pending input.
            NextGameState = new PlayerChoiseTargetSalvoState(Provider, Context, AttackCells);

        }


    }
}
