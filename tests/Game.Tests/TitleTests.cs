/*
 * Drives the game through scripted steps and checks the title screen, the move from the title into
 * the Loading scene, and the return from the main screen to the title. Each test calls
 * Play.NewSave before starting play.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartGamePassesThroughLoadingToMain()
    {
        Play.NewSave();
        Play.Start();
        LoadingMain title = Play.Live<LoadingMain>();
        Assert.Equal("Version: <color=red>1.0</color>", title._versionTxt.text);
        Assert.True(title._loginBtn.activeSelf);
        Assert.False(title._dialogLogin.activeSelf);
        Assert.True(title._txtTap.activeSelf);

        Play.Do("call LoadingMain.StartGame");
        // The -1 default tells a missing key apart from a stored 0.
        Assert.Equal(0, ObscuredPrefs.GetInt("isLogin", -1));
        Play.Do("wait 1");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        LoadingController loading = Play.Live<LoadingController>();
        Assert.StartsWith("NewHero/key_name", loading._nameElement.text);
        Assert.StartsWith("skill_", loading.txtSkills[2].text);
    }

    [Fact]
    public void SecondLaunchOpensTheLoginDialog()
    {
        Play.NewSave();
        Play.Start();
        Play.Do("call LoadingMain.StartGame");
        // The second start uses the same save on which StartGame has already run, and that is the
        // state in which the login dialog is expected.
        Play.Start();
        Assert.True(Play.Live<LoadingMain>()._dialogLogin.activeSelf);
    }

    [Fact]
    public void BackToMenuReturnsToTheTitle()
    {
        Play.NewSave();
        Play.ToMain();
        Play.Do("call TopControl.ButtonBackToMenu");
        Assert.Equal("LoadingFirst", SceneManager.GetActiveScene().name);
        Play.Do("wait 0.1");
        // Uses == rather than Assert.Null because a destroyed Unity object compares equal to null
        // only through Unity's overloaded operator.
        Assert.True(AudioManager.Instance == null);
    }
}
