/*
 * Checks Main's daily rewards from a new save: sign-in days, free diamond, rune and hero-fragment
 * gifts, missions, rating and the gift-code panel, the red dots, and the video that doubles a won
 * stage's pay. Each test seeds ObscuredPrefs, usually backdating a stored time with Play.Ago, and
 * then reloads Main with Play.ToMain so the controls read the save again. It then presses buttons
 * through Play.Do or Commands.Run. When a button is off, Commands.Run returns a message ending "is
 * off: nothing happens." and does not call it, so the tests use that message to show that a claim
 * is refused. Each test ends by checking that EngineLoop recorded no exceptions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Daily sign-in, free gifts, missions, video reward, rating, gift code and red dots, from the start.
public class DailyTests
{
    /// <summary>
    /// n is 1-based: Day(1) is loginMissionDay[0].
    /// </summary>
    static SignRewardControl Day(int n) { return Play.Live<LeftFrameControl>().loginMissionDay[n - 1].GetComponent<SignRewardControl>(); }

    [Fact]
    public void SignInGivesTodaysRewardOnceAndTheNextDayUnlocksHero1()
    {
        Play.NewSave();
        MainControl main = Play.ToMain();
        LeftFrameControl left = Play.Live<LeftFrameControl>();
        // redPointMain[1] is lit while today's sign-in reward is unclaimed.
        Assert.True(main.redPointMain[1].activeSelf);
        Play.Do("call LeftFrameControl.ButtonOpenPanelLoginMission");
        Assert.Equal("0 / 30", left.numberDayText.text);
        Assert.True(Day(1).GetComponent<Button>().enabled);
        Assert.False(Day(2).GetComponent<Button>().enabled);

        // With no index, the call goes to the first SignRewardControl, which is day 1.
        Play.Do("call SignRewardControl.ButtonClick");
        Assert.Equal(2000, main._Data.GetGold());
        Assert.Equal("2000", main.goldText.text);
        Assert.Equal("2000", left.numberDialogSignRewardText[0].text);
        Assert.Equal("1 / 30", left.numberDayText.text);
        Assert.False(main.redPointMain[1].activeSelf);

        // Same day: day 1 stays claimed and day 2 waits.
        Play.Do("call LeftFrameControl.ButtonCloseDialogSignReward");
        Play.Do("call LeftFrameControl.ButtonOpenPanelLoginMission");
        Assert.Equal(Color.blue, Day(1).GetComponent<Image>().color);
        // Index [1] is day 2, whose button stays off on the same day.
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call SignRewardControl[1].ButtonClick"));
        Assert.Equal(0, main._Data.GetUnlockHero().hero[1]);

        // The next day: day 2 is offered and unlocks hero 1.
        Play.Ago("SaveSign", TimeSpan.FromDays(1));
        main = Play.ToMain();
        Play.Do("call LeftFrameControl.ButtonOpenPanelLoginMission");
        Assert.True(Day(2).GetComponent<Button>().enabled);
        Play.Do("call SignRewardControl[1].ButtonClick");
        // The wait lets the unlock-hero dialog come up before it is checked.
        Play.Do("wait 1");
        Assert.Equal(1, main._Data.GetUnlockHero().hero[1]);
        Assert.True(Play.Live<ShopControl>().panelDialogUnlockHero.activeSelf);
        Assert.Equal("2 / 30", Play.Live<LeftFrameControl>().numberDayText.text);
        // Day 2 pays no gold; the 2000 is still day 1's.
        Assert.Equal(2000, main._Data.GetGold());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreeDiamondVideoPaysThenCoolsDownAndStopsAtItsDailyCap()
    {
        Play.NewSave();
        MainControl main = Play.ToMain();
        // main_ui_receive on the timer text means the gift can be claimed now.
        Assert.Equal("main_ui_receive", main.timeText.text);
        Assert.True(main.redPointMain[8].activeSelf);
        Play.Do("call MainControl.ButtonReceiveFreeDiamond");
        // A video the player skips pays nothing.
        UnityEngine.Monetization.ShowAdPlacementContent.result = UnityEngine.Monetization.ShowResult.Skipped;
        Play.Do("call WatchVideoDialog.WatchVideo");
        // The result is set back to Finished before the next video, which must pay.
        UnityEngine.Monetization.ShowAdPlacementContent.result = UnityEngine.Monetization.ShowResult.Finished;
        // A skipped video opens no popup, so MNPopup.Last stays null.
        Assert.Null(MNPopup.Last);
        Assert.True(main._dialogGoldFree.activeSelf);
        Play.Do("call WatchVideoDialog.WatchVideo");
        Assert.Equal("Congratulations", MNPopup.Last.Title);
        // One finished video pays 5000 gold and 10 diamonds from a save that starts at 0.
        Assert.Equal(5000, main._Data.GetGold());
        Assert.Equal(10, main._Data.GetDiamond());
        Assert.Equal("x 10", main.numberFreeText[1].text);
        Assert.False(main._dialogGoldFree.activeSelf);
        Assert.False(main.redPointMain[8].activeSelf);

        // On cooldown: the button is off and counts down from the second row of the table (1 : 59).
        Play.Do("wait 1");
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call MainControl.ButtonReceiveFreeDiamond"));
        Assert.False(main._dialogGoldFree.activeSelf);
        Assert.StartsWith("1 : ", main.timeText.text);
        // The phone sleeps past the wait, over an hour: the running countdown gives the gift at once.
        Play.Ago("FreeDiamond", TimeSpan.FromMinutes(62.5));
        Play.Do("wait 1");
        Assert.True(main.btnFreeDiamond.enabled);

        // The tenth gift of the day hides the button; the next day brings it back.
        ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[9,0,0,0,0,0,0,0]}");
        Play.Ago("FreeDiamond", TimeSpan.FromMinutes(61));
        main = Play.ToMain();
        Assert.True(main.btnFreeDiamond.enabled);
        Play.Do("call MainControl.ButtonReceiveFreeDiamond");
        Play.Do("call WatchVideoDialog.WatchVideo");
        // 10000 is two videos' 5000 gold each.
        Assert.Equal(10000, main._Data.GetGold());
        Assert.False(main.btnFreeDiamond.gameObject.activeSelf);
        // The hidden button stays hidden after a reload, so the cap is read from the save and not
        // only from the running scene.
        main = Play.ToMain();
        Assert.False(main.btnFreeDiamond.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);

        Play.Ago("ResetTime", TimeSpan.FromDays(1));
        main = Play.ToMain();
        Assert.True(main.btnFreeDiamond.gameObject.activeSelf);
        // The daily reset sets the diamond gift count back to 0.
        Assert.Equal(0, main._Data.GetFreeGift().freeData[0]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreeRuneAndHeroFragmentGiveAnItemThenWaitForTheirCooldown()
    {
        Play.NewSave();
        MainControl main = Play.ToMain();
        Play.Do("call MainControl.ButtonOpenPanelRune");
        Assert.True(main.btnFreeRune.enabled);
        Play.Do("call MainControl.ButtonReceiveFreeRune");
        Item rune = Assert.Single(main._Data.GetItemBag().lstItems);
        // Free runes are items 4 to 7.
        Assert.InRange(rune.idItem, 4, 7);
        Assert.Equal("ItemInfo/item_name_" + rune.idItem, main.nameFreeText[0].text);
        Assert.Equal("x 1", main.numberFreeText[0].text);
        // The show command's output lists exactly one free-item name path, so the dialog shows one
        // item.
        Assert.Single(Regex.Matches(Play.Do("show"), "/itemFreeImage\\d/nameFreeText"));
        // freeData[2] counts today's rune gifts.
        Assert.Equal(1, main._Data.GetFreeGift().freeData[2]);
        Play.Do("call MainControl.ButtonCloseDialogFree");

        // On cooldown (7 : 59 for the second rune); the fifth, once its cooldown is over, is the day's last.
        Play.Do("wait 1");
        Assert.False(main.btnFreeRune.enabled);
        Assert.StartsWith("7 : ", main.timeRuneText.text);
        // Four runes claimed makes the next rune the fifth, which is the day's last.
        ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[0,0,4,0,0,0,0,0]}");
        Play.Ago("FreeRune", TimeSpan.FromMinutes(61));
        // Closing and reopening the panel makes it read the moved time and the count again.
        Play.Do("call MainControl.ButtonClosePanelRune");
        Play.Do("call MainControl.ButtonOpenPanelRune");
        Assert.True(main.btnFreeRune.enabled);
        Assert.Equal("main_ui_receive", main.timeRuneText.text);
        Play.Do("call MainControl.ButtonReceiveFreeRune");
        // The bag holds the first rune and the fifth, 2 in all, whether or not they stack.
        Assert.Equal(2, main._Data.GetItemBag().lstItems.ConvertAll(i => i.numberItem).Sum());
        Assert.False(main.btnFreeRune.gameObject.activeSelf);
        Play.Do("call MainControl.ButtonCloseDialogFree");
        Play.Do("call MainControl.ButtonClosePanelRune");

        Play.Do("call MainControl.ButtonOpenPanelHero");
        Assert.True(main.btnFreeHeroFragment.enabled);
        Play.Do("call MainControl.ButtonReceiveFreeHeroFragment");
        // Hero fragments are items 109 to 113; the earlier runes are below 109.
        Item fragment = main._Data.GetItemBag().lstItems.Find(i => i.idItem >= 109);
        Assert.InRange(fragment.idItem, 109, 113);
        Assert.Equal("ItemInfo/item_name_" + fragment.idItem, main.nameFreeText[0].text);
        // freeData[4] counts today's hero-fragment gifts.
        Assert.Equal(1, main._Data.GetFreeGift().freeData[4]);
        Play.Do("wait 1");
        Assert.False(main.btnFreeHeroFragment.enabled);
        Assert.StartsWith("9 : ", main.timeHeroFragmentText.text);
        // Its red dot stays off until its own wait (9 : 59) is over.
        Play.Ago("HeroFragment", TimeSpan.FromMinutes(8.5));
        Assert.False(Play.ToMain().redPointMain[2].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FinishedMissionsPayOnceAndUnfinishedOnesLeadToTheirPlace()
    {
        Play.NewSave();
        // Mission progress is 1, 3 and 1 for the first three missions, against the targets 1, 3
        // and 2 shown below.
        ObscuredPrefs.SetString("Mission", "{\"saveMission\":[1,3,1,0,0,0,0,0,0,0]}");
        MainControl main = Play.ToMain();
        LeftFrameControl left = Play.Live<LeftFrameControl>();
        Assert.True(main.redPointMain[0].activeSelf);
        Play.Do("call LeftFrameControl.ButtonOpenPanelMission");
        Assert.Equal("1 / 1", left.taskValueNumber[0].text);
        Assert.Equal("3 / 3", left.taskValueNumber[1].text);
        Assert.Equal("1 / 2", left.taskValueNumber[2].text);
        Assert.Equal("ui_ReceiveMission", left.textButtonMissionText[0].text);
        Assert.Equal("ui_GoMission", left.textButtonMissionText[2].text);

        // Two claims pay 2000 gold and 10 diamonds together; the received text shows the last
        // claim.
        Play.Do("call LeftFrameControl.ButtonReceive1");
        Play.Do("call LeftFrameControl.ButtonReceive2");
        Assert.Equal(2000, main._Data.GetGold());
        Assert.Equal(10, main._Data.GetDiamond());
        Assert.Equal("Mission/mission_reward_2 10", left.itemReceivedText.text);
        Assert.False(left.missionButton[1].enabled);
        Assert.False(main.redPointMain[0].activeSelf);
        Play.Do("call LeftFrameControl.ButtonClosePanelReceived");

        // A claimed mission's button is off and pays nothing more; an unfinished one leads to the skills panel.
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call LeftFrameControl.ButtonReceive1"));
        Assert.Equal(2000, main._Data.GetGold());
        Play.Do("call LeftFrameControl.ButtonOpenPanelMission");
        Assert.Equal("1 / 1", left.taskValueNumber[0].text);
        // Mission 3 is at 1 / 2, so its button leads away: the mission panel closes and the skill
        // panel opens.
        Play.Do("call LeftFrameControl.ButtonReceive3");
        Assert.False(left.panelMission.activeSelf);
        Assert.True(main.panelInfoSkill.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RatingGiftCodeAndFanPage()
    {
        Play.NewSave();
        ObscuredPrefs.SetString("userId", "u42");
        Play.ToMain();
        Play.Do("call LeftFrameControl.RateGame");
        Assert.Equal(1, ObscuredPrefs.GetInt("Rate"));
        // Rate is cleared so MainControl.RateGameUser is checked on its own and sets it again.
        ObscuredPrefs.SetInt("Rate", 0);
        Play.Do("call MainControl.RateGameUser");
        Assert.Equal(1, ObscuredPrefs.GetInt("Rate"));
        Assert.Equal(1, PayManager.Instance.isRate);

        Play.Do("call LeftFrameControl.ButtonOpenPanelGiftCode");
        Assert.Equal("UserID: u42", Play.Live<LeftFrameControl>()._txtUserID.text);
        Play.Do("call MainControl.OpenFanpage");
        // Application.lastOpenedUrl holds the URL that OpenFanpage opened.
        Assert.Equal("fb://page/100000000000000", Application.lastOpenedUrl);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RedDotsShowWhatCanBeClaimedWhenMainStarts()
    {
        Play.NewSave();
        MainControl main = Play.ToMain();
        // On a new save, no mission is finished and no item fits a slot, but the free diamond is
        // ready.
        Assert.False(main.redPointMain[0].activeSelf);
        Assert.False(main.redPointMain[3].activeSelf);
        Assert.True(main.redPointMain[8].activeSelf);

        // An Iron Armor (Life) in the bag fits hero 0's empty slot.
        main._Data.SetItem(32, 1);
        // Red dots are worked out when Main starts, so Main is reloaded after the item is added.
        main = Play.ToMain();
        Assert.True(main.redPointMain[3].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void VideoAfterAWonStagePaysItsGoldAgainAndTheFifthResultAsksForARating()
    {
        Play.NewSave();
        // CountADS at 5 makes this stage's result the one that asks for a rating.
        ObscuredPrefs.SetInt("CountADS", 5);
        UnityEngine.Random.InitState(1); // a fight whose enemies drop gold
        Play.ToMain();
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 3");
        Play.Do("call MapControl.ButtonOpenpanelSelectHero 1");
        Play.Do("call MapControl.ButtonOpenGamePlay");
        Play.Do("wait 8");
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        // Console output is captured to see the rating prompt; finally puts the console back even
        // if the fight throws.
        Console.SetOut(log);
        UIGamePlayController hud;
        try { hud = Fighter.Fight(h => h.panelWin.activeSelf || h.panelGameOver.activeSelf); }
        finally { Console.SetOut(console); }
        Assert.True(hud.btnWatchVideo.activeSelf);
        Assert.Contains("UniRate: prompt to rate", log.ToString());
        // The prompt is shown, but Rate stays 0 until the player rates.
        Assert.Equal(0, ObscuredPrefs.GetInt("Rate"));
        GameManager game = Play.Live<GameManager>();
        Assert.True(game.countGold > 0);
        // The won stage saves the gold it counted, since the new save had none.
        Assert.Equal(game.countGold, ObscuredPrefs.GetInt("Gold"));

        Play.Do("call UIGamePlayController.WatchVideoDouble");
        Assert.Equal("Congratulations", MNPopup.Last.Title);
        // The video pays the stage's gold and diamonds once more, so the saved totals double.
        Assert.Equal(2 * game.countGold, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal(2 * game.countDiamond, ObscuredPrefs.GetInt("Diamond"));
        Assert.False(hud.btnWatchVideo.activeSelf);
        // The wait lets the HUD's gold text catch up with the save.
        Play.Do("wait 2");
        Assert.Equal((2 * game.countGold).ToString(), hud.goldText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
