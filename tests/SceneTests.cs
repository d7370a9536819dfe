/*
 * Checks scene and cutscene flow and audio routing in the running game. The UI tests start with
 * Game.Begin, send handler messages and compare slices of the printed trace. In that trace, scenes
 * appear as scene lines and played cues as sound lines, with a muted suffix when silenced. The
 * audio tests build throwaway GameObjects carrying AudioSource, AudioSourceExt or
 * AmbientSoundController and step frames to watch AudioManager mute, scale, fade and remove them.
 * The cutscene tests call CutSceneManagerAdapter directly with a recording HUD fake, so they can
 * count every hide and show it requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.Ships;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// These are the HUD root visibility lines printed around every played cutscene.
    /// </summary>
    private const string Hidden = "UI/GamePlay.gfx root.visible = false\n";
    private const string Shown = "UI/GamePlay.gfx root.visible = true\n";
    private const string PlayerTurn = "Click on aim, then press Fire";

    [Fact]
    public void MainMenuLoopsItsScenesAndDrawsAWeatherEachTimeItOpens()
    {
        Game.Begin();
        // The menu alternates between its two background scenes.
        Game.WaitFor("scene MainMenu2\nscene MainMenu1\nscene MainMenu2\n");
        // Seeds Unity's random generator so the weather drawn on each return is repeatable.
        UnityEngine.Random.InitState(11);
        var weathers = new List<Weather.WeatherTypes>();
        for (int i = 0; i < 5; i++)
        {
            Game.Send("OnClassicGameButtonClick");
            Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
            Game.Send("OnMenuButtonClick");
            Game.WaitFor("UI/InGameMenu.gfx root.buttons.btnSounds.selected = true");
            Game.Send("OnQuitToMenuButtonClick");
            // Quitting to the menu draws a new weather, which is recorded once the menu scene
            // plays.
            Game.WaitFor("scene MainMenu1");
            weathers.Add(SceneManager.Instance.CurrentWeather);
        }
        Assert.DoesNotContain(Weather.WeatherTypes.Nothing, weathers);
        // Over five returns the draws must vary and must never be the Nothing value.
        Assert.True(weathers.Distinct().Count() > 1, string.Join(", ", weathers));
    }

    [Fact]
    public void WeaponScreenPlaysTheTransitionThenLoopsTheHangar()
    {
        Game.Begin();
        Game.Send("OnSuperWeaponsButtonClick");
        Game.WaitFor("UI/MainScreenNoMoreGames.gfx root.visible = false\nscene Transition\n");
        Game.WaitFor("scene HangarBackground");
        // Marks the trace after the first hangar scene so the loop that follows can be checked on
        // its own.
        var from = Game.Printed().Length;
        Game.WaitFor("scene HangarBackground");
        Game.WaitFor("scene HangarBackground");
        Assert.DoesNotContain("scene MainMenu", Game.Printed().Substring(from));
    }

    [Fact]
    public void ShotCutscenesPlayWithTheHudHiddenAndHandBackWhenTheyEnd()
    {
        Game.Begin();
        StartClassic();
        var ship = (BaseShip)Game.Adapter.GameInfo[GamePlayHUD.BoardSide.Right].Ships.First(s => s.Type == ShipType.Battleship);
        var from = Game.Printed().Length;
        // Fire returns false here because this shot does not end the match and the turn comes
        // back.
        Assert.False(Fire(ship.GetCells().First()));
        var turn = Game.Printed().Substring(from);
        // Each cutscene is wrapped in hiding and then re-showing the HUD. The peg sound and marker
        // come only after the hit scene.
        Assert.Contains(Hidden + "scene ClassicModeShot\n" + Shown + Hidden + "scene BattleshipHit\n" + Shown +
            "sound Peg_Drop1_1\nUI/GamePlay.gfx root.rightBoard.AddPegMarker(", turn);
        // The enemy turn starts after the hit scene, not during it.
        Assert.Contains("Enemy targeting", turn.Substring(turn.IndexOf("scene BattleshipHit")));
    }

    [Fact]
    public void WithCutscenesTurnedOffInGameTheShotGoesOnAtOnce()
    {
        Game.Begin();
        StartClassic();
        Game.Send("OnMenuButtonClick");
        Game.WaitFor("UI/InGameMenu.gfx root.buttons.btnCutscenes.selected = true");
        // The menu handler applies the selected flag set just before the click.
        Game.Send("set root.buttons.btnCutscenes.selected false");
        Game.Send("OnCutscenesButtonClick");
        Game.Send("OnHideAnimationComplete");

        var cell = Game.EnemyShipCells()[0];
        var from = Game.Printed().Length;
        // Two clicks on the same cell aim and then fire, as the Fire helper below does.
        Game.Send($"OnBoardMouseClick Right {cell.Column} {cell.Row}");
        Game.Send($"OnBoardMouseClick Right {cell.Column} {cell.Row}");
        Game.WaitFor("UI/GamePlay.gfx root.rightBoard.AddPegMarker(", 2);
        Game.WaitFor(PlayerTurn);
        var turn = Game.Printed().Substring(from);
        // No scene played and the HUD was never hidden for this shot.
        Assert.DoesNotContain("scene ", turn);
        Assert.DoesNotContain(Hidden, turn);
    }

    [Fact]
    public void AWinPlaysTheWinBackgroundOnceWithItsJingle()
    {
        Game.Begin();
        PlayerPreferences.SetBool("CutscenesIsOn", false);
        StartClassic();
        // Fires at cell after cell and stops at the first shot that brings up the battle report.
        Assert.Contains(Game.EnemyShipCells(), Fire);
        Game.WaitFor("SetMatchResults(true");
        Game.Step(30);
        // Takes the trace from the match result onward.
        var report = Game.Printed().Substring(Game.Printed().IndexOf("SetMatchResults(true"));
        Assert.Contains("sound Win_Game1_3\n", report);
        // After the result only the transition and the win scene play, each once, even after 30
        // more steps.
        Assert.Equal(new[] { "scene Transition", "scene Win" }, Regex.Matches(report, "scene .*").Select(m => m.Value));
        Assert.DoesNotContain("Lose", report);
    }

    [Fact]
    public void ALossLoopsTwoWeatherScenesWithAmbienceUntilTheMenu()
    {
        Game.Begin();
        SetWeather(Weather.WeatherTypes.Sunny);
        PlayerPreferences.SetBool("CutscenesIsOn", false);
        StartClassic();
        var right = Game.Adapter.GameInfo[GamePlayHUD.BoardSide.Right];
        // Lists all 100 cells with the empty ones first, because false sorts before true. The
        // player keeps missing, so the enemy wins.
        var cells = Enumerable.Range(0, 100).Select(i => new CellPoint(i / 10, i % 10)).OrderBy(c => right.Board.GetShip(c) != null);
        // Stops at the shot after which the battle report appears.
        Assert.Contains(cells.Take(99), Fire);
        Game.WaitFor("SetMatchResults(false");

        // A loss plays its jingle, then the first lose scene for the current weather, then starts
        // the sea ambience loop.
        Game.WaitFor("sound Lose_Game1_1\nscene SunnyLose1\nsound Sea_Ambience_Loop1_2\n");
        Game.WaitFor("scene SunnyLose2");
        Game.WaitFor("scene SunnyLose1");
        Game.WaitFor("scene SunnyLose2");
        // Over 50 more steps, the lose screen's extra sounds also play.
        Game.Step(50);
        Assert.Contains("sound Seagulls1_2\n", Game.Printed());
        Assert.Contains("sound Ship_Horn1_2\n", Game.Printed());

        Game.Send("OnMenuButtonClick");
        // Leaving for the menu removes the AmbientSound object at once.
        Assert.Null(GameObject.Find("AmbientSound"));
        var from = Game.Printed().Length;
        Game.WaitFor("scene MainMenu1");
        var after = Game.Printed().Length;
        Game.Step(80);
        // No ambience cue plays after leaving, and the lose scenes never resume once the menu
        // scene has started.
        Assert.DoesNotMatch("Seagulls|Ship_Horn|Sea_Ambience", Game.Printed().Substring(from));
        Assert.DoesNotContain("Lose", Game.Printed().Substring(after));
    }

    [Fact]
    public void EveryCueAudioManagerIsAskedForPlaysOnAChannel()
    {
        Game.Begin();
        Game.Step(6);
        var from = Game.Printed().Length;
        // Collects every value of the three cue enums, each paired with its name and a call that
        // plays it.
        var cues = Enum.GetValues<BoardActionFileNames>().Select(cue => (cue.ToString(), (Action)(() => AudioManager.PlaySound(cue))))
            .Concat(Enum.GetValues<UIActionFileNames>().Select(cue => (cue.ToString(), (Action)(() => AudioManager.PlaySound(cue)))))
            .Concat(Enum.GetValues<MenusBackgroundFileNames>().Select(cue => (cue.ToString(), (Action)(() => AudioManager.PlaySound(cue)))))
            .ToList();
        foreach (var (_, play) in cues)
        {
            play();
            Game.Step();
        }
        // The printed sound lines must match the cue names one for one and in call order, and no
        // cue may log a missing file.
        Assert.Equal(cues.Select(cue => "sound " + cue.Item1), Regex.Matches(Game.Printed().Substring(from), "sound .*").Select(m => m.Value));
        Assert.DoesNotContain("no such sound file", Game.Logged());
    }

    [Fact]
    public void WhenAllEightChannelsAreBusyASoundIsDroppedUntilOneFrees()
    {
        Game.Begin();
        Game.Step(6);
        // Nine plays within one step print only eight sound lines, one per channel.
        Assert.Equal(8, Burst(UIActionFileNames.Button_Press1_1, 9));
    }

    [Fact]
    public void MuteFromTheSettingsReachesChannelsSoundBoxesAndAmbience()
    {
        Game.Begin();
        // Creates a looping sound box and an ambience controller, both before the mute.
        var box = SoundBox(true);
        var ambience = Ambience();
        Game.Send("OnSettingsButtonClick");
        Game.WaitFor("buttonSounds.selected = true");
        Game.Send("OnSoundsButtonClick");
        // Muting reaches the ambience controller immediately, and its sounds and the box's then
        // print as muted.
        Assert.True(ambience.Mute);
        Game.WaitFor("sound Seagulls1_2 (muted)");
        Game.WaitFor("sound Ship_Horn1_2 (muted)");
        Game.Send("OnHideTargetsButtonClick");
        Game.WaitFor("sound Button_Press1_1 (muted)");

        Game.Send("OnSoundsButtonClick");
        Assert.False(ambience.Mute);
        // Unmuting also clears the mute flag on the box's source.
        Assert.False(box.GetComponent<AudioSource>().mute);
        Game.WaitFor("sound Seagulls1_2\n");
        Game.WaitFor("sound Ship_Horn1_2\n");
    }

    [Fact]
    public void ASoundBoxOrAmbienceRegisteredWhileMutedIsMuted()
    {
        Game.Begin();
        // Sound is already off when the box and the ambience are created.
        PlayerPreferences.SetBool("SoundsIsOn", false);
        SoundBox(false);
        var ambience = Ambience();
        Game.Step();
        Assert.True(ambience.Mute);
        Game.WaitFor("sound Seagulls1_2 (muted)");
        Game.WaitFor("sound Ship_Horn1_2 (muted)");
        // No unmuted play of either clip may appear anywhere in the trace.
        Assert.DoesNotContain("sound Seagulls1_2\n", Game.Printed());
        Assert.DoesNotContain("sound Ship_Horn1_2\n", Game.Printed());
    }

    [Fact]
    public void SetVolumeAndTheSmoothAmbientFadeReachTheirSources()
    {
        Game.Begin();
        var box = SoundBox(true);
        var ambience = Ambience();
        Game.Step();
        try
        {
            AudioManager.SetVolume(0.4f);
            // SetVolume reaches the first and last of the eight channels, the sound box and the
            // ambience.
            Assert.Equal(0.4f, GameObject.Find("AudioManager/AudioChannel_0").GetComponent<AudioSource>().volume);
            Assert.Equal(0.4f, GameObject.Find("AudioManager/AudioChannel_7").GetComponent<AudioSource>().volume);
            Assert.Equal(0.4f, box.GetComponent<AudioSource>().volume);
            Assert.Equal(0.4f, ambience.Volume);

            // The ambient fade is spread over steps: partway after five steps and complete after
            // twelve. Meanwhile the box keeps the global volume.
            AudioManager.Instance.SetAmbientVolumeSmoothly(1f);
            Game.Step(5);
            Assert.InRange(ambience.Volume, 0.5f, 0.9f);
            Game.Step(7);
            Assert.Equal(1f, ambience.Volume);
            Assert.Equal(0.4f, box.GetComponent<AudioSource>().volume);
        }
        finally
        {
            // Restores full volume even when an assertion fails.
            AudioManager.SetVolume(1f);
        }
    }

    [Fact]
    public void ASceneSoundBoxPlaysAfterItsDelayAndIsRemovedWhenItEnds()
    {
        Game.Begin();
        var box = SoundBox(true);
        var extension = box.GetComponent<AudioSourceExt>();
        // Sets the delay bounds for the box's repeated plays. The gap between its first two plays
        // must fall between 1.45 and 2.75 seconds.
        extension.OnAwakeDelayMin = 2f;
        extension.OnAwakeDelayMax = 1f;
        // Creates a second box with the same name and clip. After one step it has been destroyed,
        // which Unity's bool conversion reports as false.
        var twin = SoundBox(true);
        Game.Step();
        Assert.False(twin);
        Game.WaitFor("sound Seagulls1_2", 2);
        var first = Time.time;
        Game.WaitFor("sound Seagulls1_2", 30);
        Assert.InRange(Time.time - first, 1.45f, 2.75f);

        // Once looping stops, the box is destroyed when its clip ends, leaving exactly two plays.
        box.GetComponent<AudioSource>().loop = false;
        Game.Step(4);
        Assert.True(box);
        Game.Step(4);
        Assert.False(box);
        Assert.Equal(2, Regex.Matches(Game.Printed(), "sound Seagulls1_2").Count);
    }

    [Fact]
    public void CutscenesArePickedByWeatherWeaponAndHitCount()
    {
        Game.Begin();
        var hud = new Hud();
        var cutscenes = new CutSceneManagerAdapter(SceneManager.Instance.ListOfPrefabs, hud);
        // Skips the first weather value. Every other weather has its own scene for each of these
        // three weapons, named as weapon followed by weather.
        foreach (var weather in Enum.GetValues<Weather.WeatherTypes>().Skip(1))
        {
            SetWeather(weather);
            Plays(cutscenes, () => cutscenes.ShowSuperWeaponShot(SuperWeapon.FragBomb), "BombBayShot" + weather);
            Plays(cutscenes, () => cutscenes.ShowSuperWeaponShot(SuperWeapon.EmpShell), "EmpShellShot" + weather);
            Plays(cutscenes, () => cutscenes.ShowSuperWeaponShot(SuperWeapon.AirStrike), "AirStrikeShot" + weather);
        }

        foreach (var type in new[] { ShipType.Destroyer, ShipType.Battleship, ShipType.AircraftCarrier })
        {
            var ship = BaseShip.CreateInstance(type);
            for (int hits = 1; hits <= ship.Length; hits++)
            {
                ship.Attack();
                // Sets the expected scene. It is Sink once the ship is dead, plain Hit on a first
                // hit or any destroyer hit, and otherwise Hit followed by the hit count, for
                // example BattleshipHit2 for a battleship's second hit.
                var scene = !ship.Alive ? type + "Sink" : hits == 1 || type == ShipType.Destroyer ? type + "Hit" : type + "Hit" + hits;
                Plays(cutscenes, () => cutscenes.ShowHitOnShip(type, ship), scene);
            }
        }
        var battleship = BaseShip.CreateInstance(ShipType.Battleship);
        battleship.Attack();
        Plays(cutscenes, () => cutscenes.ShowSuperWeaponHitOnShip(SuperWeapon.SkySword, ShipType.Battleship, battleship), "BattleshipSkyswordHit");
        var reinforcement = BaseShip.CreateInstance(ShipType.Reinforcement);
        reinforcement.Attack();
        // A reinforcement hit plays two scenes in a row: its own shot and then the cruiser hit.
        Plays(cutscenes, () => cutscenes.ShowHitOnShip(ShipType.Reinforcement, reinforcement), "ReinforcementShot\nscene CruiserHit");
        // Expects one hide and one show per Plays call: 15 in the weather loop, 11 in the hit loop
        // and the final two.
        Assert.Equal(Enumerable.Repeat(new[] { false, true }, 15 + 11 + 2).SelectMany(calls => calls), hud.Calls);
    }

    [Fact]
    public void WithCutscenesOffOrNoSceneNothingPlaysAndNothingWaits()
    {
        Game.Begin();
        var hud = new Hud();
        var cutscenes = new CutSceneManagerAdapter(SceneManager.Instance.ListOfPrefabs, hud);
        // A shot with no scene returns the UnusedIndexesAnimation sentinel, logs that the scene is
        // missing and never touches the HUD.
        Assert.Equal(cutscenes.UnusedIndexesAnimation, cutscenes.ShowSalvoMiss(6));
        Assert.Contains("Cut scene not found", Game.Logged());
        Assert.Empty(hud.Calls);

        PlayerPreferences.SetBool("CutscenesIsOn", false);
        // With cutscenes off, the call still returns a real index. However, it is not playing, the
        // HUD is never hidden and no scene prints.
        var index = cutscenes.ShowClassicGameModeShot();
        Assert.NotEqual(cutscenes.UnusedIndexesAnimation, index);
        Assert.False(cutscenes.CheckPlayingAnimation(index));
        Assert.DoesNotContain(false, hud.Calls);
        Game.Step(10);
        Assert.DoesNotContain("scene ClassicModeShot", Game.Printed());
    }

    /// <summary>
    /// Records every visibility request in order, where false is a hide and true a show.
    /// </summary>
    private class Hud : IGameHudManagement
    {
        public readonly List<bool> Calls = new List<bool>();

        public void SetVisible(bool visibility)
        {
            Calls.Add(visibility);
        }
    }

    /// <summary>
    /// Shows one cutscene, steps up to 30 times until it stops playing, and requires the trace to
    /// hold exactly the expected scene lines. The scene argument may carry further lines after a
    /// newline.
    /// </summary>
    private static void Plays(CutSceneManagerAdapter cutscenes, Func<int> show, string scene)
    {
        var from = Game.Printed().Length;
        var index = show();
        for (int i = 0; i < 30 && cutscenes.CheckPlayingAnimation(index); i++)
        {
            Game.Step();
        }
        Assert.False(cutscenes.CheckPlayingAnimation(index));
        Assert.Equal("scene " + scene + "\n", Game.Printed().Substring(from));
    }

    /// <summary>
    /// Plays a cue the given number of times without stepping and returns how many plays were
    /// printed.
    /// </summary>
    private static int Burst(UIActionFileNames cue, int count)
    {
        var from = Game.Printed().Length;
        for (int i = 0; i < count; i++)
        {
            AudioManager.PlaySound(cue);
        }
        return Regex.Matches(Game.Printed().Substring(from), "sound " + cue).Count;
    }

    /// <summary>
    /// Re-rolls the random weather until it matches, for up to 1000 tries, and fails if it never
    /// does.
    /// </summary>
    private static void SetWeather(Weather.WeatherTypes weather)
    {
        for (int i = 0; i < 1000 && SceneManager.Instance.CurrentWeather != weather; i++)
        {
            SceneManager.Instance.SetRandomWeather();
        }
        Assert.Equal(weather, SceneManager.Instance.CurrentWeather);
    }

    /// <summary>
    /// Starts a classic game, dismisses the deploy prompt and waits for the player's first aim.
    /// </summary>
    private static void StartClassic()
    {
        Game.Send("OnClassicGameButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
        Game.Send("OnOKButtonClick");
        Game.WaitFor(PlayerTurn);
    }

    /// <summary>
    /// Aims and fires with two clicks on the same cell. Returns true when the battle report appears
    /// before the next player turn, meaning the match has ended.
    /// </summary>
    private static bool Fire(CellPoint cell)
    {
        Game.Send($"OnBoardMouseClick Right {cell.Column} {cell.Row}");
        Game.Send($"OnBoardMouseClick Right {cell.Column} {cell.Row}");
        return Game.WaitForAny(600, PlayerTurn, "UI/BattleReport.gfx") != PlayerTurn;
    }

    /// <summary>
    /// Builds a GameObject playing the seagulls clip with an AudioSourceExt, the component these
    /// tests expect AudioManager to mute, scale and remove.
    /// </summary>
    private static GameObject SoundBox(bool loop)
    {
        var box = new GameObject("TestSoundBox");
        var source = box.AddComponent<AudioSource>();
        source.clip = (AudioClip)Resources.Load("Sounds/Seagulls1_2");
        source.loop = loop;
        box.AddComponent<AudioSourceExt>();
        return box;
    }

    /// <summary>
    /// Builds an ambience controller with the sea loop as its main clip and the ship horn as its
    /// single extra sound.
    /// </summary>
    private static AmbientSoundController Ambience()
    {
        var ambience = new GameObject("TestAmbience");
        ambience.AddComponent<AudioSource>();
        var controller = ambience.AddComponent<AmbientSoundController>();
        controller.AmbientClip = (AudioClip)Resources.Load("Sounds/Sea_Ambience_Loop1_2");
        controller.AmbientSounds = new List<AmbientSound> { new AmbientSound((AudioClip)Resources.Load("Sounds/Ship_Horn1_2"), 1f, 1f) };
        return controller;
    }
}
