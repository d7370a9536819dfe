/*
 * Runs the deployment phase. Start builds the super-weapon lists for the chosen game mode,
 * configures the fire buttons, creates one DeployGameMode per board (adding Decoy and
 * Reinforcement ships when those weapons are present), fills the ship status panels and subscribes
 * to HUD events. HUD events then move, rotate or reshuffle the player's ships until Ok registers
 * both fleets with GameInfo and sets deployDone. The DoWork coroutine polls that flag and then
 * picks the next state by game mode. InitSuperWeapon must run before InitWeaponButton and
 * CreateDeployBoard, because both read the weapon lists, and Cleanup detaches the HUD handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drasanex.Battleship.AI;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine.ClassicGame;
using Drasanex.Battleship.GamePlay.StateMachine.SalvoGame;
using Drasanex.Battleship.GamePlay.StateMachine.SuperWeaponGame;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using static Drasanex.Battleship.UI.GamePlay.GamePlayHUD;

namespace Drasanex.Battleship.GamePlay.StateMachine.Deploy
{
    internal class DeployGameState : IGameState
    {
        #region field
        public const string MainMenuSceneName = "MainMenu";
        /// <summary>
        /// When true, the AI gets new instances of the player's three chosen weapons instead of a
        /// rank-based set; being static, it applies to every instance.
        /// </summary>
        public static bool UsePlayerWeaponForAi;
        private readonly IResourcesProvider provider;
        private readonly List<SuperWeaponBase> playerWeapons;
        private readonly List<SuperWeaponBase> aiweapons;
        private DeployGameMode deployPlayerBoard;
        private DeployGameMode deployAIBoard;
        /// <summary>
        /// Written by the Ok button handler through NewGame and read by the waiting loop in DoWork.
        /// </summary>
        private volatile bool deployDone;
        #endregion field

        #region public
        public DeployGameState(IResourcesProvider provider)
        {
            this.provider = provider;
            this.playerWeapons = new List<SuperWeaponBase>();
            this.aiweapons = new List<SuperWeaponBase>();
        }

        public IGameState NextGameState { get; private set; }

        /// <summary>
        /// Shows the drag and rotate tips under the left board and an empty list under the right,
        /// then yields once per loop until deployment is confirmed. NextGameState is set before the
        /// final yield, and an unexpected mode is logged and falls back to Classic.
        /// </summary>
        public System.Collections.IEnumerator DoWork()
        {
            HelperBase.ShowTextUnderBoard(
                provider,
                new List<string>
                {
                    TextOnBoardHelper.DeployDragTip,
                    TextOnBoardHelper.DeployRotateTip
                },
                BoardSide.Left,
                ContextDisplayMode.Type);
            HelperBase.ShowTextUnderBoard(provider, new List<string>(), BoardSide.Right, ContextDisplayMode.Type);
            while (!deployDone)
            {
                yield return 0;
            }
            switch (provider.UIBoard.GetChoiceGameMode())
            {
                case GFxCamera.GameMode.Salvo:
                    NextGameState = new SalvoGameStartState(provider);
                    break;
                case GFxCamera.GameMode.SuperWeapons:
                    // Wraps the lists filled by InitSuperWeapon; in this mode each side holds the
                    // weapons chosen at Start.
                    Amunition playerAmunition = new Amunition(playerWeapons);
                    Amunition aiamunition = new Amunition(aiweapons);
                    NextGameState = new SuperGameStartState(provider, playerAmunition, aiamunition);
                    break;
                case GFxCamera.GameMode.Classic:
                    NextGameState = new ClassicGameStartState(provider);
                    break;
                default:
                    Logger.Log(
                        string.Format("Wrong game mode set in camera: {0}", provider.UIBoard.GetChoiceGameMode()),
                        LoggerActor.Gameplay);
                    NextGameState = new ClassicGameStartState(provider);
                    break;
            }
            yield return 0;
        }

        /// <summary>
        /// The order matters: weapons first, then buttons that read them, then boards whose extra
        /// ships depend on them, then status panels that read the boards' ships.
        /// </summary>
        public void Start()
        {
            InitSuperWeapon();
            InitWeaponButton();
            CreateDeployBoard();
            SetStartShipStatus(deployAIBoard, aiweapons, BoardSide.Right);
            SetStartShipStatus(deployPlayerBoard, playerWeapons, BoardSide.Left);
            // Hidden targets apply only outside SuperWeapons mode and only when the preference is
            // set.
            provider.GameHUD.SetHiddenTargets(
                provider.UIBoard.GetChoiceGameMode() != GFxCamera.GameMode.SuperWeapons &&
                PlayerPreferences.GetBool("HiddenTargets"));
            InitGameHUD();
            SubscribeToGameHUD();
        }

        /// <summary>
        /// Fire1 is always the simple shot. In SuperWeapons mode, buttons 2 to 4 read
        /// playerWeapons[0..2], which relies on InitSuperWeapon having added three entries; a
        /// MaxCharge of int.MaxValue is passed as 0.
        /// </summary>
        private void InitWeaponButton()
        {
            provider.GameHUD.SetFireButtonState(ButtonID.Fire1, true, 0, 1);
            provider.GameHUD.SetFireButtonWeapon(ButtonID.Fire1,SuperWeapon.SimpleShot);
            if (provider.UIBoard.GetChoiceGameMode() == GFxCamera.GameMode.SuperWeapons)
            {
                provider.GameHUD.SetFireButtonState(
                    ButtonID.Fire2, true, 0, (playerWeapons[0].MaxCharge == int.MaxValue) ? 0 : playerWeapons[0].MaxCharge);
                provider.GameHUD.SetFireButtonState(
                    ButtonID.Fire3, true, 0, ((playerWeapons[1].MaxCharge == int.MaxValue) ? 0 : playerWeapons[1].MaxCharge));
                provider.GameHUD.SetFireButtonState(
                    ButtonID.Fire4, true, 0, ((playerWeapons[2].MaxCharge == int.MaxValue) ? 0 : playerWeapons[2].MaxCharge));
                provider.GameHUD.SetFireButtonWeapon(ButtonID.Fire2, playerWeapons[0].Type);
                provider.GameHUD.SetFireButtonWeapon(ButtonID.Fire3, playerWeapons[1].Type);
                provider.GameHUD.SetFireButtonWeapon(ButtonID.Fire4, playerWeapons[2].Type);
            }
            else
            {
                provider.GameHUD.SetFireButtonState(ButtonID.Fire2, false,0,0);
                provider.GameHUD.SetFireButtonState(ButtonID.Fire3, false, 0, 0);
                provider.GameHUD.SetFireButtonState(ButtonID.Fire4, false, 0, 0);
            }
        }

        /// <summary>
        /// Outside SuperWeapons mode both lists stay empty.
        /// </summary>
        private void InitSuperWeapon()
        {
            if (provider.UIBoard.GetChoiceGameMode() == GFxCamera.GameMode.SuperWeapons)
            {
                playerWeapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon1")));
                playerWeapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon2")));
                playerWeapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon3")));
                if (UsePlayerWeaponForAi)
                {
                    aiweapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon1")));
                    aiweapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon2")));
                    aiweapons.Add(SuperWeaponBase.CreateInstance(PlayerPreferences.GetInt("SuperWeapon3")));
                }
                else
                {
                    // The AI's weapon set is derived from the player's current rank.
                    aiweapons.AddRange(AISuperHelper.GetSuperWeaponForAI((int)Achievements.GetPlayerRank()));
                }
            }
        }

        /// <summary>
        /// Each side gets its own standard fleet, and any extra ships are appended after the five,
        /// so they are placed last at random.
        /// </summary>
        private void CreateDeployBoard()
        {
            List<BaseShip> aiShips = DeployGameMode.GetStandartShips().ToList();
            List<BaseShip> playerShips = DeployGameMode.GetStandartShips().ToList();
            CreateShipIfNecessary(playerWeapons, SuperWeapon.Decoy, ShipType.Decoy, ref playerShips);
            CreateShipIfNecessary(playerWeapons, SuperWeapon.Reinforcement, ShipType.Reinforcement, ref playerShips);
            CreateShipIfNecessary(aiweapons, SuperWeapon.Decoy, ShipType.Decoy, ref aiShips);
            CreateShipIfNecessary(aiweapons, SuperWeapon.Reinforcement, ShipType.Reinforcement, ref aiShips);
            deployPlayerBoard = new DeployGameMode(provider.UIBoard, BoardSide.Left, playerShips, true);
            deployAIBoard = new DeployGameMode(provider.UIBoard, BoardSide.Right, aiShips, false);
        }

        /// <summary>
        /// Appends one new ship of the given type when the weapon list holds the matching weapon;
        /// otherwise the list is unchanged.
        /// </summary>
        private void CreateShipIfNecessary(
            IEnumerable<SuperWeaponBase> weapons,
            SuperWeapon weapon,
            ShipType ship,
            ref List<BaseShip> ships)
        {
            if (HelperBase.CheckTypeWeapon(weapons, weapon))
            {
                ships.Add(BaseShip.CreateInstance(ship));
            }
        }

        private void InitGameHUD()
        {
            provider.GameHUD.SetDeployShipsMode(true);
            provider.GameHUD.ShowCrossAim(BoardSide.Left, false, false,0, 0);
        }

        private void SubscribeToGameHUD()
        {
            provider.GameHUD.ShipPlacementChanged += GameHUDShipPlacementChanged;
            provider.GameHUD.DraggingShipBegin += GameHUDDraggingShipBegin;
            provider.GameHUD.MouseDown += GameHUDMouseDown;
            provider.GameHUD.ButtonClick += GameHUDButtonClick;
        }

        public void Cleanup()
        {
            provider.GameHUD.SetDeployShipsMode(false);
            provider.GameHUD.ShipPlacementChanged -= GameHUDShipPlacementChanged;
            provider.GameHUD.DraggingShipBegin -= GameHUDDraggingShipBegin;
            provider.GameHUD.MouseDown -= GameHUDMouseDown;
            provider.GameHUD.ButtonClick -= GameHUDButtonClick;
        }

        /// <summary>
        /// e.Value is the ship type and e.Value2 is the target cell; placement changes always apply
        /// to the player's board.
        /// </summary>
        private void GameHUDShipPlacementChanged(
            object sender, Drasanex.Battleship.Common.EventArgs<ShipType, CellPoint> e)
        {
            AudioManager.PlaySound(BoardActionFileNames.Place_Ship1_1);
            deployPlayerBoard.ShipChangePosition(e.Value, e.Value2);
        }

        private void GameHUDDraggingShipBegin(object sender, System.EventArgs e)
        {
            AudioManager.PlaySound(BoardActionFileNames.Remove_Ship1_2);
        }

        /// <summary>
        /// A null selection is ignored, and clicks on the right (AI) board do nothing during
        /// deployment; a click on the left board may rotate a ship.
        /// </summary>
        private void GameHUDMouseDown(object sender, Drasanex.Battleship.Common.EventArgs<SelectedCell> e)
        {
            if (e.Value == null)
                return;
            
            switch (e.Value.Board)
            {
                case BoardSide.Right:
                    break;
                case BoardSide.Left:
                    deployPlayerBoard.ShipMaybeChangePosition(e.Value.Point);
                    break;
            }
        }

        /// <summary>
        /// Redeploy reshuffles only the player's board, Ok starts the game, and all other buttons
        /// are ignored here.
        /// </summary>
        private void GameHUDButtonClick(object sender, Drasanex.Battleship.Common.EventArgs<ButtonID> e)
        {
            switch (e.Value)
            {
                case ButtonID.Redeploy:
                    AudioManager.PlaySound(BoardActionFileNames.Randomise_Ship1_2);
                    deployPlayerBoard.Redeploy();
                    break;
                case ButtonID.Ok:
                    NewGame();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// GameInfo is reset before the fleets are added, and the flag is set last so that DoWork
        /// leaves its loop only after both fleets are registered.
        /// </summary>
        private void NewGame()
        {
            provider.GameInfo.NewGame();
            AddShipToGame(deployPlayerBoard, BoardSide.Left);
            AddShipToGame(deployAIBoard, BoardSide.Right);
            deployDone = true;
        }
        #endregion public
        #region private
        /// <summary>
        /// With a Shield weapon, every ship gets the shield flag and shield status. The right board
        /// leaves Reinforcement out of its status panel, while the left board lists every ship.
        /// </summary>
        private void SetStartShipStatus(DeployGameMode deployBoard, IEnumerable<SuperWeaponBase> weapons, BoardSide nameBoard)
        {
            var status = ShipStatus.ok;
            bool shield = false;
            if(HelperBase.CheckTypeWeapon(weapons,SuperWeapon.Shield))
            {
                status = ShipStatus.shield;
                shield = true;
            }
            var arg = new List<HelperBase.ShipStatusArg>();
            foreach (BaseShip ship in deployBoard.Ships)
            {
                ship.Shield = shield;
                if ((ship.Type != ShipType.Reinforcement && nameBoard == BoardSide.Right) || nameBoard == BoardSide.Left)
                    arg.Add(new HelperBase.ShipStatusArg {Status = status, ShipType = ship.Type});
            }
            provider.GameHUD.SetShipStatusArray(nameBoard,arg);
        }

        /// <summary>
        /// Adds the same ship objects used during deployment, so their final positions and
        /// orientations carry into the game.
        /// </summary>
        private void AddShipToGame(DeployGameMode deployBoard, BoardSide nameBoard)
        {
            foreach (BaseShip ship in deployBoard.Ships)
            {
                provider.GameInfo[nameBoard].AddShip(ship);
            }
        }
        #endregion
    }
}
