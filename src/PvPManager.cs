/*
 * Runs the PvP entry flow: the 1vs1 or 2vs2 button records the mode in idButton and asks the PvP
 * server for the saved user id. The server's reply picks the next step: "-1" opens the
 * registration panel, "0" or a network error shows an error dialog and destroys this object, and a
 * JSON user record opens that mode's enemy-selection panel unless the account is blocked.
 * Registration checks the typed name, fills the country and time zone from an IP lookup, records
 * the starting heroes, and posts the player's save data as JSON. On a reply of 1 it runs the same
 * mode button again, so the lookup is repeated. GetObject must run before any panel opens, because
 * every panel is parented to parentTop and handed the stored controllers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPManager : MonoBehaviour
{
    public PvPManager _PvP;
    /// <summary>
    /// These four are set only by GetObject and are passed on to the panels this class spawns.
    /// </summary>
    private TopControl _Top;
    private ShopControl _Shop;
    private MainControl _Main;
    private Transform parentTop;

    /// <summary>
    /// Shown when GetUser gets "-1" for the saved user id; ButtonRegister and ButtonBackRegister
    /// hide it.
    /// </summary>
    public GameObject panelRegister;
    public InputField nameFieldText;
    public GameObject pvpTempSelectHero;
    public GameObject pvpTempSelectEnemy;
    /// <summary>
    /// Turned on just before GetUser starts; GetUser turns it off on both the error path and the
    /// reply path.
    /// </summary>
    public GameObject loadingObject;

    /// <summary>
    /// Resources paths of the panel prefabs, one hero panel and one enemy panel per mode.
    /// </summary>
    private string strSelectHeroPvP1 = "Dialogs/PvP/PanelSelectHero_PvP_Mode_1";
    private string strSelectEnemyPvP_Mode_1 = "Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1";
    private string strSelectHeroPvP2 = "Dialogs/PvP/PanelSelectHero_PvP_Mode_2";
    private string strSelectEnemyPvP_Mode_2 = "Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2";

    /// <summary>
    /// Holds 1 or 2 for the last mode button pressed; ButtonRegister and GetUser read it later to
    /// pick the mode-specific path, so it must be set before either runs.
    /// </summary>
    public int idButton;

    /// <summary>
    /// These three start empty and are filled only by a successful GetLocalTime; they are sent to
    /// the server as they stand.
    /// </summary>
    string countryCode = string.Empty;
    string countryFlag = string.Empty;
    string timeZone = string.Empty;

    public void GetObject(TopControl _Top, ShopControl _Shop, MainControl _Main, Transform parentTop)
    {
        this._Top = _Top;
        this._Shop = _Shop;
        this._Main = _Main;
        this.parentTop = parentTop;
    }

    public void Button1vs1()
    {
        idButton = 1;
        // A user id is needed before the server can be asked; without one only the login dialog is
        // shown.
        if (SaveGameController.userId != string.Empty)
        {
            loadingObject.SetActive(true);
            StartCoroutine(GetUser(SaveGameController.userId));
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_must_login"));
        }
    }

    public void Button2vs2()
    {
        idButton = 2;

        // Counts entries equal to 1 as unlocked heroes, e.g. hero = {1,0,1} gives 2, which meets
        // the two-hero requirement for this mode.
        UnlockHero _UnlockHero = DataControl.Instance.GetUnlockHero();
        int heroCount = 0;
        for (int i = 0; i < _UnlockHero.hero.Length; i++)
        {
            if (_UnlockHero.hero[i] == 1)
            {
                heroCount++;
            }
        }

        if (heroCount >= 2)
        {
            if (SaveGameController.userId != string.Empty)
            {
                loadingObject.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_must_login"));
            }
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_enough_2_hero"));
        }
    }

    private void ShowPanelRegister()
    {
        panelRegister.SetActive(true);
    }

    public void ButtonRegister()
    {
        // Both branches run the same name check and differ only in which create coroutine they
        // start.
        if (idButton == 1)
        {
            int countCheckName = 0;
            string nameCheck = nameFieldText.text;
            // Counts characters other than space, newline and tab, e.g. " ab c " gives 3 and
            // passes; the name is stored with its spaces left in.
            for (int i = 0; i <= nameCheck.Length - 1; i++)
            {
                if (nameCheck[i] != ' ' && nameCheck[i] != '\n' && nameCheck[i] != '\t')
                {
                    countCheckName++;
                }
            }

            if (countCheckName >= 3)
            {
                // The name is saved and the success dialog shown before the upload below has
                // started or answered.
                SaveGameController.userName = nameCheck;
                panelRegister.SetActive(false);

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_register_success"));
                StartCoroutine(CreateNewUserMode1());
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_dialog_register_input_field"));
            }
        }
        else if (idButton == 2)
        {
            int countCheckName = 0;
            string nameCheck = nameFieldText.text;
            for (int i = 0; i <= nameCheck.Length - 1; i++)
            {
                if (nameCheck[i] != ' ' && nameCheck[i] != '\n' && nameCheck[i] != '\t')
                {
                    countCheckName++;
                }
            }

            if (countCheckName >= 3)
            {
                SaveGameController.userName = nameCheck;
                panelRegister.SetActive(false);

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_register_success"));
                StartCoroutine(CreateNewUserMode2());
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_dialog_register_input_field"));
            }
        }
    }

    public void ButtonBackRegister()
    {
        panelRegister.SetActive(false);
    }

    /// <summary>
    /// Looks up the user on the PvP server and routes on the reply text: "-1", "0", or anything
    /// else is parsed as a GetUserPvP JSON record.
    /// </summary>
    IEnumerator GetUser(string userID)
    {
        // The user id is appended to the query string as it stands.
        string uploadUrl = "http://pvp-server.example/PVPMode.php?GetUser&userID=" + userID;
        WWW w = new WWW(uploadUrl);

        yield return w;
        if (w.error != null)
        {
            // A failed request also destroys this manager, so the player must reopen PvP to retry.
            Debug.Log(w.error);
            loadingObject.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            if (w.text == "-1")
            {
                Debug.Log(w.text);

                // Unknown user: registration starts here, and ButtonRegister later uses idButton
                // to finish it in the right mode.
                ShowPanelRegister();
            }
            else if (w.text == "0")
            {
                Debug.Log(w.text);
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(this.gameObject);
            }
            else
            {
                Debug.Log(w.text);
                // The parsed record is kept on DataControl so the rest of the game can read the
                // logged-in PvP user.
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);
                // A blocked account gets only a dialog; no panel opens, but this manager is kept.
                if (DataControl.Instance.getUserPvP.isBlock == 1)
                {
                    DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_block"));
                }
                else if (idButton == 1)
                {
                    //get user thanh cong
                    OpenPanelSelectEnemy_PvP();
                }
                else if (idButton == 2)
                {
                    OpenPanelSelectEnemy_PvP_Mode2();
                }
            }

            loadingObject.SetActive(false);
        }
        // Frees the request on both paths once its result has been read.
        w.Dispose();
    }

    public void ButtonBack()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Spawns the mode 1 enemy panel from Resources under parentTop, resets its scale and position,
    /// and hands it this manager plus the top and main controllers.
    /// </summary>
    public void OpenPanelSelectEnemy_PvP()
    {
        pvpTempSelectEnemy = Instantiate(Resources.Load(strSelectEnemyPvP_Mode_1, typeof(GameObject))) as GameObject;
        pvpTempSelectEnemy.transform.SetParent(parentTop);
        pvpTempSelectEnemy.transform.localScale = new Vector3(1f, 1f, 1f);
        pvpTempSelectEnemy.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        // Zero offsets place the panel's edges exactly on its anchors.
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        // The panel gets this manager's own component, so it can reach back into it.
        pvpTempSelectEnemy.GetComponent<PvPSelectEnemy_Mode_1>().GetObject(gameObject.GetComponent<PvPManager>(), _Top, _Main);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Spawns the mode 1 hero panel the same way; unlike the enemy panel it gets only the shop
    /// controller.
    /// </summary>
    public void ButtonOpenPanelSelectHero_PvP()
    {
        pvpTempSelectHero = Instantiate(Resources.Load(strSelectHeroPvP1, typeof(GameObject))) as GameObject;
        pvpTempSelectHero.transform.SetParent(parentTop);
        pvpTempSelectHero.transform.localScale = new Vector3(1f, 1f, 1f);
        pvpTempSelectHero.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<PvPSelectHero_Mode_1>()._Shop = _Shop;
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Mode 2 twin of OpenPanelSelectEnemy_PvP, using the mode 2 prefab and panel component.
    /// </summary>
    public void OpenPanelSelectEnemy_PvP_Mode2()
    {
        pvpTempSelectEnemy = Instantiate(Resources.Load(strSelectEnemyPvP_Mode_2, typeof(GameObject))) as GameObject;
        pvpTempSelectEnemy.transform.SetParent(parentTop);
        pvpTempSelectEnemy.transform.localScale = new Vector3(1f, 1f, 1f);
        pvpTempSelectEnemy.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        pvpTempSelectEnemy.GetComponent<PvPSelectEnemy_Mode_2>().GetObject(gameObject.GetComponent<PvPManager>(), _Top, _Main);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Mode 2 twin of ButtonOpenPanelSelectHero_PvP.
    /// </summary>
    public void ButtonOpenPanelSelectHero_PvP_Mode2()
    {
        pvpTempSelectHero = Instantiate(Resources.Load(strSelectHeroPvP2, typeof(GameObject))) as GameObject;
        pvpTempSelectHero.transform.SetParent(parentTop);
        pvpTempSelectHero.transform.localScale = new Vector3(1f, 1f, 1f);
        pvpTempSelectHero.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<PvPSelectHero_Mode_2>()._Shop = _Shop;
        AudioManager.Instance.PlayAudioButton();
    }

    // create user Mode 1 vs 1
    IEnumerator CreateNewUserMode1()
    {
        // Waits for the IP lookup so countryCode, timeZone and countryFlag are filled before they
        // are posted below.
        yield return StartCoroutine(GetLocalTime());

        string userId = SaveGameController.userId;
        string userName = SaveGameController.userName;

        HeroSlots HeroSlot = DataControl.Instance.GetHeroSlotObject();
        RuneData _RuneData = DataControl.Instance.GetRune();

        HeroInfo _HeroInfo = DataControl.Instance.GetObjectHeroInfo();

        // Mode 1 always registers hero 0, whether or not other heroes are unlocked.
        int idHero = 0;

        // lstInfo is indexed by hero id.
        int levelHero = _HeroInfo.lstInfo[idHero].level;

        int[] _sumValueIndex = HeroRecipe.Instance.SumValueIndexHero(idHero);

        int sumLevelSkill = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);

        // Passes the summed index values in the order 1, 2, 0, 3, then the summed levels of skills
        // 1 to 3; the fight value is truncated to int.
        int powerHero = (int)HeroRecipe.Instance.getFightValue(_sumValueIndex[1], _sumValueIndex[2], _sumValueIndex[0], _sumValueIndex[3], sumLevelSkill);

        // The hero is recorded before GetPvP_Mode is read, so the PvP data fetched next comes
        // after this update.
        DataControl.Instance.AddHero_Mode_1(idHero, levelHero, powerHero);
        PvPData _PvPData = DataControl.Instance.GetPvP_Mode();
        // Each save object is serialized with JsonUtility; the HeroInfo JSON goes in the skillData
        // field.
        yield return StartCoroutine(SendUserMode1(userId, userName, countryCode, timeZone, JsonUtility.ToJson(HeroSlot), JsonUtility.ToJson(_RuneData), JsonUtility.ToJson(_HeroInfo), JsonUtility.ToJson(_PvPData), countryFlag));
    }

    IEnumerator SendUserMode1(string userId, string userName, string country,string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag)
    {
        WWWForm form = new WWWForm();
        // This field is sent by name with an empty value, ahead of the user data fields.
        form.AddField("InsertNewUserMode1", string.Empty);
        form.AddField("userID", userId);
        form.AddField("userName", userName);
        form.AddField("country", country);
        form.AddField("timeZone", timeZone);
        form.AddField("itemData", itemData);
        form.AddField("runeData", runeData);
        form.AddField("skillData", skillData);
        form.AddField("pvpData", pvpData);
        form.AddField("flag", flag);

        string uploadUrl = "http://pvp-server.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            Debug.Log(w.text);
            // The reply is parsed as an integer and only 1 counts as success.
            int value = int.Parse(w.text);
            if (value == 1)
            {
                // Running the mode button again repeats the GetUser lookup for the same user id,
                // and GetUser decides the next step from the new reply.
                Button1vs1();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    IEnumerator CreateNewUserMode2()
    {
        // Collects the unlocked hero ids in ascending order, e.g. hero = {0,1,0,1,1} gives
        // [1,3,4], and heroes 1 and 3 are registered.
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero Unlock = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < Unlock.hero.Length; i++)
        {
            if (Unlock.hero[i] == 1)
            {
                lstCheckEnoughHero.Add(i);
            }
        }

        // With fewer than two unlocked heroes the coroutine ends without a request or a dialog.
        if (lstCheckEnoughHero.Count >= 2)
        {
            yield return StartCoroutine(GetLocalTime());

            string userId = SaveGameController.userId;
            string userName = SaveGameController.userName;

            HeroSlots HeroSlot = DataControl.Instance.GetHeroSlotObject();
            RuneData _RuneData = DataControl.Instance.GetRune();

            HeroInfo _HeroInfo = DataControl.Instance.GetObjectHeroInfo();

            // Only the two lowest unlocked ids are used; each gets its own level, index sum, skill
            // sum and fight value, computed as in mode 1.
            int idHero1 = lstCheckEnoughHero[0];
            int idHero2 = lstCheckEnoughHero[1];

            int levelHero1 = _HeroInfo.lstInfo[idHero1].level;
            int levelHero2 = _HeroInfo.lstInfo[idHero2].level;

            int[] _sumValueIndex1 = HeroRecipe.Instance.SumValueIndexHero(idHero1);
            int sumLevelSkill1 = DataControl.Instance.GetLevelSkill(idHero1, 1) + DataControl.Instance.GetLevelSkill(idHero1, 2) + DataControl.Instance.GetLevelSkill(idHero1, 3);
            int powerHero1 = (int)HeroRecipe.Instance.getFightValue(_sumValueIndex1[1], _sumValueIndex1[2], _sumValueIndex1[0], _sumValueIndex1[3], sumLevelSkill1);

            int[] _sumValueIndex2 = HeroRecipe.Instance.SumValueIndexHero(idHero2);
            int sumLevelSkill2 = DataControl.Instance.GetLevelSkill(idHero2, 1) + DataControl.Instance.GetLevelSkill(idHero2, 2) + DataControl.Instance.GetLevelSkill(idHero2, 3);
            int powerHero2 = (int)HeroRecipe.Instance.getFightValue(_sumValueIndex2[1], _sumValueIndex2[2], _sumValueIndex2[0], _sumValueIndex2[3], sumLevelSkill2);

            // Both heroes are recorded in one call before the PvP data is read for upload.
            DataControl.Instance.AddHero_Mode_2(idHero1, levelHero1, powerHero1, idHero2, levelHero2, powerHero2);

            PvPData _PvPData = DataControl.Instance.GetPvP_Mode();

            yield return StartCoroutine(SendUserMode2(userId, userName, countryCode, timeZone, JsonUtility.ToJson(HeroSlot), JsonUtility.ToJson(_RuneData), JsonUtility.ToJson(_HeroInfo), JsonUtility.ToJson(_PvPData), countryFlag));
        }
    }

    IEnumerator SendUserMode2(string userId, string userName, string country, string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag)
    {
        WWWForm form = new WWWForm();
        // Same request as SendUserMode1, but this leading field name differs.
        form.AddField("InsertNewUserMode2", string.Empty);
        form.AddField("userID", userId);
        form.AddField("userName", userName);
        form.AddField("country", country);
        form.AddField("timeZone", timeZone);
        form.AddField("itemData", itemData);
        form.AddField("runeData", runeData);
        form.AddField("skillData", skillData);
        form.AddField("pvpData", pvpData);
        form.AddField("flag", flag);

        string uploadUrl = "http://pvp-server.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            Debug.Log(w.text);
            int value = int.Parse(w.text);
            if (value == 1)
            {
                // Button2vs2 checks the hero count again before it repeats the lookup.
                Button2vs2();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    /// <summary>
    /// Asks the ipstack geolocation service about the caller's address and keeps the country code,
    /// flag and time zone id from its JSON reply.
    /// </summary>
    IEnumerator GetLocalTime()
    {
        string uploadUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(uploadUrl);

        yield return w;
        if (w.error != null)
        {
            // On failure the three fields keep their previous values and this manager is
            // destroyed.
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            // The reply is read into TimeServer; the flag comes from its nested location object
            // and the zone from time_zone.id.
            TimeServer timeServer = JsonUtility.FromJson<TimeServer>(w.text);
            countryCode = timeServer.country_code;

            countryFlag = timeServer.location.country_flag;
            timeZone = timeServer.time_zone.id;
        }
    }
}
