/*
 * Abstract base for game states that share a resources provider and a typed context. Subclasses
 * must supply DoWork and may override Start, Cleanup and NextGameState.
 */
using System.Collections;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public abstract class GameBaseState<TContext> : IGameState
    {
        protected readonly IResourcesProvider Provider;
        protected readonly TContext Context;

        protected GameBaseState(IResourcesProvider provider, TContext context)
        {
            Provider = provider;
            Context = context;
        }

        public virtual IGameState NextGameState { get; protected set; }

        public abstract IEnumerator DoWork();

        public virtual void Start()
        {
        }

        public virtual void Cleanup()
        {
        }
    }
}
