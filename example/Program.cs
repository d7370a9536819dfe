using System;
using System.Collections.Concurrent;
using System.Threading;
using Scaleform;
using UnityEngine;

/// <summary>
/// Starts the game as its host would: builds the main-menu level, runs the engine's frame loop, and
/// hands each typed line to the Flash player, as a player's clicks on the movies. The game quits
/// from its Exit button, or when the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        MainMenuScene.Build();
        Engine.Run(() =>
        {
            string line;
            while (SFCamera.SFMgr != null && lines.TryTake(out line))
            {
                SFCamera.SFMgr.HandleInput(line);
            }
            if (lines.IsCompleted)
            {
                Application.Quit();
            }
        });
    }
}
