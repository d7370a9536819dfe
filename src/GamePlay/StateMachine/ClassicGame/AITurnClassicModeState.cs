/*
 * Classic-mode computer turn. It hands itself to the AI as provider, runs the shared turn, then
 * moves to a preparation state with left as 'you' and right as 'enemy', which leads to the
 * player's target choice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.UI.GamePlay;

namespace Drasanex.Battleship.GamePlay.StateMachine.ClassicGame
{
    public class AITurnClassicModeState : AITurnBaseState<GameContext>
    {
        public AITurnClassicModeState(IResourcesProvider provider, GameContext context) 
            : base(provider, context)
        {
            // Done in the constructor, so the AI can already call back into this state when DoWork
            // starts MakeShot.
            Context.AI.SetProvider(this);
        }

        public override IEnumerator DoWork()
        {
            var itor = base.DoWork();
            while (itor.MoveNext())
                yield return 0;
            NextGameState = new PrepareClassicModeState(Provider, Context, GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right);
            yield return 0;
        } 
        
        public override IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, IEnumerable<CellPoint> targets)
        {
            // Classic mode fires only at the first target, and an empty sequence makes First
            // throw. Add throws if an equal AttackInfo key is already in pointToResult. The
            // returned animation plays on the left board.
            var target = targets.First();
            var attackInfo = Provider.GameInfo.MakeShot(target);
            pointToResult.Add(attackInfo, target);
            return ClassicGameModeHelper.AllAniamtionShotShow(attackInfo, target, GamePlayHUD.BoardSide.Left, Provider);
        }
    }
}
