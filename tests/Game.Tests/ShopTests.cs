/*
 * Every test starts from a fresh save holding chosen gold and diamonds, reaches Main, then taps
 * through Play.Do and checks the saved ObscuredPrefs values, bag contents, UI texts and the scene
 * paths that the "show" command lists. Cooldowns are passed by moving a stored date back with
 * Play.Ago and then reopening a panel or waiting a frame. Store purchases run through
 * UnityPurchasing: unpaid taps must grant nothing, MakeNextPurchasePaid makes the next purchase go
 * through to a refused receipt, and PayManager.BuySuccess is called directly to check what a grant
 * gives. Every test ends by asserting that the engine logged no exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The shops, the lucky draw, the store purchases and VIP, tapped from the main screen as a player would.
public class ShopTests
{
    /// <summary>
    /// Reaches Main on a new save with the given balances, then clears MNPopup.Last, so any popup a
    /// test later sees came from its own taps.
    /// </summary>
    static MainControl ToMain(int gold, int diamond)
    {
        // This must come first: NewSave points the save folder at a new directory and reloads
        // PlayerPrefs, so values set before it would land in the previous save.
        Play.NewSave();
        ObscuredPrefs.SetInt("Gold", gold);
        ObscuredPrefs.SetInt("Diamond", diamond);
        MainControl main = Play.ToMain();
        MNPopup.Last = null;
        return main;
    }

    /// <summary>
    /// With id 0, every item counts. The sum is over numberItem, so stacks split across entries add
    /// up: entries (109, 20) and (109, 5) give 25.
    /// </summary>
    static int BagUnits(int id = 0)
    {
        return DataControl.Instance.GetItemBag().lstItems.Where(i => id == 0 || i.idItem == id).Sum(i => i.numberItem);
    }

    /// <summary>
    /// With price + 10 diamonds, the first buy leaves 10. For example, 100 - 90 = 10. The second
    /// buy is 80 short, so nothing changes, the diamond offer opens and the fail sound plays.
    /// </summary>
    [Theory]
    [InlineData("ButtonBuyFragmentLava", 109, 25, 90)]
    public void DiamondShopSellsItemsAndShortOfDiamondsOpensTheDiamondOffer(string button, int id, int number, int price)
    {
        ShopControl shop = ToMain(0, price + 10)._Shop;
        Play.Do("call ShopControl.ButtonOpenShop");
        Play.Do("call ShopControl." + button);
        Assert.Equal(10, ObscuredPrefs.GetInt("Diamond"));
        Assert.Equal(number, BagUnits(id));
        Assert.Equal("ItemInfo/item_name_" + id, shop.nameText.text);
        Assert.Equal("x" + number, shop.numberText.text);

        Play.Do("call ShopControl." + button);
        Assert.Equal(10, ObscuredPrefs.GetInt("Diamond"));
        Assert.Equal(number, BagUnits(id));
        // The trailing newline makes this match the panel's own line in the listing, not a path
        // that only runs through it to a child.
        Assert.Contains("Canvas/parentTop/PanelShopDiamond(Clone)\n", Play.Do("show"));
        Assert.Same(AudioManager.Instance.audioFail, AudioManager.Instance.audioSource.lastPlayed);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Five claims make up the day; each gift falls within 1000 to 1499 gold.
    /// </summary>
    [Fact]
    public void FreeGoldGivesOneThousandTo1499ThenWaitsItsCooldownFiveTimesADay()
    {
        MainControl main = ToMain(0, 0);
        ShopControl shop = main._Shop;
        Play.Do("call ShopControl.ButtonOpenShop");
        // waits[k] is the cooldown in minutes after claim k + 1. There are only four because the
        // fifth claim ends the day.
        int[] waits = { 8, 8, 10, 15 };
        for (int claim = 0; claim < 5; claim++)
        {
            Assert.Equal("main_ui_receive", shop.timeText.text);
            Assert.True(shop.receiveFreeGoldButton.enabled);
            int before = ObscuredPrefs.GetInt("Gold");
            Play.Do("call ShopControl.ButtonReceiveGold");
            int gift = ObscuredPrefs.GetInt("Gold") - before;
            Assert.InRange(gift, 1000, 1499);
            // A gift of 1234 shows as "x 1234".
            Assert.Equal("x " + gift, main.numberFreeText[0].text);
            Assert.False(shop.receiveFreeGoldButton.enabled);
            // The fifth claim has no cooldown to test, so the loop stops here.
            if (claim == 4) break;
            Play.Do("wait 1");
            // One frame after a claim, the label has turned into a "minutes : seconds" countdown.
            Assert.Matches(@"^\d+ : \d+$", shop.timeText.text);

            // Not long enough yet, then long enough: the shop opened again offers the next gift.
            Play.Ago("TimeShop", TimeSpan.FromMinutes(waits[claim] - 1));
            // Closing and reopening comes before each check, so the check sees the shop as it
            // opens with the moved date. One minute short of the cooldown, the gift must still be
            // locked.
            Play.Do("call ShopControl.ButtonCloseShop");
            Play.Do("call ShopControl.ButtonOpenShop");
            Assert.False(shop.receiveFreeGoldButton.enabled);
            // Exactly the cooldown back; the next pass then expects the gift to be offered.
            Play.Ago("TimeShop", TimeSpan.FromMinutes(waits[claim]));
            Play.Do("call ShopControl.ButtonCloseShop");
            Play.Do("call ShopControl.ButtonOpenShop");
        }
        // At the cap the shop still opens, with no countdown to show.
        Play.Do("call ShopControl.ButtonCloseShop");
        Play.Do("call ShopControl.ButtonOpenShop");
        // At the cap, the claim button's object is hidden rather than only disabled.
        Assert.False(shop.receiveFreeGoldButton.gameObject.activeSelf);
        Assert.Equal(5, DataControl.Instance.GetFreeGift().freeData[1]);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The shop pages through three sets. The first shows item 32; Left shows 44; Left again shows
    /// the set whose fourth list starts at 55, named armor_Lava_name; Right goes back to 44.
    /// </summary>
    [Fact]
    public void ItemShopShowsTheThreeSetsAndGivesAFreeFragment()
    {
        MainControl main = ToMain(0, 0);
        ItemShopControl itemShop = main._ItemShop;
        Play.Do("call ItemShopControl.ButtonOpenPanelItemShop");
        Assert.Equal("ItemInfo/item_name_32", itemShop.itemIdexText1[0].text);
        Play.Do("call ItemShopControl.ButtonLeft");
        Assert.Equal("ItemInfo/item_name_44", itemShop.itemIdexText1[0].text);
        Play.Do("call ItemShopControl.ButtonLeft");
        Assert.Equal("ItemInfo/item_name_55", itemShop.itemIdexText4[0].text);
        Assert.Equal("armor_Lava_name", itemShop.nameRightFrameText.text);
        Play.Do("call ItemShopControl.ButtonRight");
        Assert.Equal("ItemInfo/item_name_44", itemShop.itemIdexText1[0].text);

        Assert.Equal("main_ui_receive", itemShop.timeText.text);
        Play.Do("call ItemShopControl.ButtonReceiveFreeFragment");
        Assert.Equal(1, BagUnits());
        int id = DataControl.Instance.GetItemBag().lstItems[0].idItem;
        // Range(13, 19) is 13 through 31, so a valid fragment id is 9, 10, 11 or 13 to 31.
        Assert.Contains(id, new[] { 9, 10, 11 }.Concat(Enumerable.Range(13, 19)));
        Assert.Equal("ItemInfo/item_name_" + id, main.nameFreeText[0].text);
        Assert.Equal("x 1", main.numberFreeText[0].text);
        Assert.False(itemShop.btnFreeFragment.enabled);
        Play.Do("wait 1");
        // Just after the claim, the countdown reads 13 or 14 minutes.
        Assert.Matches(@"^1[34] : \d+$", itemShop.timeText.text);
        // The claim date moved 75.5 minutes back re-enables the button after a single frame,
        // without reopening the panel.
        Play.Ago("FreeFragment", TimeSpan.FromMinutes(75.5));
        Play.Do("wait 1");
        Assert.True(itemShop.btnFreeFragment.enabled);

        // After the fifth fragment of the day the item shop still opens.
        for (int claim = 1; claim < 5; claim++) DataControl.Instance.SetFreeGift(3);
        // The first claim plus four SetFreeGift(3) calls make five for the day; reopening must not
        // throw.
        Play.Do("call ItemShopControl.ButtonOpenPanelItemShop");
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The player starts with once + ten of one currency. For Gold that is 90000: the free draw
    /// leaves 90000, Rebuy leaves 80000, the ten-draw leaves 0, and the last Rebuy is refused.
    /// </summary>
    [Theory]
    [InlineData("Gold", 10000, 80000, "PanelShopGold")]
    [InlineData("Diamond", 50, 400, "PanelShopDiamond")]
    public void LuckyDrawIsFreeOnceThenPaidAndShortOpensTheOffer(string kind, int once, int ten, string offer)
    {
        // Only the currency being drawn with is funded; the other stays at 0.
        MainControl main = ToMain(kind == "Gold" ? once + ten : 0, kind == "Gold" ? 0 : once + ten);
        LeftFrameControl left = main._Left;
        Play.Do("call LeftFrameControl.ButtonOpenPanelBuyItem");
        Play.Do("wait 1");
        Assert.Equal("main_ui_free", kind == "Gold" ? left.freeGoldText.text : left.freeDiamondText.text);

        Play.Do("call LeftFrameControl.ButtonOpenOnceBy" + kind);
        Assert.Equal(once + ten, ObscuredPrefs.GetInt(kind));
        Assert.Equal(1, BagUnits());
        Assert.True(left.panelShowBuyedItem.activeSelf);
        Assert.StartsWith("ItemInfo/item_name_", left.itemNameBuyedText[0].text);
        // Each shown drawn item has an itemBuyedImage under its own itemBuyedObject slot, so the
        // match count equals the number of items shown.
        Assert.Single(Regex.Matches(Play.Do("show"), "/itemBuyedObject\\d/itemBuyedImage"));
        // With the free draw spent, the label now shows the single-draw price.
        Assert.Equal(once.ToString(), kind == "Gold" ? left.freeGoldText.text : left.freeDiamondText.text);

        Play.Do("call LeftFrameControl.ButtonRebuy");
        Assert.Equal(ten, ObscuredPrefs.GetInt(kind));
        Assert.Equal(2, BagUnits());
        Play.Do("call LeftFrameControl.ButtonOpenTenBy" + kind);
        Assert.Equal(0, ObscuredPrefs.GetInt(kind));
        // One item from the free draw, one from the paid single draw, and ten from the ten-draw
        // make 12.
        Assert.Equal(12, BagUnits());
        Assert.Equal(10, Regex.Matches(Play.Do("show"), "/itemBuyedObject\\d/itemBuyedImage").Count);

        // With the balance at 0, the repeated draw can't be paid: the bag stays at 12, and the
        // currency's offer panel opens with the fail sound.
        Play.Do("call LeftFrameControl.ButtonRebuy");
        Assert.Equal(0, ObscuredPrefs.GetInt(kind));
        Assert.Equal(12, BagUnits());
        Assert.Contains("Canvas/parentTop/" + offer + "(Clone)\n", Play.Do("show"));
        Assert.Same(AudioManager.Instance.audioFail, AudioManager.Instance.audioSource.lastPlayed);

        // Hours later the draw is free again.
        Play.Ago("FreeDial" + kind, TimeSpan.FromHours(6.5));
        // The date moved 6.5 hours back makes the draw free on the next opening.
        Play.Do("call LeftFrameControl.ButtonOpenPanelBuyItem");
        Assert.Equal("main_ui_free", kind == "Gold" ? left.freeGoldText.text : left.freeDiamondText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Each buy button asks the store for a registered product: unpaid, nothing comes; paid, the receipt is refused.
    [Theory]
    [InlineData("ShopControl.ButtonOpenShop ShopControl.ButtonBuy60Diamond", PayManager.diamond_60)]
    [InlineData("ItemShopControl.ButtonOpenPanelItemShop ItemShopControl.ButtonBuyItem", PayManager.item3Package)]
    [InlineData("ItemShopControl.ButtonOpenPanelItemShop ItemShopControl.ButtonLeft ItemShopControl.ButtonBuyItem", PayManager.item2Package)]
    [InlineData("ItemShopControl.ButtonOpenPanelItemShop ItemShopControl.ButtonRight ItemShopControl.ButtonBuyItem", PayManager.item1Package)]
    public void BuyButtonsAskTheStoreAndGrantNothingUnpaidOrRefused(string taps, string product)
    {
        MainControl main = ToMain(100, 100);
        string[] buttons = taps.Split(' ');
        var console = new StringWriter();
        // Console.Out is swapped for a StringWriter around the taps, so the store's purchase log
        // can be searched, and then put back.
        TextWriter was = Console.Out;
        Console.SetOut(console);
        foreach (string button in buttons) Play.Do("call " + button);
        Console.SetOut(was);
        // Unpaid, the store reports a UserCancelled failure for this product id, and no popup
        // opens.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + product + "', PurchaseFailureReason: UserCancelled", console.ToString());
        Assert.Null(MNPopup.Last);

        // Only the last button is tapped again, because the earlier taps left the buying panel
        // already open.
        UnityEngine.Purchasing.UnityPurchasing.MakeNextPurchasePaid();
        Play.Do("call " + buttons.Last());
        // The ?. makes a missing popup fail the assert instead of throwing. After the refused
        // receipt, the balances, the bag and both success dialogs must be untouched.
        Assert.Equal("Payment failed!!!", MNPopup.Last?.Message);
        Assert.Equal(100, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal(100, ObscuredPrefs.GetInt("Diamond"));
        Assert.Equal(0, BagUnits());
        Assert.False(main._Shop.dialogObject.activeSelf);
        Assert.False(main._ItemShop.panelSuccess.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData(PayManager.diamond_60, 0, 60)]
    [InlineData(PayManager.coin_66666, 133333, 0)]
    public void BuySuccessGrantsWhatTheProductSells(string product, int gold, int diamond)
    {
        MainControl main = ToMain(100, 100);
        PayManager.BuySuccess(product);
        // One frame lets the main screen's labels show the new balances.
        Play.Do("wait 1");
        Assert.Equal(100 + gold, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal(100 + diamond, ObscuredPrefs.GetInt("Diamond"));
        Assert.Equal((100 + gold) + "", main.goldText.text);
        Assert.Equal((100 + diamond) + "", main.diamondText.text);
        // Each row grants only gold or only diamonds, so the sum is the granted amount: "x60" or
        // "x133333".
        Assert.Equal("x" + (gold + diamond), main._Shop.numberText.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// item1Package grants one each of ids first to first + 3, shown in success slots 0 to 3, four
    /// units in all.
    /// </summary>
    [Theory]
    [InlineData(PayManager.item1Package, 52)]
    public void BuySuccessOfAnItemPackageGivesItsSet(string product, int first)
    {
        MainControl main = ToMain(0, 0);
        PayManager.BuySuccess(product);
        Assert.True(main._ItemShop.panelSuccess.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(1, BagUnits(first + i));
            Assert.Equal("ItemInfo/item_name_" + (first + i), main._ItemShop.successItemNameText[i].text);
        }
        Assert.Equal(4, BagUnits());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void VipIsAskedOfTheStoreAndGrantedOnlyBehindTheCheck()
    {
        ToMain(0, 0);
        Play.Do("call LeftFrameControl.ButtonOpenPanelVip");
        Assert.Contains("Canvas/parentTop/PanelVip(Clone)/packageObject\n", Play.Do("show"));
        Play.Do("call Dialogs.ButtonBuy");
        Assert.Null(MNPopup.Last);
        UnityEngine.Purchasing.UnityPurchasing.MakeNextPurchasePaid();
        Play.Do("call LeftFrameControl.ButtonBuyVip");
        Assert.Equal("Payment failed!!!", MNPopup.Last?.Message);
        // A typed line reaches neither the grant nor a private method, and a bad argument only answers.
        Assert.EndsWith("is granted by a paid purchase only: buy it in the store.", Commands.Run("call LeftFrameControl.BuyVipSuccess"));
        Assert.StartsWith("No button calls", Commands.Run("call LeftFrameControl.ReceiveReward 1 1 1 97 99999"));
        Assert.StartsWith("Bad arguments", Commands.Run("call TopControl.ButtonBuy x"));
        // None of the attempts above granted VIP or diamonds.
        Assert.Equal(0, DataControl.Instance.vip);
        Assert.Equal(0, DataControl.Instance.GetDiamond());

        // What the fight reads for its doubled gold pickups and single-hero exp (GoldControl, PlayerControl).
        PayManager.BuySuccess(PayManager.vip);
        // After the grant, vip is 1, the package flag turnOff[6] is set and the VIP panel closes.
        // Reopening it shows the panel without its package offer.
        Play.Do("wait 1");
        Assert.Equal(1, DataControl.Instance.vip);
        Assert.Equal(1, DataControl.Instance.GetTurnOffPackage().turnOff[6]);
        Assert.DoesNotContain("PanelVip", Play.Do("show"));
        Play.Do("call LeftFrameControl.ButtonOpenPanelVip");
        string screen = Play.Do("show");
        Assert.Contains("Canvas/parentTop/PanelVip(Clone)\n", screen);
        Assert.DoesNotContain("PanelVip(Clone)/packageObject", screen);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void VipDoublesGoldPickupsAndSingleHeroExpInTheFight()
    {
        ToMain(0, 0);
        Play.Do("call LeftFrameControl.ButtonOpenPanelVip");
        PayManager.BuySuccess(PayManager.vip);
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 5");
        Play.Do("call MapControl.ButtonLevel1");
        // Seeds UnityEngine.Random before the fight loads, so its random draws start from the same
        // state on every run.
        UnityEngine.Random.InitState(1);
        Play.Do("call MapControl.ButtonOpenGamePlay");
        Play.Do("wait 6");
        GameManager game = Play.Live<GameManager>();
        PlayerControl hero = Assert.Single(Play.Live<UIGamePlayController>().lstTrooper).GetComponent<PlayerControl>();

        // Each coin carries its enemy's drop until the hero walks over it; the save gains twice that.
        var coins = new Dictionary<GoldControl, int>();
        int picked = 0;
        // Up to 900 steps of 0.1 s, 90 seconds of fight time, until the first coin is picked up.
        for (int t = 0; t < 900 && picked == 0; t++)
        {
            int gold = ObscuredPrefs.GetInt("Gold"), exp = game.countExp;
            Play.Do("touch ButtonAttack");
            Play.Do("wait 0.1");
            // On the first step that gives exp, the hero's own exp must be twice what the game
            // counted.
            if (exp == 0 && game.countExp > 0) Assert.Equal(2 * game.countExp, hero.expNow);
            // A destroyed coin compares equal to null under Unity's ==, so it counts as picked up,
            // with the drop recorded when it was first seen. ToList lets entries be removed while
            // looping.
            foreach (GoldControl coin in coins.Keys.Where(c => c == null).ToList())
            {
                picked += coins[coin];
                coins.Remove(coin);
            }
            // Before any pickup, gold must not change; the loop ends on the step with the first
            // pickup, so picked is that step's haul. A drop of 7 must add 14.
            Assert.Equal(2 * picked, ObscuredPrefs.GetInt("Gold") - gold);
            // TryAdd keeps a coin's first recorded drop and adds coins that have just spawned.
            foreach (GoldControl coin in UnityEngine.Object.FindObjectsOfType<GoldControl>()) coins.TryAdd(coin, coin.enemyDropGold);
        }
        Assert.True(picked > 0 && game.countExp > 0);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
