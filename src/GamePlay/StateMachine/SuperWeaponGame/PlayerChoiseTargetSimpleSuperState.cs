/*
 * Lets the player aim at the right-hand board and pick a weapon, then hands off to the state that
 * fires it. DoWork waits frame by frame on fields set by HUD event handlers: selectedCells from
 * clicks, newWeapon from fire buttons, and shotDone when the current weapon's button is pressed
 * after a cell is chosen. A first click draws the attack area. A second click on the same cell, or
 * that button, fires; a click elsewhere restarts aiming there; another weapon restarts the state
 * with it. Start and Cleanup attach and detach the handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.PlayingBoard;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame
{
    public class PlayerChoiseTargetSimpleSuperState : GameBaseState<SuperGameContext>
    {
        #region Private Fields

        private readonly SuperWeaponBase weapon;
        /// <summary>
        /// Cells clicked while this state is active, in order; a cell given to the constructor
        /// counts as the first click.
        /// </summary>
        private readonly List<SelectedCell> selectedCells;
        private SuperWeaponBase newWeapon;
        private bool shotDone;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Restarts aiming with a cell already chosen, so DoWork skips the first wait and draws the
        /// aim at once.
        /// </summary>
        public PlayerChoiseTargetSimpleSuperState(IResourcesProvider provider, SuperGameContext context, SuperWeaponBase weapon, SelectedCell selectedCell) : this(provider, context, weapon)
        {
            selectedCells.Add(selectedCell);
        }

        public PlayerChoiseTargetSimpleSuperState(IResourcesProvider provider, SuperGameContext context, SuperWeaponBase weapon) : base(provider, context)
        {
            this.weapon = weapon;
            this.selectedCells = new List<SelectedCell>();

            HelperBase.CleareAimOnBoards(Provider);
        }

        #endregion

        #region Public Methods and Operators

        public override IEnumerator DoWork()
        {
            HelperBase.ShowTextUnderBoard(Provider,
                new[] { TextOnBoardHelper.SuperCommonTip, TextOnBoardHelper.SuperDoubleTapTip },
                BoardSide.Right, ContextDisplayMode.Type);
            HelperBase.ShowTextUnderBoard(Provider,
                new string[] { },
                BoardSide.Left, ContextDisplayMode.Type);

            // Wait select aim to current weapon
			while (selectedCells.Count == 0 && newWeapon == null)
			{
				yield return 0;
			}

            if (newWeapon == null)
            {
                // The area is taken from the weapon around the first cell, and the weapon is given
                // the right board's BoundsChecking.
                var attackArea = weapon
                .GetAttackArea(selectedCells[0].Point, Provider.GameInfo[BoardSide.Right].Board.BoundsChecking);
                var idAnimations = SuperGameModeHelper.SetAims(attackArea, true, BoardSide.Right, Provider);
                while (HelperBase.CheckAnimationSet(Provider, idAnimations))
                {
                    yield return 0;
                }

                // Wait double click
                while (!shotDone && selectedCells.Count == 1 && newWeapon == null)
                {
                    yield return 0;
                }

                if (newWeapon == null)
                {
                    // Clicks on two different cells, for example (3,4) and then (5,1), restart
                    // aiming at the second cell. The same cell clicked twice, or the fire button,
                    // goes on to firing.
                    if (selectedCells.Count > 1 && selectedCells[0].Point != selectedCells[1].Point)
                    {
                        NextGameState = new PlayerChoiseTargetSimpleSuperState(Provider, Context, weapon,
                            selectedCells[1]);
                    }
                    else
                    {
                        // For SimpleShot, Supernova and EmpShell, a target cell that is not Clear
                        // leads to the invalid-shot state, which returns here with the same weapon
                        // and cell.
                        if (Provider.GameInfo[BoardSide.Right].Board[selectedCells[0].Point] != CellState.Clear &&
                            (weapon.Type == SuperWeapon.SimpleShot ||
                             weapon.Type == SuperWeapon.Supernova || weapon.Type == SuperWeapon.EmpShell))
                        {
                            NextGameState = new PlayerInvalidShotSuperState(Provider, Context, selectedCells[0], weapon);
                        }
                        else
                        {
                            // Button ids count up from Fire1 in the order of the Amunition list,
                            // so the SimpleShot at index 0 gets Fire1. A MaxCharge of int.MaxValue
                            // is passed as 0.
                            var idButton = (int) ButtonID.Fire1;
                            foreach (var weaponForLock in Context[BoardSide.Left].Weapons)
                            {
                                Provider.GameHUD.SetFireButtonState((ButtonID) idButton, true, 0,
                                    weaponForLock.MaxCharge == int.MaxValue ? 0 : weaponForLock.MaxCharge);
                                idButton++;
                            }
                            NextGameState = GetNextWeaponShotStat();
                        }
                    }
                    
                    yield break;
                }
            }

            if (selectedCells.Count > 0)
            {
                NextGameState = new PlayerChoiseTargetSimpleSuperState(Provider, Context, newWeapon,
	                selectedCells[0]);
            }
            else
            {
                NextGameState = new PlayerChoiseTargetSimpleSuperState(Provider, Context, newWeapon);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Torpedo, Supernova and EmpShell get their own states and receive only the point. Every
        /// other type, SimpleShot included, goes to PlayerShotSimpleSuperState with the whole
        /// SelectedCell.
        /// </summary>
        private IGameState GetNextWeaponShotStat()
        {
            switch (weapon.Type)
            {
                case SuperWeapon.Torpedo:
                    return new PlayerTorpedoState(Provider, Context, selectedCells[0].Point, (Torpedo) weapon);

                case SuperWeapon.Supernova:
                    return new PlayerSupernovaState(Provider, Context, selectedCells[0].Point, (Supernova) weapon);

                case SuperWeapon.EmpShell:
                    return new PlayerEMPShotState(Provider, Context, selectedCells[0].Point, (EmpShell)weapon);

                default:
                    return new PlayerShotSimpleSuperState(Provider, Context, selectedCells[0], weapon);
            }
        }

        #endregion

        #region Methods

        public override void Start()
        {
            Provider.GameHUD.MouseDown += GameHUDMouseDown;
            Provider.GameHUD.ButtonClick += GameHUDButtonClick;
        }

        /// <summary>
        /// This must remove exactly what Start attached; otherwise a replaced state would go on
        /// adding clicks and switching weapons behind the next one.
        /// </summary>
        public override void Cleanup()
        {
            Provider.GameHUD.MouseDown -= GameHUDMouseDown;
            Provider.GameHUD.ButtonClick -= GameHUDButtonClick;
        }

        private void GameHUDMouseDown(object sender, EventArgs<SelectedCell> e)
        {
            if (e.Value.Board != BoardSide.Right)
            {
                return;
            }

            // Clicks outside the active player's board bounds are ignored, so selectedCells holds
            // only in-bounds points.
            if (!Provider.GameInfo.ActivePlayer.Board.BoundsChecking(e.Value.Point))
            {
                return;
            }

            selectedCells.Add(e.Value);
        }

        private void GameHUDButtonClick(object sender, EventArgs<ButtonID> e)
        {
            // A value of -1 means no weapon slot was chosen; Fire1 to Fire4 map to indices 0 to 3.
            var num = -1;

            switch (e.Value)
            {
                case ButtonID.Fire1:
                    num = 0;
                    break;

                case ButtonID.Fire2:
                    num = 1;
                    break;

                case ButtonID.Fire3:
                    num = 2;
                    break;

                case ButtonID.Fire4:
                    num = 3;
                    break;

                // Debug2 force-loads every left-side weapon and refreshes the buttons, and Debug3
                // toggles SimpleShot.IsNuke; neither one selects a slot.
                case ButtonID.Debug2:
                    Context[BoardSide.Left].LoadAllWeapon();
                    SuperGameModeHelper.RefreshWeaponButton(Provider, Context[BoardSide.Left].Weapons);
                    break;

                case ButtonID.Debug3:
                    SimpleShot.IsNuke = !SimpleShot.IsNuke;
                    break;
            }

            // A slot past the end of the list is ignored, for example Fire4 when there are only
            // three weapons.
            if (num >= 0 && num < Context[BoardSide.Left].Count)
            {
                var w = Context[BoardSide.Left][num];

                if (!w.Available)
                {
                    return;
                }

                // A weapon of a different type switches weapons. Pressing the current weapon's
                // button again counts as firing, but only once a cell has been chosen.
                if (w != null && w.Type != weapon.Type)
                {
                    Provider.GameHUD.SetSelectedFireButton(e.Value);
                    newWeapon = w;
                }
                else if (selectedCells.Count > 0)
                {
                    shotDone = true;
                }
            }
        }

        #endregion
    }
}
