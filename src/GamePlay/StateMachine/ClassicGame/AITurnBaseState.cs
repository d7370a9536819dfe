/*
 * Shared base for the computer's turn. DoWork writes a tip under the left board, passes an empty
 * hint to the right board, then steps the AI's MakeShot coroutine until it ends. The state also
 * implements the AI's logic-provider interface: it reads boards, counts living ships and plays
 * fake aiming at candidate cells. Start subscribes to the HUD's mouse-down event and Cleanup
 * removes the handler. Any press during the turn sets skipThinking, which cuts the fake aiming
 * short. Subclasses supply Shot, which fires at the targets and records the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public abstract class AITurnBaseState<TGameContext> : GameBaseState<TGameContext>, IAILogicProvider where TGameContext : GameContext
    {
        /// <summary>
        /// Set by any mouse press while the state runs and cleared at the start of each
        /// ShowAIFakeTargets call.
        /// </summary>
        protected bool skipThinking = false;

        public abstract IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, IEnumerable<CellPoint> targets);

        protected AITurnBaseState(IResourcesProvider provider, TGameContext context) 
            : base(provider, context)
        {
        }

        public override IEnumerator DoWork()
        {
            HelperBase.ShowTextUnderBoard(Provider, new[] { TextOnBoardHelper.AITurnTip },
                GamePlayHUD.BoardSide.Left, GamePlayHUD.ContextDisplayMode.Type);
            HelperBase.ShowTextUnderBoard(Provider, new string[0], GamePlayHUD.BoardSide.Right, GamePlayHUD.ContextDisplayMode.Type);
            // MakeShot is run to the end here, yielding one frame per step, so the AI's work
            // happens inside this state's DoWork.
            var itor = Context.AI.MakeShot();
            while (itor.MoveNext())
                yield return 0;
        }
        
        /// <summary>
        /// For each cell, shows a cross aim on the left board and yields a WaitForSeconds of
        /// WaitCrossAim. It then plays a single aim on that cell and waits frame by frame for it to
        /// finish.
        /// </summary>
        public IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, GamePlayHUD.BoardSide board)
        {
            skipThinking = false;
            foreach (var point in cells)
            {
                Provider.GameHUD.ShowCrossAim(GamePlayHUD.BoardSide.Left, true, false, point.Row, point.Column);
                yield return new UnityEngine.WaitForSeconds(HelperBase.WaitCrossAim);
                var idAnimation = Provider.GameHUD.ShowSingleAim(GamePlayHUD.BoardSide.Left, 0, true, point.Row, point.Column);
                while (Provider.GameHUD.IsPlayingAnimation(idAnimation))
                {
                    // Checked only while the single aim plays. A press then ends the whole
                    // sequence, not just the current cell.
                    if (skipThinking)
                        yield break;
                    yield return 0;
                }
                
            }
        }
        
        public IReadOnlyBoard GetBoard(GamePlayHUD.BoardSide board)
        {
            return Provider.GameInfo[board].Board;
        }
        
        public int GetNumbersAliveShip(GamePlayHUD.BoardSide boardSide)
        {
            return HelperBase.GetAliveShips(Provider, boardSide);
        }

        public override void Start()
        {
            base.Start();
            // Subscribed after base.Start and removed before base.Cleanup, so the handler is
            // attached only while this state runs.
            Provider.GameHUD.MouseDown += GameHUDMouseDown;
        }

        public override void Cleanup()
        {
            Provider.GameHUD.MouseDown -= GameHUDMouseDown;
            base.Cleanup();
        }

        void GameHUDMouseDown(object sender, EventArgs<SelectedCell> e)
        {
            skipThinking = true;
        }
    }
}
