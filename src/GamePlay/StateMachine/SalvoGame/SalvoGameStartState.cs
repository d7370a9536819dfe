/*
 * Starts a salvo game by building a context whose AI is an AISalvo for the left side, then hands
 * over at once to preparing the left side's turn against the right.
 */
using System.Collections;
using Drasanex.Battleship.AI;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class SalvoGameStartState : GameBaseState<GameContext>
    {
        public SalvoGameStartState(IResourcesProvider provider)
            : base(provider, new GameContext(new AISalvo(BoardSide.Left)))
        {
        }

        public override IEnumerator DoWork()
        {

            NextGameState = new PrepareSalvoModeState(Provider, Context, BoardSide.Left, BoardSide.Right);
            yield return null;
        }
    }
}
