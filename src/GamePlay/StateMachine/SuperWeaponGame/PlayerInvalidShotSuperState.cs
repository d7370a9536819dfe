/*
 * Plays the invalid-shot animation at the chosen cell, then returns to target choice with the same
 * weapon and cell already chosen, so the aim is drawn there again and the player can choose once
 * more.
 */
using System.Collections;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;
using Drasanex.Battleship.GamePlay.SuperWeapons;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame {
	public class PlayerInvalidShotSuperState : GameBaseState<SuperGameContext> {
		#region Private Fields

		private readonly SelectedCell target;
		private readonly SuperWeaponBase weapon;

		#endregion Private Fields

		#region Constructors and Destructors

		public PlayerInvalidShotSuperState(IResourcesProvider provider, SuperGameContext context, SelectedCell target, SuperWeaponBase weapon)
			: base(provider, context) {
			this.target = target;
			this.weapon = weapon;
		}

		#endregion Constructors and Destructors

		#region Public Methods and Operators

		public override IEnumerator DoWork() {
			// DoWork checks IsPlayingAnimation once per frame, so the next state is set only after
			// the animation has finished.
			var idAnimation = Provider.GameHUD.DisplayInvalidShot(BoardSide.Left, target.Point);
			while (Provider.GameHUD.IsPlayingAnimation(idAnimation)) {
				yield return 0;
			}
			NextGameState = new PlayerChoiseTargetSimpleSuperState(Provider, Context, weapon, target);
			yield return 0;
		}

		#endregion Public Methods and Operators
	}
} // namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
