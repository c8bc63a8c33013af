/*
 * Drives the contest panel with Play's command strings and checks its texts, buttons and saved
 * contest state. Each test starts from a new save and opens the panel from Main through
 * OpenContest, so it reads the save as that test sets it up. SeedNextRoll fixes UnityEngine.Random
 * so the claim's success roll goes the way the test needs. ClockMovesOnThreeHours backdates a
 * contest's stored start so its timer reads as finished. Each test ends by checking that
 * EngineLoop recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class ContestTests
{
    // Seeds the engine's Random so that the contest's next roll (Random.Range(1, 100)) satisfies the wish.
    static void SeedNextRoll(Func<int, bool> wish)
    {
        // The loop has no upper bound, so the wish must hold for some value in Range(1, 100), that
        // is 1 to 99.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            if (!wish(Random.Range(1, 100))) continue;
            // The check above used up the draw, so the seed is set again; without this the contest
            // would get the draw after the one that was checked.
            Random.InitState(seed);
            return;
        }
    }

    // The phone's clock has moved on past the running contest's end: its stored start is three hours back.
    static void ClockMovesOnThreeHours(int contest)
    {
        DataControl.Instance.SetTimeContest(contest, DateTime.Now.AddHours(-3).ToBinary());
        // The wait lets the panel's update read the moved start before the caller checks the
        // button text and the 0:00:00 timer.
        Play.Do("wait 2");
    }

    static ContestControl OpenContest()
    {
        Play.ToMain();
        Play.Do("call TopControl.ButtonOpenPanelContest");
        return Play.Live<ContestControl>();
    }

    [Fact]
    public void TwoTurnsRunToTheirRewardAndTheRefusalsShowDialogFail()
    {
        Play.NewSave();
        // 150 diamonds pay for one early finish at 99 or 100, but not a second one: 150 - 100 + 4
        // leaves at most 54.
        ObscuredPrefs.SetInt("Diamond", 150);
        ContestControl contest = OpenContest();
        Assert.Equal("Challenge/challenge_go", contest.nameButtonGoText.text);
        Assert.Equal("2 / 2", contest.turnNumberText[0].text);

        Play.Do("call ContestControl.ButtonGo");                 // no hero chosen
        Assert.True(contest.dialogFail.activeSelf);
        Play.Do("wait 2");
        Assert.False(contest.dialogFail.activeSelf);

        Play.Do("call ContestControl.ButtonHero1");
        Assert.Equal("20 %", contest.ratePercent.text);
        Play.Do("call ContestControl.ButtonGo");                 // the timer starts
        Assert.Equal("Challenge/challenge_get", contest.nameButtonGoText.text);
        Assert.True(contest.waiting[0].activeSelf);
        Assert.True(DataControl.Instance.GetContest().lstContest[0].isCoolDown);

        int price = int.Parse(contest.priceText.text);
        Assert.InRange(price, 99, 100);
        Play.Do("call ContestControl.ButtonGo");                 // finished early for diamonds
        MainControl main = Play.Live<MainControl>();
        Assert.True(main.panelDialogFree.activeSelf);
        int diamond = DataControl.Instance.GetDiamond(), gold = DataControl.Instance.GetGold();
        // For example, a price of 100 and a reward of 3 diamonds gives 150 - 100 + 3 = 53.
        Assert.InRange(diamond, 150 - price + 2, 150 - price + 4);
        Assert.InRange(gold, 500, 999);
        Assert.Equal(diamond.ToString(), main.diamondText.text);
        // The finished turn leaves hero 0 at level 8 with 1616 exp.
        Assert.Equal((8, 8000 - 6384), (DataControl.Instance.GetLevel(0), DataControl.Instance.GetExp(0)));
        Assert.Equal("1 / 2", contest.turnNumberText[0].text);
        Play.Do("call MainControl.ButtonCloseDialogFree");

        Play.Do("call ContestControl.ButtonGo");                 // the second turn starts
        Play.Do("call ContestControl.ButtonGo");                 // too few diamonds to finish it early
        Assert.True(contest.dialogFail.activeSelf);
        // The refused early finish takes no diamonds.
        Assert.Equal(diamond, DataControl.Instance.GetDiamond());

        ClockMovesOnThreeHours(1);
        Assert.Equal("Challenge/challenge_receive", contest.nameButtonGoText.text);
        Assert.Equal("0:00:00", contest.timeText.text);
        // A roll of 20 or less passes the 20 % rate the panel showed after ButtonHero1.
        SeedNextRoll(roll => roll <= 20);
        Play.Do("call ContestControl.ButtonGo");                 // waited out: the roll succeeds
        Assert.True(main.panelDialogFree.activeSelf);
        Assert.InRange(DataControl.Instance.GetGold() - gold, 500, 999);
        Assert.InRange(DataControl.Instance.GetDiamond() - diamond, 2, 4);
        Assert.Equal("0 / 2", contest.turnNumberText[0].text);
        Assert.Equal("Challenge/challenge_close", contest.nameButtonGoText.text);

        Play.Do("wait 2");
        Play.Do("call ContestControl.ButtonGo");                 // no turns left
        Assert.True(contest.dialogFail.activeSelf);
        // countNumber counts the turns used, so it is 2 while the panel shows 0 / 2.
        Assert.Equal(2, DataControl.Instance.GetContest().lstContest[0].countNumber);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheNextDayGivesTheTurnsBackAndAFailedRollPaysNothing()
    {
        Play.NewSave();
        // Backdating ResetTime by a day makes the daily reset run when the panel opens.
        Play.Ago("ResetTime", TimeSpan.FromDays(1));
        // The saved contest puts hero 1 on the first contest's team; the reset still shows both
        // turns free.
        ObscuredPrefs.SetString("Contest", JsonUtility.ToJson(new ContestData(new[] {
            new ContestMap(new List<int> { 1 }, 2, 0, false, false), new ContestMap(new List<int>(), 0, 0, false, false),
            new ContestMap(new List<int>(), 0, 0, false, false) })));
        // Heroes 0 and 1 are unlocked, so ButtonHero2 has a hero to pick.
        ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
        ContestControl contest = OpenContest();
        Assert.Equal("2 / 2", contest.turnNumberText[0].text);

        Play.Do("call ContestControl.ButtonGo");
        ClockMovesOnThreeHours(1);
        Play.Do("call ContestControl.ButtonHero2");              // the team stays as sent until the claim
        Assert.Equal(new List<int> { 1 }, DataControl.Instance.GetContest().lstContest[0].lstContestMap);
        // A roll over 20 fails against the 20 % rate.
        SeedNextRoll(roll => roll > 20);
        Play.Do("call ContestControl.ButtonGo");
        Assert.True(contest.dialogFail.activeSelf);
        Assert.False(Play.Live<MainControl>().panelDialogFree.activeSelf);
        Assert.Equal((0, 0), (DataControl.Instance.GetGold(), DataControl.Instance.GetDiamond()));
        // The failed claim still uses one turn, and the button goes back to go.
        Assert.Equal("1 / 2", contest.turnNumberText[0].text);
        Assert.Equal("Challenge/challenge_go", contest.nameButtonGoText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
