/*
 * Holds the AI instance for one game; the classic states pass this same context on to each state
 * they create.
 */
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public class GameContext
    {
        public readonly AI.AIBase AI;

        public GameContext(AI.AIBase ai)
        {
            AI = ai;
        }
    }
}
