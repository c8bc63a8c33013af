/*
 * Each test seeds a fresh save through Start and reaches the main screen. It then drives the
 * screen with Play.Do commands, which call controller methods by name or advance game time with
 * "wait". Results are checked both on the MainControl widgets and in the DataControl singleton
 * that holds the save. Gain adds items after Main has loaded, so they reach the bag without a
 * reload, and Logged captures console output to read what the store reported. Every test ends by
 * asserting that the engine loop recorded no exceptions.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The heroes on the main screen: view, star upgrade, EXP items, skill upgrade, buying a hero.
public class HeroTests
{
    // A player on Main (tutorial done) whose save holds this gold, these diamonds, heroes unlocked ("1,1,0,0,0")
    // and hero levels.
    static MainControl Start(int gold, int diamond = 0, string unlocked = "1,0,0,0,0", int level = 1)
    {
        // The save is reset first so the keys below are written onto a fresh save; all of them
        // must be written before ToMain loads Main, which returns the screen the tests use.
        Play.NewSave();
        ObscuredPrefs.SetInt("Gold", gold);
        ObscuredPrefs.SetInt("Diamond", diamond);
        // The unlocked string is spliced into the JSON as the hero array, so it must be five
        // comma-separated 0/1 flags, one per hero; "1,0,0,0,0" leaves only the first hero
        // unlocked.
        ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[" + unlocked + "]}");
        var info = new Info[5];
        // All five heroes get the same Info, with the level as its first argument; the other
        // arguments are the same for every hero.
        for (int i = 0; i < 5; i++) info[i] = new Info(level, 1, 0, 1, 1, 1);
        ObscuredPrefs.SetString("HeroInfos", JsonUtility.ToJson(new HeroInfo(info)));
        return Play.ToMain();
    }

    // Items the player gains while on Main (as a purchase adds them), id and count pairs.
    static void Gain(params int[] items)
    {
        // Reads the arguments two at a time, so they must come in id, count pairs: Gain(1, 2, 109,
        // 20) adds two of item 1 and twenty of item 109.
        for (int i = 0; i < items.Length; i += 2) DataControl.Instance.SetItem(items[i], items[i + 1]);
    }

    static string Logged(string command)
    {
        // Captures what the command writes to the console, such as the store's purchase report, by
        // swapping Console.Out for a StringWriter.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        // The finally restores the previous writer even when the command throws, so later output
        // in the run does not keep going into this log.
        try { Play.Do(command); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// A hero counts as unlocked when its 0-based entry in the saved hero array is 1; Unlocked(1)
    /// is the second hero.
    /// </summary>
    static bool Unlocked(int hero) { return DataControl.Instance.GetUnlockHero().hero[hero] == 1; }

    [Fact]
    public void HeroPanelShowsTheChosenHeroSkillsDescriptionStarsAndLock()
    {
        // With the default save only the first hero is unlocked, so the panel opens on it with its
        // lock hidden and the second hero's lock shown, and only the first big star uses the
        // filled sprite.
        MainControl main = Start(0);
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Assert.Equal("main_ui_nameLava", main.nameHeroFrameUnlockedText.text);
        Assert.Equal("des_Lava", main.heroDescriptionText.text);
        Assert.Equal("skill_Nava_1", main.nameSkillText[0].text);
        Assert.True(main.frameHeroUnlocked[0].activeSelf);
        Assert.Same(main.starSprite, main.bigStarHero[0].sprite);
        Assert.Same(main.baseStarSprite, main.bigStarHero[1].sprite);
        Assert.False(main.lockObject[0].activeSelf);
        Assert.True(main.lockObject[1].activeSelf);

        // Choosing the locked second hero switches to the locked layout: the name goes to
        // nameHeroText instead of the unlocked frame's text, and the price object appears.
        Play.Do("call MainControl.ButtonClickTopHero2");
        Assert.Equal("main_ui_nameTsunami", main.nameHeroText.text);
        Assert.Equal("des_Tsunami", main.heroDescriptionText.text);
        Assert.Equal("skill_Tsunami_3", main.nameSkillNotUnlockText[2].text);
        Assert.True(main.frameHeroNotUnlock[0].activeSelf);
        Assert.True(main.priceHeroObject[0].activeSelf);

        // A second tap while the carousel scrolls is ignored.
        Play.Do("call MainControl.ButtonHeroRightArrow");
        // This tap comes while the first scroll still runs, so after the one-second wait the
        // carousel has moved one hero, from the second to the third, not two.
        Play.Do("call MainControl.ButtonHeroRightArrow");
        Play.Do("wait 1");
        Assert.Equal("des_Tornado", main.heroDescriptionText.text);
        Assert.Equal("skill_Tornado_1", main.nameSkillText[0].text);
        Assert.True(main.chooseHeroBgObj[2].activeSelf);
        Play.Do("call MainControl.ButtonHeroLeftArrow");
        Play.Do("wait 1");
        Assert.Equal("des_Tsunami", main.heroDescriptionText.text);

        Play.Do("call MainControl.ButtonCheckHeroSkill3");
        Assert.True(main.panelCheckHeroSkill.activeSelf);
        Assert.Same(main.HeroAsset[1], main.checkHeroSkillAnim.skeletonDataAsset);
        Assert.Equal("jineng3", main.checkHeroSkillAnim.state.GetCurrent(0).Animation.Name);
        // The preview replays the skill 3 s after each idle; closing it ends the replays.
        Play.Do("wait 4.5");
        Assert.Equal("jineng3", main.checkHeroSkillAnim.state.GetCurrent(0).Animation.Name);
        Play.Do("wait 5");
        Play.Do("call MainControl.ButtonCloseCheckHeroSkill");
        // Keeps the entry that is current when the panel closes; if replays went on, the track
        // would hold a different entry six seconds later and Assert.Same would fail.
        Spine.TrackEntry shown = main.checkHeroSkillAnim.state.GetCurrent(0);
        Play.Do("wait 6");
        Assert.Same(shown, main.checkHeroSkillAnim.state.GetCurrent(0));
        Play.Do("call MainControl.ButtonClickTopHero1");
        Assert.Equal("des_Lava", main.heroDescriptionText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // The bag holds EXP potions before the fragments and stones, and has not been opened: the recipe must come
    // out of the fragment and stone entries.
    [Theory]
    [InlineData(0, 109)]
    public void StarUpgradeSpendsGoldFragmentsAndStonesAndRaisesTheStar(int hero, int fragment)
    {
        // The first two heroes are unlocked, with 9000 gold: enough for the 8000 price but not for
        // the 12000 of the next star.
        MainControl main = Start(9000, 0, "1,1,0,0,0");
        // Two of item 1 go in before the twenty fragments and five of item 114; item 1 still
        // counts 2 at the end, which shows the upgrade took none of it.
        Gain(1, 2, fragment, 20, 114, 5);
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Play.Do("call MainControl.ButtonClickTopHero" + (hero + 1));
        // The fragment line shows owned over needed, green when there are enough: 20 of 20.
        Assert.Equal("<color=green>20</color>/20", main.nameAndNumberItemUpgrateStar1[1].text);
        Assert.Equal("8000", main.priceUpgrateStarText.text);

        Play.Do("call MainControl.ButtonUpgrateStar");
        // 9000 − 8000 leaves 1000 as soon as the button is tapped, before the wait.
        Assert.Equal("1000", main.goldText.text);
        Play.Do("wait 2.5");
        DataControl data = DataControl.Instance;
        Assert.Equal(2, data.GetStar(hero));
        Assert.Same(main.starSprite, main.bigStarHero[1].sprite);
        Assert.True(main.panelIndexUpgrateStar.activeSelf);
        // After the wait the star is 2, the second big star is lit, and the price shown is the
        // next star's 12000; both recipe entries are spent to zero.
        Assert.Equal("12000", main.priceUpgrateStarText.text);
        Assert.Equal(0, data.NumberItem(fragment));
        Assert.Equal(0, data.NumberItem(114));
        Assert.Equal(2, data.NumberItem(1));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(5000, 20, 5, null, null)]
    [InlineData(9000, 5, 5, "ItemInfo/item_name_109", "15")]
    [InlineData(9000, 20, 2, "ItemInfo/item_name_114", "3")]
    public void StarUpgradeShortOfGoldOrItemsSpendsNothing(int gold, int fragments, int stones, string missing, string count)
    {
        // Start(gold) unlocks only hero 0, and the panel opens on it, so the upgrade targets hero
        // 0 with its 8000 price and its recipe of 20 of item 109 and 5 of item 114.
        MainControl main = Start(gold);
        Gain(109, fragments, 114, stones);
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Play.Do("call MainControl.ButtonUpgrateStar");
        // The first case has both items but only 5000 of the 8000 gold, so the gold shop opens. In
        // the others the missing panel names the short item and the shortfall: 20 − 5 = 15
        // fragments, or 5 − 2 = 3 stones.
        if (missing == null)
            Assert.Equal("PanelShopGold(Clone)", Play.Live<Dialogs>().name);
        else
        {
            Assert.True(main.panelMissingItem.activeSelf);
            Assert.Equal(missing, main.nameMissingText.text);
            Assert.Equal(count, main.numberMissingItemText.text);
        }
        // Nothing is spent in any case: the star stays 1, and gold and fragments stay at what
        // Start and Gain put in.
        Assert.Equal(1, DataControl.Instance.GetStar(0));
        Assert.Equal(gold, DataControl.Instance.GetGold());
        Assert.Equal(fragments, DataControl.Instance.NumberItem(109));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Great EXP (5000) lifts a level 1 hero to 7 with 349 left (levels cost 311, 448, 617, 824, 1075, 1376);
    // small EXP (200) stays below the 311 of level 1, and the last potion closes the panel.
    [Theory]
    [InlineData(1, 3, 2, "7", 349, 1733f)]
    [InlineData(2, 1, 1, "1", 200, 311f)]
    public void ExpItemRaisesTheLevelAndIsUsedUp(int heroButton, int potion, int owned, string level, int exp, float levelCost)
    {
        // Both heroes are unlocked, so either bag hero button shows a hero whose level and exp the
        // potion changes.
        MainControl main = Start(0, 0, "1,1,0,0,0");
        Gain(potion, owned);
        Play.Do("call MainControl.ButtonOpenPanelBag");
        // heroButton is 1-based, while GetExp(heroButton - 1) reads the same hero 0-based.
        Play.Do("call MainControl.ButtonBagHero" + heroButton);
        Play.Do("call ItemBagControl.ButtonClickItem");
        Assert.True(main.panelItem2.activeSelf);
        // The six level costs add up to 4651, so 5000 exp leaves 349 at level 7, whose cost is
        // 1733. In the second case 200 exp stays under 311, so the bar reads 200/311.
        Play.Do("call MainControl.ButtonUseItem1");

        Assert.Equal(level, main.levelText.text);
        // The fill is a float quotient, so it is compared to four decimal places.
        Assert.Equal(exp / levelCost, main.expBarBagImage.fillAmount, 4);
        Assert.Equal(exp, DataControl.Instance.GetExp(heroButton - 1));
        Assert.Equal(owned - 1, DataControl.Instance.NumberItem(potion));
        Assert.Equal((owned - 1).ToString(), main.itemBagNumberText2.text);
        // One potion is used per tap. With two owned, one remains and the panel stays open; with
        // one owned, the count reaches 0 and the panel closes.
        Assert.Equal(owned > 1, main.panelItem2.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SkillUpgradeCostsGoldUpToTheHeroLevel()
    {
        // Heroes at level 2 and 300 gold; the first skill of hero 0, at level 1, shows 99 as its
        // upgrade cost.
        MainControl main = Start(300, 0, "1,1,0,0,0", level: 2);
        DataControl data = DataControl.Instance;
        Play.Do("call MainControl.ButtonOpenPanelInfoSkill");
        Assert.Equal("99", main.infoSkill1text[3].text);
        Play.Do("call MainControl.UpgrateSkill1");
        // 300 − 99 = 201. The next level now shows a cost of 198, and GetMission(3) counts this
        // upgrade as 1.
        Assert.Equal("201", main.goldText.text);
        Assert.Equal("main_ui_skill_level: 2", main.infoSkill1text[0].text);
        Assert.Equal("198", main.infoSkill1text[3].text);
        Assert.Equal(1, data.GetMission(3));

        // At the hero's level: refused for a second.
        Play.Do("call MainControl.UpgrateSkill1");
        // Skill level 2 now equals the hero's level 2, so this tap shows the max-level dialog and
        // leaves the level at 2; the dialog hides by itself within 1.1 s.
        Assert.True(main.panelDialogMaxLevelSkill.activeSelf);
        Assert.Equal(2, data.GetLevelSkill(0, 1));
        Play.Do("wait 1.1");
        Assert.False(main.panelDialogMaxLevelSkill.activeSelf);

        Play.Do("call MainControl.ButtonInfoSkillHero2");
        Assert.Equal("main_ui_nameTsunami", main.nameInfoHeroText.text);
        Play.Do("call MainControl.UpgrateSkill3");
        // Skill 3 of the second hero costs 198 of the 201 gold, leaving 3, and the mission count
        // reaches 2 across both heroes.
        Assert.Equal(3, data.GetGold());
        Assert.Equal(2, data.GetLevelSkill(1, 3));
        Assert.Equal(2, data.GetMission(3));

        // 148 gold short: the gold offer opens.
        Play.Do("call MainControl.UpgrateSkill2");
        // With 3 gold the skill 2 upgrade opens the gold shop, and the second hero's skill 2 stays
        // at level 1.
        Assert.Equal("PanelShopGold(Clone)", Play.Live<Dialogs>().name);
        Assert.Equal(1, data.GetLevelSkill(1, 2));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // A locked hero tapped in the skill panel opens the hero panel on it, and the skill panel, whose buttons would
    // act on that hero while it shows Lava, closes.
    [Fact]
    public void LockedHeroTappedInTheSkillPanelOrBagOpensTheHeroPanelOnIt()
    {
        // Only hero 0 is unlocked here, so tapping the second hero in the skill panel taps a
        // locked hero.
        MainControl main = Start(300, 0, level: 2);
        Play.Do("call MainControl.ButtonOpenPanelInfoSkill");
        Play.Do("call MainControl.ButtonInfoSkillHero2");
        Assert.True(main.panelHero.activeSelf);
        Assert.Equal("main_ui_nameTsunami", main.nameHeroText.text);
        Play.Do("call MainControl.ButtonClosePanelHero");
        Assert.False(main.panelInfoSkill.activeSelf);

        Play.Do("call MainControl.ButtonOpenPanelInfoSkill");
        // Reopened, the skill panel acts on the first hero again: the upgrade raises hero 0's
        // skill 1 to 2 and leaves hero 1's at 1.
        Play.Do("call MainControl.UpgrateSkill1");
        Assert.Equal(2, DataControl.Instance.GetLevelSkill(0, 1));
        Assert.Equal(1, DataControl.Instance.GetLevelSkill(1, 1));

        Play.Do("call MainControl.ButtonOpenPanelBag");
        // The bag's second hero button behaves the same way: the hero panel opens, and closing it
        // leaves the bag closed too.
        Play.Do("call MainControl.ButtonBagHero2");
        Assert.True(main.panelHero.activeSelf);
        Play.Do("call MainControl.ButtonClosePanelHero");
        Assert.False(main.panelBag.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HeroesBoughtWithGoldOrDiamondsInTheHeroPanelAndShop()
    {
        // 150000 gold and 1000 diamonds match the two prices: the panel purchase of the second
        // hero leaves 0 gold, and the shop purchase of the fifth leaves 0 diamonds.
        MainControl main = Start(150000, 1000);
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Play.Do("call MainControl.ButtonClickTopHero2");
        Play.Do("call MainControl.ButtonUnlockHero");
        Assert.True(Unlocked(1));
        Assert.Equal("0", main.goldText.text);
        Assert.True(main._Shop.panelDialogUnlockHero.activeSelf);
        Assert.Equal("main_ui_nameTsunami", main._Shop.nameDialogUnlockHeroText.text);
        Assert.False(main.lockObject[1].activeSelf);
        Play.Do("call ShopControl.ButtonClosePanelDialogUnlockHero");
        // The "show" command returns the live screen as text; after the unlock, the price and
        // locked-skill objects no longer appear in it.
        string screen = Play.Do("show");
        Assert.DoesNotContain("/priceHeroObject", screen);
        Assert.DoesNotContain("/frameSkillNotUnlock", screen);

        Play.Do("call ShopControl.ButtonOpenPanelHero5");
        Play.Do("call BuyHero.ButtonBuyHero");
        Assert.True(Unlocked(4));
        Assert.Equal("0", main.diamondText.text);
        Assert.Null(Play.Live<BuyHero>());
        // Once the fifth hero is owned, the BuyHero dialog is gone and the shop's open button for
        // it, entry 3 of that array, is hidden.
        Assert.False(main._Shop.btnOpenPanelBuyHerObject[3].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HeroNotAffordedAsksTheStoreWhichLeavesItLocked()
    {
        // 1000 gold and 100 diamonds are short of the second hero's price, so ButtonUnlockHero
        // opens the BuyHero dialog for that hero.
        MainControl main = Start(1000, 100);
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Play.Do("call MainControl.ButtonClickTopHero2");
        Play.Do("call MainControl.ButtonUnlockHero");
        Assert.Equal("main_ui_nameTsunami", Play.Live<BuyHero>().nameHeroText.text);
        // Buying asks the store for that hero's package. The store reports it not paid, so the
        // hero stays locked and the gold is untouched.
        Assert.Contains("Store: purchase of " + PayManager.hero2Package + " not paid", Logged("call BuyHero.ButtonBuyHero"));
        Assert.False(Unlocked(1));
        Assert.Equal(1000, DataControl.Instance.GetGold());
        Play.Do("call BuyHero.ButtonClose");
        Assert.Null(Play.Live<BuyHero>());
        Assert.True(main.lockObject[1].activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MapHeroSelectBuysALockedHeroOrAsksTheStore()
    {
        // 400 diamonds pays for the third hero from the map's select panel: it unlocks and the
        // map's diamond text drops to 0.
        Start(0, 400);
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 5");
        Play.Do("call MapControl.ButtonLevel1");
        MapControl map = Play.Live<MapControl>();
        Play.Do("call MapControl.ButtonSelectHero3");
        Assert.True(Unlocked(2));
        Assert.Equal("0", map.diamondText.text);
        Assert.Equal("main_ui_nameTornado", map.nameDialogUnlockHeroText.text);
        Play.Do("call MapControl.ButtonClosePanelDialogUnlockHero");

        Play.Do("call MapControl.ButtonSelectHero5");
        Assert.True(map.panelBuyHero.activeSelf);
        // With no diamonds left, the fifth hero goes to the store, which reports it not paid,
        // leaving it locked.
        Assert.Contains("Store: purchase of " + PayManager.hero5Package + " not paid", Logged("call MapControl.ButtonBuyHero"));
        Assert.False(Unlocked(4));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
