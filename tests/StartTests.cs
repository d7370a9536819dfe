/*
 * Drives the game through scripted UI events and checks the log lines it emits. The first test
 * uses the in-process Game helper to enter a match, quit to the menu and start another. The second
 * launches the example as a separate dotnet process, sends an event on standard input and counts
 * shutdown messages on standard error.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuIntoAMatchAndBack()
    {
        Game.Begin();
        Game.Send("OnClassicGameButtonClick");
        Game.WaitFor("scene Transition");
        Game.WaitFor("UI/GamePlay.gfx root.leftBoard.SetDraggingShipsMode(true)");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");

        Game.Send("OnMenuButtonClick");
        Game.WaitFor("UI/InGameMenu.gfx root.buttons.btnSounds.selected = true");
        Game.Send("OnQuitToMenuButtonClick");
        Game.WaitFor("scene MainMenu");
        // Quitting to the menu must already have destroyed the HUD movie before a second match
        // starts.
        Assert.True(Game.Adapter.GameHUD.MovieIsDestroyed);

        Game.Send("OnSalvoButtonClick");
        Game.WaitFor("ShowTextUnderBoard(\"Click and drag");
    }

    [Fact]
    public async Task ExitTearsTheCameraDownOnce()
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Battleship.Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        start.Environment["PLAYERPREFS_FILE"] = Path.GetTempFileName();
        using (var game = Process.Start(start))
        {
            // Standard error is drained asynchronously from the start, so a full pipe can't stall
            // the process while output is read line by line.
            var log = game.StandardError.ReadToEndAsync();
            string line;
            // If output ends before this marker, the loop still exits and the event is sent
            // anyway.
            while ((line = game.StandardOutput.ReadLine()) != null && line != "scene MainMenu1")
            {
            }
            game.StandardInput.WriteLine("OnExitButtonClick");
            // Draining the remaining output keeps the process from blocking on a full pipe during
            // the 20-second wait.
            var rest = game.StandardOutput.ReadToEndAsync();
            Assert.True(game.WaitForExit(20000));
            await rest;
            var lines = await log;
            // Single requires exactly one match, so a repeated quit handler or camera teardown
            // fails the test.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(lines, "OnApplicationQuit"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(lines, "GFxCamera::OnDestroy"));
        }
    }
}
