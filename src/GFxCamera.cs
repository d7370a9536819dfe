using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;
using Drasanex.Battleship.UI;
using Drasanex.Battleship.UI.GamePlay;
using MainMenu = Drasanex.Battleship.UI.MainMenu;
using GamePlay = Drasanex.Battleship.UI.GamePlay;

/// <summary>
/// The main camera for the game. It is responsible
/// for handling the 2-dimensional UI and delegating
/// rendering of all 3d objects to a secondary "3d camera".
/// </summary>
public class GFxCamera : SFCamera
{
    public event EventHandler GamePlayHUDInitialized;

    public enum GameMode
    {
        Classic,
        Salvo,
        SuperWeapons
    }

    /// <summary>
    /// The currently selected game mode as specified by the
    /// player in main menu screen.
    /// </summary>
    /// <value>Game mode.</value>
    public GameMode GetSelectedGameMode
    {
        get { return this.selectedGameMode; }
    }

    protected static GFxCamera instance = null;

    private const String DefaultMenuScreenName = @"MainScreen";
    private const string SwfHUDFileName = @"UI/GamePlay.gfx";

    /// <summary>
    /// The main menu or the gameplay HUD.
    /// </summary>
    protected GFxMovie gfxMovie;
    
    /// <summary>
    /// The pop-up window - high score table or
    /// credits - always over the HUD.
    /// </summary>
    protected GFxMovie gfxPopup;

    private GameMode selectedGameMode;

    private bool isGFxDeinited;

    public void SetVisible(bool value)
    {
        // Either movie may be absent. The popup exists only while ShowIngameMenu has it open.
        if (gfxMovie != null)
        {
            gfxMovie.SetVisible(value);
        }

        if (gfxPopup != null)
        {
            gfxPopup.SetVisible(value);
        }
    }

    /// <summary>
    ///     Returns true if initializing Scaleform failed.
    /// </summary>
    /// <returns>False if Scaleform is initialized properly.</returns>
    public static bool IsInitFailed()
    {
        // True before Start has set the instance or when no manager exists. OnGUI then skips the
        // base call.
        return instance == null || SFMgr == null;
    }

    /// <summary>
    /// Creates all Unity dependent objects and initializes it.
    /// </summary>
    /// <returns></returns>
    new public IEnumerator Start()
    {

        if (GFxCamera.instance != null)
        {
            Logger.Log("There are more than one instance of GFxCamera on scene!");
            gameObject.active = false;
            yield break;
        }

        GFxCamera.instance = this;

        base.Start();

        GotoMainMenu();

        // The coroutine is started by name, so renaming CallPluginAtEndOfFrames breaks it without
        // a compile error.
        yield return StartCoroutine("CallPluginAtEndOfFrames");
    }

    public override void OnDestroy()
    {
        Logger.Trace("GFxCamera::OnDestroy()");
        DeinitGFx();

        base.OnDestroy();
    }

    protected override void OnApplicationQuit()
    {
        Logger.Trace("GFxCamera::OnApplicationQuit()");
        DeinitGFx();

        base.OnApplicationQuit();
    }

    private void DeinitGFx()
    {
        // Both OnDestroy and OnApplicationQuit call this, so the flag makes the teardown run only
        // once. It is set before any step, so a second call made during teardown also does
        // nothing.
        if (!isGFxDeinited)
        {
            // Changes of this sequence may lead to crashes
            // due to Unity's virtual machine and Scaleform's integration bugs.
            // Here is backtrace from one crash:
            //
            // std::map<Scaleform::GFx::Movie*, gc, std::less<Scaleform::GFx::Movie*>, Scaleform::Allocator<Scaleform::GFx::Movie>  >::find  C:\Tasks\Projects\Scaleform\SDK\4.0\3.2\Src\Kernel\SF_RefCount.h:355
            // Scaleform::GFx::ASMovieRootBase::UnregisterExecutionList  C:/Tasks/Projects/Scaleform/SDK/4.0/3.2/Src/GFx/AS3/AS3_MovieRoot.cpp:781
            // Scaleform::ASVM::Queue_Unregister  C:/Tasks/Projects/Scaleform/SDK/4.0/3.2/Src/GFx/AS3/AS3_Execute.cpp:100
            // ScaleformHelper_Destroy  C:/Tasks/Projects/Scaleform/SDK/4.0/3.2/Src/GFx/Platform/Unity/UnityHelper.cpp:698
            // DestroyMovie  D:/Ws/3335/Scaleform/SDK/4.0/3.2/Src/Libs/MovieTextures/Unity/SFCamera.cs:544
            // GFxCamera.GotoGamePlay  D:/Ws/3335/Sacramento/Assets/UI/GFxCamera.cs:111
            // GFxCamera.BackToGame  D:/Ws/3335/Sacramento/Assets/Scripts/InGameMenu.cs:63
            // GUI.CallWindowDelegate  UnityEngine.GUI:CallWindowDelegate(WindowFunction, Int32, SkinMode, Boolean, Rect, GenericStack, GUIStyle)
            // GUI.CallWindowDelegate  UnityEngine.GUI:CallWindowDelegate(WindowFunction, Int32, SkinMode, Boolean, Rect, GenericStack, GUIStyle)
            isGFxDeinited = true;

            GameManagerAdapter gameManagerAdapter = GetComponent<GameManagerAdapter>();
            if (gameManagerAdapter != null)
            {
                gameManagerAdapter.OnMainMenu();
            }

            // Movies go first because DestroyMovie calls SFMgr.DestroyMovie, which needs the
            // manager that SFMgr.Destroy below tears down.
            DestroyMovies();

            GC.Collect();

            SFMgr.Destroy();
        }
    }

