/*
 * Handles a shot the game rejected. It plays the invalid-shot animation for the cell, then returns
 * to target choice with the same cell preselected, so the player goes straight to aiming at and
 * confirming it.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class PlayerInvalidShotClassicState : GameBaseState<GameContext>
    {
        readonly CellPoint position;
        
        public PlayerInvalidShotClassicState(IResourcesProvider provider, GameContext context, CellPoint position)
            : base(provider, context)
        {
            this.position = position;
        }
        
        public override IEnumerator DoWork()
        {
            var idAnimation = Provider.GameHUD.DisplayInvalidShot(GamePlayHUD.BoardSide.Left, position);
            while (Provider.GameHUD.IsPlayingAnimation(idAnimation))
                yield return 0;
           
            NextGameState = new PlayerChoiceTargetClassicState(Provider, Context, position);

        }
    }
}
