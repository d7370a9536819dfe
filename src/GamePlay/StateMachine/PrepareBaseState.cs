/*
 * Runs the shared start-of-turn sequence for one side. If the game is already finished it hands
 * off to the end state. Otherwise it steps the turn-preparation coroutine to completion and
 * advances each unlockable weapon by one turn. When the left side is about to act, it also
 * refreshes the weapon buttons and selects Fire1. It then clears aims on the boards and takes the
 * next state from the subclass through GetNextState; subclasses may also widen the weapon list.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine
{
    public abstract class PrepareBaseState<TGameContext> : GameBaseState<TGameContext>
    {
        /// <summary>
        /// The side whose turn is being prepared; DoWork touches the HUD weapon buttons only when
        /// this is Left.
        /// </summary>
        protected readonly BoardSide You;
        protected readonly BoardSide Enemy;

        protected abstract IGameState GetNextState();

        protected PrepareBaseState(IResourcesProvider provider, TGameContext context, BoardSide you, BoardSide enemy)
            : base(provider, context)
        {
            You = you;
            Enemy = enemy;
        }

        public override IEnumerator DoWork()
        {
            if (Provider.GameInfo.IsFinished)
            {
                NextGameState = new EndGameState(Provider);
                yield break;
            }

            // The helper is stepped with MoveNext instead of being yielded, so each of its steps
            // costs this state one frame.
            IEnumerator prepare = HelperBase.PrepareFoTurn(Provider, You, Enemy);
            while (prepare.MoveNext())
                yield return null;

            // By default this is a single new SimpleShot, so unless a subclass overrides the list
            // only that fresh instance is advanced.
            List<SuperWeaponBase> weapons = GetWeaponsForUnlock();
            foreach (SuperWeaponBase weapon in weapons)
                weapon.NextTurn();

            if ( You == BoardSide.Left)
	        {
                SuperGameModeHelper.RefreshWeaponButton(Provider, weapons);
                Provider.GameHUD.SetSelectedFireButton(ButtonID.Fire1);
	        }

            HelperBase.CleareAimOnBoards(Provider);

            // Set last, after aims are cleared, so the next state starts with empty boards.
            NextGameState = GetNextState();

            yield return null;
        }

        protected virtual List<SuperWeaponBase> GetWeaponsForUnlock()
        {
            return new List<SuperWeaponBase>() { new SimpleShot() };
        }

        protected virtual List<ButtonID> GetButtonsForLock()
        {
            return new List<ButtonID>() { ButtonID.Fire1 };
        }
    }
}
