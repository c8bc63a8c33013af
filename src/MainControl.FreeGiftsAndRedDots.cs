/*
 * Runs the main screen's timed free rewards and the red dots that flag pending actions, along with
 * a few entry tweens and shop shortcuts. Each free reward stores its last-claim time in
 * ObscuredPrefs as a DateTime.ToBinary string. Its claim count, kept in a slot of
 * SaveFreeGift.freeData, picks the row of a cooldown table that gives the minutes and seconds to
 * wait. The Show methods seed a missing stamp, load the wait into fields, decide whether the
 * reward is ready and set the isCoolDown flags. The CoolDown methods rebuild the countdown text
 * from that stamp and those fields, and the claim handlers write a new stamp, grant the item, bump
 * the count and load the next row or hide the button at the cap. CheckResetFree clears the free
 * gifts, contests and missions once the calendar day moves on, and the Check methods read the
 * saved bag, rune, mission and hero data to set each redPointMain dot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// Coroutine, so it only runs when started with StartCoroutine; after 0.6 seconds it hides the
    /// rune upgrade effect and turns the upgrade button back on.
    /// </summary>
    IEnumerator DelayEnableButtonUpgrateRune()
    {
        yield return new WaitForSeconds(0.6f);
        runeUpgrateEffect.SetActive(false);
        btnUpgrateRune.enabled = true;
    }

    /// <summary>
    /// Coroutine that hides the rune power panel one second after it is started.
    /// </summary>
    IEnumerator WaitHideRunePower()
    {
        yield return new WaitForSeconds(1f);
        panelRunePower.SetActive(false);
    }

    /// <summary>
    /// Resets free gifts, contests and missions once per calendar day, judged by local time against
    /// the stamp saved at the last reset.
    /// </summary>
    void CheckResetFree()
    {
        // A missing stamp is seeded with the current time, so the first call on a fresh save finds
        // the same day and resets nothing.
        if (ObscuredPrefs.GetString("ResetTime") == string.Empty)
        {
            ObscuredPrefs.SetString("ResetTime", DateTime.Now.ToBinary().ToString());
        }

        // The stamp is the text form of DateTime.ToBinary, which keeps the local Kind, so
        // FromBinary gives back a local time comparable with DateTime.Now.
        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("ResetTime"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;

        // The year, then the month, then the day is compared, so any later date resets: for a
        // stamp on 31 January and a current date of 1 February, the month test (2 > 1) fires. A
        // clock set back to an earlier date gives no reset.
        if (currentDate.Year > oldDate.Year)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();

            // The stamp moves only when a reset happens, so it always holds the time of the last
            // reset.
            ObscuredPrefs.SetString("ResetTime", DateTime.Now.ToBinary().ToString());
        }
        else if (currentDate.Month > oldDate.Month)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();

            ObscuredPrefs.SetString("ResetTime", DateTime.Now.ToBinary().ToString());
        }
        else if (currentDate.Day > oldDate.Day)
        {
            _Data.ResetFreeGift();
            _Data.ResetContest();
            _Data.ResetMission();

            ObscuredPrefs.SetString("ResetTime", DateTime.Now.ToBinary().ToString());
        }
    }

    /// <summary>
    /// Opens the gold shop panel and plays the button click.
    /// </summary>
    public void ButtonAddGold()
    {
        _Shop.OpenPanelGold();

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Opens the diamond shop panel and plays the button click.
    /// </summary>
    public void ButtonAddDiamond()
    {
        _Shop.OpenPanelDiamond();

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Entry tween for the bag screen: the two halves are placed 700 units off either side, keeping
    /// their y and z, and then slide in over 0.5 seconds to x = -240 and x = 275.
    /// </summary>
    void BagEffect()
    {
        leftBagObject.localPosition = new Vector3(-700, leftBagObject.localPosition.y, leftBagObject.localPosition.z);
        rightBagObject.localPosition = new Vector3(700, rightBagObject.localPosition.y, rightBagObject.localPosition.z);

        leftBagObject.DOLocalMoveX(-240, 0.5f);
        rightBagObject.DOLocalMoveX(275, 0.5f);
    }

    /// <summary>
    /// Same slide-in as BagEffect, applied to the two halves of the skill info screen.
    /// </summary>
    void InfoSkillEffect()
    {
        leftInfoSkillObject.localPosition = new Vector3(-700, leftInfoSkillObject.localPosition.y, leftInfoSkillObject.localPosition.z);
        rightInfoSkillObject.localPosition = new Vector3(700, rightInfoSkillObject.localPosition.y, rightInfoSkillObject.localPosition.z);

        leftInfoSkillObject.DOLocalMoveX(-240, 0.5f);
        rightInfoSkillObject.DOLocalMoveX(275, 0.5f);
    }

    /// <summary>
    /// Pops the hero view in by scaling it from zero to full size over 0.5 seconds.
    /// </summary>
    void HeroEffect()
    {
        heroObject.localScale = new Vector3(0, 0, 0);
        heroObject.DOScale(1, 0.5f);
    }

    /// <summary>
    /// Pops the rune view in by scaling it from zero to full size over 0.5 seconds.
    /// </summary>
    void RuneEffect()
    {
        runeEffectObject.localScale = new Vector3(0, 0, 0);
        runeEffectObject.DOScale(1, 0.5f);
    }

    public void ShopEffect()
    {
    }

    /// <summary>
    /// Pops the item shop view in by scaling it from zero to full size over 0.5 seconds.
    /// </summary>
    public void ItemShopEffect()
    {
        itemShopEffectObject.localScale = new Vector3(0, 0, 0);
        itemShopEffectObject.DOScale(1, 0.5f);
    }

    /// <summary>
    /// Sets up the free diamond button: it loads the wait for the current claim count and either
    /// shows the reward as ready or marks the countdown as running.
    /// </summary>
    void ShowTimeFreeDiamond()
    {
        if (ObscuredPrefs.GetString("FreeDiamond") == string.Empty)
        {
            // A missing key is seeded 59 minutes in the past, so on first launch the span is
            // 59, and the first reward is ready at once whenever the table minute value is 58 or
            // less.
            ObscuredPrefs.SetString("FreeDiamond", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        // The stamp is the time of the last claim, so the span is the time elapsed since then.
        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        TimeSpan span = DateTime.Now - oldDate;

        SaveFreeGift save = _Data.GetFreeGift();
        // After 10 claims the method returns before touching the button or the timer fields. The
        // bound also keeps the timeData row index in range.
        if (save.freeData[0] >= 10) return;

        // The claim count is the row in timeData; column 0 holds minutes and column 1 holds
        // seconds.
        minutesFreeDiamond = timeData[save.freeData[0], 0];
        secondsFreeDiamond = timeData[save.freeData[0], 1];

        // Ready needs one minute more than the table value: with 30 minutes in the table, the
        // reward unlocks once 31 minutes have passed.
        if (span.TotalMinutes >= (minutesFreeDiamond + 1))
        {
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            redPointMain[8].SetActive(true);
            effectFree[0].SetActive(true);
        }
        else
        {
            // The countdown text is left unchanged here; CoolDownTimeFreeDiamond writes it.
            btnFreeDiamond.enabled = false;
            isCoolDown = true;
        }
    }

    /// <summary>
    /// Recomputes the diamond countdown text from the saved stamp and the minute and second fields
    /// loaded by ShowTimeFreeDiamond or WatchVideoSuccess. It reads the key without seeding it, so
    /// the stamp must already be written, because Convert.ToInt64 throws on an empty string.
    /// </summary>
    void CoolDownTimeFreeDiamond()
    {
        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;

        TimeSpan span = currentDate - oldDate;

        // Minutes count down from the whole elapsed minutes and seconds from the seconds part;
        // once the minutes have run out both parts are zero.
        double minutesTimer = minutesFreeDiamond - Math.Floor(span.TotalMinutes);
        // Example with a table value of 30 minutes and 59 seconds: after 10 minutes 20 seconds
        // this gives 20 and 39; after 30 minutes 5 seconds it gives 0 and 54; at 31 minutes the
        // minutes go negative and both parts are clamped to 0.
        double secondsTimer = secondsFreeDiamond - span.Seconds;

        if (minutesTimer < 0)
        {
            minutesTimer = 0;
            secondsTimer = 0;
        }
        else if (secondsTimer < 0)
        {
            secondsTimer = 0;
        }

        // No zero padding is applied, so 5 seconds shows as "20 : 5".
        timeText.text = minutesTimer + " : " + secondsTimer;

        // Once both parts reach zero, the button switches to the claimable state, the same one
        // ShowTimeFreeDiamond sets.
        if (minutesTimer <= 0 && secondsTimer <= 0)
        {
            btnFreeDiamond.enabled = true;
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            redPointMain[8].SetActive(true);
            effectFree[0].SetActive(true);
        }
    }

    /// <summary>
    /// Only opens the video dialog and hands it this controller. The stamp, the reward and the
    /// claim count change in WatchVideoSuccess.
    /// </summary>
    public void ButtonReceiveFreeDiamond()
    {
        AudioManager.Instance.PlayAudioButton();

        _dialogGoldFree.SetActive(true);
        _dialogGoldFree.GetComponent<WatchVideoDialog>()._main = this;
    }

    /// <summary>
    /// Grants the video reward: it restarts the cooldown, adds 5000 gold and 10 diamonds, shows
    /// them in the gift dialog and advances the claim count.
    /// </summary>
    public void WatchVideoSuccess()
    {
        isCoolDown = true;

        // The new stamp starts the next wait at zero elapsed time.
        ObscuredPrefs.SetString("FreeDiamond", DateTime.Now.ToBinary().ToString());
        btnFreeDiamond.enabled = false;

         SaveFreeGift saveFree = _Data.GetFreeGift();

        // The ids 98 and 101 only choose the icon and name shown in the dialog; the amounts
        // granted come from the AddGold and AddDiamond calls below.
        int idItemLucky = 98;
        int idItemLucky2 = 101;

        // These arrays run in parallel: entry i of numberArr is the amount shown for entry i of
        // idArr.
        int[] numberArr = new int[]
        {
            5000, 10
        };
        int[] idArr = new int[]
        {
            idItemLucky, idItemLucky2
        };

        _Data.AddGold(5000, goldText);
        _Data.AddDiamond(10, diamondText);

        panelDialogFree.SetActive(true);

        // The dialog is filled here in the same way as OpenDialogFree, but without the wow sound.
        // itemFreeImage, nameFreeText and numberFreeText each need at least two entries.
        for (int i = 0; i < itemFreeImage.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < idArr.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(true);
            // The sprite table is indexed from zero while item ids start at 1, so id 98 uses
            // itemSprites[97].
            itemFreeImage[i].sprite = SpriteControl.Instance.itemSprites[idArr[i] - 1];
            nameFreeText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idArr[i]);
            numberFreeText[i].text = "x " + numberArr[i];
        }

        _Data.SetFreeGift(0);

        // The save is read again after SetFreeGift so the next wait is chosen from the updated
        // count.
        SaveFreeGift NewsaveFree = _Data.GetFreeGift();

        // At 10 claims the button is hidden, the same cap that ShowTimeFreeDiamond checks.
        if (NewsaveFree.freeData[0] >= 10)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeDiamond = timeData[NewsaveFree.freeData[0], 0];
            secondsFreeDiamond = timeData[NewsaveFree.freeData[0], 1];
        }

        redPointMain[8].SetActive(false);

        effectFree[0].SetActive(false);
    }

    /// <summary>
    /// Same flow as ShowTimeFreeDiamond for the free rune, using freeData[2], a cap of 5, the
    /// timeRune table, effectFree[2] and dot 10. Unlike the diamond version, its waiting branch
    /// also clears the dot.
    /// </summary>
    void ShowTimeFreeRune()
    {
        if (ObscuredPrefs.GetString("FreeRune") == string.Empty)
        {
            ObscuredPrefs.SetString("FreeRune", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeRune"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        TimeSpan span = DateTime.Now - oldDate;

        SaveFreeGift save = _Data.GetFreeGift();
        if (save.freeData[2] >= 5) return;

        minutesFreeRune = timeRune[save.freeData[2], 0];
        secondsFreeRune = timeRune[save.freeData[2], 1];

        if (span.TotalMinutes >= (minutesFreeRune + 1))
        {
            timeRuneText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeRune.enabled = true;
            btnFreeRune.GetComponent<Image>().color = Color.white;
            isCoolDownRune = false;
            effectFree[2].SetActive(true);
            redPointMain[10].SetActive(true);
        }
        else
        {
            btnFreeRune.enabled = false;
            isCoolDownRune = true;
            redPointMain[10].SetActive(false);
        }
    }

    /// <summary>
    /// Rune version of CoolDownTimeFreeDiamond. It also needs the FreeRune stamp to exist, and on
    /// reaching zero it also sets the button image to white.
    /// </summary>
    void CoolDownTimeFreeRune()
    {
        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeRune"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;

        TimeSpan span = currentDate - oldDate;

        double minutesTimer = minutesFreeRune - Math.Floor(span.TotalMinutes);
        double secondsTimer = secondsFreeRune - span.Seconds;

        if (minutesTimer < 0)
        {
            minutesTimer = 0;
            secondsTimer = 0;
        }
        else if (secondsTimer < 0)
        {
            secondsTimer = 0;
        }

        timeRuneText.text = minutesTimer + " : " + secondsTimer;

        if (minutesTimer <= 0 && secondsTimer <= 0)
        {
            btnFreeRune.enabled = true;
            btnFreeRune.GetComponent<Image>().color = Color.white;
            timeRuneText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDownRune = false;
            effectFree[2].SetActive(true);
            redPointMain[10].SetActive(true);
        }
    }

    /// <summary>
    /// Claims the free rune: it restarts the cooldown, grants one random rune debris item, shows it
    /// and advances freeData[2].
    /// </summary>
    public void ButtonReceiveFreeRune()
    {
        ObscuredPrefs.SetString("FreeRune", DateTime.Now.ToBinary().ToString());
        btnFreeRune.enabled = false;

        int amount = 1;
        // The integer Random.Range excludes its upper bound, so the id is 4 to 7, the same four
        // debris ids that CheckRedPointRune counts.
        int randomRune = UnityEngine.Random.Range(4, 8);

        int[] numberArr = new int[]
        {
            amount
        };
        int[] idArr = new int[]
        {
            randomRune
        };

        // The dialog is shown before the item is added, and both use the same id and amount.
        OpenDialogFree(numberArr, idArr);

        _Data.SetItem(randomRune, amount, 0, 0);

        _Data.SetFreeGift(2);
        SaveFreeGift NewsaveFree = _Data.GetFreeGift();

        if (NewsaveFree.freeData[2] >= 5)
        {
            btnFreeRune.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeRune = timeRune[NewsaveFree.freeData[2], 0];
            secondsFreeRune = timeRune[NewsaveFree.freeData[2], 1];
        }

        isCoolDownRune = true;
        // The rune dot is rechecked because the new debris may allow an upgrade. The stamp was
        // just reset, so the free-rune part of that check is false here.
        ShowRedPointRune();

        effectFree[2].SetActive(false);
        redPointMain[10].SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero fragment version of ShowTimeFreeRune, using the HeroFragment stamp, freeData[4], a cap
    /// of 5, the timeHeroFragment table, effectFree[1] and dot 9.
    /// </summary>
    void ShowFreeHeroFragment()
    {
        if (ObscuredPrefs.GetString("HeroFragment") == string.Empty)
        {
            ObscuredPrefs.SetString("HeroFragment", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        TimeSpan span = DateTime.Now - oldDate;

        SaveFreeGift save = _Data.GetFreeGift();
        if (save.freeData[4] >= 5) return;

        minutesFreeHeroFragment = timeHeroFragment[save.freeData[4], 0];
        secondsFreeHeroFragment = timeHeroFragment[save.freeData[4], 1];

        if (span.TotalMinutes >= (minutesFreeHeroFragment + 1))
        {
            timeHeroFragmentText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeHeroFragment.enabled = true;
            btnFreeHeroFragment.GetComponent<Image>().color = Color.white;
            isCoolDownHeroFragment = false;
            effectFree[1].SetActive(true);
            redPointMain[9].SetActive(true);
        }
        else
        {
            btnFreeHeroFragment.enabled = false;
            isCoolDownHeroFragment = true;
            redPointMain[9].SetActive(false);
        }
    }

    /// <summary>
    /// Hero fragment version of CoolDownTimeFreeRune; it needs the HeroFragment stamp to exist.
    /// </summary>
    void CoolDownTimeFreeHeroFragment()
    {
        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;

        TimeSpan span = currentDate - oldDate;

        double minutesTimer = minutesFreeHeroFragment - Math.Floor(span.TotalMinutes);
        double secondsTimer = secondsFreeHeroFragment - span.Seconds;

        if (minutesTimer < 0)
        {
            minutesTimer = 0;
            secondsTimer = 0;
        }
        else if (secondsTimer < 0)
        {
            secondsTimer = 0;
        }

        timeHeroFragmentText.text = minutesTimer + " : " + secondsTimer;

        if (minutesTimer <= 0 && secondsTimer <= 0)
        {
            btnFreeHeroFragment.enabled = true;
            btnFreeHeroFragment.GetComponent<Image>().color = Color.white;
            timeHeroFragmentText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDownHeroFragment = false;
            effectFree[1].SetActive(true);
            redPointMain[9].SetActive(true);
        }
    }

    /// <summary>
    /// Claims a free hero fragment: it restarts the cooldown, grants one fragment picked at random,
    /// shows it and advances freeData[4].
    /// </summary>
    public void ButtonReceiveFreeHeroFragment()
    {
        // Dot 2 is the one ShowRedPointHeroFragment turns on, and only this claim clears it.
        redPointMain[2].SetActive(false);

        ObscuredPrefs.SetString("HeroFragment", DateTime.Now.ToBinary().ToString());
        btnFreeHeroFragment.enabled = false;

        int amount = 1;
        // Each entry of idHeroFragment is equally likely. The array must not be empty, because
        // Random.Range(0, 0) returns 0 and indexing an empty array with it throws.
        int randomFragment = idHeroFragment[UnityEngine.Random.Range(0, idHeroFragment.Length)];
        int[] numberArr = new int[]
        {
            amount
        };
        int[] idArr = new int[]
        {
            randomFragment
        };

        OpenDialogFree(numberArr, idArr);

        _Data.SetItem(randomFragment, amount, 0, 0);

        _Data.SetFreeGift(4);
        SaveFreeGift NewsaveFree = _Data.GetFreeGift();

        if (NewsaveFree.freeData[4] >= 5)
        {
            btnFreeHeroFragment.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeHeroFragment = timeHeroFragment[NewsaveFree.freeData[4], 0];
            secondsFreeHeroFragment = timeHeroFragment[NewsaveFree.freeData[4], 1];
        }

        isCoolDownHeroFragment = true;

        effectFree[1].SetActive(false);
        redPointMain[9].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the gift dialog. number and idItem run in parallel, and idItem may not be longer than
    /// number or than any of the three slot arrays. Slots beyond idItem.Length stay hidden.
    /// </summary>
    public void OpenDialogFree(int[] number, int[] idItem)
    {
        panelDialogFree.SetActive(true);

        for (int i = 0; i < itemFreeImage.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < idItem.Length; i++)
        {
            itemFreeImage[i].gameObject.SetActive(true);
            itemFreeImage[i].sprite = SpriteControl.Instance.itemSprites[idItem[i] - 1];
            nameFreeText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem[i]);
            numberFreeText[i].text = "x " + number[i];
        }

        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Closing the dialog moves the tutorial from step 4 on to step 5.
    /// </summary>
    public void ButtonCloseDialogFree()
    {
        panelDialogFree.SetActive(false);

        AudioManager.Instance.PlayAudioButton();

        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }

    /// <summary>
    /// Turns dot 0 off and then back on if any of the first ten missions has progress at or above
    /// its target. The loop is fixed at 10, so both the saved progress and TaskData need at least
    /// ten entries.
    /// </summary>
    public void ShowRedPointMission()
    {
        redPointMain[0].SetActive(false);

        SaveMission save = _Data.GetSaveMission();

        for (int i = 0; i < 10; i++)
        {
            int progress = save.saveMission[i];
            int taskValue = _Data._taskData.TaskData[i].TaskValue;

            if (progress >= taskValue)
            {
                redPointMain[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets dot 2 using the same readiness rule as ShowFreeHeroFragment. It only ever turns the dot
    /// on, and as a side effect it overwrites the hero fragment minute and second fields.
    /// </summary>
    public void ShowRedPointHeroFragment()
    {
        if (ObscuredPrefs.GetString("HeroFragment") == string.Empty)
        {
            ObscuredPrefs.SetString("HeroFragment", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("HeroFragment"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        TimeSpan span = DateTime.Now - oldDate;

        SaveFreeGift save = _Data.GetFreeGift();
        if (save.freeData[4] >= 5) return;

        minutesFreeHeroFragment = timeHeroFragment[save.freeData[4], 0];
        secondsFreeHeroFragment = timeHeroFragment[save.freeData[4], 1];

        if (span.TotalMinutes >= (minutesFreeHeroFragment + 1))
        {
            redPointMain[2].SetActive(true);
        }
    }

    /// <summary>
    /// Shows dot 3 when CheckRedPointBag finds an equippable item and hides it otherwise.
    /// </summary>
    public void ShowRedPointBag()
    {
        if (CheckRedPointBag())
        {
            redPointMain[3].SetActive(true);
        }
        else
        {
            redPointMain[3].SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when some bag item could fill an empty slot of an unlocked hero. An empty bag,
    /// or items with other property names, give false.
    /// </summary>
    bool CheckRedPointBag()
    {
        ItemBags save = _Data.GetItemBag();
        HeroSlots heroSlots = _Data.GetHeroSlotObject();
        UnlockHero unlockHero = _Data.GetUnlockHero();

        for (int i = 0; i < save.lstItems.Count; i++)
        {
            // The property name maps to a slot: Life to 0, Attack to 1, Armor to 2 and Crit to 3.
            // For example, an Armor item together with an unlocked hero whose lstSlot[2].idItem is
            // 0 returns true.
            switch (save.lstItems[i].namePropertyItem)
            {
                case "Life":

                    for (int k = 0; k < unlockHero.hero.Length; k++)
                    {
                        // A value of 1 marks an unlocked hero. lstItemSlots needs an entry for
                        // every index of unlockHero.hero.
                        if (unlockHero.hero[k] == 1)
                        {
                            if (heroSlots.lstItemSlots[k].lstSlot[0].idItem == 0)
                            {
                                return true;
                            }
                        }
                    }

                    break;

                case "Attack":

                    for (int k = 0; k < unlockHero.hero.Length; k++)
                    {
                        if (unlockHero.hero[k] == 1)
                        {
                            if (heroSlots.lstItemSlots[k].lstSlot[1].idItem == 0)
                            {
                                return true;
                            }
                        }
                    }

                    break;

                case "Armor":

                    for (int k = 0; k < unlockHero.hero.Length; k++)
                    {
                        if (unlockHero.hero[k] == 1)
                        {
                            if (heroSlots.lstItemSlots[k].lstSlot[2].idItem == 0)
                            {
                                return true;
                            }
                        }
                    }

                    break;

                case "Crit":

                    for (int k = 0; k < unlockHero.hero.Length; k++)
                    {
                        if (unlockHero.hero[k] == 1)
                        {
                            if (heroSlots.lstItemSlots[k].lstSlot[3].idItem == 0)
                            {
                                return true;
                            }
                        }
                    }

                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Shows dot 4 when some unlocked hero has a skill that can be raised, and hides it otherwise.
    /// </summary>
    public void ShowRedPointInfoSkill()
    {
        if (CheckRedPointInfoSkill())
        {
            redPointMain[4].SetActive(true);
        }
        else
        {
            redPointMain[4].SetActive(false);
        }
    }

    /// <summary>
    /// Shows dot 5 when a rune can be upgraded or the free rune is ready, and hides it otherwise.
    /// </summary>
    public void ShowRedPointRune()
    {
        if (CheckRedPointRune())
        {
            redPointMain[5].SetActive(true);
        }
        else
        {
            redPointMain[5].SetActive(false);
        }
    }

    /// <summary>
    /// Checks the four runes first and then the free rune timer.
    /// </summary>
    bool CheckRedPointRune()
    {
        RuneData save = _Data.GetRune();

        for (int i = 0; i < 4; i++)
        {
            // The default value is always replaced, because the switch covers every i from 0 to 3.
            // Rune 0 uses debris id 6, rune 1 uses 4, rune 2 uses 5 and rune 3 uses 7.
            int itemDebris = 4;

            switch (i)
            {
                case 0:
                    itemDebris = 6;
                    break;
                case 1:
                    itemDebris = 4;
                    break;
                case 2:
                    itemDebris = 5;
                    break;
                case 3:
                    itemDebris = 7;
                    break;
            }

            int level = save.level[i];
            int itemCount = _Data.NumberItem(itemDebris);
            int needDebris = HeroRecipe.Instance.RuneNeedDebris(i, level);

            // The comparison is against the debris needed for the rune's next level: rune 2 at
            // level 3 with 12 of item 5 and a need of 10 returns true.
            if (itemCount >= needDebris)
            {
                return true;
            }
        }

        // Past the upgrade check, the dot also shows when the free rune cooldown is over, using
        // the same rule as ShowTimeFreeRune.
        if (ObscuredPrefs.GetString("FreeRune") == string.Empty)
        {
            ObscuredPrefs.SetString("FreeRune", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeRune"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        TimeSpan span = DateTime.Now - oldDate;
        SaveFreeGift saveFree = _Data.GetFreeGift();
        // Past 5 claims the free rune never counts, which also keeps the timeRune index in range.
        if (saveFree.freeData[2] >= 5) return false;

        // This writes the shared minutesFreeRune field as a side effect, the same value
        // ShowTimeFreeRune loads.
        minutesFreeRune = timeRune[saveFree.freeData[2], 0];

        if (span.TotalMinutes >= (minutesFreeRune + 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when any unlocked hero has a skill below the hero's level: a level 5 hero with
    /// skills 5, 4 and 5 returns true through the second skill. The else-if chain acts as an OR.
    /// </summary>
    bool CheckRedPointInfoSkill()
    {
        UnlockHero unlockHero = _Data.GetUnlockHero();
        HeroInfo saveInfo = _Data.GetObjectHeroInfo();

        for (int i = 0; i < unlockHero.hero.Length; i++)
        {
            if (unlockHero.hero[i] == 1)
            {
                int heroLevel = saveInfo.lstInfo[i].level;

                if (saveInfo.lstInfo[i].levelSkill1 < heroLevel)
                {
                    return true;
                }
                else if (saveInfo.lstInfo[i].levelSkill2 < heroLevel)
                {
                    return true;
                }
                else if (saveInfo.lstInfo[i].levelSkill3 < heroLevel)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sets dot 6 for the shop's free gold, using the TimeShop stamp, freeData[1], a cap of 5 and
    /// the minutes in _Shop.timeData, with the same minutes + 1 rule. It only turns the dot on.
    /// </summary>
    public void ShowRedPointFreeGold()
    {
        if (ObscuredPrefs.GetString("TimeShop") == string.Empty)
        {
            ObscuredPrefs.SetString("TimeShop", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("TimeShop"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;
        TimeSpan span = currentDate - oldDate;

        SaveFreeGift save = _Data.GetFreeGift();
        if (save.freeData[1] >= 5) return;

        double minutesFreeGold = _Shop.timeData[save.freeData[1], 0];

        if (span.TotalMinutes >= (minutesFreeGold + 1))
        {
            redPointMain[6].SetActive(true);
        }
    }

    /// <summary>
    /// Sets dot 7 for the item shop's free fragment, using the FreeFragment stamp, freeData[3], a
    /// cap of 5 and _ItemShop.timeFragment. It reads the save through DataControl.Instance and only
    /// turns the dot on.
    /// </summary>
    public void ShowRedPointFreeFragment()
    {
        if (ObscuredPrefs.GetString("FreeFragment") == string.Empty)
        {
            ObscuredPrefs.SetString("FreeFragment", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binaryDate = Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment"));
        DateTime oldDate = DateTime.FromBinary(binaryDate);

        DateTime currentDate = DateTime.Now;
        TimeSpan span = currentDate - oldDate;

        SaveFreeGift save = DataControl.Instance.GetFreeGift();
        if (save.freeData[3] >= 5) return;

        double minuteFreeFragment = _ItemShop.timeFragment[save.freeData[3], 0];

        if (span.TotalMinutes >= (minuteFreeFragment + 1))
        {
            redPointMain[7].SetActive(true);
        }
    }
}
