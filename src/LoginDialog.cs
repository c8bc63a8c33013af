using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class LoginDialog : MonoBehaviour {
    public GameObject _dialogLoading;
    public GameObject _loginGG;
    public GameObject _loginAppStore;

    // Use this for initialization
    private void Awake() {
        _loginGG.SetActive(true);
        _loginAppStore.SetActive(false);
    }


    public void LoginWithFacebook() {
        Debug.Log("Signin FB");
        _dialogLoading.SetActive(true);
        // if needing more permission, use this
        var perms = new List<string>() {"public_profile", "email", "user_friends"};
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    public void LoginWithGoogle() {
#if UNITY_ANDROID
        _dialogLoading.SetActive(true);
        Social.localUser.Authenticate((bool success) => {
            _dialogLoading.SetActive(false);

                if (success) {
                    SaveGameController.userId = ((IUserProfile) Social.localUser).id;
                    Debug.Log("Login with Google");
                    ObscuredPrefs.SetString("userId", SaveGameController.userId);
                    StartCoroutine(UserLogin(SaveGameController.userId, 3));
                }
                else {
                    if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                        MNPopup popup = new MNPopup("Lỗi",
                            "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                        popup.AddAction("Ok", delegate { });
                        popup.AddDismissListener(delegate { });
                        popup.Show();
                    }
                    else {
                        MNPopup popup = new MNPopup("Error",
                            "Login failed! Please check your network connection or contact us!");
                        popup.AddAction("Ok", delegate { });
                        popup.AddDismissListener(delegate { });
                        popup.Show();
                    }
                }
        });
#endif
    }

    public void OnclickLogin() {
        ObscuredPrefs.SetInt("isLogin", 1);
        OnClickStart();
    }

    public void OnClickStart() {
        SceneManager.LoadScene("Loading");
    }

    private void AuthCallback(ILoginResult result) {
        _dialogLoading.SetActive(false);
        if (FB.IsLoggedIn) {
            var aToken = AccessToken.CurrentAccessToken;
            SaveGameController.userId = aToken.UserId;
            Debug.Log("Login with Facebook" + SaveGameController.userId);
            ObscuredPrefs.SetString("userId", SaveGameController.userId);

            StartCoroutine(UserLogin(SaveGameController.userId, 2));
        }
        else {
            if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                MNPopup popup = new MNPopup("Lỗi",
                    "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
            else {
                MNPopup popup = new MNPopup("Error",
                    "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
        }
    }

    private IEnumerator UserLogin(string userID, int type) {
        _dialogLoading.SetActive(true);

        string uploadUrl =
            "http://game-server.example/SaveDataUser.php?GetUserData&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;

        if (w.error != null) {
            Debug.Log("Error" + w.error.ToString());
            if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                MNPopup popup = new MNPopup("Lỗi",
                    "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
            else {
                MNPopup popup = new MNPopup("Error",
                    "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
        }
        else if (w.text == "0") {
            CreateUserData(userID, string.Empty, type);
        }
        else if (w.text.Contains("error at")) {
            Debug.Log("Error" + w.text.ToString());
            if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                MNPopup popup = new MNPopup("Lỗi",
                    "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
            else {
                MNPopup popup = new MNPopup("Error",
                    "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
        }
        else {
            UserGetData data = JsonUtility.FromJson<UserGetData>(w.text);
            ObscuredPrefs.SetString("HeroInfos", data.HeroInfo);
            ObscuredPrefs.SetString("ItemBags", data.ItemBags);
            ObscuredPrefs.SetString("Mission", data.SaveMission);
            ObscuredPrefs.SetString("Runes", data.RuneData);
            ObscuredPrefs.SetString("StarGamePlay", data.StarGamePlay);
            ObscuredPrefs.SetString("SaveSignReward", data.SaveSignReward);
            ObscuredPrefs.SetString("GiftMap", data.SaveGiftMap);
            ObscuredPrefs.SetString("FreeGift", data.SaveFreeGift);
            ObscuredPrefs.SetString("UnlockHero", data.UnlockHero);
            ObscuredPrefs.SetString("CounterPart", data.CounterPart);
            ObscuredPrefs.SetString("Sweep", data.SaveSweep);
            ObscuredPrefs.SetInt("Gold", data.Gold);
            ObscuredPrefs.SetInt("Diamond", data.Diamond);
            ObscuredPrefs.SetString("TurnOff", data.TurnOffPackage);
            ObscuredPrefs.SetInt("Tut", data.tutIndex);
            ObscuredPrefs.SetInt("LevelGamePlay", data.LevelGamePlay);
            ObscuredPrefs.SetInt("Vip", data.Vip);
            ObscuredPrefs.SetString("ItemSlots", data.itemSlots);
            ObscuredPrefs.SetInt("NextLevel", data.NextLevel);
            ObscuredPrefs.SetString("CounterPartDay", data.CounterPartDay);
            ObscuredPrefs.SetString("SaveSign", data.SaveSign);
            ObscuredPrefs.SetString("SaveSelectHero", data.SaveSelectHero);
            SaveGameController.block = data.isBlock;
            ObscuredPrefs.SetInt("isLogin", type);
            SceneManager.LoadScene("Loading");
        }

        _dialogLoading.SetActive(false);
    }

    public void CreateUserData(string userId, string userName, int type) {
        StartCoroutine(
            CreateUserData(userId, userName, Application.platform.ToString(), Application.version,
                GetHeroInfo(), GetItemBag(), GetMission(), GetRune(), GetStarGamePlay(), GetSignInReward(),
                GetGiftMap(),
                GetUnlockHero(), GetCounterPart(), GetSweep(), GetGift(), GetGold(), GetDiamond(), GetTurnOffPack(),
                GetTutIndex(), GetLevelGamePlay(), GetVip(), GetItemSlot(), GetNextLevel(), GetCounterPartDay(),
                GetSaveSign(), GetSaveSelectHero(), SaveGameController.block, type));
    }

    public IEnumerator CreateUserData(string userID, string userName, string platform, string version,
                                      string HeroInfo, string ItemBags, string SaveMission,
                                      string RuneData, string StarGamePlay, string SaveSignReward, string SaveGiftMap, string UnlockHero,
                                      string CounterPart, string SaveSweep, string SaveFreeGift, int gold, int diamond, string TurnOffPackage
                                      , int tutIndex, int LevelGamePlay, int Vip, string itemSlots, int NextLevel, string CounterPartDay, string SaveSign, string SaveSelectHero, int isBlock
        ,int type) {
        _dialogLoading.SetActive(true);
        WWWForm form = new WWWForm();
        form.AddField("RegisterNewUser", "");
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("HeroInfo", HeroInfo);
        form.AddField("ItemBags", ItemBags);
        form.AddField("SaveMission", SaveMission);
        form.AddField("RuneData", RuneData);
        form.AddField("StarGamePlay", StarGamePlay);
        form.AddField("SaveSignReward", SaveSignReward);
        form.AddField("SaveGiftMap", SaveGiftMap);
        form.AddField("UnlockHero", UnlockHero);
        form.AddField("CounterPart", CounterPart);
        form.AddField("SaveSweep", SaveSweep);
        form.AddField("SaveFreeGift", SaveFreeGift);
        form.AddField("gold", gold);
        form.AddField("diamond", diamond);
        form.AddField("TurnOffPackage", TurnOffPackage);
        form.AddField("tutIndex", tutIndex);
        form.AddField("LevelGamePlay", LevelGamePlay);
        form.AddField("Vip", Vip);
        form.AddField("ItemSlots", itemSlots);
        form.AddField("NextLevel", NextLevel);
        form.AddField("CounterPartDay", CounterPartDay);
        form.AddField("SaveSign", SaveSign);
        form.AddField("SaveSelectHero", SaveSelectHero);
        form.AddField("isBlock", isBlock);
        string uploadUrl = "http://game-server.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null) {
            Debug.Log("Error" + w.error.ToString());
            if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                MNPopup popup = new MNPopup("Lỗi",
                    "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
            else {
                MNPopup popup = new MNPopup("Error",
                    "Login failed! Please check your network connection or contact us!");
                popup.AddAction("Ok", delegate { });
                popup.AddDismissListener(delegate { });
                popup.Show();
            }
        }
        else {
            if (w.text == "1") {
                ObscuredPrefs.SetInt("isLogin", type);
                SceneManager.LoadScene("Loading");
            }
            else {
                if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                    MNPopup popup = new MNPopup("Lỗi",
                        "Có vấn đề về đăng nhập! Xin vui lòng kiểm tra đường truyền mạng hoặc liên hệ với chúng tôi!");
                    popup.AddAction("Ok", delegate { });
                    popup.AddDismissListener(delegate { });
                    popup.Show();
                }
                else {
                    MNPopup popup = new MNPopup("Error",
                        "Login failed! Please check your network connection or contact us!");
                    popup.AddAction("Ok", delegate { });
                    popup.AddDismissListener(delegate { });
                    popup.Show();
                }

                Debug.Log("Error" + w.text.ToString());
            }

            Debug.Log(w.text.ToString());
        }

        _dialogLoading.SetActive(false);
    }

    string GetHeroInfo() {
        return ObscuredPrefs.GetString("HeroInfos");
    }

    string GetItemBag() {
        return ObscuredPrefs.GetString("ItemBags");
    }

    string GetMission() {
        return ObscuredPrefs.GetString("Mission");
    }

    string GetRune() {
        return ObscuredPrefs.GetString("Runes");
    }

    string GetStarGamePlay() {
        return ObscuredPrefs.GetString("StarGamePlay");
    }

    string GetSignInReward() {
        return ObscuredPrefs.GetString("SaveSignReward");
    }

    string GetGiftMap() {
        return ObscuredPrefs.GetString("GiftMap");
    }

    string GetUnlockHero() {
        return ObscuredPrefs.GetString("UnlockHero");
    }

    string GetCounterPart() {
        return ObscuredPrefs.GetString("CounterPart");
    }

    string GetSweep() {
        return ObscuredPrefs.GetString("Sweep");
    }

    string GetGift() {
        return ObscuredPrefs.GetString("FreeGift");
    }

    int GetGold() {
        return ObscuredPrefs.GetInt("Gold");
    }

    int GetDiamond() {
        return ObscuredPrefs.GetInt("Diamond");
    }

    string GetTurnOffPack() {
        return ObscuredPrefs.GetString("TurnOff");
    }

    int GetTutIndex() {
        return ObscuredPrefs.GetInt("Tut");
    }

    int GetLevelGamePlay() {
        return ObscuredPrefs.GetInt("LevelGamePlay");
    }

    int GetVip() {
        return ObscuredPrefs.GetInt("Vip");
    }

    string GetItemSlot() {
        return ObscuredPrefs.GetString("ItemSlots");
    }

    int GetNextLevel() {
        return ObscuredPrefs.GetInt("NextLevel");
    }

    string GetCounterPartDay() {
        return ObscuredPrefs.GetString("CounterPartDay");
    }

    string GetSaveSign() {
        return ObscuredPrefs.GetString("SaveSign");
    }

    string GetSaveSelectHero() {
        return ObscuredPrefs.GetString("SaveSelectHero");
    }
}

[Serializable]
class UserGetData {
    public string id;
    public string userID;
    public string userName;
    public string platform;
    public string version;
    public int Diamond;
    public int Gold;
    public string HeroInfo;
    public string ItemBags;
    public string SaveMission;
    public string RuneData;
    public string StarGamePlay;
    public string SaveSignReward;
    public string SaveGiftMap;
    public string UnlockHero;
    public string CounterPart;
    public string SaveSweep;
    public string SaveFreeGift;
    public string TurnOffPackage;
    public int tutIndex;
    public int LevelGamePlay;
    public int Vip;
    public string itemSlots;
    public int NextLevel;
    public string CounterPartDay;
    public string SaveSign;
    public string SaveSelectHero;
    public int isBlock;
}
