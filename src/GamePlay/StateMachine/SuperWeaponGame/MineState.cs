/*
 * Runs one sea-mine step between turns. If the enemy side's Amunition holds a mine, the mine picks
 * a new cell on that board, the migration animation plays, and that cell is shot through
 * MakeMultiShot. The outcome is animated, or a cutscene plays for an invalid cell, and it is
 * reported to the AI when you is Right. Any result other than a miss removes the mine. Every path
 * ends by choosing the next state: game end, the AI's turn, or the player aiming with a fresh
 * SimpleShot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class MineState : GameBaseState<SuperGameContext>
    {
        #region Private Fields

        private readonly BoardSide you;
        private readonly BoardSide enemy;

        #endregion

        #region Constructors and Destructors

        public MineState(IResourcesProvider provider, SuperGameContext context, BoardSide you, BoardSide enemy)
            : base(provider, context)
        {
            this.you = you;
            this.enemy = enemy;
        }

        #endregion

        #region Public Methods and Operators

        public override IEnumerator DoWork()
        {
            if (!Context[enemy].IsMine)
            {
                NextGameState = GetNextState();
                yield break;
            }

            HelperBase.ClearCrossAimOnBoards(Provider);

            // This is read before MoveMine, because moving replaces Target and the animation needs
            // both the old cell and the new one.
            var lastTarget = Context[enemy].GetLocationMine();

            var target = Context[enemy].MoveMine(Provider.GameInfo[enemy].Board);

            var idAnimation = Provider.GameHUD.ShowSeaMineMigration(enemy, lastTarget, target);
            while (Provider.GameHUD.IsPlayingAnimation(idAnimation))
            {
                yield return 0;
            }

            var invalidShot = false;
            var infos = Provider.GameInfo.MakeMultiShot(new List<CellPoint> {target});
            foreach (var pair in infos)
            {
                // An InvalidShot becomes a Miss for the same ship. The loop breaks right after
                // changing infos, so enumeration never goes on over the changed dictionary.
                if (pair.Key.Result == AttackResult.InvalidShot)
                {
                    invalidShot = true;
                    infos.Remove(pair.Key);
                    infos.Add(new AttackInfo(pair.Key.Ship, AttackResult.Miss), pair.Value);
                    break;
                }
            }

            var uniqueInfos = SuperGameModeHelper.GetUnique(infos);

            if (you == BoardSide.Right)
            {
                foreach (var pair in uniqueInfos)
                {
                    // Only the first unique result is passed on, and it is paired with the mine's
                    // cell rather than the pair's own value.
                    Context.AI.MineMoveResult(new Dictionary<AttackInfo, CellPoint> { { pair.Key, target } });
                    break;
                }
            }

            if (!invalidShot)
            {
	            var e = SuperGameModeHelper.ShowAnimationShot(Provider, enemy, SuperWeapon.SeaMine, infos, uniqueInfos,
		            false, true);
	            while (e.MoveNext())
	            {
		            yield return 0;
	            }
            }
            else
            {
	            var index = Provider.CutSceneManager.ShowMineMove();
	            while (Provider.CutSceneManager.CheckPlayingAnimation(index))
	            {
		            yield return 0;
	            }
            }

	        // Only the first entry decides: a Miss, including an InvalidShot rewritten above,
	        // keeps the mine, and any other result removes it.
	        if (infos.First().Key.Result != AttackResult.Miss)
            {
                Context[enemy].RemoveMine();
            }

            if (enemy == BoardSide.Right)
            {
                Provider.GameHUD.ShowCrossAim(BoardSide.Right, true, true);
            }

            NextGameState = GetNextState();
            yield return 0;
        }

        #endregion

        #region Methods

        private IGameState GetNextState()
        {
            if (Provider.GameInfo.IsFinished)
            {
                return new EndGameState(Provider);
            }

            // When you is Right the AI takes the next turn; otherwise the player aims again with a
            // new SimpleShot, not the weapon used before.
            if (you == BoardSide.Right)
            {
                return new AITurnSuperModeState(Provider, Context);
            }

            return new PlayerChoiseTargetSimpleSuperState(Provider, Context, new SimpleShot());
        }

        #endregion
    }
}
