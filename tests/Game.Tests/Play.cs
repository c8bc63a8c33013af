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
        PlayerPrefs.Reload();
        return dir;
    }

    // Starts (or restarts) the game on the current save folder.
    public static void Start()
    {
        // A new run of the app starts with the game's static state fresh.
        SaveGameController.userId = SaveGameController.userName = string.Empty;
        LoadingController.typeLoading = 0;
        MNPopup.Last = null;
        PlayerPrefs.Reload();
        EngineLoop.Reset();
        Scenes.Register();
        EngineLoop.LoadScene("LoadingFirst");
        EngineLoop.Run(1f);
    }

    static GameServer.Server server;

    // The server stand-in, started once in this process on a free loopback port; the game is pointed at it.
    public static void Online(string userId)
    {
        server = server ?? GameServer.Server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        Environment.SetEnvironmentVariable("GAME_USER_ID", userId);
    }

    // Starts the game on the current save with the tutorial done and goes from the title to Main.
    public static MainControl ToMain()
    {
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("Tut")) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Tut", 8);
        Start();
        Do("call LoadingMain.StartGame");
        Do("wait 3");
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return Live<MainControl>();
    }

    // A date the game stored, moved back as on a phone whose clock has moved on.
    public static void Ago(string key, TimeSpan span)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(key, DateTime.Now.Subtract(span).ToBinary().ToString());
    }

    public static string Do(string command)
    {
        string answer = Commands.Run(command);
        Assert.DoesNotContain("exception", answer);
        Assert.DoesNotContain("nothing happens", answer);
        return answer;
    }

    public static T Live<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }
}
