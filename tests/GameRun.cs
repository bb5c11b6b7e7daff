using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game from the player's scene table, on a temporary save folder.</summary>
public sealed class GameRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameRun()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        SceneTable.Register();
        Engine.Start(SceneTable.FirstScene);
    }

    /// <summary>Runs input lines as the player reads them.</summary>
    public void Input(params string[] lines) { foreach (var l in lines) Program.Run(l); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(DataDir, true);
    }
}
