/*
 * Plays sign-in across two devices. Play.Online picks the cloud account a sign-in gets, and an
 * empty name makes it fail. NewSave wipes local prefs as on a new phone, and Play.Start boots to
 * the loading screen where the login dialog opens.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTests
{
    [Fact]
    public void SaveUploadedOnOnePhoneIsRestoredOnAnother()
    {
        Play.Online("cloud-1");
        Play.NewSave();
        ObscuredPrefs.SetInt("Tut", 8);
        Play.Start();
        ObscuredPrefs.SetInt("Gold", 777);
        Play.Do("call LoadingMain.ShowLoginDialog");
        Play.Do("call LoginDialog.LoginWithGoogle");
        Play.Do("wait 0.5");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        // A Google sign-in records isLogin 3 and moves to Loading; the Facebook sign-in later
        // records 2.
        Assert.Equal(3, ObscuredPrefs.GetInt("isLogin"));

        // Each time Loading loads, the signed-in player's save goes up (SetUserData).
        Play.Do("wait 3");
        // These changes reach the cloud only because reloading Loading uploads the save again; the
        // second phone then sees 55 diamonds and hero 2 unlocked beside hero 0.
        DataControl.Instance.SetUnlockHero(2);
        ObscuredPrefs.SetInt("Diamond", 55);
        Play.Do("scene Loading");

        Play.NewSave();
        Play.Start();
        // NewSave cleared the 777 gold, so any gold seen after sign-in comes from the cloud copy.
        Assert.Equal(0, ObscuredPrefs.GetInt("Gold"));
        Play.Do("call LoadingMain.ShowLoginDialog");
        Play.Do("call LoginDialog.LoginWithFacebook");
        Play.Do("wait 0.5");
        Assert.Equal(2, ObscuredPrefs.GetInt("isLogin"));
        Play.Do("wait 3");
        MainControl main = Play.Live<MainControl>();
        Assert.Equal(("777", "55"), (main.goldText.text, main.diamondText.text));
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, DataControl.Instance.GetUnlockHero().hero);
    }

    [Theory]
    [InlineData("", null)]
    [InlineData("cloud-2", "http://127.0.0.1:1")]
    public void FailedSignInOrUnreachableServerShowsLoginFailed(string user, string serverUrl)
    {
        Play.Online(user);
        if (serverUrl != null) System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
        Play.NewSave();
        Play.Start();
        // Cleared first, so the popup checked below is this attempt's.
        MNPopup.Last = null;
        Play.Do("call LoadingMain.ShowLoginDialog");
        Play.Do("call LoginDialog.LoginWithGoogle");
        Play.Do("wait 0.5");
        Assert.Contains("Login failed!", MNPopup.Last.Message);
        Assert.Equal("LoadingFirst", SceneManager.GetActiveScene().name);
        Assert.False(ObscuredPrefs.HasKey("isLogin"));
    }
}
