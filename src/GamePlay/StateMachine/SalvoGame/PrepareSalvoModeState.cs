/*
 * Salvo-mode prepare state that picks who acts next: the AI takes its turn when the right side is
 * being prepared, and otherwise the player chooses targets.
 */
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    public class PrepareSalvoModeState : PrepareBaseState<GameContext>
    {

        public PrepareSalvoModeState(IResourcesProvider provider, GameContext context, BoardSide you, BoardSide enemy)
            : base(provider, context, you, enemy)
        {
        }

        protected override IGameState GetNextState()
        {
            if(You == BoardSide.Right)
                return new AITurnSalvoModeState(Provider, Context);
            return new PlayerChoiseTargetSalvoState(Provider, Context);
        }
    }
}
