// Equip and unequip, upgrade, sell, forge and runes, from the title to Main's bag and rune
// panels. A bag or slot cell is tapped through its live object (`call` reaches only the first live one of a class).
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from Play.NewSave, so gold, items and runes come only from what the test sets.
/// </summary>
public class BagTests
{
    // A player with the tutorial done and this gold, items in the bag (as drops put them there), the bag open.
    static MainControl OpenBag(int gold, params (int id, int number)[] items)
    {
        Play.NewSave();
        ObscuredPrefs.SetInt("Gold", gold);
        MainControl main = Play.ToMain();
        // Items go straight into the data once Main is up; opening the bag next spawns a cell for
        // each, which Cell and Tap then find in _Spawn.lstItem.
        foreach (var item in items) main._Data.SetItem(item.id, item.number);
        Play.Do("call MainControl.ButtonOpenPanelBag");
        return main;
    }

    static ItemBagControl Cell(MainControl main, int id)
    {
        // Gives null when no cell holds the id, which is how the test checks that an item was sold
        // in full.
        return main._Spawn.lstItem.Select(g => g.GetComponent<ItemBagControl>()).FirstOrDefault(c => c.idItem == id);
    }

    static void Tap(MainControl main, int id)
    {
        Cell(main, id).ButtonClickItem();
        // Each tap is followed by a tenth of a second of game time before the next step.
        Play.Do("wait 0.1");
    }

    static void TapSlot(MainControl main, int slot)
    {
        // The slot is an index into slotBagObject: in these tests, 0 holds armor and 1 holds the
        // sword.
        main.slotBagObject[slot].GetComponent<ItemSlotControl>().ButtonClickItem();
        Play.Do("wait 0.1");
    }

    // Life, attack, armor, crit and power as the bag shows them.
    static int[] Stats(MainControl main)
    {
        // Parses each info text, then the power text, so four info texts give life, attack, armor,
        // crit and power in that order.
        return main.infoIndexBagText.Select(t => int.Parse(t.text)).Append(int.Parse(main.powerBagText.text)).ToArray();
    }

    static int[] Plus(int[] s, int life, int attack, int armor, int crit)
    {
        // Gives the expected stats after the bonuses are added; power weighs them as life + 10 x
        // attack + 8 x armor + 10 x crit, so Mithril Armor plus Mithril Sword add 900 + 900 + 176
        // + 250 = 2226.
        return new[] { s[0] + life, s[1] + attack, s[2] + armor, s[3] + crit, s[4] + life + attack * 10 + armor * 8 + crit * 10 };
    }

    static int[] Ids(MainControl main)
    {
        // Gives the ids in the data's bag order, which can differ from the order of the spawned
        // cells.
        return main._Data.GetItemBag().lstItems.Select(i => i.idItem).ToArray();
    }

