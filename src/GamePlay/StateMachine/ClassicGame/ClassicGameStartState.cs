/*
 * Entry state of a classic game. It creates the context that later states share, with a classic AI
 * built for the left side. It then moves straight to preparation with left as 'you' and right as
 * 'enemy', which leads to the player's target choice.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class ClassicGameStartState : GameBaseState<GameContext>
    { 
        public ClassicGameStartState(IResourcesProvider provider) 
            : base(provider, new GameContext(new AI.AIClassic(GamePlayHUD.BoardSide.Left)))
        {
        }
        
        public override IEnumerator DoWork()
        {
            NextGameState = new PrepareClassicModeState(Provider, Context, GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right);
            yield return 0;
        }
    }
}
