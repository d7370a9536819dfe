/*
 * Bridges the match logic to the camera's HUD across level loads. The object survives loads. Each
 * load of the gameplay level waits for the camera to report its HUD ready, and only then are the
 * HUD, GameInfo, cutscene manager and state machine created, in that order; the machine's Update
 * then runs as a coroutine. Loading any other level sends the camera to the main menu, and
 * OnMainMenu stops and drops the running machine. The board methods only forward to the HUD or the
 * camera, so they need GameHUD set first; this holds for calls from the state machine, since it is
 * built after the HUD.
 */
using System;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.StateMachine;
using Drasanex.Battleship.UI.GamePlay;
using UnityEngine;

/// <summary>
/// Runs a match beside the camera. When the gameplay level loads it brings up the HUD, then builds
/// the game, its cutscenes and the state machine and runs it. It hands the states what they use
/// (IResourcesProvider) and draws the boards they set up on the HUD (IUIGameBoard).
/// </summary>
public class GameManagerAdapter : MonoBehaviour, IResourcesProvider, IUIGameBoard
{
    /// <summary>
    /// The board is square, and GameInfo and GetDimenstion both read this value, so GetDimenstion
    /// gives (10, 10).
    /// </summary>
    private const int BoardDimension = 10;

    private GFxCamera gfxCamera;
    private MyStateMachine stateMachine;

    public GamePlayHUD GameHUD { get; private set; }
    public ICutSceneManager CutSceneManager { get; private set; }
    public GameInfo GameInfo { get; private set; }

    public IUIGameBoard UIBoard
    {
        get { return this; }
    }

    void Awake()
    {
        gfxCamera = GetComponent<GFxCamera>();
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == (int)GameLevels.GamePlay)
        {
            // The handler is subscribed before GotoGamePlay so the ready event is caught even if
            // it is raised inside that call; the handler unsubscribes itself, so each load leaves
            // at most one subscription.
            gfxCamera.GamePlayHUDInitialized += OnGamePlayHUDInitialized;
            gfxCamera.GotoGamePlay();
        }
        else
        {
            gfxCamera.GotoMainMenu();
        }
    }

    /// <summary>
    /// Stops the match, if one runs.
    /// </summary>
    public void OnMainMenu()
    {
        if (stateMachine != null)
        {
            stateMachine.Stop();
            stateMachine = null;
        }
    }

    private void OnGamePlayHUDInitialized(object sender, EventArgs e)
    {
        gfxCamera.GamePlayHUDInitialized -= OnGamePlayHUDInitialized;
        // The sender must be the GamePlayHUD, because any other sender makes this cast throw.
        GameHUD = (GamePlayHUD)sender;
        GameHUD.ButtonClick += OnHUDButtonClick;

        GameInfo = new GameInfo(2, new List<GamePlayHUD.BoardSide> { GamePlayHUD.BoardSide.Left, GamePlayHUD.BoardSide.Right },
            BoardDimension, this);
        CutSceneManager = new CutSceneManagerAdapter(SceneManager.Instance.ListOfPrefabs, GameHUD);
        stateMachine = new MyStateMachine(this);
        stateMachine.Start();
        StartCoroutine(stateMachine.Update());
    }

    private void OnHUDButtonClick(object sender, EventArgs<GamePlayHUD.ButtonID> e)
    {
        if (e.Value == GamePlayHUD.ButtonID.Menu)
        {
            gfxCamera.ShowIngameMenu(true, (menu, args) => gfxCamera.ShowIngameMenu(false, null));
        }
    }

    #region IUIGameBoard Members

    public void SetShip(ShipType kind, CellPoint position, ShipOrientation orientation, ShipState state,
        GamePlayHUD.BoardSide board)
    {
        GameHUD.SetShip(board, kind, position, orientation);
    }

    public void SetDeployShipsMode(bool enabled)
    {
        GameHUD.SetDeployShipsMode(enabled);
    }

    public CellPoint GetDimenstion()
    {
        return new CellPoint(BoardDimension, BoardDimension);
    }

    public void ClearBoard(GamePlayHUD.BoardSide board)
    {
        GameHUD.ClearBoards(board);
    }

    public void SetDeployValidity(bool isValid)
    {
        GameHUD.SetOkButtonEnabled(isValid);
    }

    public void GameFinish(EndGameMovie.MatchResults matchResult)
    {
        gfxCamera.ShowEndGameScreen(matchResult);
    }

    public void VisibilityAIShips(bool visibility)
    {
        // This always acts on the Right side, whatever the game mode.
        GameHUD.SetShowShips(GamePlayHUD.BoardSide.Right, visibility, true);
    }

    public GFxCamera.GameMode GetChoiceGameMode()
    {
        return gfxCamera.GetSelectedGameMode;
    }

    #endregion
}
