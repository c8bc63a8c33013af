/*
 * Keeps the player's id, name and install-source flag in static fields that persist across scenes
 * and syncs them with ObscuredPrefs, loading them in Awake and writing them back on pause and
 * quit. Whenever the Loading scene is loaded and an id is set, it gathers the saved game state
 * from ObscuredPrefs keys and posts it as one form to a remote endpoint, logging the reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Random = UnityEngine.Random;
using Facebook.Unity;
using UnityEngine.Events;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Text;
public class SaveGameController : MonoBehaviour
{
    /// <summary>
    /// Sent as the isBlock field of each upload; nothing in this class changes it.
    /// </summary>
    public static int block;
    public static SaveGameController Instance { get; private set; }
    public static string userId = string.Empty, userName = string.Empty;
    /// <summary>
    /// Install-source flag, set in Start: 0 for a store install whose installer is
    /// com.android.vending, 1 otherwise.
    /// </summary>
    public static int _mod = 0;

    /// <summary>
    /// The first instance survives scene loads and later copies are destroyed; Destroy takes effect
    /// only after the frame, so a copy's Awake still runs the pref loading below, which writes the
    /// same static fields.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (this != Instance)
            {
                Destroy(gameObject);
            }
        }

        // Missing keys are created from the current static values, which are empty strings and 0
        // on a fresh install.
        if (ObscuredPrefs.HasKey("userId"))
        {
            userId = ObscuredPrefs.GetString("userId");
        }
        else
        {
            ObscuredPrefs.SetString("userId", userId);
        }

        if (ObscuredPrefs.HasKey("userName"))
        {
            userName = ObscuredPrefs.GetString("userName");
        }
        else
        {
            ObscuredPrefs.SetString("userName", userName);
        }

        if (ObscuredPrefs.HasKey("mod"))
        {
            _mod = ObscuredPrefs.GetInt("mod");
        }
        else
        {
            ObscuredPrefs.SetInt("mod", _mod);
        }

        Debug.Log(userId);
    }

    /// <summary>
    /// Runs after Awake, so on every launch the install check overrides the mod value loaded from
    /// prefs; the prefs copy is rewritten on pause or quit.
    /// </summary>
    void Start()
    {
        if (Application.installMode == ApplicationInstallMode.Store && Application.installerName == "com.android.vending")
        {
            _mod = 0; //Hiện tải game từ CH Play
        }
        else
        {
            _mod = 1;
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Saving is skipped while the LoadingFist scene is active; quitting saves regardless.
            if (SceneManager.GetActiveScene().name != "LoadingFist")
            {
                ObscuredPrefs.SetString("userId", userId);
                ObscuredPrefs.SetString("userName", userName);
                ObscuredPrefs.SetInt("mod", _mod);
            }
        }
    }

    void OnApplicationQuit()
    {
        ObscuredPrefs.SetString("userId", userId);
        ObscuredPrefs.SetString("userName", userName);
        ObscuredPrefs.SetInt("mod", _mod);
    }

    /// <summary>
    /// Unity callback after each scene load; only the Loading scene triggers an upload.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            UpdateUserData();
        }
    }

    /// <summary>
    /// Does nothing while userId is empty, so no upload happens until some other code assigns an
    /// id; every value is read from prefs at call time.
    /// </summary>
    public void UpdateUserData()
    {
        if (userId != string.Empty)
        {
            Debug.Log(GetTutIndex());
            // Arguments match UpdateUser's parameters by position, so a new field must be added to
            // both lists in the same order; block is passed last as isBlock.
            StartCoroutine(UpdateUser(userId, userName, Application.platform.ToString(), Application.version, GetHeroInfo(),
                                     GetItemBag(), GetMission(), GetRune(), GetStarGamePlay(), GetSignInReward(), GetGiftMap(),
                                     GetUnlockHero(), GetCounterPart(), GetSweep(), GetGift(), GetGold(), GetDiamond(), GetTurnOffPack(),
                                     GetTutIndex(), GetLevelGamePlay(), GetVip(), GetItemSlot(), GetNextLevel(),
                                     GetCounterPartDay(), GetSaveSign(), GetSaveSelectHero(),block
                                     ));
        }
    }

    /// <summary>
    /// Posts every argument as a form field, plus an empty SetUserData field, and treats a response
    /// body of exactly 1 as success; any other body or a transport error is only logged and never
    /// retried.
    /// </summary>
    public IEnumerator UpdateUser(string userID, string userName, string platform, string version, string HeroInfo,
                                string ItemBags, string SaveMission, string RuneData, string StarGamePlay, string SaveSignReward,
                                string SaveGiftMap, string UnlockHero, string CounterPart, string SaveSweep,
                                string SaveFreeGift, int gold, int diamond, string TurnOffPackage, int tutIndex,
                                int LevelGamePlay, int Vip, string itemSlots, int NextLevel, string CounterPartDay, string SaveSign, string SaveSelectHero, int isBlock
                                )
    {
        WWWForm form = new WWWForm();
        form.AddField("SetUserData", string.Empty);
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

        string uploadUrl = "https://game-server.example/SaveDataUser.php";

        // The request runs across frames through the yield and is disposed after the reply is
        // handled on both paths.
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            if (w.text == "1")
            {
                Debug.Log("Cap nhat thanh cong");
            }
            else
            {
                Debug.Log("Error" + w.text);
            }
            Debug.Log(w.text);
        }
        w.Dispose();
    }

    #region GET SAVE DATA
    /// <summary>
    /// Each getter reads one ObscuredPrefs key, and several key names differ from the fields they
    /// fill: HeroInfos feeds HeroInfo, Runes feeds RuneData, Tut feeds tutIndex, TurnOff feeds
    /// TurnOffPackage and FreeGift feeds SaveFreeGift.
    /// </summary>
    string GetHeroInfo()
    {
        return ObscuredPrefs.GetString("HeroInfos");
    }
    string GetItemBag()
    {
        return ObscuredPrefs.GetString("ItemBags");
    }
    string GetMission()
    {
        return ObscuredPrefs.GetString("Mission");
    }
    string GetRune()
    {
        return ObscuredPrefs.GetString("Runes");
    }
    string GetStarGamePlay()
    {
        return ObscuredPrefs.GetString("StarGamePlay");
    }
    string GetSignInReward()
    {
        return ObscuredPrefs.GetString("SaveSignReward");
    }
    string GetGiftMap()
    {
        return ObscuredPrefs.GetString("GiftMap");
    }

    string GetUnlockHero()
    {
        return ObscuredPrefs.GetString("UnlockHero");
    }

    string GetCounterPart()
    {
        return ObscuredPrefs.GetString("CounterPart");
    }
    string GetSweep()
    {
        return ObscuredPrefs.GetString("Sweep");
    }
    string GetGift()
    {
        return ObscuredPrefs.GetString("FreeGift");
    }
    /// <summary>
    /// Gold, Diamond, Tut, LevelGamePlay, Vip and NextLevel are read as ints and sent as int
    /// fields; the rest are strings.
    /// </summary>
    int GetGold()
    {
        return ObscuredPrefs.GetInt("Gold");
    }
    int GetDiamond()
    {
        return ObscuredPrefs.GetInt("Diamond");
    }
    int GetTutIndex()
    {
        return ObscuredPrefs.GetInt("Tut");
    }
    string GetTurnOffPack()
    {
        return ObscuredPrefs.GetString("TurnOff");
    }
    int GetLevelGamePlay()
    {
        return ObscuredPrefs.GetInt("LevelGamePlay");
    }
    int GetVip()
    {
        return ObscuredPrefs.GetInt("Vip");
    }
    string GetItemSlot()
    {
        return ObscuredPrefs.GetString("ItemSlots");
    }
    int GetNextLevel()
    {
        return ObscuredPrefs.GetInt("NextLevel");
    }
    string GetCounterPartDay()
    {
        return ObscuredPrefs.GetString("CounterPartDay");
    }
    string GetSaveSign()
    {
        return ObscuredPrefs.GetString("SaveSign");
    }
    string GetSaveSelectHero()
    {
        return ObscuredPrefs.GetString("SaveSelectHero");
    }
	#endregion
}
