/*
 * Waits for the player to pick a cell on the right board and confirm it. Mouse presses on the
 * right board are appended to a list, and a Fire1 click sets shotDone once any cell is chosen.
 * DoWork waits for a first cell and restarts empty if that cell is off the board, then plays an
 * aim on it. It then waits for Fire1 or a second press. A second press on another cell restarts
 * the state with that cell preselected; otherwise the fire button state is set and the shot state
 * takes the first cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class PlayerChoiceTargetClassicState : GameBaseState<GameContext>
    {
        private readonly List<CellPoint> selectedCells;
        private bool shotDone = false;
        
        public PlayerChoiceTargetClassicState(IResourcesProvider provider, GameContext context, 
            CellPoint selectedCell)
            : this(provider, context)
        {
            // Preselects a cell, so DoWork skips the wait for a first press.
            selectedCells.Add(selectedCell);
        }
        
        public PlayerChoiceTargetClassicState(IResourcesProvider provider, GameContext context)
            : base(provider, context)
        {
            selectedCells = new List<CellPoint>();
        }
        
        public override IEnumerator DoWork()
        {            
            HelperBase.ShowTextUnderBoard(Provider, new[] { TextOnBoardHelper.ClassicPlayerTurnCommonTip, TextOnBoardHelper.ClassicPlayerTurnDoubleTapTip }, 
                GamePlayHUD.BoardSide.Right, GamePlayHUD.ContextDisplayMode.Type);
            HelperBase.ShowTextUnderBoard(Provider, new string[0], GamePlayHUD.BoardSide.Left, GamePlayHUD.ContextDisplayMode.Type);
            
            // Only a press on the right board or the preselecting constructor can end this wait.
            while (selectedCells.Count == 0)
                yield return 0;
             
            // An out-of-bounds cell drops the whole selection: the new state starts with an empty
            // list.
            if (!Provider.GameInfo.ActivePlayer.Board.BoundsChecking(selectedCells[0]))
            {
                NextGameState = new PlayerChoiceTargetClassicState(Provider, Context);
                yield break;
            }
            
            var idAnimation = Provider.GameHUD.ShowSingleAim(GamePlayHUD.BoardSide.Right, 0,
                true, selectedCells[0].Row, selectedCells[0].Column);

            while (Provider.GameHUD.IsPlayingAnimation(idAnimation))
                yield return 0;
            
            // A press that arrives while the aim animation plays already makes Count greater than
            // 1, so this wait is skipped.
            while (!shotDone && selectedCells.Count == 1)
                yield return 0;

            
            // Only the first two cells matter. Example: presses on (2,3) then (5,5) restart the
            // state on (5,5). Presses on (2,3) twice, or (2,3) followed by Fire1, go on to the
            // shot at (2,3).
            if (selectedCells.Count > 1 && selectedCells[0] != selectedCells[1])
            {
                NextGameState = new PlayerChoiceTargetClassicState(Provider, Context, selectedCells[1]);            
            } else
            {
                Provider.GameHUD.SetFireButtonState(GamePlayHUD.ButtonID.Fire1, true, 0, 1);
            
                NextGameState = new PlayerShotClassicState(Provider, Context, selectedCells[0]);
            }
        }
        
        
        public override void Start()
        {
            Provider.GameHUD.ButtonClick += GameHUDButtonClick;
            Provider.GameHUD.MouseDown += GameHUDMouseDown;
        }

        public override void Cleanup()
        {
            Provider.GameHUD.ButtonClick -= GameHUDButtonClick;
            Provider.GameHUD.MouseDown -= GameHUDMouseDown;
        }

        void GameHUDMouseDown(object sender, EventArgs<SelectedCell> e)
        {
            // Presses on the left board are ignored.
            if (e.Value.Board != GamePlayHUD.BoardSide.Right)
                return;
            
            selectedCells.Add(e.Value.Point);
        }

        void GameHUDButtonClick(object sender, EventArgs<GamePlayHUD.ButtonID> e)
        {
            switch (e.Value)
            {
                case GamePlayHUD.ButtonID.Fire1:
                    // Fire1 with no chosen cell does nothing.
                    if (selectedCells.Count != 0)
                    {
                        shotDone = true;
                    }
                    break;
            }
        }
    }
}
