/*
 * Fills one row of the PvP match history for the single-hero mode: both players' names, hero
 * power, rank, an animated hero, a downloaded country flag and a win/lose image. GetObject stores
 * the history list and the row index, and Start then reads that entry, so GetObject must run
 * before Start. The entry's isAttack chooses which side the local player appears on, while
 * ReturnStrAnim and SetFlag supply the hero animation name and the flag sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class FrameHistory : MonoBehaviour
{
    /// <summary>
    /// Found by FindObjectOfType in Start; its heroAssetPvP collection is indexed by hero ID, so an
    /// ID outside it throws.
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

        // isAttack 1 puts the local player in slot 0 and the opponent in slot 1; any other value
        // swaps them.
        if (lstHistory.history[count].isAttack == 1) ShowUIPk1();
        else ShowUIPk2();
    }

    #region Show UI

    private void ShowUIPk1()
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);

        userNameText[0].text = LocalizationManager.GetTranslation("pvp_you");
        powerText[0].text = LocalizationManager.GetTranslation("pvp_btn_power") + ": " + pvpData.powerHeroPickMode1.ToString();
        rankText[0].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        int heroID = pvpData.heroIDPickMode1;
        // Skeleton data and startingAnimation are set before Initialize(true) so the rebuilt
        // skeleton uses them.
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[pvpData.heroIDPickMode1];
        anim[0].startingAnimation = ReturnStrAnim(heroID);
        anim[0].Initialize(true);
        // The local player's flag comes from the stored PvP user country; the download runs as a
        // coroutine, so the flag appears after the rest of the row.
        StartCoroutine(SetFlag(DataControl.Instance.getUserPvP.country, flag[0]));

        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);

        userNameText[1].text = lstHistory.history[count].nameComperit;
        powerText[1].text = LocalizationManager.GetTranslation("pvp_btn_power") + ": " + comPvpData.powerHeroPickMode1;
        rankText[1].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        heroID = comPvpData.heroIDPickMode1;
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[comPvpData.heroIDPickMode1];
        anim[1].startingAnimation = ReturnStrAnim(heroID);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[1]));

        // victory 0 shows sprResult[0]; any other value shows sprResult[1]. SetNativeSize then
        // resizes the image to that sprite.
        if (lstHistory.history[count].victory == 0)
            resultImage.sprite = sprResult[0];
        else
            resultImage.sprite = sprResult[1];
        resultImage.SetNativeSize();
    }

    private void ShowUIPk2()
    {
        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);
        
        // Mirror of ShowUIPk1: the opponent's data fills slot 0 and the local player's fills slot
        // 1.
        userNameText[0].text = lstHistory.history[count].nameComperit;
        powerText[0].text = LocalizationManager.GetTranslation("pvp_btn_power") + ": " + comPvpData.powerHeroPickMode1;
        rankText[0].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        int heroID = comPvpData.heroIDPickMode1;
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroID];
        anim[0].startingAnimation = ReturnStrAnim(heroID);
        anim[0].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[0]));

        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);

        userNameText[1].text = LocalizationManager.GetTranslation("pvp_you");
        powerText[1].text = LocalizationManager.GetTranslation("pvp_btn_power") + ": " + pvpData.powerHeroPickMode1;
        rankText[1].text = LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        heroID = pvpData.heroIDPickMode1;
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroID];
        anim[1].startingAnimation = ReturnStrAnim(heroID);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(DataControl.Instance.getUserPvP.country, flag[1]));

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
        // IDs 0 to 4 map to starting animation names, with 2, 3 and 4 sharing one; any other ID
        // returns an empty string.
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
        // The code is upper-cased into the file name, e.g. "ab" requests AB.png; a null code
        // throws here before any request is made.
        string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";
        var www = new WWW(url);
        // Suspends the coroutine until the download finishes, whether it succeeded or not.
        yield return www;
        if (www.error == null)
        {
            Texture2D sprite = www.texture;
            // The pivot is the bottom-left corner, and the image stays hidden unless the download
            // succeeds.
            flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
            flagImage.gameObject.SetActive(true);
        }
        // Runs after either branch, so the request is released whether or not a flag was set.
        www.Dispose();
    }
    #endregion
}
