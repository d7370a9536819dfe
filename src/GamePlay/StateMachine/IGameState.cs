/*
 * A state-machine state exposing setup, enumerated work, cleanup and the state that follows.
 */
using System.Collections;

namespace Drasanex.Battleship.GamePlay.StateMachine {
    public interface IGameState {
        IGameState NextGameState { get; }
        IEnumerator DoWork();
        void Start();
        void Cleanup();
    }
}
