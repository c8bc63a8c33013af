/*
 * Lets the player choose the one hero used in this PvP mode and sends that choice to the PvP
 * server. Start reads the saved pick from the cached user record and highlights it. All five hero
 * buttons go through AddHero, which either swaps the pick for an unlocked hero or opens the
 * matching shop panel and closes. ButtonClose uploads the current PvP data with
 * UpdatePlayerForUser, which moves on to GetUser only when the server answers "1"; GetUser then
 * refreshes the enemy screen's power and energy labels. Each way the exchange ends destroys this
 * object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Spine.Unity;

public class PvPSelectHero_Mode_1 : MonoBehaviour
{
    /// <summary>
    /// Set in Start. The coroutines toggle its loading overlay and write its labels, so a
    /// PvPSelectEnemy_Mode_1 must be in the scene by then.
    /// </summary>
    private PvPSelectEnemy_Mode_1 pvpSelectEnemy;
    public ShopControl _Shop;
    /// <summary>
    /// These arrays are indexed by hero id, the same 0 to 4 the buttons use. They must be at least
    /// as long as the unlock array walked in ShowUnlockHeroObject.
    /// </summary>
    public SkeletonAnimation[] anim;
    public GameObject[] chooseHeroObject;
    public GameObject[] unlockHeroObject;
    public GameObject[] priceHeroObject;
    public Text[] powerText;

    private int idHeroSelected;
    private int idHero;

    private void Start()
    {
        pvpSelectEnemy = FindObjectOfType<PvPSelectEnemy_Mode_1>();
        // The user record holds its PvP data as a nested JSON string, so that string is parsed a
        // second time here.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        idHeroSelected = pvpData.heroIDPickMode1;
        ShowHeroSelected();
    }

    private void ShowHeroSelected()
    {
        ShowUnlockHeroObject();
        SetAnimHeroSelected(idHeroSelected);
    }

    public void ButtonHero1()
    {
        idHero = 0;
        AddHero(idHero);
    }

    public void ButtonHero2()
    {
        idHero = 1;
        AddHero(idHero);
    }

    public void ButtonHero3()
    {
        idHero = 2;
        AddHero(idHero);
    }

    public void ButtonHero4()
    {
        idHero = 3;
        AddHero(idHero);
    }

    public void ButtonHero5()
    {
        idHero = 4;
        AddHero(idHero);
    }

    private void SetAnimHeroSelected(int _idHeroSelected)
    {
        // Loops this animation on track 0, replacing whatever was playing there;
        // SetAnimHeroNotSelect switches back to the plain loop.
        anim[_idHeroSelected].state.SetAnimation(0, "zhandoudaiji", true);
        chooseHeroObject[_idHeroSelected].SetActive(true);
    }

    private void SetAnimHeroNotSelect(int _idHeroSelected)
    {
        anim[_idHeroSelected].state.SetAnimation(0, "daiji", true);
        chooseHeroObject[_idHeroSelected].SetActive(false);
    }

    private void ShowUnlockHeroObject()
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < unlockHero.hero.Length; i++)
        {
            // Zero marks a locked hero: its lock and price objects are shown and its power label
            // is hidden.
            if (unlockHero.hero[i] == 0)
            {
                unlockHeroObject[i].SetActive(true);
                powerText[i].gameObject.SetActive(false);
                priceHeroObject[i].SetActive(true);
            }
            else
            {
                unlockHeroObject[i].SetActive(false);
                powerText[i].gameObject.SetActive(true);
                priceHeroObject[i].SetActive(false);

                // Power comes from the summed hero values and the summed levels of skills 1 to 3.
                // They are passed to getFightValue in the order 1, 2, 0, 3, and the int cast
                // truncates the result. For example, skill levels 2, 3 and 1 give a skillLevel of
                // 6.
                int[] hero = HeroRecipe.Instance.SumValueIndexHero(i);
                int skillLevel = DataControl.Instance.GetLevelSkill(i, 1) + DataControl.Instance.GetLevelSkill(i, 2) + DataControl.Instance.GetLevelSkill(i, 3);
                powerText[i].text = LocalizationManager.GetTranslation("pvp_btn_power") + ": " + ((int)HeroRecipe.Instance.getFightValue(hero[1], hero[2], hero[0], hero[3], skillLevel)).ToString();
            }
        }
    }

    private void AddHero(int idHero)
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        // Only the value 1 counts as unlocked here; any other value takes the shop branch.
        if (unlockHero.hero[idHero] == 1)
        {
            // Pressing the hero that is already picked does nothing and saves nothing.
            if (idHeroSelected != idHero)
            {
                // The old hero is un-highlighted before its id is overwritten; otherwise it would
                // keep its highlight.
                SetAnimHeroNotSelect(idHeroSelected);
                idHeroSelected = idHero;
                HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();
                int lv = heroInfo.lstInfo[idHero].level;
                int heroPower = 0;
                int[] hero = HeroRecipe.Instance.SumValueIndexHero(idHero);
                int skillLevel = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);
                heroPower = (int)HeroRecipe.Instance.getFightValue(hero[1], hero[2], hero[0], hero[3], skillLevel);
                // Stores the id, level and power through DataControl; nothing reaches the server
                // until ButtonClose runs.
                DataControl.Instance.AddHero_Mode_1(idHero, lv, heroPower);
                ShowHeroSelected();
            }
        }
        else
        {
            _Shop.idRole = idHero;
            // There is no case 0, so a locked hero 0 opens no panel but still closes this screen.
            switch (idHero)
            {
                case 1:
                    _Shop.ButtonOpenPanelHero2();
                    break;
                case 2:
                    _Shop.ButtonOpenPanelHero3();
                    break;
                case 3:
                    _Shop.ButtonOpenPanelHero4();
                    break;
                case 4:
                    _Shop.ButtonOpenPanelHero5();
                    break;
            }
            ButtonClose();
        }
    }

    public void ButtonClose()
    {
        PvPData pvpData = DataControl.Instance.GetPvP_Mode();
        pvpSelectEnemy.loadingTemp.SetActive(true);
        StartCoroutine(UpdatePlayerForUser(SaveGameController.userId, JsonUtility.ToJson(pvpData)));
    }

    private IEnumerator UpdatePlayerForUser(string userID, string pvpData)
    {
        string uploadUrl = "http://pvp-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("UpdatePlayerFormation", "");
        form.AddField("userID", userID);
        form.AddField("pvpData", pvpData);

        WWW w = new WWW(uploadUrl, form);
        yield return w;

        if (w.error != null)
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.text);
            // Only the exact reply "1" counts as saved. The overlay hidden just above is shown
            // again while the user record reloads.
            if (w.text == "1")
            {
                pvpSelectEnemy.loadingTemp.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(gameObject);
            }
        }
        w.Dispose();
    }

    private IEnumerator GetUser(string userID)
    {
        string uploadUrl = "http://pvp-server.example/PVPMode.php?GetUser&userID=" + userID;

        WWW w = new WWW(uploadUrl);
        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // Destroy takes effect at the end of the frame, so the rest of this branch still runs.
            Destroy(gameObject);
            // A reply of "-1" is only logged, "0" shows the failure dialog, and any other text is
            // parsed as the user record.
            if (w.text == "-1")
            {
                Debug.Log(w.text);
            }
            else if (w.text == "0")
            {
                Debug.Log(w.text);
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(gameObject);
            }
            else
            {
                Debug.Log(w.text);
                // Replacing the cached record means the next Start of either selection screen
                // reads the pick that was just saved.
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);
                PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
                pvpSelectEnemy.myPowerText.text = pvpData.powerHeroPickMode1.ToString();
                // Energy is always shown out of a fixed 5.
                pvpSelectEnemy.myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_success"));
            }
        }
        w.Dispose();
    }
}
