using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// PvP against the in-process server stand-in, which keeps its players for the whole run: each test uses its own
// users, and ranks are read relative to each other.
public class PvPTests
{
    // A phone with a fresh save at stage `level` (heroes at `heroLevel`, skills at `skill`), the app started anew and,
    // unless `user` is a guest (""), signed in with Google on the title; then on Main.
    static void Phone(string user, int heroes = 1, int diamonds = 0, int level = 16, int heroLevel = 1, int skill = 1)
    {
        Play.Online(user);
        Play.NewSave();
        ObscuredPrefs.SetInt("LevelGamePlay", level);
        ObscuredPrefs.SetInt("Diamond", diamonds);
        if (heroes == 2) ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
        if (heroLevel > 1 || skill > 1)
            ObscuredPrefs.SetString("HeroInfos", JsonUtility.ToJson(new HeroInfo(Enumerable.Range(0, 5).Select(i => new Info(heroLevel, 1, 0, skill, skill, skill)).ToArray())));
        if (user == "")
        {
            Play.ToMain();
            return;
        }
        ObscuredPrefs.SetInt("Tut", 8);
        Play.Start();
        Play.Do("call LoadingMain.ShowLoginDialog");
        Play.Do("call LoginDialog.LoginWithGoogle");
        Play.Do("wait 4");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    // Opens PvP and taps the mode (Button1vs1 or Button2vs2); an unregistered player types a name and registers.
    static void Enter(string mode, string name = null)
    {
        Play.Do("call TopControl.ButtonOpenPanelSelectPvP");
        Play.Do("call PvPManager." + mode);
        Play.Do("wait 1");
        if (name == null) return;
        PvPManager pvp = Play.Live<PvPManager>();
        Assert.True(pvp.panelRegister.activeSelf);
        Play.Do("type nameFieldText " + name);
        Play.Do("call PvPManager.ButtonRegister");
        Assert.Equal("pvp_register_success", MNPopup.Last.Message);
        Play.Do("wait 2");
    }

    // The duel after Start, played by the Fighter until a result shows; the result goes to the server; the player
    // taps Home and is back on Main.
    static bool Duel()
    {
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        UIGamePlayController hud = Fighter.Fight(h => h.panelWin.activeSelf || h.panelGameOver.activeSelf);
        bool won = hud.panelWin.activeSelf;
        Assert.True(won || hud.panelGameOver.activeSelf);
        Play.Do("wait 1");
        Assert.True(hud.loadingTemp == null);           // the server answered ChangeRank
        Play.Do("call UIGamePlayController.ButtonHome");
        Play.Do("wait 4");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        return won;
    }

    static int Row(Text[] names, string name)
    {
        return Array.FindIndex(names, t => t.text == name);
    }

    [Theory]
    [InlineData("", 16, "Button1vs1", null, "pvp_you_must_login")]
    [InlineData("pvp-low", 15, null, null, "pvp_condition_join")]
    [InlineData("pvp-one", 16, "Button2vs2", null, "pvp_you_have_to_enough_2_hero")]
    [InlineData("pvp-short", 16, "Button1vs1", " A b ", "pvp_dialog_register_input_field")]
    public void EnteringIsRefused(string user, int level, string mode, string name, string refusal)
    {
        Phone(user, level: level);
        Play.Do("call TopControl.ButtonOpenPanelSelectPvP");
        if (mode != null) Play.Do("call PvPManager." + mode);
        Play.Do("wait 1");
        if (name != null)
        {
            Play.Do("type nameFieldText " + name);
            Play.Do("call PvPManager.ButtonRegister");
            Assert.True(Play.Live<PvPManager>().panelRegister.activeSelf);
        }
        Assert.Equal(refusal, MNPopup.Last.Message);
        Assert.Null(Play.Live<PvPSelectEnemy_Mode_1>());
        Assert.Null(Play.Live<PvPSelectEnemy_Mode_2>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Mode1NewPlayersFindEachOtherAndTheWinnerTakesTheBetterRank()
    {
        Phone("pvp1-a");
        Enter("Button1vs1", "Alice");
        PvPData formationA = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        Phone("pvp1-b", heroes: 2, heroLevel: 10);
        Enter("Button1vs1", "Bobby");

        // Bobby (heroes at level 10), registered after Alice, is ranked below her and finds her with her rank, power and flag.
        PvPSelectEnemy_Mode_1 select = Play.Live<PvPSelectEnemy_Mode_1>();
        int alice = Row(select.nameUserText, "Alice");
        int rankA = int.Parse(select.rankUserText[alice].text), rankB = int.Parse(select.myRankText.text);
        Assert.True(rankB > rankA);
        Assert.Equal(formationA.powerHeroPickMode1.ToString(), select.powerUserText[alice].text);
        Assert.True(select.flag[alice].gameObject.activeSelf);
        Assert.Equal("5/5", select.myEnergyText.text);
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonSelectEnemy" + (alice + 1));

        // He picks his second hero; closing the panel sends the formation.
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonOpenSelectHero");
        Play.Do("call PvPSelectHero_Mode_1.ButtonHero2");
        Play.Do("call PvPSelectHero_Mode_1.ButtonClose");
        Play.Do("wait 1");
        Assert.Equal("pvp_success", MNPopup.Last.Message);
        Assert.Equal(1, JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData).heroIDPickMode1);

        Play.Do("call PvPSelectEnemy_Mode_1.ButtonStartGame");
        Play.Do("wait 6");
        UIGamePlayController hud = Play.Live<UIGamePlayController>();
        Assert.IsType<Tsunami>(hud._Player);
        Assert.IsType<Lava_PvP>(Assert.Single(hud.lstEnemy).GetComponent<PvPPlayerControl>());
        Assert.True(Duel());

        // Back in PvP: the ranks have swapped and one energy is spent.
        Enter("Button1vs1");
        select = Play.Live<PvPSelectEnemy_Mode_1>();
        alice = Row(select.nameUserText, "Alice");
        Assert.Equal((rankA, rankB), (int.Parse(select.myRankText.text), int.Parse(select.rankUserText[alice].text)));
        Assert.Equal("4/5", select.myEnergyText.text);

        // The history shows the won fight against Alice.
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonHistory");
        Play.Do("wait 1");
        FrameHistory fight = Assert.Single(Play.Live<PvPHistory_Mode_1>().parentHistory.GetComponentsInChildren<FrameHistory>());
        Assert.Equal(new[] { "pvp_you", "Alice" }, fight.userNameText.Select(t => t.text));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Mode1OpponentFightsWithItsOwnSkillsHealsAndTakesTheHitsAsDealt()
    {
        // Greta's Lava has her skills at level 5 and gear that heals 10 every 10 s; Hanna's Lava, skills at 9 and
        // gear that reflects 30 of each blow, challenges her.
        Phone("pvp4-a", skill: 5);
        Fighter.Gear("1", 10);
        Enter("Button1vs1", "Greta");
        Phone("pvp4-b", skill: 9);
        Fighter.Gear("4", 30);
        Enter("Button1vs1", "Hanna");
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonSelectEnemy" + (Row(Play.Live<PvPSelectEnemy_Mode_1>().nameUserText, "Greta") + 1));
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonStartGame");
        Play.Do("wait 6");

        // Greta's skills strike at her own skill levels.
        UIGamePlayController hud = Play.Live<UIGamePlayController>();
        PvPPlayerControl greta = hud.lstEnemy[0].GetComponent<PvPPlayerControl>();
        Assert.Equal(new[] { 1, 2, 3 }.Select(i => HeroRecipe.Instance.getSkillDamage(i, greta.damagePlayer, 5)), greta.DamageSkill);

        // In the fight the numbers over Greta show Hanna's skills taking more than her basic hit can (a crit at the top
        // of the spread) and Hanna's reflect taking less than it can (at the bottom); Greta heals, and her max health
        // stays as it was while she lives, though hits land within the bar's half-second tween.
        float max = greta.maxHealthPlayer, drift = 0, basic = hud._Player.DamageBasic, most = 0, least = max;
        bool healed = false;
        Fighter.Fight(h =>
        {
            foreach (TextMesh t in greta.GetComponentsInChildren<TextMesh>())
            {
                healed |= t.text == "+10";
                if (!t.text.StartsWith("+") && int.TryParse(t.text, out int hit)) (most, least) = (Math.Max(most, hit), Math.Min(least, hit));
            }
            if (greta.healthNow > 0) drift = Math.Max(drift, Math.Abs(greta.maxHealthPlayer - max));
            return h.panelWin.activeSelf || h.panelGameOver.activeSelf;
        });
        float blow = basic * basic / (basic + greta.armorPlayer);
        Assert.True(most > 2.2f * blow);
        Assert.True(least < (int)(0.9f * blow));
        Assert.True(healed);
        Assert.True(drift < 0.1f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void Mode2NewPlayersFindEachOtherAndTheWinnerTakesTheBetterRank()
    {
        Phone("pvp2-a", heroes: 2);
        Enter("Button2vs2", "Anna");
        PvPData formationA = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        Phone("pvp2-b", heroes: 2, heroLevel: 10);
        Enter("Button2vs2", "Boris");

        // Boris finds Anna, ranked above him, with her two heroes' power; he challenges her with his two heroes.
        PvPSelectEnemy_Mode_2 select = Play.Live<PvPSelectEnemy_Mode_2>();
        int anna = Row(select.nameUserText, "Anna");
        int rankA = int.Parse(select.rankUserText[anna].text), rankB = int.Parse(select.myRankText.text);
        Assert.True(rankB > rankA);
        Assert.Equal(formationA.powerHeroPickMode2.Select(p => p.ToString()), new[] { select.powerUserText[2 * anna].text, select.powerUserText[2 * anna + 1].text });
        Play.Do("call PvPSelectEnemy_Mode_2.ButtonSelectEnemy" + (anna + 1));

        Play.Do("call PvPSelectEnemy_Mode_2.ButtonStartGame");
        Play.Do("wait 6");
        UIGamePlayController hud = Play.Live<UIGamePlayController>();
        Assert.Equal(2, hud.lstTrooper.Count);
        Assert.Equal(2, hud.lstEnemy.Count);
        Assert.True(Duel());

        // The mode-2 ranks have swapped.
        Enter("Button2vs2");
        select = Play.Live<PvPSelectEnemy_Mode_2>();
        anna = Row(select.nameUserText, "Anna");
        Assert.Equal((rankA, rankB), (int.Parse(select.myRankText.text), int.Parse(select.rankUserText[anna].text)));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EnergyRunsOutAndIsBoughtOnceTheRewardIsPaidOnceAndTheTopIsListed()
    {
        Phone("pvp3-a");
        Enter("Button1vs1", "Carla");
        Phone("pvp3-b", diamonds: 60);
        Enter("Button1vs1", "Dario");

        // Five starts spend the five energy; the sixth is refused.
        for (int i = 0; i < 5; i++)
        {
            if (i > 0) Enter("Button1vs1");
            Play.Do("call PvPSelectEnemy_Mode_1.ButtonStartGame");
            Play.Do("wait 6");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Play.Do("call UIGamePlayController.ButtonPause");
            Play.Do("call UIGamePlayController.ButtonHome");
            Play.Do("wait 4");
        }
        Enter("Button1vs1");
        PvPSelectEnemy_Mode_1 select = Play.Live<PvPSelectEnemy_Mode_1>();
        Assert.Equal("0/5", select.myEnergyText.text);
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonStartGame");
        Play.Do("wait 1");
        Assert.Equal("pvp_you_have_to_energy", MNPopup.Last.Message);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);

        // Five energy for 50 of his 60 diamonds; then too few diamonds for more.
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonOpenDialogBuyEnergy");
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonYesInBuyEnergy");
        Play.Do("wait 1");
        Assert.Equal("pvp_buy_energy_is_success", MNPopup.Last.Message);
        Assert.Equal("5/5", select.myEnergyText.text);
        Assert.Equal(10, DataControl.Instance.GetDiamond());
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonOpenDialogBuyEnergy");
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonYesInBuyEnergy");
        Play.Do("wait 1");
        Assert.Equal("pvp_not_enough_diamond", MNPopup.Last.Message);
        Assert.Equal(10, DataControl.Instance.GetDiamond());

        // The reward for his rank is paid once.
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonReward");
        PvPReward_Mode_1 reward = Play.Live<PvPReward_Mode_1>();
        Assert.Equal(select.myRankText.text, reward.myRankText.text);
        Assert.True(reward.buttonReceiveReward.activeSelf);
        int paid = int.Parse(reward.myRewardNumberText.text);
        Play.Do("call PvPReward_Mode_1.ButtonReceive");
        Play.Do("wait 1");
        Assert.True(Play.Live<MainControl>().panelDialogFree.activeSelf);
        Assert.Equal(10 + paid, DataControl.Instance.GetDiamond());
        Play.Do("call MainControl.ButtonCloseDialogFree");
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonReward");
        Play.Do("call PvPReward_Mode_1.ButtonReceive");
        Play.Do("wait 1");
        Assert.Equal("pvp_reward_fail", MNPopup.Last.Message);
        Assert.Equal(10 + paid, DataControl.Instance.GetDiamond());

        // The top lists Carla above Dario.
        Play.Do("call PvPSelectEnemy_Mode_1.ButtonLeaderboard");
        Play.Do("wait 1");
        var top = Play.Live<PvPLeaderboard_Mode_1>().parent.GetComponentsInChildren<TopRank>().Select(r => r.nameText.text).ToList();
        Assert.InRange(top.IndexOf("Carla"), 0, top.IndexOf("Dario") - 1);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
