/*
 * Shows a PvP opponent-selection screen: it asks the game server for competitors, draws each one's
 * two heroes with their power, name, rank and flag, and lets the player mark one competitor before
 * spending energy to start a match. Start checks that at least two heroes are unlocked, then
 * GetEnemy fetches competitors; the reply "2" sends control through CreateNewUserMode2,
 * GetLocalTime, SendUserMode2 and GetUser to register the player and fetch again. The chosen
 * competitor index lives in DataControl.Instance.lstPvP, and the player's record in
 * DataControl.Instance.getUserPvP. Starting a match runs SubEnergy, then UpdateEquipmentForUser,
 * then loads the "Loading" scene, while buying energy runs AddEnergy.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PvPSelectEnemy_Mode_2 : MonoBehaviour
{
    /// <summary>
    /// Holds the most recent dialog made by ButtonReward, ButtonHistory or ButtonLeaderboard; each
    /// of those calls overwrites it, so it refers only to the latest one.
    /// </summary>
    private GameObject dialogTemp;
    /// <summary>
    /// Set in Start to this very component through GetComponent, then handed to each opened dialog
    /// and used to reach loadingTemp from SubEnergy and UpdateEquipmentForUser; it is null until
    /// Start has run.
    /// </summary>
    private PvPSelectEnemy_Mode_2 pvpSelectEnemy;
    public PvPManager _PvP;
    public TopControl _Top;
    public MainControl _Main;

    /// <summary>
    /// Competitor slot j owns two entries here and in anim and powerUserText, at indices 2j and
    /// 2j+1; for example competitor 1 uses indices 2 and 3. nameUserText, rankUserText, flagImage
    /// and btnSelectEnemy are indexed by j directly.
    /// </summary>
    public GameObject[] slectedHeroObject;
    public SkeletonAnimation[] anim;
    public Button[] btnSelectEnemy;

    /// <summary>
    /// Loading overlay: turned on before each server request and turned off when its reply arrives,
    /// on both the error and the success branch.
    /// </summary>
    public GameObject loadingTemp;
    public Text[] nameUserText;
    public Image[] flagImage;
    public Text[] rankUserText;
    public Text[] powerUserText;

    /// <summary>
    /// The player's own stats, filled by ShowUIPlayer and redrawn by GetUser and AddEnergy.
    /// </summary>
    public Text myPowerText;
    public Text myRankText;
    public Text myEnergyText;
    public GameObject dialogBuyEnergy;

    //string to open prefab
    private string strLeaderboard = "Dialogs/PvP/PanelLeaderboard_Mode_2";
    private string strHistory = "Dialogs/PvP/PanelHistory_Mode_2";
    private string strReward = "Dialogs/PvP/PanelReward_Mode_2";

    /// <summary>
    /// Empty until GetLocalTime succeeds; CreateNewUserMode2 waits for that coroutine and then
    /// sends these three values as country, timeZone and flag.
    /// </summary>
    private string countryCode = string.Empty;
    private string countryFlag = string.Empty;
    private string timeZone = string.Empty;
    #region Event Mono

    /// <summary>
    /// Stores the three controllers this screen calls into: _Main supplies hero skeleton assets in
    /// ShowUI_Mode2, _Top gives the parent for opened dialogs, and _PvP opens the hero picker, so
    /// each must be set before the code that reads it runs.
    /// </summary>
    public void GetObject(PvPManager _PvP, TopControl _Top, MainControl _Main)
    {
        this._PvP = _PvP;
        this._Top = _Top;
        this._Main = _Main;
    }

    /// <summary>
    /// Order matters here: the hero check runs first, pvpSelectEnemy is cached before any coroutine
    /// can read it, and only then does the competitor fetch begin.
    /// </summary>
    private void Start()
    {
        CheckEnoughHero();
        pvpSelectEnemy = GetComponent<PvPSelectEnemy_Mode_2>();
        loadingTemp.SetActive(true);
        GetEnemyMode2();
    }

    /// <summary>
    /// Collects the indices whose unlock.hero entry is 1; for example {1,0,1,0} gives indices 0 and
    /// 2, a count of 2, and the check passes. With fewer than two it shows a dialog and destroys
    /// this screen's GameObject.
    /// </summary>
    private void CheckEnoughHero()
    {
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero unlock = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < unlock.hero.Length; i++)
        {
            if (unlock.hero[i] == 1)
            {
                lstCheckEnoughHero.Add(i);
            }
        }
        if (lstCheckEnoughHero.Count < 2)
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_enough_2_hero"));
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Get list enemy in mode 2
    /// </summary>
    public void GetEnemyMode2()
    {
        //bật loading
        loadingTemp.SetActive(true);
        // The refresh flag sent here is the saved isFreshGetEnemyMode2 value; GetEnemy calls
        // SetPvPIsFreshMode(2, 0) after a good fetch, and UpdateEquipmentForUser calls
        // SetPvPIsFreshMode(2, 1) before a match.
        StartCoroutine(GetEnemy(SaveGameController.userId, 1, DataControl.Instance.saveIsFresh.isFreshGetEnemyMode2));
    }

    /// <summary>
    /// Sends a GET with the competitor type, user id and refresh flag, and branches on the reply
    /// text: "2" starts the registration chain, "0" or empty shows the find-fail dialog and closes
    /// the screen, and any other text is parsed as a GetEnemy_PvP JSON record.
    /// </summary>
    IEnumerator GetEnemy(string _userId, int type, int isRefresh)
    {
        //url get all user exist's database
        string uploadUrl = "http://game-server.example/PVPMode.php?GetCompetitor=" + type + "&userID=" + _userId + "&isRefresh=" + isRefresh;
        //call web
        WWW w = new WWW(uploadUrl);
        //waiting w
        yield return w;
        //if w error
        if (w.error != null)
        {
            Debug.Log(w.error);
            loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            loadingTemp.SetActive(false);
            string result = w.text;
            // The reply "2" leads to CreateNewUserMode2, which registers the player and, through
            // GetUser, comes back to GetEnemyMode2; the overlay is switched on again for that
            // whole chain.
            if (result == "2")
            {
                loadingTemp.SetActive(true);
                StartCoroutine(CreateNewUserMode2());
            }
            else if (result != "0" && result != string.Empty && result != null)
            {
                DataControl.Instance.SetPvPIsFreshMode(2, 0);

                // The parsed record replaces DataControl.Instance._getEnemy_PvP_Mode, which
                // ShowUI_Mode2 reads next, and lstPvP is cleared so no earlier selection is
                // reverted when the first competitor is preselected below.
                DataControl.Instance._getEnemy_PvP_Mode = JsonUtility.FromJson<GetEnemy_PvP>(w.text);
                DataControl.Instance.lstPvP.Clear();
                ShowUI_Mode2();
                // ShowUIPlayer reads getUserPvP, so the player's record must already be loaded at
                // this point.
                ShowUIPlayer();
                ButtonSelectEnemy1();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_find_enemy_fail"));
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// For each competitor, parses its nested pvpData JSON string and takes entries 0 and 1 of the
    /// Mode 2 hero id and power arrays, so each pvpData needs at least two picks. The hero ids
    /// index _Main.HeroAsset to pick each skeleton, and Initialize(true) rebuilds the animation
    /// with that new asset.
    /// </summary>
    private void ShowUI_Mode2()
    {
        for (int j = 0; j < DataControl.Instance._getEnemy_PvP_Mode.listCompetitor.Length; j++)
        {
            HeroSlots data = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].itemData);
            RuneData runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].runeData);
            HeroInfo skillData = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].skillData);
            PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].pvpData);
            int idHero1 = pvpData.heroIDPickMode2[0];
            int idHero2 = pvpData.heroIDPickMode2[1];
            int levelHero1 = pvpData.levelHeroPickMode2[0];
            int levelHero2 = pvpData.levelHeroPickMode2[1];
            int powerHero1 = pvpData.powerHeroPickMode2[0];
            int powerHero2 = pvpData.powerHeroPickMode2[1];
            // Each competitor present in the reply enables its slot's button.
            btnSelectEnemy[j].enabled = true;
            switch (j)
            {
                case 0:
                    anim[0].gameObject.SetActive(true);
                    anim[1].gameObject.SetActive(true);
                    anim[0].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[1].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    anim[0].Initialize(true);
                    anim[1].Initialize(true);
                    powerUserText[0].text = powerHero1.ToString();
                    powerUserText[1].text = powerHero2.ToString();
                    break;
                case 1:
                    anim[2].gameObject.SetActive(true);
                    anim[3].gameObject.SetActive(true);
                    anim[2].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[3].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    anim[2].Initialize(true);
                    anim[3].Initialize(true);
                    powerUserText[2].text = powerHero1.ToString();
                    powerUserText[3].text = powerHero2.ToString();
                    break;
                case 2:
                    anim[4].gameObject.SetActive(true);
                    anim[5].gameObject.SetActive(true);
                    anim[4].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[5].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    anim[4].Initialize(true);
                    anim[5].Initialize(true);
                    powerUserText[4].text = powerHero1.ToString();
                    powerUserText[5].text = powerHero2.ToString();
                    break;
            }

            nameUserText[j].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].userName;
            rankUserText[j].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].rankMode2.ToString();
            // The flag download runs as its own coroutine per competitor, so flags can appear
            // after the rest of the slot and in any order.
            StartCoroutine(SetFlag(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[j].country, flagImage[j]));
        }
    }

    /// <summary>
    /// Shows the player's rank, both pick powers joined as "A &amp; B" and energy out of 5; for
    /// powers 1200 and 980 with energy 3 the texts read "1200 &amp; 980" and "3/5".
    /// </summary>
    private void ShowUIPlayer()
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        myRankText.text = DataControl.Instance.getUserPvP.rankMode2.ToString();
        myPowerText.text = pvpData.powerHeroPickMode2[0] + " & " + pvpData.powerHeroPickMode2[1];
        myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
    }

    /// <summary>
    /// Select enemy
    /// </summary>
    public void ButtonSelectEnemy1()
    {
        // The three buttons map to competitor indices 0, 1 and 2; GetEnemy also calls this first
        // one to preselect competitor 0 after a fetch.
        AddEnemyMode2(0);
    }

    public void ButtonSelectEnemy2()
    {
        AddEnemyMode2(1);
    }

    public void ButtonSelectEnemy3()
    {
        AddEnemyMode2(2);
    }

    /// <summary>
    /// Keeps a single selection: any index already in lstPvP is first reverted through
    /// RemoveEnemyMode2, which also clears the list, so after this call lstPvP holds just idPos.
    /// The chosen pair's highlight objects are shown and both skeletons loop the animation used for
    /// a selected slot. An idPos outside 0 to 2 is still added but changes no visuals.
    /// </summary>
    private void AddEnemyMode2(int idPos)
    {
        if (DataControl.Instance.lstPvP.Count > 0)
        {
            RemoveEnemyMode2(DataControl.Instance.lstPvP[0]);
        }
        DataControl.Instance.lstPvP.Add(idPos);
        switch (idPos)
        {
            case 0:
                slectedHeroObject[0].SetActive(true);
                slectedHeroObject[1].SetActive(true);
                anim[0].state.SetAnimation(0, "zhandoudaiji", true);
                anim[1].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 1:
                slectedHeroObject[2].SetActive(true);
                slectedHeroObject[3].SetActive(true);
                anim[2].state.SetAnimation(0, "zhandoudaiji", true);
                anim[3].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 2:
                slectedHeroObject[4].SetActive(true);
                slectedHeroObject[5].SetActive(true);
                anim[4].state.SetAnimation(0, "zhandoudaiji", true);
                anim[5].state.SetAnimation(0, "zhandoudaiji", true);
                break;
        }
    }

    /// <summary>
    /// Reverses AddEnemyMode2 for one slot: hides its two highlights and loops the other animation
    /// on both skeletons, then clears the whole list whatever idPos was.
    /// </summary>
    private void RemoveEnemyMode2(int idPos)
    {
        switch (idPos)
        {
            case 0:
                slectedHeroObject[0].SetActive(false);
                slectedHeroObject[1].SetActive(false);
                anim[0].state.SetAnimation(0, "daiji", true);
                anim[1].state.SetAnimation(0, "daiji", true);
                break;
            case 1:
                slectedHeroObject[2].SetActive(false);
                slectedHeroObject[3].SetActive(false);
                anim[2].state.SetAnimation(0, "daiji", true);
                anim[3].state.SetAnimation(0, "daiji", true);
                break;
            case 2:
                slectedHeroObject[4].SetActive(false);
                slectedHeroObject[5].SetActive(false);
                anim[4].state.SetAnimation(0, "daiji", true);
                anim[5].state.SetAnimation(0, "daiji", true);
                break;
        }
        DataControl.Instance.lstPvP.Clear();
    }

    /// <summary>
    /// Loads the dialog prefab from Resources, parents it under _Top.parentTop, resets scale to 1
    /// and position to zero, and zeroes offsetMin and offsetMax so its edges sit on its anchors;
    /// ButtonHistory and ButtonLeaderboard repeat the same steps with their own prefab.
    /// </summary>
    public void ButtonReward()
    {
        dialogTemp = Instantiate(Resources.Load(strReward, typeof(GameObject))) as GameObject;
        dialogTemp.transform.SetParent(_Top.parentTop);
        dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // The dialog receives this component through its GetObject call.
        dialogTemp.GetComponent<PvPReward_Mode_2>().GetObject(pvpSelectEnemy);
    }

    public void ButtonHistory()
    {
        dialogTemp = Instantiate(Resources.Load(strHistory, typeof(GameObject))) as GameObject;
        dialogTemp.transform.SetParent(_Top.parentTop);
        dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        dialogTemp.GetComponent<PvPHistory_Mode_2>().GetObject(pvpSelectEnemy);
    }

    public void ButtonLeaderboard()
    {
        dialogTemp = Instantiate(Resources.Load(strLeaderboard, typeof(GameObject))) as GameObject;
        dialogTemp.transform.SetParent(_Top.parentTop);
        dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        dialogTemp.GetComponent<PvPLeaderbroad_Mode_2>().GetObject(pvpSelectEnemy);
    }

    /// <summary>
    /// Destroying the GameObject also stops any coroutines still running on this component.
    /// </summary>
    public void ButtonClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Energy is checked locally from getUserPvP before asking the server; with 0 energy only a
    /// dialog appears and no request is sent.
    /// </summary>
    public void ButtonStartGame()
    {
        int tempEnergy = DataControl.Instance.getUserPvP.energy;
        if (tempEnergy > 0)
        {
            loadingTemp.SetActive(true);
            StartCoroutine(SubEnergy(SaveGameController.userId));
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_energy"));
        }
    }

    /// <summary>
    /// The buy-energy panel is toggled in place rather than instantiated like the other dialogs.
    /// </summary>
    public void ButtonOpenDialogBuyEnergy()
    {
        dialogBuyEnergy.SetActive(true);
    }

    public void ButtonNoInBuyEnergy()
    {
        dialogBuyEnergy.SetActive(false);
    }

    /// <summary>
    /// The buy panel closes whether or not the diamond check in ButtonResetEnergy passes.
    /// </summary>
    public void ButtonYesInBuyEnergy()
    {
        ButtonResetEnergy();
        dialogBuyEnergy.SetActive(false);
    }

    /// <summary>
    /// Requires at least 50 diamonds locally: with 49 a dialog appears and no request is sent,
    /// while with 50 AddEnergy runs and, on success, charges the 50.
    /// </summary>
    private void ButtonResetEnergy()
    {
        int tempDiamond = DataControl.Instance.GetDiamond();
        if (tempDiamond >= 50)
        {
            loadingTemp.SetActive(true);
            StartCoroutine(AddEnergy(SaveGameController.userId));
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_not_enough_diamond"));
        }
    }

    /// <summary>
    /// Sends the DecreaseEnergy request as a GET; the reply text is parsed as an integer and only 1
    /// continues to the equipment upload.
    /// </summary>
    IEnumerator SubEnergy(string userID)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php?DecreaseEnergy&userID=" + userID;
        WWWForm form = new WWWForm();
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            int result = int.Parse(w.text);
            if (result == 1)
            {
                // The player's current hero slots, runes and hero info are serialized to JSON and
                // passed to UpdateEquipmentForUser, which loads the match scene if the upload is
                // accepted; pvpSelectEnemy.loadingTemp is this component's own overlay, reached
                // through the cached reference.
                HeroSlots HeroSlot = DataControl.Instance.GetHeroSlotObject();
                RuneData runeData = DataControl.Instance.GetRune();
                HeroInfo skillData = DataControl.Instance.GetObjectHeroInfo();

                pvpSelectEnemy.loadingTemp.SetActive(true);
                StartCoroutine(UpdateEquipmentForUser(SaveGameController.userId, JsonUtility.ToJson(HeroSlot), JsonUtility.ToJson(runeData), JsonUtility.ToJson(skillData)));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    /// <summary>
    /// Posts the ResetEnergy action with the user id; a reply of 1 charges 50 diamonds through
    /// SubDiamond, sets local energy to 5 and redraws the energy text, while any other integer
    /// shows the failure dialog. A transport error closes this screen.
    /// </summary>
    IEnumerator AddEnergy(string userID)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("ResetEnergy", string.Empty);
        form.AddField("userID", userID);
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            int result = int.Parse(w.text);
            if (result == 1)
            {
                DataControl.Instance.SubDiamond(50, _Main.diamondText);
                DataControl.Instance.getUserPvP.energy = 5;
                myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_success"));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_fail"));
            }
        }
    }

    /// <summary>
    /// Hands off to the PvP manager stored by GetObject.
    /// </summary>
    public void ButtonOpenSelectHero()
    {
        _PvP.ButtonOpenPanelSelectHero_PvP_Mode2();
    }

    /// <summary>
    /// Rebuilds the unlocked-hero list and registers the player with the first two unlocked heroes;
    /// for unlock.hero {0,1,1,1} those are heroes 1 and 2. With fewer than two the coroutine ends
    /// without sending any request.
    /// </summary>
    IEnumerator CreateNewUserMode2()
    {
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero unlock = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < unlock.hero.Length; i++)
        {
            if (unlock.hero[i] == 1)
            {
                lstCheckEnoughHero.Add(i);
            }
        }
        if (lstCheckEnoughHero.Count >= 2)
        {
            // Waits for the location lookup so countryCode, timeZone and countryFlag hold its
            // values before they are sent.
            yield return StartCoroutine(GetLocalTime());

            string userId = SaveGameController.userId;
            string userName = SaveGameController.userName;

            HeroSlots heroSlot = DataControl.Instance.GetHeroSlotObject();
            RuneData runeData = DataControl.Instance.GetRune();
            HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

            int idHero1 = lstCheckEnoughHero[0];
            int idHero2 = lstCheckEnoughHero[1];
            int levelHero1 = heroInfo.lstInfo[idHero1].level;
            int levelHero2 = heroInfo.lstInfo[idHero2].level;

            // Each hero's power is getFightValue fed with entries 1, 2, 0 and 3 of
            // SumValueIndexHero in that order, plus the sum of its three skill levels, then cast
            // to int, which drops any fraction; skill levels 2, 3 and 1 give a sum of 6.
            int[] _sumValueIndex1 = HeroRecipe.Instance.SumValueIndexHero(idHero1);
            int sumLevelSkill1 = DataControl.Instance.GetLevelSkill(idHero1, 1) + DataControl.Instance.GetLevelSkill(idHero1, 2) + DataControl.Instance.GetLevelSkill(idHero1, 3);
            int powerHero1 = (int)HeroRecipe.Instance.getFightValue(_sumValueIndex1[1], _sumValueIndex1[2], _sumValueIndex1[0], _sumValueIndex1[3], sumLevelSkill1);

            int[] _sumValueIndex2 = HeroRecipe.Instance.SumValueIndexHero(idHero2);
            int sumLevelSkill2 = DataControl.Instance.GetLevelSkill(idHero2, 1) + DataControl.Instance.GetLevelSkill(idHero2, 2) + DataControl.Instance.GetLevelSkill(idHero2, 3);
            int powerHero2 = (int)HeroRecipe.Instance.getFightValue(_sumValueIndex2[1], _sumValueIndex2[2], _sumValueIndex2[0], _sumValueIndex2[3], sumLevelSkill2);

            // AddHero_Mode_2 runs before GetPvP_Mode is read, and the JSON of that read is what
            // goes out as pvpData.
            DataControl.Instance.AddHero_Mode_2(idHero1, levelHero1, powerHero1, idHero2, levelHero2, powerHero2);
            PvPData pvpData = DataControl.Instance.GetPvP_Mode();

            // Yielding on the nested coroutine keeps this one running until the registration reply
            // has been handled.
            yield return StartCoroutine(SendUserMode2(userId, userName, countryCode
                , timeZone, JsonUtility.ToJson(heroSlot), JsonUtility.ToJson(runeData)
                , JsonUtility.ToJson(heroInfo), JsonUtility.ToJson(pvpData), countryFlag));
        }
    }

    /// <summary>
    /// Posts the InsertNewUserMode2 action with the player's identity, location fields and four
    /// JSON blobs; a reply of 1 leads to GetUser, and any other integer shows an error dialog while
    /// leaving the screen open.
    /// </summary>
    IEnumerator SendUserMode2(string userId, string userName, string country, string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag)
    {
        WWWForm form = new WWWForm();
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
        string uploadUrl = "http://game-server.example/PVPMode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            int result = int.Parse(w.text);
            if (result == 1)
            {
                loadingTemp.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    /// <summary>
    /// Fetches a JSON record from a location lookup service and copies its country_code,
    /// location.country_flag and time_zone.id into the three fields; on a transport error it shows
    /// a dialog and destroys this screen.
    /// </summary>
    IEnumerator GetLocalTime()
    {
        string uploadUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            TimeServer timeServer = JsonUtility.FromJson<TimeServer>(w.text);
            countryCode = timeServer.country_code;
            countryFlag = timeServer.location.country_flag;
            timeZone = timeServer.time_zone.id;
        }
    }

    /// <summary>
    /// Posts the UpdatePlayerEquipment action with the three JSON blobs; only the exact reply text
    /// "1" moves on to the match.
    /// </summary>
    IEnumerator UpdateEquipmentForUser(string userID, string itemData, string runeData, string skillData)
    {
        //url sending equipped hero's data to user's database (not yet and requesting run on server).
        string uploadUrl = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("UpdatePlayerEquipment", string.Empty);
        form.AddField("userID", userID);
        form.AddField("itemData", itemData);
        form.AddField("runeData", runeData);
        form.AddField("skillData", skillData);
        WWW w = new WWW(uploadUrl, form);
        //w is request text that response from server (string can't null, if null is error)
        yield return w;//waiting w return
        if (w.error != null)//when i send equipped hero's data to server (not yet), if is error:
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.text);
            if (w.text == "1")//when i send equipped hero's data to server (not yet), if successful:
            {
                // All three assignments come before LoadScene, so they are already in place when
                // the scene switch starts.
                DataControl.Instance.SetPvPIsFreshMode(2, 1);
                DataControl.Instance.isPvP = 2;//set to know is start game PvP
                LoadingController.typeLoading = 1;//set type loading to background of PvP
                SceneManager.LoadScene("Loading");
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    /// <summary>
    /// Downloads a PNG named after the upper-cased country code, so "ab" becomes "AB.png", and
    /// turns it into a sprite covering the whole texture with its pivot at the bottom-left corner.
    /// On error the image is left as it was; Dispose runs either way.
    /// </summary>
    IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Texture2D sprite = www.texture;
            flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
            flagImage.gameObject.SetActive(true);
        }
        www.Dispose();
    }

    /// <summary>
    /// Fetches the player's record; the replies "-1" and "0" both show an error and close the
    /// screen. Any other text is parsed into getUserPvP, the power and energy texts are redrawn
    /// from it, and GetEnemyMode2 runs again, closing the loop that began when GetEnemy received
    /// "2".
    /// </summary>
    IEnumerator GetUser(string userID)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php?GetUser&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            loadingTemp.SetActive(false);
            if (w.text == "-1")
            {
                Debug.Log(w.text);
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(this.gameObject);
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
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);

                PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
                myPowerText.text = pvpData.powerHeroPickMode2[0] + " & " + pvpData.powerHeroPickMode2[1];
                myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
                GetEnemyMode2();
            }
        }
    }

    #endregion Event Mono
}