    private void DestroyMovies()
    {
        if (gfxMovie != null)
        {
            DestroyMovie(gfxMovie);
            gfxMovie = null;
        }

        if (gfxPopup != null)
        {
            DestroyMovie(gfxPopup);
            gfxPopup = null;
        }

        GC.Collect();
    }

    private void DestroyMovie(GFxMovie movie)
    {
        //We need to manually call OnDestroy cause Movie::OnDestroy can not be called in register SWF callback
        movie.OnDestroy();

        SFMgr.DestroyMovie(movie);
    }

    public void GotoMainMenu()
    {
        Logger.Trace("GFxCamera::GotoMainMenu()");

        GameManagerAdapter gameManagerAdapter = GetComponent<GameManagerAdapter>();
        if (gameManagerAdapter != null)
        {
            gameManagerAdapter.OnMainMenu();
        }

        AudioManager.PlaySound(UIActionFileNames.Menu_Slide_In1_1);

        // Randomize ocean/terrains also when returning back to main menu.
        SceneManager.Instance.SetRandomWeather();

        ShowScreen(DefaultMenuScreenName);
    }

    public void ShowScreen(String screenName)
    {
        Logger.Trace("Show screen '" + screenName + "'");

        // The popup is dropped too, so an open in-game menu closes on every screen change.
        DestroyMovies();

        gfxMovie = CreateScreen(screenName);
        if (gfxMovie != null)
        {
            gfxMovie.SetFocus(true);
        }
    }

    private MainMenu.BaseScreen CreateScreen(String screenName)
    {
        MainMenu.BaseScreen screen = null;

        switch (screenName)
        {
            case DefaultMenuScreenName:
                screen = new MainMenu.MainScreen(SFMgr, this);
                break;
            case MainMenu.ChooseWeaponScreen.ScreenName:
                screen = new MainMenu.ChooseWeaponScreen(SFMgr, this);
                break;
            case MainMenu.SettingsScreen.ScreenName:
                screen = new MainMenu.SettingsScreen(SFMgr, this);
                break;
            case MainMenu.MoreEAGamesScreen.ScreenName:
                screen = new MainMenu.MoreEAGamesScreen(SFMgr, this);
                break;
            case MainMenu.HelpAndAboutScreen.ScreenName:
                screen = new MainMenu.HelpAndAboutScreen(SFMgr, this);
                break;
            case MainMenu.ResetGameScreen.ScreenName:
                screen = new MainMenu.ResetGameScreen(SFMgr, this);
                break;
            case MainMenu.HelpScreen.ScreenName:
                screen = new MainMenu.HelpScreen(SFMgr, this);
                break;
            case MainMenu.AboutScreen.ScreenName:
                screen = new MainMenu.AboutScreen(SFMgr, this);
                break;
            case MainMenu.EALicenseAgreementScreen.ScreenName:
                screen = new MainMenu.EALicenseAgreementScreen(SFMgr, this);
                break;
            case MainMenu.TermsOfServiceScreen.ScreenName:
                screen = new MainMenu.TermsOfServiceScreen(SFMgr, this);
                break;
            case MainMenu.PrivacyPolicyScreen.ScreenName:
                screen = new MainMenu.PrivacyPolicyScreen(SFMgr, this);
                break;
            default:
                // Unknown names fall back to the main screen, so a screen always exists after
                // ShowScreen.
                Logger.Log("No such menu screen " + screenName + "   use valid name");
                screen = new MainMenu.MainScreen(SFMgr, this);
                break;
        }

        return screen;
    }

    public void StartNewGame(GameMode mode, bool needToPlayTransition = true)
    {
        // Stored before the level load, so GetSelectedGameMode already returns the new mode when
        // the gameplay level starts.
        selectedGameMode = mode;
        LevelLoader.Instance.Load(GameLevels.GamePlay, needToPlayTransition);
    }

    public GamePlayHUD HUD
    {
        // Null while a menu screen or the battle report is shown, and after the movies are
        // destroyed.
        get { return gfxMovie as GamePlayHUD; }
    }

    public void GotoGamePlay()
    {
        DestroyMovies();

        // The event is passed as its current delegate value, so handlers added to
        // GamePlayHUDInitialized after this call never reach the new HUD. Subscribe before calling
        // this.
        gfxMovie = new GamePlayHUD(SFMgr, CreateMovieCreationParams(SwfHUDFileName),  this, GamePlayHUDInitialized);
    }

    public void ShowEndGameScreen(GamePlay.EndGameMovie.MatchResults matchResults)
    {
        DestroyMovies();

        const String battleReportFileName = "UI/BattleReport.gfx";

        gfxMovie = new GamePlay.EndGameMovie(SFMgr, CreateMovieCreationParams(battleReportFileName), this, matchResults);
    }

    public void ShowIngameMenu(bool show, EventHandler backToGameCallback)
    {
        // Acts only when the state changes: show when no popup exists, hide when one does.
        // Repeated calls with the same value do nothing, so a second popup is never stacked.
        if ((gfxPopup == null) == show)
        {
            if (show)
            {
                const String inGameMenuFileName = "UI/InGameMenu.gfx";
                gfxPopup = new InGameMenu(SFMgr, CreateMovieCreationParams(inGameMenuFileName), this, backToGameCallback);
            }
            else
            {
                DestroyMovie(gfxPopup);
                gfxPopup = null;
            }
            
            if (gfxMovie != null)
            {
                // The main movie ignores input while the popup is open and gets it back when the
                // popup closes.
                gfxMovie.SetInputHandling(!show);
            }
        }
    }

    public override void OnGUI()
    {
        if (!IsInitFailed())
        {
            base.OnGUI();
        }
    }
}
