using System;
using System.IO;
using System.Linq;
using Drasanex.Battleship.GamePlay;
using Drasanex.Battleship.GamePlay.StateMachine.Deploy;
using Drasanex.Battleship.GamePlay.SuperWeapons;
using Drasanex.Battleship.UI.GamePlay;
using Scaleform;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game the way its start program does: the main-menu level built by the example, the
/// engine's frames (in virtual time, 0.1 s each), and typed lines handed to the Flash player. What
/// the game prints is read back from standard output.
/// </summary>
internal static class Game
{
    private static readonly StringWriter output = new StringWriter();
    private static readonly StringWriter errors = new StringWriter();
    private static int cursor;

    public static GameManagerAdapter Adapter { get; private set; }

    /// <summary>
    /// A fresh profile on the main menu, with nothing printed yet. The level is built once.
    /// </summary>
    public static void Begin()
    {
        if (Adapter == null)
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "battleship-tests-" + Guid.NewGuid() + ".txt");
            Console.SetOut(output);
            Console.SetError(errors);
            MainMenuScene.Build();
            Adapter = GameObject.Find("Main Camera").GetComponent<GameManagerAdapter>();
        }
        PlayerPreferences.DropPreferences();
        DeployGameState.UsePlayerWeaponForAi = false;
        SimpleShot.IsNuke = false;
        LevelLoader.Instance.Load(GameLevels.MainMenu, false);
        Clear();
        WaitFor("scene MainMenu");
        Step(2);
        Clear();
    }

    private static void Clear()
    {
        output.GetStringBuilder().Clear();
        errors.GetStringBuilder().Clear();
        cursor = 0;
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(0.1f);
        }
    }

    /// <summary>
    /// Hands a typed line to the Flash player, then lets a frame pass.
    /// </summary>
    public static void Send(string line)
    {
        Assert.True(SFCamera.SFMgr.HandleInput(line), "no movie answered: " + line);
        Step();
    }

    public static string Logged()
    {
        return errors.ToString();
    }

    public static string Printed()
    {
        return output.ToString();
    }

    /// <summary>
    /// Steps until the text is printed after what earlier waits read, and reads past it.
    /// </summary>
    public static void WaitFor(string text, int maxFrames = 3000)
    {
        WaitForAny(maxFrames, text);
    }

    /// <summary>
    /// Steps until one of the texts is printed after what earlier waits read; returns which.
    /// </summary>
    public static string WaitForAny(int maxFrames, params string[] texts)
    {
        for (int i = 0; i <= maxFrames; i++)
        {
            var printed = output.ToString();
            var first = texts.Select(text => new { text, at = printed.IndexOf(text, cursor, StringComparison.Ordinal) })
                .Where(found => found.at >= 0).OrderBy(found => found.at).FirstOrDefault();
            if (first != null)
            {
                cursor = first.at + first.text.Length;
                return first.text;
            }
            Step();
        }
        throw new Xunit.Sdk.XunitException("not printed: " + string.Join(" or ", texts) + "\n--- last output:\n" +
            string.Join("\n", output.ToString().Split('\n').TakeLast(40)));
    }

    /// <summary>
    /// The cells of the computer's fleet, to fire at.
    /// </summary>
    public static CellPoint[] EnemyShipCells()
    {
        return Adapter.GameInfo[GamePlayHUD.BoardSide.Right].Ships.SelectMany(ship => ship.GetCells()).ToArray();
    }
}
