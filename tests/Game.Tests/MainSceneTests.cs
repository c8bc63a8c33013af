using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainSceneTests
{
    [Fact]
    public void DoneTutorialReachesMainShowingTheSavedGoldAndDiamond()
    {
        Play.NewSave();
        ObscuredPrefs.SetInt("Tut", 8);
        ObscuredPrefs.SetInt("Gold", 12345);
        ObscuredPrefs.SetInt("Diamond", 678);
        Play.Start();

        Play.Do("call LoadingMain.StartGame");
        Play.Do("wait 3");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Play.Do("wait 10");
        string screen = Play.Do("show");
        Assert.Contains("Canvas/MainControl/goldText: 12345\n", screen);
        Assert.Contains("Canvas/MainControl/diamondText: 678\n", screen);
        Assert.DoesNotContain("panelBag", screen);

        Play.Do("call MainControl.ButtonOpenPanelBag");
        Assert.True(Play.Live<MainControl>().panelBag.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
