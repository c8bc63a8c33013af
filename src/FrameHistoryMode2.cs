/*
 * Fills one row of the PvP match history for the two-hero mode, showing for each player a name,
 * rank, two hero powers and two animated heroes, plus flags and a win/lose image. GetObject stores
 * the history list and row index and must be called before Start reads the entry. Slots 0 and 1 of
 * anim and powerText belong to the left player and slots 2 and 3 to the right; isAttack decides
 * which player is on the left.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class FrameHistoryMode2 : MonoBehaviour
{
    /// <summary>
    /// Found in Start; heroAssetPvP is indexed by hero ID for each of the four hero graphics.
    /// </summary>
    private ShopControl _Shop;
    public History_Mode_1 lstHistory;
    public SkeletonGraphic[] anim;
    public Image[] flag;
    public Text[] userNameText;
    public Text[] powerText;
    public Text[] rankText;
    public Image resultImage;
    public Sprite[] sprResult;
    /// <summary>
    /// Index into lstHistory.history of the entry this row shows.
    /// </summary>
    private int count;

    public void GetObject(History_Mode_1 lstHistory, int count)
    {
        this.lstHistory = lstHistory;
        this.count = count;
    }

    // Use this for initialization
    void Start()
    {
        _Shop = FindObjectOfType<ShopControl>();

        // isAttack 1 puts the local player on the left; any other value puts the opponent there.
        if (lstHistory.history[count].isAttack == 1) ShowUIPk1();
        else ShowUIPk2();
    }

    #region Show UI

    private void ShowUIPk1()
    {
        // Both powerHeroPickMode2 and heroIDPickMode2 are read at indexes 0 and 1, so each must
        // hold at least two entries or the lookups throw.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);

        userNameText[0].text = LocalizationManager.GetTranslation("pvp_you");
        powerText[0].text = LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + pvpData.powerHeroPickMode2[0];
        powerText[1].text = LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + pvpData.powerHeroPickMode2[1];
        rankText[0].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        int heroID1 = pvpData.heroIDPickMode2[0];
        int heroID2 = pvpData.heroIDPickMode2[1];
        // Each graphic gets its skeleton data and starting animation before Initialize(true), so
        // the rebuilt skeleton uses them.
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroID1];
        anim[0].startingAnimation = ReturnStrAnim(heroID1);
        anim[0].Initialize(true);
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroID2];
        anim[1].startingAnimation = ReturnStrAnim(heroID2);
        anim[1].Initialize(true);
        // The local player's flag is requested with the fixed code "vn", while the opponent's uses
        // the stored countryComperit.
        StartCoroutine(SetFlag("vn", flag[0]));

        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);

        userNameText[1].text = lstHistory.history[count].nameComperit;
        powerText[2].text = LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + comPvpData.powerHeroPickMode2[0];
        powerText[3].text = LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + comPvpData.powerHeroPickMode2[1];
        rankText[1].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        // Same pattern for the opponent, drawn from comPvpData into powerText 2 and 3 and anim 2
        // and 3.
        heroID1 = comPvpData.heroIDPickMode2[0];
        heroID2 = comPvpData.heroIDPickMode2[1];
        anim[2].skeletonDataAsset = _Shop.heroAssetPvP[heroID1];
        anim[2].startingAnimation = ReturnStrAnim(heroID1);
        anim[2].Initialize(true);
        anim[3].skeletonDataAsset = _Shop.heroAssetPvP[heroID2];
        anim[3].startingAnimation = ReturnStrAnim(heroID2);
        anim[3].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[1]));

        // victory 0 shows sprResult[0] and any other value sprResult[1]; SetNativeSize resizes the
        // image to the chosen sprite.
        if (lstHistory.history[count].victory == 0)
            resultImage.sprite = sprResult[0];
        else
            resultImage.sprite = sprResult[1];
        resultImage.SetNativeSize();
    }

    private void ShowUIPk2()
    {
        // Mirror of ShowUIPk1: opponent data fills the left slots (name 0, powers 0 and 1, heroes
        // 0 and 1) and local data the right (name 1, powers 2 and 3, heroes 2 and 3).
        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);

        userNameText[0].text = lstHistory.history[count].nameComperit;
        powerText[0].text = LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + comPvpData.powerHeroPickMode2[0];
        powerText[1].text = LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + comPvpData.powerHeroPickMode2[1];
        rankText[0].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        int heroID1 = comPvpData.heroIDPickMode2[0];
        int heroID2 = comPvpData.heroIDPickMode2[1];
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroID1];
        anim[0].startingAnimation = ReturnStrAnim(heroID1);
        anim[0].Initialize(true);
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroID2];
        anim[1].startingAnimation = ReturnStrAnim(heroID2);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[0]));

        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);

        userNameText[1].text = LocalizationManager.GetTranslation("pvp_you");
        powerText[2].text = LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + pvpData.powerHeroPickMode2[0];
        powerText[3].text = LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + pvpData.powerHeroPickMode2[1];
        rankText[1].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        heroID1 = pvpData.heroIDPickMode2[0];
        heroID2 = pvpData.heroIDPickMode2[1];
        anim[2].skeletonDataAsset = _Shop.heroAssetPvP[heroID1];
        anim[2].startingAnimation = ReturnStrAnim(heroID1);
        anim[2].Initialize(true);
        anim[3].skeletonDataAsset = _Shop.heroAssetPvP[heroID2];
        anim[3].startingAnimation = ReturnStrAnim(heroID2);
        anim[3].Initialize(true);
        // As in ShowUIPk1, the local player's flag uses the fixed code "vn".
        StartCoroutine(SetFlag("vn", flag[1]));

        if (lstHistory.history[count].victory == 0)
            resultImage.sprite = sprResult[0];
        else
            resultImage.sprite = sprResult[1];
        resultImage.SetNativeSize();

    }
    #endregion

    #region Support
    private string ReturnStrAnim(int idHero)
    {
        // IDs 0 to 4 map to starting animation names, 2 to 4 sharing one; other IDs give an empty
        // string.
        string anim = string.Empty;
        switch (idHero)
        {
            case 0:
                anim = "zhandoudaiji";
                break;
            case 1:
                anim = "xuanrendaiji";
                break;
            case 2:
                anim = "xuanrendonghua";
                break;
            case 3:
                anim = "xuanrendonghua";
                break;
            case 4:
                anim = "xuanrendonghua";
                break;
        }
        return anim;
    }

    private IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        // The country code is upper-cased into the file name, e.g. "vn" requests VN.png; a null
        // code throws before any request is made.
        string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";
        var www = new WWW(url);
        // Suspends until the download ends, whether or not it failed.
        yield return www;
        if (www.error == null)
        {
            Texture2D sprite = www.texture;
            // The pivot is the bottom-left corner, and the image stays hidden unless the download
            // succeeds.
            flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
            flagImage.gameObject.SetActive(true);
        }
        // Reached after either branch, so the request is released once the download has ended.
        www.Dispose();
    }
    #endregion
}
