/*
 * Drives the level map. SaveProgress writes a save that has reached a given level, with stars on
 * the earlier levels, and OpenMap goes from Main to the Map scene by a named button. Each test
 * then taps map buttons through Play.Do and checks MapControl widgets and the DataControl save.
 * Commands.Run returns the command's reply, so a disabled button shows as a reply ending "is off:
 * nothing happens." instead of acting. Random.InitState fixes the drop rolls wherever a test
 * depends on them.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    // A player who has reached level maxLevel, with three stars on every level before it (stars on the last of them).
    static void SaveProgress(int maxLevel, int lastStars = 3)
    {
        Play.NewSave();
        // Room for 72 levels; entries from index maxLevel − 1 on stay 0, so the level reached and
        // all later ones have no stars.
        int[] stars = new int[72];
        for (int i = 0; i < maxLevel - 1; i++) stars[i] = 3;
        // Overwrites the last starred level at index maxLevel − 2, so maxLevel must be at least 2.
        // SaveProgress(6, 2) gives levels 1–4 three stars and level 5 two.
        stars[maxLevel - 2] = lastStars;
        ObscuredPrefs.SetInt("LevelGamePlay", maxLevel);
        ObscuredPrefs.SetString("StarGamePlay", JsonUtility.ToJson(new StarGamePlay(stars)));
    }

    static MapControl OpenMap(string button)
    {
        Play.ToMain();
        Play.Do("call " + button);
        // The scene change takes time, so it waits 3 s before asserting that Map is active.
        Play.Do("wait 3");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        return Play.Live<MapControl>();
    }

    [Fact]
    public void StageMapOpensUnlockedLevelsOfTwoStagesPicksHeroesAndStartsTheFight()
    {
        // Level 7 is reached, so the map opens on stage 2, where button 2 is level 7 and button 3
        // is the unreached level 8.
        SaveProgress(7);
        // Heroes 1 and 3 are unlocked; hero 1 starts selected, so adding hero 3 fills both slots.
        ObscuredPrefs.SetString("UnlockHero", JsonUtility.ToJson(new UnlockHero(new[] { 1, 0, 1, 0, 0 })));
        MapControl map = OpenMap("MainControl.ButtonOpenMap");
        Assert.Equal("map_ui_stage: 2", map.stageText.text);
        Assert.Equal("2 - 3", map.numberLevelText[2].text);
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call MapControl.ButtonLevel3"));
        Assert.False(map.panelSelectHero.activeSelf);

        UnityEngine.Random.InitState(1);
        Play.Do("call MapControl.ButtonLevel2");
        Assert.Equal(7, map.LevelIndex);
        Assert.Equal("2 - 2", map.levelShowText.text);
        Assert.Equal(7, DataControl.Instance._dataStage.EnemyLevel);
        Assert.NotEmpty(ListItem.Instance.lstItem);
        // Every rolled drop is in row 6 of the drop table, the 0-based row for level 7.
        Assert.All(ListItem.Instance.lstItem, id => Assert.Contains(DataControl.Instance._dataStageDrop.Drop[6].Library, d => d.ID == id));
        // Level 7 has no stars yet, so sweeping is off.
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call MapControl.ButtonSweepX1"));
        Assert.False(map.panelSweep.activeSelf);
        Play.Do("call MapControl.ButtonSelectHero3");
        Assert.Equal("map_numberHero: 2 / 2", map.numberHeroText.text);
        // Tapping locked hero 2 opens its purchase panel and leaves the selection at {1, 3}.
        Play.Do("call MapControl.ButtonSelectHero2");
        Assert.True(map.panelBuyHero.activeSelf);
        Assert.Equal(new[] { 1, 3 }, map._SelectHero.lstSelectHero);
        Play.Do("call MapControl.ButtonClosePanelBuyHero");
        Play.Do("call MapControl.ButtonClosePanelSelectHero");

        Play.Do("call MapControl.ButtonLeft");
        Play.Do("wait 1");
        Assert.Equal("map_ui_stage: 1", map.stageText.text);
        // All five levels of stage 1 are reached, so every level button is enabled.
        Assert.All(map.levelButton, b => Assert.True(b.enabled));
        Play.Do("call MapControl.ButtonLevel3");
        Assert.Equal("1 - 3", map.levelShowText.text);
        Assert.Equal(3, DataControl.Instance._dataStage.EnemyLevel);
        // Hero 1 is already selected, so this tap removes it, leaving only hero 3, which is what
        // Loading then receives.
        Play.Do("call MapControl.ButtonSelectHero1");
        Assert.Equal("map_numberHero: 1 / 2", map.numberHeroText.text);

        Play.Do("call MapControl.ButtonOpenGamePlay");
        Play.Do("wait 1");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        // Loading gets type 1 and the shared selection {3}, and the level index 3 survives the
        // scene change on MapControl.Instance.
        Assert.Equal(1, LoadingController.typeLoading);
        Assert.Equal(new[] { 3 }, Scenes.SharedSelectHero.lstSelectHero);
        Assert.Equal(3, MapControl.Instance.LevelIndex);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(1, 3, 10, 0)]
    [InlineData(2, 3, 15, 1)]
    [InlineData(1, 2, 0, 0)]
    public void StageChestPaysOnceWhenAllFiveLevelsHaveThreeStars(int stage, int lastStars, int diamonds, int item74)
    {
        // stage * 5 + 1 is the first level of the next stage, so all five levels of the checked
        // stage are starred, the fifth with lastStars; ButtonLeft steps back to that stage.
        SaveProgress(stage * 5 + 1, lastStars);
        MapControl map = OpenMap("MainControl.ButtonOpenMap");
        Play.Do("call MapControl.ButtonLeft");
        Play.Do("wait 1");
        Assert.Equal("map_ui_stage: " + stage, map.stageText.text);
        string answer = Commands.Run("call MapControl.ButtonReceiveGift");
        // The chest answers "ok" only when all five levels have three stars; with two stars on the
        // last it pays nothing and diamonds stay 0.
        Assert.Equal(lastStars == 3, answer == "ok");
        if (lastStars < 3)
        {
            Assert.Equal(0, DataControl.Instance.GetDiamond());
            return;
        }
        Assert.True(map.panelGiftDialog.activeSelf);
        // Stage 1 pays 10 diamonds, and stage 2 pays 15 diamonds and one item 74; the stage's
        // entry in the gift record becomes 1.
        Assert.Equal(diamonds, DataControl.Instance.GetDiamond());
        Assert.Equal(diamonds.ToString(), map.diamondText.text);
        Assert.Equal(item74, DataControl.Instance.NumberItem(74));
        Assert.Equal(1, DataControl.Instance.GetGiftMap().gift[stage - 1]);
        Play.Do("call MapControl.ButtonClosePanelGiftDialog");
        Play.Do("call MapControl.ButtonRight");
        Play.Do("wait 1");
        Play.Do("call MapControl.ButtonLeft");
        Play.Do("wait 1");
        // Leaving the stage and coming back redraws it, and the paid chest is now off.
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call MapControl.ButtonReceiveGift"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Sweep exp is the fight's: every wave's enemies, each read from the enemy table by its 0-based row.
    [Theory]
    [InlineData(6, 286, 1, 286)]
    [InlineData(26, 806, 3, 47)]
    public void SweepPaysAThreeStarLevelFiveTimesAndRefusesFewerStars(int level, int exp, int heroLevel, int heroExp)
    {
        // level + 1 leaves the swept level three-starred and makes the next one the level reached.
        SaveProgress(level + 1);
        ObscuredPrefs.SetInt("Vip", 1);
        MapControl map = OpenMap("MainControl.ButtonOpenMap");
        Play.Do("call MapControl.ButtonLevel2");
        // Button 2 is the level reached, which has no stars: the not-sweep dialog shows for under
        // a second and no sweep panel opens.
        Play.Do("call MapControl.ButtonSweepX1");
        Assert.True(map.panelDialogNotSweep.activeSelf);
        Assert.False(map.panelSweep.activeSelf);
        Play.Do("wait 1");
        Assert.False(map.panelDialogNotSweep.activeSelf);
        Play.Do("call MapControl.ButtonClosePanelSelectHero");

        Play.Do("call MapControl.ButtonLevel1");
        // Button 1 is the swept level: 6 on stage 2, or 26 on stage 6.
        Assert.Equal(level, map.LevelIndex);
        Assert.Equal("map_numberSweep: 5 / 5", map.numberTimesText.text);
        // Copies the drops rolled for this opening before sweeping; each id's count in the copy
        // must equal its bag count after one sweep.
        int[] drops = ListItem.Instance.lstItem.ToArray();
        Play.Do("call MapControl.ButtonSweepX1");
        Assert.True(map.panelSweep.activeSelf);
        Assert.Equal(exp.ToString(), map.expSweepText[0].text);
        // Gold and diamonds start at 0, so after one sweep the totals equal that sweep's gold and
        // diamonds.
        Assert.Equal(map.goldSweepText[0].text, map.goldText.text);
        Assert.Equal(int.Parse(map.diamondSweepText[0].text), DataControl.Instance.GetDiamond());
        Assert.All(drops.Distinct(), id => Assert.Equal(drops.Count(d => d == id), DataControl.Instance.NumberItem(id)));
        // Hero 0 starts at level 1 with 0 exp: 286 stays under 311, leaving level 1 with 286,
        // while 806 − 311 − 448 = 47 at level 3.
        Assert.Equal(heroLevel, DataControl.Instance.GetLevel(0));
        Assert.Equal(heroExp, DataControl.Instance.GetExp(0));
        Assert.Equal("map_numberSweep: 4 / 5", map.numberTimesText.text);

        Play.Do("call MapControl.ButtonSweepX5");
        // With 4 of 5 sweeps left, X5 runs 4 and shows 4 result rows, each paying the same exp.
        Assert.Equal(new[] { true, true, true, true, false }, map.sweepObject.Select(o => o.activeSelf));
        Assert.Equal(exp.ToString(), map.expSweepText[3].text);
        Assert.Equal("map_numberSweep: 0 / 5", map.numberTimesText.text);
        int gold = DataControl.Instance.GetGold();
        Play.Do("call MapControl.ButtonSweepX1");
        // At 0 of 5 a further sweep pays no gold, and the save records 5 sweeps used on the level.
        Assert.Equal(gold, DataControl.Instance.GetGold());
        Assert.Equal(5, DataControl.Instance.GetSweep().sweep[level - 1]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Each opening of the select panel rolls that level's drops afresh, so a sweep pays that level's drops only.
    [Fact]
    public void ReopeningTheSelectPanelDoesNotPileUpDropsOfOtherLevels()
    {
        SaveProgress(3);
        ObscuredPrefs.SetInt("Vip", 1);
        OpenMap("MainControl.ButtonOpenMap");
        UnityEngine.Random.InitState(1);
        // Twenty openings of level 2 at a fixed seed; if each opening kept the earlier drops, the
        // list would grow with every pass.
        for (int i = 0; i < 20; i++)
        {
            Play.Do("call MapControl.ButtonLevel2");
            Play.Do("call MapControl.ButtonClosePanelSelectHero");
        }
        Play.Do("call MapControl.ButtonLevel1");
        Play.Do("call MapControl.ButtonSweepX1");
        // After sweeping level 1, the bag holds only ids from the listed set, and at most four
        // items in all.
        Assert.All(DataControl.Instance.GetItemBag().lstItems, item => Assert.Contains(item.idItem, new[] { 1, 4, 8, 32 }));
        Assert.InRange(DataControl.Instance.GetItemBag().lstItems.Sum(item => item.numberItem), 0, 4);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(2, 0, "ButtonCounterPart1", 61, "ButtonCounterPart2")]
    [InlineData(0, 1, "ButtonCounterPart2", 67, "ButtonCounterPart1")]
    public void CounterpartOpensAMapWithTurnsLeftAndRefusesTooLowOrNoTurns(int map1, int map2, string open, int level, string empty)
    {
        // Level 9 is reached, which opens the first two counterpart maps but not the third.
        SaveProgress(9);
        // Turns left on maps 1 and 2 come from the theory row, and map 3 has 2.
        ObscuredPrefs.SetString("CounterPart", JsonUtility.ToJson(new CounterPart(map1, map2, 2)));
        // The counterpart day is now, so the saved turns are kept, not refilled.
        Play.Ago("CounterPartDay", TimeSpan.Zero);
        MapControl map = OpenMap("RightFrameControl.ButtonOpenPanelCounterPart");
        Assert.True(map.panelMapCounterPart.activeSelf);
        Assert.False(map.panelMap.activeSelf);
        Assert.Equal(new[] { map1 + " / 2", map2 + " / 2", "2 / 2" }, map.numberCounterPartText.Select(t => t.text));
        Assert.Equal(new[] { false, false, true }, map.lockObject.Select(o => o.activeSelf));

        Play.Do("call MapControl.ButtonCounterPart3");
        Assert.True(map.dialogNeedLevel.activeSelf);
        Assert.Equal("Notifi/map_dialog_counterPart 2 - 5", map.levelDialogNeedLevelText.text);
        // A map with 0 turns reuses the need-level dialog with the come-back text; the dialog
        // closes after a second and no select panel opens.
        Play.Do("call MapControl." + empty);
        Assert.Equal("Comeback on Tomorrow !", map.levelDialogNeedLevelText.text);
        Play.Do("wait 1");
        Assert.False(map.dialogNeedLevel.activeSelf);
        Assert.False(map.panelSelectHero.activeSelf);

        Play.Do("call MapControl." + open);
        Assert.True(map.panelSelectHero.activeSelf);
        Assert.Equal(level, map.LevelIndex);
        // Opening the map loads stage data row level − 1 for its level, 61 or 67.
        Assert.Equal(JsonUtility.FromJson<StageData>(DataControl.Instance.dataStageJson[level - 1].text).EnemyDrop, DataControl.Instance._dataStage.EnemyDrop);
        Play.Do("call MapControl.ButtonOpenGamePlay");
        Play.Do("wait 1");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LoadingController.typeLoading);
        Assert.Equal(level, MapControl.Instance.LevelIndex);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CounterpartTurnsComeBackOnAnotherDay()
    {
        SaveProgress(11);
        ObscuredPrefs.SetString("CounterPart", JsonUtility.ToJson(new CounterPart(0, 0, 0)));
        ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[0,0,0,0,0,5,0,0]}");   // the map's free diamonds are all taken
        // The last counterpart day was two days ago, so all three maps refill to 2 of 2 despite
        // the saved zeros.
        Play.Ago("CounterPartDay", TimeSpan.FromDays(2));
        MapControl map = OpenMap("RightFrameControl.ButtonOpenPanelCounterPart");
        Assert.False(map.btnFreeDiamond.gameObject.activeSelf);
        Assert.All(map.numberCounterPartText, t => Assert.Equal("2 / 2", t.text));
        Play.Do("call MapControl.ButtonCounterPart3");
        // With level 11 reached the third map is open, and it starts on level 68.
        Assert.Equal(68, map.LevelIndex);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
