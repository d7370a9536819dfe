/*
 * Lets the AI take its turn in salvo mode by running the base AI turn and then handing the next
 * turn to the left side through a salvo prepare state. The AI calls back into Shot, which fires at
 * every target at once on the left board through the salvo helper and copies each per-shot result
 * into the caller's dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine.ClassicGame;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.GamePlay.StateMachine.SalvoGame
{
    internal class AITurnSalvoModeState : AITurnBaseState<GameContext>
    {
        public AITurnSalvoModeState(IResourcesProvider provider, GameContext context)
            : base(provider, context)
        {
            // Registers this state with the context AI so the AI can call back into Shot while the
            // base DoWork runs.
            Context.AI.SetProvider(this);
        }

        public override IEnumerator DoWork()
        {
            IEnumerator doWork = base.DoWork();
            while (doWork.MoveNext())
                yield return null;
            NextGameState = new PrepareSalvoModeState(Provider, Context, BoardSide.Left, BoardSide.Right);
            yield return null;
        }

        public override IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, IEnumerable<CellPoint> targets)
        {
            var attackInfos = new Dictionary<AttackInfo, CellPoint>();
            var uniqueAttackInfos = new Dictionary<AttackInfo, CellPoint>();
            // The helper also fills uniqueAttackInfos for its own choice of animations, but only
            // the full per-shot set is reported back.
            IEnumerator allAnimatinShotShow = SalvoModeHelper.AllAnimationShotShow(targets, BoardSide.Left, Provider, attackInfos, uniqueAttackInfos);
            while (allAnimatinShotShow.MoveNext())
                yield return null;
            foreach (var keyValuePair in attackInfos)
            {
                // Add throws on a key that is already present, so pointToResult must not already
                // hold these AttackInfo keys.
                pointToResult.Add(keyValuePair.Key, keyValuePair.Value);
            }
            yield return null;
        }
    }
}
