// Stages played from the map to a win or a loss by the Fighter, and a new player's
// tutorial, with the taps on the tutorial's screen; health bars, bullets, level-ups and fallen heroes.
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    static bool Won(UIGamePlayController hud) { return hud.panelWin.activeSelf; }

    // From the map's level panel (hero picked): the Go button, then the loading screen.
    static UIGamePlayController Go()
    {
        Play.Do("call MapControl.ButtonOpenGamePlay");
        Play.Do("wait 6");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        return Play.Live<UIGamePlayController>();
    }

    // From the title (tutorial done) to Main, the map, the taps there, then Go.
    static UIGamePlayController ToFight(params string[] mapTaps)
    {
        Play.ToMain();
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 3");
        foreach (string tap in mapTaps) Play.Do("call MapControl." + tap);
        return Go();
    }

    // Exp, gold and diamonds as counted in the fight.
    static string[] Counts(GameManager game)
    {
        return new[] { game.countExp, game.countGold, game.countDiamond }.Select(n => n.ToString()).ToArray();
    }

    // A tutorial fight after the map's Go: taps through the chat, fights with the hero the tutorial gives until its
    // step is reached, taps to the win, and goes home, where the tutorial moves on one part.
    static void GuidedFight<THero>(int tut, Func<UIGamePlayController, bool> until)
    {
        UIGamePlayController hud = Go();
        Assert.Equal(tut, TutorialIndex.Instance.TutIndex);
        TapScreen(3);
        Play.Do("wait 5");
        Assert.IsType<THero>(hud._Player);
        Fighter.Fight(until);
        Play.Do("wait 4");
        TapScreen(3);
        Assert.True(Won(hud));
        Assert.Equal(Counts(Play.Live<GameManager>()), new[] { hud.expText.text, hud.goldText.text, hud.diamondText.text });
        Play.Do("call UIGamePlayController.ButtonHome");
        Play.Do("wait 6");
        Assert.Equal(tut + 1, ObscuredPrefs.GetInt("Tut"));
    }

    static void TapScreen(int times)
    {
        for (int i = 0; i < times; i++) Play.Do("call UIGamePlayController.ButtonTutClickOnScreen");
    }

    // Called each beat: an enemy's health bar, half a second or more after its last hit, shows the part of its life
    // left (its life when first seen with a full bar).
    static Func<UIGamePlayController, bool> EnemyBarsShowLifeLeft()
    {
        var full = new Dictionary<EnemyControl, float>();
        var lastHit = new Dictionary<EnemyControl, (float life, float time)>();
        return hud =>
        {
            foreach (EnemyControl enemy in hud.lstEnemy.Select(g => g.GetComponent<EnemyControl>()))
            {
                if (!full.ContainsKey(enemy) && enemy.healthBarImage.fillAmount == 1) full[enemy] = enemy.healthNow;
                if (!full.ContainsKey(enemy)) continue;
                if (!lastHit.TryGetValue(enemy, out var hit) || hit.life != enemy.healthNow) lastHit[enemy] = (enemy.healthNow, Time.time);
                else if (Time.time - hit.time >= 0.5f) Assert.Equal(enemy.healthNow / full[enemy], enemy.healthBarImage.fillAmount, 0.01f);
            }
            return true;
        };
    }

    // Lava wears a piece whose random property 1 regenerates this much life (put into the save on Main).
    static void LavaRegenerates(int life)
    {
        Play.ToMain();
        Fighter.Gear("1", life);
    }

    // A player who has won the levels before `level` and owns Tsunami, with these hero levels and exp, picks Lava and
    // Tsunami for it.
    static UIGamePlayController TwoHeroes(int level, Info lava, Info tsunami)
    {
        ObscuredPrefs.SetInt("LevelGamePlay", level);
        ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
        Info[] info = { lava, tsunami, new Info(1, 1, 0, 1, 1, 1), new Info(1, 1, 0, 1, 1, 1), new Info(1, 1, 0, 1, 1, 1) };
        ObscuredPrefs.SetString("HeroInfos", JsonUtility.ToJson(new HeroInfo(info)));
        return ToFight("ButtonLevel" + ((level - 1) % 5 + 1), "ButtonSelectHero2");
    }

    // The player lets the active hero stand (walking right while a room is clear) until one of the heroes falls.
    static PlayerControl StandUntilAHeroFalls(UIGamePlayController hud)
    {
        PlayerControl[] heroes = hud.lstTrooper.Select(g => g.GetComponent<PlayerControl>()).ToArray();
        for (int i = 0; i < 30 * 200 && heroes.All(h => h.healthNow > 0); i++)
        {
            if (hud.lstEnemy.Count == 0) hud.OnMove(Vector2.right);
            EngineLoop.Frame();
        }
        return heroes.Single(h => h.healthNow <= 0);
    }

    [Fact]
    public void LevelOneIsWonAlone_GoldStarsAndProgressAreSaved_NextLevelOpensLevelTwo()
    {
        // Lava is 11 exp short of level 2 (311).
        Play.NewSave();
        UnityEngine.Random.InitState(1);
        ObscuredPrefs.SetString("HeroInfos", JsonUtility.ToJson(new HeroInfo(Enumerable.Range(0, 5).Select(i => new Info(1, 1, i == 0 ? 300 : 0, 1, 1, 1)).ToArray())));
        UIGamePlayController hud = ToFight("ButtonLevel1");
        GameManager game = Play.Live<GameManager>();
        Assert.Equal((1, "Lava(Clone)"), (game.LevelIndex, hud.lstTrooper.Single().name));

        Fighter.Fight(Won);
        DataControl data = DataControl.Instance;
        Assert.Equal(Counts(game), new[] { hud.expText, hud.goldText, hud.diamondText }.Select(t => t.text));
        Assert.Equal((game.countGold, game.countDiamond), (ObscuredPrefs.GetInt("Gold"), ObscuredPrefs.GetInt("Diamond")));
        Assert.Equal(hud.itemRecivedImage.Count(i => i.gameObject.activeSelf), data.GetItemBag().lstItems.Sum(i => i.numberItem));
        // Stars by the life left: over 60 % three, over 30 % two (the level's _starData row).
        var row = data._starData.Star[0];
        float life = game.curHpPlayer / game.maxHpPlayer;
        int stars = life > row.star3 ? 3 : life > row.star2 ? 2 : life > row.star1 ? 1 : 0;
        Assert.Equal(stars, hud.starWin.Count(s => s.activeSelf));
        Assert.Equal(stars, data.GetStarGamePlay().starNumber[0]);
        Assert.Equal((2, 1), (ObscuredPrefs.GetInt("LevelGamePlay"), data.GetMission(2)));
        // Lava reached level 2 in the fight; the exp since then fills the bar against level 2's 448.
        Play.Do("wait 1");
        Assert.Equal((2, "2"), (data.GetLevel(0), hud.lvPlayerText.text));
        Assert.Equal(data.GetExp(0) / 448f, hud.expBarPlayerImage.fillAmount, 0.001f);

        Play.Do("call UIGamePlayController.ButtonNextLevel");
        Play.Do("wait 1");
        MapControl map = Play.Live<MapControl>();
        Assert.Equal((2, "1 - 2", true), (map.LevelIndex, map.levelShowText.text, map.panelSelectHero.activeSelf));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BossLevelIsWonWithTwoHeroesRoomByRoom_ThePartnerFightsAlone_SwapAndPause()
    {
        // A player who has won levels 1 to 4 and owns Tsunami picks both heroes for level 5.
        Play.NewSave();
        UnityEngine.Random.InitState(4);
        ObscuredPrefs.SetInt("LevelGamePlay", 5);
        ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
        UIGamePlayController hud = ToFight("ButtonLevel5", "ButtonSelectHero2");
        GameManager game = Play.Live<GameManager>();
        Assert.Equal(new[] { "Lava(Clone)", "Tsunami(Clone)" }, hud.lstTrooper.Select(t => t.name));
        Assert.IsType<Lava>(hud._Player);

        // Left alone, the player stands while the partner kills on its own.
        Play.Do("wait 15");
        Assert.True(game.countExp > 0);
        // The heroes swap (30 s before the next swap); the game is paused and resumed.
        Play.Do("call UIGamePlayController.ChangeHero");
        Assert.IsType<Tsunami>(hud._Player);
        Assert.Equal(("Player", "Trooper"), (hud._Player.tag, hud.lstTrooper.Single(t => t != hud._Player.gameObject).tag));
        Assert.Equal((false, "30"), (hud.btnChange.GetComponent<Button>().enabled, hud.timeChangeText.text));
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call UIGamePlayController.ChangeHero"));
        Assert.IsType<Tsunami>(hud._Player);
        Play.Do("call UIGamePlayController.ButtonPause");
        float time = Time.time;
        Play.Do("wait 2");
        Assert.Equal((time, true), (Time.time, hud.panelPause.activeSelf));
        Play.Do("call UIGamePlayController.ButtonClose");
        Assert.Equal((1f, false), (Time.timeScale, hud.panelPause.activeSelf));

        // Three waves in the first room, the walk right into the second, the boss's warning and wave, the win; the two
        // heroes' hits on an enemy often land within half a second.
        bool warned = false;
        Func<UIGamePlayController, bool> barsShowLifeLeft = EnemyBarsShowLifeLeft();
        Fighter.Fight(h => barsShowLifeLeft(h) && (warned |= game.bossWaringObject.activeSelf) && Won(h));
        Assert.Equal(1, Play.Live<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DRooms>().CurrentRoomIndex);
        Assert.Equal(4, game.currentIndexWave);
        Assert.Equal((game.countGold, 6), (ObscuredPrefs.GetInt("Gold"), ObscuredPrefs.GetInt("LevelGamePlay")));
        Assert.True(DataControl.Instance.GetStarGamePlay().starNumber[4] > 0);
        Play.Do("call UIGamePlayController.ButtonHome");
        Play.Do("wait 6");
        Assert.Equal(ObscuredPrefs.GetInt("Gold").ToString(), Play.Live<MainControl>().goldText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReplayingAWonLevelWithLessLifeLeft_ShowsFewerStars_KeepsTheBestAndOpensNoLevel()
    {
        // A player who has won levels 1 and 2, level 1 with three stars.
        Play.NewSave();
        UnityEngine.Random.InitState(5);
        ObscuredPrefs.SetInt("LevelGamePlay", 3);
        ObscuredPrefs.SetString("StarGamePlay", "{\"starNumber\":[3" + string.Concat(Enumerable.Repeat(",0", 71)) + "]}");
        UIGamePlayController hud = ToFight("ButtonLevel1");
        GameManager game = Play.Live<GameManager>();
        // The player lets the first wave hit the hero down to half its life, then fights.
        for (int i = 0; i < 200 && hud._Player.healthNow > game.maxHpPlayer / 2; i++) Play.Do("wait 1");
        // Hits landing within half a second of each other leave the bar drawn against the hero's whole life.
        Assert.Equal(game.maxHpPlayer, hud._Player.maxHealthPlayer, 1f);
        Fighter.Fight(Won);
        Assert.InRange(game.curHpPlayer / game.maxHpPlayer, 0.3f, 0.5f);
        Assert.Equal(2, hud.starWin.Count(s => s.activeSelf));
        Assert.Equal((3, 3, 1), (DataControl.Instance.GetStarGamePlay().starNumber[0], ObscuredPrefs.GetInt("LevelGamePlay"), DataControl.Instance.GetMission(2)));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StandingInAWaveWithLifeRegeneration_TheHealthBarIsDrawnAgainstTheHerosLife()
    {
        // Lava regenerates 500 life, more than any hit takes.
        Play.NewSave();
        UnityEngine.Random.InitState(1);
        LavaRegenerates(500);
        UIGamePlayController hud = ToFight("ButtonLevel1");
        GameManager game = Play.Live<GameManager>();

        // Standing in the first wave: hits land within half a second of each other and of a heal to full.
        for (int i = 0; i < 30; i++)
        {
            Play.Do("wait 1");
            if (hud._Player.maxHealthPlayer > 0) Assert.Equal(game.maxHpPlayer, hud._Player.maxHealthPlayer, 1f);
        }
        Assert.True(hud._Player.healthNow < game.maxHpPlayer);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ABulletThatHitTheHeroBreaksWhereItIs_SteppingOutOfItAndBackIsNoSecondHit()
    {
        Play.NewSave();
        UnityEngine.Random.InitState(1);
        UIGamePlayController hud = ToFight("ButtonLevel1");
        PlayerControl hero = hud._Player;
        // The player stands until a bullet hits the hero, then steps back out of it and in again while it breaks.
        BulletControl bullet = null;
        for (int i = 0; i < 30 * 30 && bullet == null; i++)
        {
            EngineLoop.Frame();
            bullet = UnityEngine.Object.FindObjectsOfType<BulletControl>().FirstOrDefault(b => b.speed == 0);
        }
        float life = hero.healthNow, away = Mathf.Sign(hero.transform.position.x - bullet.transform.position.x);
        Fighter.Frames(hud, 2, away);
        Fighter.Frames(hud, 3, -away);
        Assert.Equal(life, hero.healthNow);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ThePartnerFalls_ItsBodyLiesWhereItFell()
    {
        // Lava and Tsunami, both at level 1, at level 14: Lava stands, Tsunami fights and falls first.
        Play.NewSave();
        UnityEngine.Random.InitState(5);
        UIGamePlayController hud = TwoHeroes(14, new Info(1, 1, 0, 1, 1, 1), new Info(1, 1, 0, 1, 1, 1));
        PlayerControl fallen = StandUntilAHeroFalls(hud);
        Assert.IsType<Tsunami>(fallen);
        Vector3 fell = fallen.transform.position;
        Fighter.Frames(hud, 15);
        Assert.Equal(fell, fallen.transform.position);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheActiveHeroFalls_ThePartnerTakesOver_ItsBarIsDrawnAgainstItsOwnLife()
    {
        // Lava at level 1, regenerating 100 life, and Tsunami at 40, at level 30.
        Play.NewSave();
        UnityEngine.Random.InitState(5);
        LavaRegenerates(100);
        UIGamePlayController hud = TwoHeroes(30, new Info(1, 1, 0, 1, 1, 1), new Info(40, 1, 0, 1, 1, 1));
        PlayerControl tsunami = hud.lstTrooper.Single(t => t != hud._Player.gameObject).GetComponent<PlayerControl>();
        float life = tsunami.healthNow;
        Assert.IsType<Lava>(StandUntilAHeroFalls(hud));
        Assert.Same(tsunami, hud._Player);
        // Lava's body lies there until it is gone, healing no more; Tsunami's bar is still drawn against its own life.
        Play.Do("wait 3.5");
        Assert.Equal(life, tsunami.maxHealthPlayer, 1f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StandingStillAfterTheFirstKillLosesTheStage_TheGameOverShowsWhatWasGained()
    {
        Play.NewSave();
        UnityEngine.Random.InitState(2);
        UIGamePlayController hud = ToFight("ButtonLevel1");
        GameManager game = Play.Live<GameManager>();
        Fighter.Fight(h => game.countExp > 0);

        for (int i = 0; i < 180 && !hud.panelGameOver.activeSelf; i++) Play.Do("wait 5");
        Assert.True(hud.panelGameOver.activeSelf);
        Assert.False(hud.panelWin.activeSelf);
        Assert.Equal(Counts(game), new[] { hud.expGameOverText, hud.goldGameOverText, hud.diamondGameOverText }.Select(t => t.text));
        Assert.Equal(game.countGold, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal((1, 0, 0), (ObscuredPrefs.GetInt("LevelGamePlay"), DataControl.Instance.GetStarGamePlay().starNumber[0], DataControl.Instance.GetMission(2)));
        Assert.True(hud.btnOkAndRestartLoseObject.All(b => b.activeSelf));

        // Restart: the same level again, a fresh hero and nothing counted yet.
        Play.Do("call UIGamePlayController.ButtonRestart");
        Play.Do("wait 6");
        hud = Play.Live<UIGamePlayController>();
        game = Play.Live<GameManager>();
        Assert.Equal((1, 0, false), (game.LevelIndex, game.countGold, hud.panelGameOver.activeSelf));
        Assert.Single(hud.lstTrooper);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void NewPlayerIsTakenThroughTheTutorialsEightPartsToItsEnd()
    {
        Play.NewSave();
        UnityEngine.Random.InitState(3);
        Play.Start();
        Play.Do("call LoadingMain.StartGame");
        Play.Do("wait 8");

        // Part 1: the first fight. Chat, then move left and right, attack, skill; two waves; chat; the win.
        UIGamePlayController hud = Play.Live<UIGamePlayController>();
        Assert.Equal((0, "tutorial_chat_2"), (TutorialIndex.Instance.TutIndex, hud.chatText.text));
        Assert.EndsWith("is not shown: nothing happens.", Commands.Run("call UIGamePlayController.ButtonHome"));
        TapScreen(4);
        Assert.Equal("tutorial_log_1", hud.tutText.text);
        hud.OnMove(Vector2.left);
        Assert.Equal("tutorial_log_2", hud.tutText.text);
        hud.OnMove(Vector2.right);
        Assert.Equal("tutorial_log_3", hud.tutText.text);
        Fighter.Attack();
        Assert.Equal("tutorial_log_4", hud.tutText.text);
        Play.Do("call UIGamePlayController.ButtonSkill1");
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call UIGamePlayController.ButtonSkill1"));
        Play.Do("wait 3");
        Assert.Equal(4, hud.lstEnemy.Count);
        Fighter.Fight(h => h.countTut1 == 10);
        Play.Do("wait 4");
        Assert.Equal("tutorial_chat_5", hud.chatText.text);
        TapScreen(3);
        Assert.True(Won(hud));
        Assert.Equal(Counts(Play.Live<GameManager>()), new[] { hud.expText.text, hud.goldText.text, hud.diamondText.text });
        Assert.Equal((2, 3), (ObscuredPrefs.GetInt("LevelGamePlay"), DataControl.Instance.GetStarGamePlay().starNumber[0]));
        Play.Do("call UIGamePlayController.ButtonHome");
        Play.Do("wait 6");
        Assert.Equal(("Main", 1), (SceneManager.GetActiveScene().name, ObscuredPrefs.GetInt("Tut")));

        // Part 2: the bag. Item 92 is given and put on; part 3: the map's level 2.
        Play.Do("call MainControl.ButtonOpenPanelBag");
        Play.Do("call ItemBagControl.ButtonClickItem");
        Play.Do("call MainControl.ButtonAddItemToSlot");
        Play.Do("call MainControl.ButtonClosePanelBag");
        Assert.Equal("tutorial_log_8", TutorialIndex.Instance.tutText.text);
        Assert.Contains(DataControl.Instance.GetHeroSlotObject().lstItemSlots[0].lstSlot, s => s.idItem == 92);
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 3");
        Play.Do("call MapControl.ButtonLevel2");

        // Part 4: the second fight, with Tornado.
        GuidedFight<Tornado>(3, h => h.countTut4 == 5);

        // Part 5: the hero offer, the shop's free gold, the sign-in's day 1; part 6: the map's level 3.
        Play.Do("call ShopControl.ButtonClosePanelBuyHero");
        Play.Do("call ShopControl.ButtonOpenShop");
        Play.Do("call ShopControl.ButtonReceiveGold");
        Play.Do("call MainControl.ButtonCloseDialogFree");
        Play.Do("call ShopControl.ButtonCloseShop");
        Play.Do("call LeftFrameControl.ButtonOpenPanelLoginMission");
        Play.Do("call SignRewardControl.ButtonClick");
        Play.Do("call LeftFrameControl.ButtonCloseDialogSignReward");
        Play.Do("call LeftFrameControl.ButtonClosePanelLoginMission");
        Assert.Equal((9, 1), (TutorialIndex.Instance.countTut5, DataControl.Instance.GetSignReward().signReward[0]));
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 3");
        Play.Do("call MapControl.ButtonLevel3");

        // Part 7: the third fight, with Atlas.
        GuidedFight<Atils>(6, h => h.countTut7 == 6);

        // Part 8: runes. The gift of rune debris, the Atlas offer, the life rune upgraded; a tap ends the tutorial.
        Play.Do("call TutorialIndex.ButtonCloseReceiveRuneTut");
        Play.Do("call ShopControl.ButtonClosePanelBuyHero");
        Play.Do("call MainControl.ButtonOpenPanelRune");
        Play.Do("call RuneControl.ButtonClick");
        Play.Do("call MainControl.ButtonUpgrateRune");
        Play.Do("call MainControl.ButtonClosePanelRune");
        Assert.Equal((1, "tutorial_log_16"), (DataControl.Instance.GetRune().level[0], TutorialIndex.Instance.tutText.text));
        Assert.Equal(0, Enumerable.Range(0, 5).Sum(DataControl.Instance.GetExp));
        Play.Do("call TutorialIndex.ButtonClickOnScreen");
        Play.Do("wait 6");
        Assert.Equal(("Main", 8), (SceneManager.GetActiveScene().name, ObscuredPrefs.GetInt("Tut")));
        Assert.False(TutorialIndex.Instance.isTut);
        Assert.False(TutorialIndex.Instance.panelTut2.activeInHierarchy);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
