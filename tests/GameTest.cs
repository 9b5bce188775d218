using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh run of the game with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Host.Reset();
        Host.ThrowErrors = true;
        Scenes.Register();
    }

    /// <summary>Starts the game as the player does: the preload scene, then the title scene.</summary>
    protected void Boot()
    {
        Host.LoadScene(0);
        Host.Run(0.2f);
    }

    /// <summary>Ends this run and starts the next one on the same save folder.</summary>
    protected void NewRun()
    {
        Host.Reset();
        Scenes.Register();
        Boot();
    }

    protected static void Quit()
    {
        try { Application.Quit(); } catch (Host.QuitException) { }
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
