/*
 * Runs the game as a chain of states inside one coroutine. Start sets the first state to
 * deployment and clears the cancel flag, so it must come before Update is driven. For each state,
 * Update calls Start, logs its name and steps DoWork one frame at a time. It then reads
 * NextGameState, calls Cleanup and moves on. Stop sets cancel, which ends both loops. IsActive
 * reads true from the first step of Update until its loop exits.
 */
using System.Collections;
using Drasanex.Battleship;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public class MyStateMachine
    {
        private readonly IResourcesProvider provider;
        private IGameState gameState;
        private volatile bool cancel;
        private volatile bool active;

        public MyStateMachine(IResourcesProvider provider)
        {
            this.provider = provider;
        }

        public bool IsActive
        {
            get { return this.active; }
        }

        public void Start()
        {
            gameState = new DeployGameState(provider);
            cancel = false;
        }

        public void Stop()
        {
            cancel = true;
        }

        public IEnumerator Update()
        {
            active = true;
            while (!cancel)
            {
                gameState.Start();
                Logger.Log("Go to " + gameState.GetType().Name, LoggerActor.GameStateMachine);
                var itor = gameState.DoWork();
                // Cancel is checked after each step, so Stop ends the current state mid-work; its
                // Cleanup still runs before the outer loop exits.
                while (itor.MoveNext() && !cancel)
                    yield return 0;
                // NextGameState is read before Cleanup and becomes the state run on the next pass.
                var state = gameState.NextGameState;
                gameState.Cleanup();
                gameState = state;
            }
            active = false;
        }
    }
}
