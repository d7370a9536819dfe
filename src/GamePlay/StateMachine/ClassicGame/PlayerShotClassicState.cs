/*
 * Fires the player's chosen cell and routes on the result. An invalid shot goes to the
 * invalid-shot state. Otherwise the shot animations play on the right board, then the game either
 * ends or goes to preparation with right as 'you', which leads to the AI's turn.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class PlayerShotClassicState : GameBaseState<GameContext>
    {
        private readonly CellPoint Position;
        
        public PlayerShotClassicState(IResourcesProvider provider, GameContext context, CellPoint position)
            : base(provider, context)
        {
            Position = position;
        }

        public override IEnumerator DoWork()
        {
            // The shot is applied before any animation, so IsFinished below already reflects it.
            var attackInfo = Provider.GameInfo.MakeShot(Position);
            if (attackInfo.Result == AttackResult.InvalidShot)
            {
                NextGameState = new PlayerInvalidShotClassicState(Provider, Context, Position);
                // A rejected shot plays no shot animation here.
                yield break;
            }
            
            var itor = ClassicGameModeHelper.AllAniamtionShotShow(attackInfo, Position,
                GamePlayHUD.BoardSide.Right, Provider);
            while (itor.MoveNext())
                yield return 0;
            
            if (Provider.GameInfo.IsFinished)
            {
                NextGameState = new EndGameState(Provider);
                yield break;
            }
            
            NextGameState = new PrepareClassicModeState(Provider, Context, GamePlayHUD.BoardSide.Right, GamePlayHUD.BoardSide.Left);
            yield return 0;
        }
    }
}
