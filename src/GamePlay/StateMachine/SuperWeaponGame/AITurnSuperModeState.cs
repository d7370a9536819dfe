/*
 * Runs the AI's turn in super-weapon mode. The constructor registers this state as the AI's
 * provider. DoWork runs the base AI turn, during which the AI calls back into Shot,
 * ShowAIFakeTargets and GetAIWeapons, and then hands the next turn to the left side's prepare
 * state. Shot dispatches on weapon type to the torpedo, supernova, EMP or area-based simple-shot
 * helper against the left board. It places a sea mine on the left side after a miss, spends the
 * weapon and reports miss, hit and protected-hit results back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.AI;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine.ClassicGame;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using UnityEngine;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class AITurnSuperModeState : AITurnBaseState<SuperGameContext> , IAILogicProvider, IAISupeWeaponLogicProvider
    {
        public AITurnSuperModeState(IResourcesProvider provider, SuperGameContext context)
            : base(provider, context)
        {
            Context.AI.SetProvider(this);
        }

        public override IEnumerator DoWork()
        {
            IEnumerator doWork = base.DoWork();
            while (doWork.MoveNext())
                yield return null;
            NextGameState = new PrepareSuperModeState(Provider, Context, BoardSide.Left, BoardSide.Right);
            yield return null;
        }

        public override IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, IEnumerable<CellPoint> targets)
        {
            // The salvo-style entry fires a new SimpleShot at the first target only; further
            // targets are ignored, and an empty sequence makes First throw.
            return Shot(pointToResult, new SimpleShot(), targets.First());
        }

        public IEnumerator Shot(Dictionary<AttackInfo, CellPoint> pointToResult, ISuperWeapon interfaceWeapon, CellPoint target)
        {
            // The cast requires any weapon passed in to derive from SuperWeaponBase.
            var weapon = (SuperWeaponBase)interfaceWeapon;
            var attackInfos = new Dictionary<AttackInfo, CellPoint>();
            var uniqueAttackInfos = new Dictionary<AttackInfo, CellPoint>();
            var data = new SuperWeaponShotData(Provider, Context, target, BoardSide.Right, BoardSide.Left, attackInfos);
            IEnumerator e;
            switch (weapon.Type)
            {
                case SuperWeapon.Torpedo:
                    e = SuperGameModeHelper.MakeTorpedoShot(data);
                    break;
                case SuperWeapon.Supernova:
                    e = SuperGameModeHelper.MakeSupernovaShot(data);
                    break;
                case SuperWeapon.EmpShell:
                    e = SuperGameModeHelper.MakeEMPShot(data);
                    break;
                default:
                    // Weapons without a dedicated helper attack their area around the target,
                    // clipped to the left board's bounds; only this path fills uniqueAttackInfos.
                    data.Targets = weapon.GetAttackArea(target, GetBoard(BoardSide.Left).BoundsChecking);
                    e = SuperGameModeHelper.MakeSimpleShot(data, weapon.Type, uniqueAttackInfos);
                    break;
            }
            while (e.MoveNext())
                yield return null;
            // A sea mine is placed at the target on the left side only when at least one of its
            // unique results was a miss.
            if (weapon.Type == SuperWeapon.SeaMine)
            {
                if (uniqueAttackInfos.Any(pair => pair.Key.Result == AttackResult.Miss))
                {
                    ((SeaMine)weapon).Target = target;
                    Context[BoardSide.Left].SetMine((SeaMine)weapon);
                }
            }
            // Use is called after the shot whatever its result.
            weapon.Use();

            foreach (var info in attackInfos)
            {
                // Only miss, hit and protected-hit results are passed back; any other result stays
                // out of the caller's dictionary.
                if (info.Key.Result == AttackResult.Miss
                    || info.Key.Result == AttackResult.Hit
                    || info.Key.Result == AttackResult.ProtectedHit
                   )
                    pointToResult.Add(info.Key, info.Value);
            }
        }

        /// <summary>
        /// For each candidate cell, clears the left board's single aims, shows a cross aim, waits
        /// WaitCrossAim seconds, then shows the weapon's attack area and waits for its aim
        /// animations; skipThinking turning true during that wait ends the whole display.
        /// </summary>
        public IEnumerator ShowAIFakeTargets(IEnumerable<CellPoint> cells, BoardSide board, ISuperWeapon weapon)
        {
            // Reset first so that an earlier skip does not cut this display short.
            skipThinking = false;
            foreach (CellPoint pointCell in cells) 
            {
                Provider.GameHUD.ClearSingleAims(BoardSide.Left);
                List<CellPoint> attackMask = weapon.GetAttackArea(pointCell, Provider.GameInfo[BoardSide.Left].Board.BoundsChecking);

                Provider.GameHUD.ShowCrossAim(BoardSide.Left, true, false, pointCell.Row, pointCell.Column);

                yield return new WaitForSeconds(HelperBase.WaitCrossAim);

                var idAnimations = new List<int>();
                int fakeId = 0;
                foreach (CellPoint point in attackMask)
                    idAnimations.Add(Provider.GameHUD.ShowSingleAim(BoardSide.Left, fakeId++, true, point.Row, point.Column));

                idAnimations = SuperGameModeHelper.SetAims(attackMask, true, BoardSide.Left, Provider);
                while (HelperBase.CheckAnimationSet(Provider, idAnimations))
                {
                    if (skipThinking) yield break;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// The AI chooses among the right side's weapons, exposed through the interface.
        /// </summary>
        public IEnumerable<ISuperWeapon> GetAIWeapons()
        {
            return Context[BoardSide.Right].Weapons.Cast<ISuperWeapon>();
        }
    }
}
