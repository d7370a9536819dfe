/*
 * Starts the super-weapon game. It builds a shared SuperGameContext that holds an AISuper on the
 * left board and both ammunition sets, then hands that context to the preparation state after a
 * single yield.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.AI;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class SuperGameStartState : GameBaseState<SuperGameContext>
    {
        public SuperGameStartState(IResourcesProvider provider, Amunition playerAmunition, Amunition aiamunition)
            : base(provider, new SuperGameContext(new AISuper(BoardSide.Left), playerAmunition, aiamunition))
        { }

        public override IEnumerator DoWork()
        {
            // The board sides are passed as Left, then Right; the AI was also created on Left.
            NextGameState = new PrepareSuperModeState(Provider, Context, BoardSide.Left, BoardSide.Right);

            yield return 0;
        }
    }
}