    [Fact]
    public void EquipSwapAndUnequipMoveItemsAndChangeTheHerosStats()
    {
        // Iron Armor (Life 150), Mithril Armor (Life 900, Armor 22), Mithril Sword (Attack 90, Crit 25).
        MainControl main = OpenBag(0, (32, 1), (64, 1), (65, 1));
        int[] bare = Stats(main);

        Tap(main, 32);
        Assert.True(main.panelInfoItem.activeSelf);
        // Iron Armor goes to slot 0 and leaves the bag; the green text is the 150 power it brings.
        Play.Do("call MainControl.ButtonAddItemToSlot");
        Assert.Equal(32, main.slotBagObject[0].GetComponent<ItemSlotControl>().idItem);
        Assert.Equal(new[] { 64, 65 }, Ids(main));
        Assert.Equal(Plus(bare, 150, 0, 0, 0), Stats(main));
        Assert.Equal("<color=green>150</color>", main.powerUpgrateSlotText.text);

        // Mithril Armor replaces Iron Armor in slot 0, which sends 32 back to the bag; the sword
        // takes slot 1.
        Tap(main, 64);
        Play.Do("call MainControl.ButtonAddItemToSlot");
        Tap(main, 65);
        Play.Do("call MainControl.ButtonAddItemToSlot");
        Assert.Equal(new[] { 32 }, Ids(main));
        Assert.Equal(new[] { 32 }, main._Spawn.lstItem.Select(g => g.GetComponent<ItemBagControl>().idItem));
        Assert.Equal(Plus(bare, 900, 90, 22, 25), Stats(main));

        TapSlot(main, 0);
        Assert.True(main.panelInfoSlotItem.activeSelf);
        // Unequipping Mithril Armor drops its 900 life and 22 armor, while the sword's 90 attack
        // and 25 crit remain.
        Play.Do("call MainControl.ButtonRemoveSlotItem");
        Assert.False(main.panelInfoSlotItem.activeSelf);
        Assert.Equal(0, main.slotBagObject[0].GetComponent<ItemSlotControl>().idItem);
        Assert.Equal(new[] { 32, 64 }, main._Spawn.lstItem.Select(g => g.GetComponent<ItemBagControl>().idItem));
        Assert.Equal(Plus(bare, 0, 90, 0, 25), Stats(main));

        // Another hero's tab shows that hero's own slots; a locked hero's tab opens the hero panel.
        main._Data.SetUnlockHero(1);
        // With the second hero unlocked, its tab shows its own empty sword slot, and hero 1's tab
        // still shows 65.
        Play.Do("call MainControl.ButtonBagHero2");
        Assert.Equal(0, main.slotBagObject[1].GetComponent<ItemSlotControl>().idItem);
        Play.Do("call MainControl.ButtonBagHero1");
        Assert.Equal(65, main.slotBagObject[1].GetComponent<ItemSlotControl>().idItem);
        Play.Do("call MainControl.ButtonBagHero3");
        Assert.True(main.panelHero.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UpgradeSpendsGoldRaisesTheItemAndCountsTheMission_ShortOfGoldOpensTheGoldOffer()
    {
        // Iron Sword (Attack 15 + 1.5 a level) in the bag, Iron Armor (Life 150 + 15 a level) on the hero.
        MainControl main = OpenBag(1000, (33, 1), (32, 1));
        Tap(main, 32);
        Play.Do("call MainControl.ButtonAddItemToSlot");

        Tap(main, 33);
        Play.Do("call MainControl.ButtonOpenPanelUpgrateItem");
        // A new item is level 0, and 199 gold is the price of its first level.
        Assert.Equal("0  -->  1", main.levelItemUpgrateText.text);
        Assert.Equal("199", main.priceUpgrateText.text);
        Play.Do("call MainControl.ButtonUpgrateItem");
        Assert.Equal("801", main.goldText.text);
        Assert.Equal("1  -->  2", main.levelItemUpgrateText.text);
        Item sword = main._Data.GetItemBag().lstItems.Single();
        // 15 + 1.5 gives 16.5, which is kept as 16 damage.
        Assert.Equal((1, 16), (sword.levelItem, sword.damageItem));
        Assert.Equal("+1", Cell(main, 33).levelItemText.text);

        int[] before = Stats(main);
        TapSlot(main, 0);
        Play.Do("call MainControl.ButtonOpenPanelUpgrateSlotItem");
        // The armor's first level also costs 199: 801 - 199 = 602 gold, and life rises by 15.
        Play.Do("call MainControl.ButtonUpgrateSlotItem");
        Assert.Equal("602", main.goldText.text);
        Assert.Equal(1, main.slotBagObject[0].GetComponent<ItemSlotControl>().levelItem);
        Assert.Equal(Plus(before, 15, 0, 0, 0), Stats(main));
        Assert.Equal("<color=green>15</color>", main.powerUpgrateSlotText.text);
        // The bag item's upgrade and the slot item's upgrade both count toward the mission.
        Assert.Equal(2, main._Data.GetMission((int)MISSION.UpgradeItem));

        // Level 2 costs 14 x 8 + 185 = 297: short of gold, nothing changes and the gold offer opens.
        ObscuredPrefs.SetInt("Gold", 296);
        // 296 gold is one short of the 297 needed.
        Play.Do("call MainControl.ButtonUpgrateSlotItem");
        Assert.Equal(1, main.slotBagObject[0].GetComponent<ItemSlotControl>().levelItem);
        Assert.Equal(296, main._Data.GetGold());
        Assert.Equal("PanelShopGold(Clone)", Play.Live<Dialogs>().name);
        Assert.Equal(2, main._Data.GetMission((int)MISSION.UpgradeItem));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SellByGradeTogglesAndSellTheLastFragment_NothingSelectedJustCloses()
    {
        // Iron Armor (max level 5, sells for 200), Steel Armor (max 10, 500), Mithril Armor (max 15), a fragment (50).
        MainControl main = OpenBag(0, (32, 1), (48, 1), (64, 1), (8, 1));
        Play.Do("call MainControl.ButtonOpenPanelSellItem");
        // Toggle 0 picks Iron Armor for 200; toggle 1 adds Steel Armor's 500.
        Play.Do("tap toggleItemColor0");
        Assert.Equal("200", main.priceSellItemSelectedText.text);
        Play.Do("tap toggleItemColor1");
        Assert.Equal("700", main.priceSellItemSelectedText.text);
        Play.Do("call MainControl.ButtonSellItemBagHero");
        Assert.False(main.panelSellItem.activeSelf);
        Assert.Equal("700", main.goldText.text);
        // Mithril Armor and the fragment are in neither chosen grade, so they stay; the ids are
        // sorted because their order is not what is checked here.
        Assert.Equal(new[] { 8, 64 }, Ids(main).OrderBy(id => id));
        Assert.Equal(2, main._Spawn.lstItem.Count);

        Play.Do("call MainControl.ButtonOpenPanelSellItem");
        // The panel reopens with nothing chosen, so selling only closes it.
        Play.Do("call MainControl.ButtonSellItemBagHero");
        Assert.False(main.panelSellItem.activeSelf);
        Assert.Equal(700, main._Data.GetGold());
        Assert.Equal(2, Ids(main).Length);

        Tap(main, 8);
        Assert.True(main.panelItem3.activeSelf);
        // Selling the single fragment adds 50 gold, shows that amount in the sell dialog and
        // removes the fragment's cell.
        Play.Do("call MainControl.ButtonSellItem3");
        Assert.Equal("750", main.goldText.text);
        Assert.Equal("+ 50", main.priceSellDialogText.text);
        Assert.False(main.panelItem3.activeSelf);
        Assert.Equal(new[] { 64 }, Ids(main));
        Assert.Null(Cell(main, 8));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Needs DataControl.RefreshItem to keep the bag's order: the bulk sell refreshes between choosing by position and removing.
    [Fact]
    public void BulkSellAfterAnUnequipSellsTheSelectedItem()
    {
        MainControl main = OpenBag(0, (32, 1), (48, 1), (64, 1));
        Tap(main, 32);
        Play.Do("call MainControl.ButtonAddItemToSlot");
        TapSlot(main, 0);
        Play.Do("call MainControl.ButtonRemoveSlotItem");
        // The unequipped Iron Armor comes back at the end of the bag, so the bulk sell must still
        // find it there rather than selling 48.
        Assert.Equal(new[] { 48, 64, 32 }, Ids(main));
        Play.Do("call MainControl.ButtonOpenPanelSellItem");
        Play.Do("tap toggleItemColor0");
        Play.Do("call MainControl.ButtonSellItemBagHero");
        Assert.Equal(200, main._Data.GetGold());
        Assert.Equal(new[] { 48, 64 }, Ids(main));
    }

    [Fact]
    public void ReopenedSellPanelStartsWithNothingSelected()
    {
        MainControl main = OpenBag(0, (32, 1), (48, 1));
        Play.Do("call MainControl.ButtonOpenPanelSellItem");
        Play.Do("tap toggleItemColor0");
        Assert.Equal("200", main.priceSellItemSelectedText.text);
        Play.Do("call MainControl.ButtonClosePanelSellItem");
        Play.Do("call MainControl.ButtonOpenPanelSellItem");
        Assert.Equal("0", main.priceSellItemSelectedText.text);
        Play.Do("call MainControl.ButtonSellItemBagHero");
        Assert.Equal(0, main._Data.GetGold());
        Assert.Equal(2, Ids(main).Length);
    }

    [Fact]
    public void ForgeTurnsTwentyFragmentsIntoTheirItem_FewerShowMissingFragment()
    {
        // Iron Armor Fragments (8, make Iron Armor 32), Storm Armor Fragments (28, make Storm Armor 60), 5 Iron Sword Fragments.
        MainControl main = OpenBag(0, (8, 25), (28, 20), (9, 5));
        Tap(main, 8);
        // The count is green because 25 reaches the 20 needed.
        Assert.Equal("<color=#00FF00>25</color> / 20", main.itemBagNumberText3.text);
        Play.Do("call MainControl.ButtonForge");
        Assert.True(main.panelDialogFree.activeSelf);
        Tap(main, 28);
        // Forging takes 20 fragments: 25 - 20 leaves 5 of item 8, item 28 drops to 0 and loses its
        // cell, and items 32 and 60 get cells.
        Play.Do("call MainControl.ButtonForge");
        Assert.Equal(5, main._Data.NumberItem(8));
        Assert.Equal(new[] { 8, 9, 32, 60 }, main._Spawn.lstItem.Select(g => g.GetComponent<ItemBagControl>().idItem));

        Tap(main, 9);
        // The count is red at 5 of 20; forging then opens the missing-fragment dialog and spends
        // nothing, and the dialog is gone 1.1 s later.
        Assert.Equal("<color=red>5</color> / 20", main.itemBagNumberText3.text);
        Play.Do("call MainControl.ButtonForge");
        Assert.True(main.panelDialogMissingFragment.activeSelf);
        Assert.False(main.panelItem3.activeSelf);
        Assert.Equal(5, main._Data.NumberItem(9));
        Play.Do("wait 1.1");
        Assert.False(main.panelDialogMissingFragment.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RuneUpgradeSpendsDebrisAndRaisesEveryHero_ShortOfDebrisOpensTheOffer_Level50Stays()
    {
        Play.NewSave();
        ObscuredPrefs.SetInt("Diamond", 80);
        // The fourth rune starts at level 50.
        ObscuredPrefs.SetString("Runes", "{\"level\":[0,0,0,50]}");
        MainControl main = Play.ToMain();
        // Life and attack rune debris bought in the shop (25 each for 40 diamonds).
        Play.Do("call ShopControl.ButtonOpenShop");
        // The two purchases spend all 80 diamonds.
        Play.Do("call ShopControl.ButtonBuyRuneLife");
        Play.Do("call ShopControl.ButtonBuyRuneAttack");
        Play.Do("call ShopControl.ButtonCloseShop");
        Play.Do("call MainControl.ButtonOpenPanelBag");
        int[] bare = Stats(main);
        Play.Do("call MainControl.ButtonClosePanelBag");

        Play.Do("call MainControl.ButtonOpenPanelRune");
        Play.Do("wait 0.1");
        Assert.Equal("25", main.preRuneNumber.text);
        Assert.Equal(" / 3", main.curRuneNumber.text);
        // For the life rune, level 0 to 1 costs 3 debris (25 - 3 = 22), and the next level costs
        // 6.
        Play.Do("call MainControl.ButtonUpgrateRune");
        Assert.Equal("Level:  1", main.runeLevelText.text);
        Assert.Equal("+ 205", main.runePowerText.text);
        Assert.Equal((22, " / 6"), (main._Data.NumberItem(6), main.curRuneNumber.text));
        // The 0.7 s wait lets the upgrade button turn back on; reaching level 2 leaves 22 - 6 = 16
        // debris.
        Play.Do("wait 0.7");
        Play.Do("call MainControl.ButtonUpgrateRune");
        Assert.Equal(16, main._Data.NumberItem(6));

        Play.Do("call RuneControl[1].ButtonClick");
        // Right after a rune is chosen, its upgrade button is off and the call does nothing.
        Assert.EndsWith("is off: nothing happens.", Commands.Run("call MainControl.ButtonUpgrateRune"));
        Play.Do("wait 0.7");
        Play.Do("call MainControl.ButtonUpgrateRune");
        Assert.Equal("Level:  1", main.runeLevelText.text);
        // The attack rune's level 1 gives 52 attack, shown as 52 x 10 = 520 power.
        Assert.Equal("+ 520", main.runePowerText.text);
        Assert.Equal(22, main._Data.NumberItem(4));
        Assert.Equal(new[] { 2, 1, 0, 50 }, main._Data.GetRune().level);

        Play.Do("call MainControl.ButtonClosePanelRune");
        Play.Do("call MainControl.ButtonOpenPanelBag");
        // Life rises by 2 x 205 = 410 and attack by 52, so power rises by 410 + 520 = 930.
        Assert.Equal(Plus(bare, 410, 52, 0, 0), Stats(main));
        Play.Do("call MainControl.ButtonClosePanelBag");

        // No defence debris: nothing is spent and the rune offer opens. Crit at level 50: its upgrade is not shown.
        Play.Do("call MainControl.ButtonOpenPanelRune");
        Play.Do("call RuneControl[2].ButtonClick");
        Play.Do("wait 0.7");
        Play.Do("call MainControl.ButtonUpgrateRune");
        Assert.Equal("PanelPromotionalRune(Clone)", Play.Live<Dialogs>().name);
        Play.Do("call Dialogs.ButtonClose");
        Play.Do("call RuneControl[3].ButtonClick");
        Assert.EndsWith("not shown: nothing happens.", Commands.Run("call MainControl.ButtonUpgrateRune"));
        Assert.Equal(new[] { 2, 1, 0, 50 }, main._Data.GetRune().level);
        Assert.Null(Play.Live<Dialogs>());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
