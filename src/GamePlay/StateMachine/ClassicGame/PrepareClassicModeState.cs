/*
 * Classic-mode preparation step. The base class does the shared work, and this override picks the
 * next turn: the AI plays when 'you' is the right board, and any other side leads to the player's
 * target choice.
 */
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class PrepareClassicModeState : PrepareBaseState<GameContext>
    {
        public PrepareClassicModeState(IResourcesProvider provider, GameContext context, 
            GamePlayHUD.BoardSide you, GamePlayHUD.BoardSide enemy) 
            : base(provider, context, you, enemy)
        {
        }

        protected override IGameState GetNextState()
        {
            if (You == GamePlayHUD.BoardSide.Right)
            {
                return new AITurnClassicModeState(Provider, Context);
            }
            return new PlayerChoiceTargetClassicState(Provider, Context);
        }
    }
}
