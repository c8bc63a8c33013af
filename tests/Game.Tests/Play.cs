// Starts the game as the host does, on a fresh save folder, and drives it with the host's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // A new player on a new phone: an empty save folder, the title scene, one second of frames.
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        return dir;
    }

    // Starts (or restarts) the game on the current save folder.
    public static void Start()
    {
        PlayerPrefs.Reload();
        EngineLoop.Reset();
        Scenes.Register();
        EngineLoop.LoadScene("LoadingFirst");
        EngineLoop.Run(1f);
    }

    public static string Do(string command)
    {
        string answer = Commands.Run(command);
        Assert.DoesNotContain("exception", answer);
        return answer;
    }

    public static T Live<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }
}
