// The Main scene (main screen): hero, bag, skill and rune panels (MainControl), shop, top bar, left frame (missions,
// 30-day sign-in, dial), item shop, tutorial, the bag cell prefab, and the lasting AudioManager. Closed panels start
// hidden and hold their own parts; what the main screen shows at once is active.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject bagCell, starFly;

    /// <summary>
    /// The order of steps matters. Controllers are created and cross-referenced, then Fill makes
    /// their fields, then Into and IntoEach group the objects Fill made. Next OnClick wires buttons
    /// that exist only after Fill, and a last pass gives every button an Image.
    /// </summary>
    static partial void BuildMain()
    {
        // The data, recipe, sprite and audio objects sit outside the canvas that holds the
        // screen's panels.
        var data = Wiring.Add<DataControl>("Data");
        Wiring.Add<HeroRecipe>("HeroRecipe");
        Wiring.Fill(Wiring.Add<SpriteControl>("SpriteControl"), "", "itemSprites=120");
        // The lengths string sizes the clip arrays, for example audioEnemyDie=34 gives 34 entries.
        // The attack clip array is then replaced by named clips just below.
        AudioManager audio = Wiring.Fill(Wiring.Add<AudioManager>("AudioManager"), "", "audioBeHit=2 audioOther=3 audioPlayer=5 audioEnemyDie=34");
        // The heroes' attack sounds, named as the skeletons' soundEvent events name them.
        audio.audioPlayerAttack = "pugong_01 pugong_02 pugong_03 pugong_04 pugong_05 jineng1 jineng2 jineng3".Split(' ')
            .Select(n => new AudioClip { name = n }).ToArray();

        // This root has a RectTransform but no Canvas component; every panel hangs under it, and
        // the final loop searches it for buttons.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        // parentTop is one object shared by the shop, top bar and left frame (see the assignments
        // below).
        RectTransform parentTop = Ui<RectTransform>("parentTop", canvas);
        // Each controller is created under the canvas with Ui, so its GameObject is named as the
        // string given. RightFrameControl is created but not kept in a variable.
        var main = Ui<MainControl>("MainControl", canvas);
        var shop = Ui<ShopControl>("ShopControl", canvas);
        var top = Ui<TopControl>("TopControl", canvas);
        var left = Ui<LeftFrameControl>("LeftFrameControl", canvas);
        Ui<RightFrameControl>("RightFrameControl", canvas);
        var itemShop = Ui<ItemShopControl>("ItemShopControl", canvas);
        var spawn = Ui<SpawnItemControl>("SpawnItemControl", canvas);
        var tut = Ui<TutorialIndex>("TutorialIndex", canvas);
        Transform mt = main.transform;

        // Chained assignments hand every controller the same instances. For example, the shop that
        // main._Shop sees is the same one tut, left and top see.
        main._Shop = tut._Shop = left._Shop = top._Shop = shop;
        main._Top = shop._Top = left._Top = top._Top = top;
        main._Left = top._Left = left;
        main._Data = shop._Data = left._Data = data;
        // MainControl has both _ItemShop and _itemShop, and both get the same item shop.
        main._ItemShop = main._itemShop = itemShop;
        main._Spawn = tut._SpawnItem = spawn;
        main._SelectHero = SharedSelectHero;
        // Every controller that refers back to the main screen gets this one MainControl.
        shop._Main = top._Main = left._Main = itemShop._Main = spawn._Main = tut._Main = main;
        shop.parentTop = top.parentTop = left.parentTop = parentTop;

        // MainControl: the parts Fill can't make (canvases, rect sizes, slot and rune cells, prefabs).
        main.lstImageScroll = Ui<Image>("lstImageScroll", 5, mt);
        // Tags are one-based while indices are zero-based: cell 0 gets ScrollHero1 and cell 4 gets
        // ScrollHero5. Each cell also gets its own Canvas and Animator.
        for (int i = 0; i < 5; i++)
        {
            main.lstImageScroll[i].tag = "ScrollHero" + (i + 1);
            main.lstImageScroll[i].gameObject.AddComponent<Canvas>();
            main.lstImageScroll[i].gameObject.AddComponent<Animator>();
        }
        // The array form of Ui names cells by index, so this makes smallStarHero0 to
        // smallStarHero4, all visible.
        main.smallStarHero = Ui<Image>("smallStarHero", 5, mt);
        main.bigStarHero = Ui<Image>("bigStarHero", 5, mt);
        main.btnHeroSkill = Ui<Image>("btnHeroSkill", 3, mt).Select(b => b.gameObject).ToArray();
        main.btnSkill = Ui<Image>("btnSkill", 3, mt).Select(b => b.gameObject).ToArray();
        main.contentBag = Ui<RectTransform>("contentBag", mt).gameObject;
        // The bag's four slot cells are ItemSlotControls, stored by their GameObjects.
        main.slotBagObject = Slots<ItemSlotControl>("slotBagObject", mt).Select(s => s.gameObject).ToArray();
        // Here T is Image, so Slots adds a separate ItemSlotControl to each of the four cells.
        main.slotInfoSkillImage = Slots<Image>("slotInfoSkillImage", mt);
        RuneControl[] runes = Ui<RuneControl>("runeObject", 4, mt);
        // Each rune gets runeID 0 to 3 and runeName Rune/rune_name_1 to _4, with _Main set before
        // Fill runs. The Button is added to the GameObject Fill returns.
        for (int i = 0; i < 4; i++) { runes[i].runeID = i; runes[i].runeName = "Rune/rune_name_" + (i + 1); runes[i]._Main = main; Wiring.Fill(runes[i]).gameObject.AddComponent<Button>(); }
        main.runeObject = runes.Select(r => r.gameObject).ToArray();
        // The first rune starts out as the selected rune.
        main.runeIndexObject = main.runeObject[0];
        // The free-gold video dialog starts hidden, and is linked to main both ways.
        var video = Ui<WatchVideoDialog>("_dialogGoldFree", mt, true);
        video._main = main;
        main._dialogGoldFree = video.gameObject;
        // The chained assignment keeps the static cache and the MainControl field on one asset,
        // built only the first time.
        main.starFlyPrefabs = starFly = starFly ?? EngineLoop.BuildAsset(() => new GameObject("StarFly", typeof(RectTransform)));
        // The first string passed to Fill lists the parts given to it as hidden. The second sizes
        // each array, for example sprSkill=15 and redPointMain=13.
        Wiring.Fill(main, "ArrowPlayGame panelHero panelCheckHeroSkill panelIndexUpgrateStar panelMissingItem panelBag " +
            "panelDialogSell panelInfoItem panelItem2 panelItem3 panelDialogMissingFragment panelInfoSlotItem panelUpgrateItem " +
            "panelUpgrateSlotItem panelShowPowerUpgrateSlot panelSellItem panelInfoSkill panelDialogMaxLevelSkill panelCheckSkill " +
            "panelRune panelRunePower panelDialogFree effectSlotItem runeUpgrateEffect redPointMain effectFree redPoint " +
            "compareObject ItemIndexObject",
            "HeroAsset=5 packageObject=8 heroTopImage=5 heroSprite=5 animHeroScroll=5 lockObject=5 chooseHeroBgObj=5 " +
            "nameSkillText=3 nameSkillNotUnlockText=3 nameAndNumberItemUpgrateStar1=2 nameAndNumberItemUpgrateStar2=2 " +
            "preIndexUpgrateStarText=4 curIndexUpgrateStarText=4 infoIndexBagText=4 starBagImage=5 redPoint=4 " +
            "selectBagHeroImage=5 itemBagInfoText=4 itemRDPropertyText=6 itemBagCompareText=4 itemBagCompareImage=4 " +
            "compareObject=4 itemSlotInfoText=4 itemRdPropertySlotText=6 effectSlotItem=4 property1Text=2 property2Text=2 " +
            "property1SlotText=2 property2SlotText=2 heroUpgrateSlotSprite=5 toggleItemColor=4 toggleItemLevel=4 " +
            "starInfoSkillImage=5 infoInfoSkillText=4 selectInfoSkillHeroImage=5 nameSkillInfoText=3 sprSkill=15 " +
            "infoSkill1text=4 infoSkill2text=4 infoSkill3text=4 btnUpgrateSkillObject=3 priceUpgrateSkillobject=3 " +
            "runeIndexText=4 runeSprite=4 runeHeroPowerGameObject=5 effectRune=4 buttonBagHeroImage=5 " +
            "buttonInfoSkillHeroImage=5 frameHeroUnlocked=2 frameHeroNotUnlock=2 frameSkillNotUnlock=3 " +
            "headHeroButtonSprite=5 priceHeroObject=4 itemFreeImage=2 nameFreeText=2 numberFreeText=2 redPointMain=13 effectFree=5");
        // The hero panel holds hero 0's description and skill icons until the hero changes.
        main.heroDescriptionText.text = "des_Lava";
        // This reads sprSkill entries 0 to 2 into the three hero skill buttons. It needs Fill to
        // have made sprSkill and Ui<Image> to have given each button its Image.
        for (int i = 0; i < 3; i++) main.btnHeroSkill[i].GetComponent<Image>().sprite = main.sprSkill[i];
        // Panels hold their parts, inner panels first.
        Wiring.Into(main, main.panelCheckHeroSkill, "checkHeroSkillAnim");
        Wiring.Into(main, main.panelIndexUpgrateStar, "preIndexUpgrateStarText curIndexUpgrateStarText");
        Wiring.Into(main, main.panelMissingItem, "missingItemImage nameMissingText numberMissingItemText");
        Wiring.Into(main, main.btnUpgrateAndPriceStarObject, "btnUpgrateStar priceUpgrateStarText");
        // The two not-unlocked frames hold different parts. Frame 0 gets the price and name, and
        // frame 1 gets the locked skill frames.
        Wiring.Into(main, main.frameHeroNotUnlock[0], "priceHeroObject nameHeroFrameNotUnlockText");
        Wiring.Into(main, main.frameHeroNotUnlock[1], "frameSkillNotUnlock");
        Wiring.Into(main, main.frameHeroUnlocked[0], "nameHeroFrameUnlockedText");
        // panelHero's list names the inner panels and the star-upgrade object, which were filled
        // just above, so they arrive already holding their parts.
        Wiring.Into(main, main.panelHero, "heroDescriptionText heroTopImage lstImageScroll animHeroScroll lockObject panelCheckHeroSkill " +
            "chooseHeroBgObj btnHeroSkill nameSkillText nameSkillNotUnlockText starPoint starParent " +
            "btnUpgrateAndPriceStarObject smallStarHero bigStarHero itemUprateStar1 itemUprateStar2 " +
            "nameAndNumberItemUpgrateStar1 nameAndNumberItemUpgrateStar2 panelIndexUpgrateStar panelMissingItem " +
            "frameHeroUnlocked frameHeroNotUnlock nameHeroText heroObject btnFreeHeroFragment timeHeroFragmentText");
        Wiring.Into(main, main.panelDialogSell, "priceSellDialogText");
        Wiring.Into(main, main.panelItem2, "itemBagSellText2 itemBagNameText2 itemBagNumberText2 itemBagImage2");
        Wiring.Into(main, main.panelItem3, "itemBagSellText3 itemBagNameText3 itemBagNumberText3 itemBagImage3 newItemImage " +
            "nameNewItemText levelNewItemText propertyNewItemText1 propertyNewItemText2");
        Wiring.Into(main, main.panelInfoItem, "itemBagName itemBagSellText itemLevelText itemBagImage itemBagInfoText " +
            "itemRDPropertyText itemBagCompareText itemBagCompareImage compareObject");
        Wiring.Into(main, main.panelInfoSlotItem, "itemSlotBagName itemSlotInfoText levelSlotItemText itemSlotImage itemSlotSellText " +
            "itemRdPropertySlotText");
        Wiring.Into(main, main.panelUpgrateItem, "property2Obj btnUpgrateObject priceUpgrateObject btnOpenPanelHero itemUpgrateImage " +
            "itemUpgrateNameText levelItemUpgrateText property1Text property2Text priceUpgrateText");
        Wiring.Into(main, main.panelUpgrateSlotItem, "property2SlotObj btnUpgrateSlotObject priceUpgrateSlotObject btnOpenPanelHeroSlot " +
            "itemUpgrateSlotImage itemUpgrateSlotNameText levelItemUpgrateSlotText property1SlotText property2SlotText priceUpgrateSlotText");
        Wiring.Into(main, main.panelShowPowerUpgrateSlot, "heroImageUpgrateSlotImage powerUpgrateSlotText powerArrowImage");
        Wiring.Into(main, main.panelSellItem, "toggleItemColor toggleItemLevel priceSellItemSelectedText");
        // All eight sell toggles (four colour, four level) call the same handler. The toggle's new
        // value is ignored, so a tap command flipping any of them triggers it.
        foreach (Toggle t in main.toggleItemColor.Concat(main.toggleItemLevel)) t.onValueChanged.AddListener(_ => main.OnChageValueToggleSellItem());
        // panelBag takes the item panels gathered above, so it must come after them.
        Wiring.Into(main, main.panelBag, "bagHeroAnim levelText expBarBagImage infoIndexBagText powerBagText starBagImage redPoint " +
            "contentBag selectBagHeroImage panelDialogSell nameBagHeroText panelInfoItem panelItem2 panelItem3 " +
            "panelDialogMissingFragment slotBagObject effectSlotItem panelInfoSlotItem panelUpgrateItem panelUpgrateSlotItem " +
            "panelShowPowerUpgrateSlot panelSellItem buttonBagHeroImage leftBagObject rightBagObject");
        Wiring.Into(main, main.panelCheckSkill, "checkSkillAnim");
        Wiring.Into(main, main.panelInfoSkill, "infoSkillHeroAnim expBarInfoSkillImage starInfoSkillImage infoInfoSkillText " +
            "powerInfoSkillText levelInfoSkillText selectInfoSkillHeroImage panelDialogMaxLevelSkill nameSkillInfoText " +
            "nameInfoHeroText slotInfoSkillImage panelCheckSkill btnSkill infoSkill1text infoSkill2text infoSkill3text " +
            "btnUpgrateSkillObject priceUpgrateSkillobject buttonInfoSkillHeroImage leftInfoSkillObject rightInfoSkillObject");
        Wiring.Into(main, main.panelRunePower, "runePowerText runeHeroPowerGameObject");
        Wiring.Into(main, main.frameUpgrateRune, "btnUpgrateRune");
        Wiring.Into(main, main.panelRune, "runeObject runeIndexText runeLevelText runeNameText runeTopImage indexPlusText nameIndexText " +
            "runeBotImage preRuneNumber curRuneNumber frameUpgrateRune panelRunePower effectRune runeUpgrateEffect " +
            "runeEffectObject btnFreeRune timeRuneText");
        // The free items number two, as do their name and number texts in Fill's lengths. IntoEach
        // pairs each itemFreeImage entry with its own texts before the images go into
        // panelDialogFree.
        Wiring.IntoEach(main, "itemFreeImage", "nameFreeText numberFreeText");
        Wiring.Into(main, main.panelDialogFree, "itemFreeImage");

        // The shop with its store price labels, the hero purchase dialog and the free gold.
        Wiring.Fill(shop, "panelShop dialogObject dialogObjectTemp panelDialogUnlockHero",
            "heroAssetPvP=5 btnOpenPanelBuyHerObject=4 heroAsset=4 skillSprite=12");
        // Price labels are created for six store products, each named after its product id and
        // placed under panelShop.
        foreach (string id in new[] { PayManager.diamond_60, PayManager.diamond_300, PayManager.diamond_800,
                     PayManager.coin_20000, PayManager.coin_66666, PayManager.coin_150000 })
            Price(id, shop.panelShop.transform);
        Wiring.Into(shop, shop.panelShop, "timeText receiveFreeGoldButton");
        Wiring.Into(shop, shop.dialogObject, "itemImage nameText numberText");
        Wiring.Into(shop, shop.panelDialogUnlockHero, "animDialogUnlockHero nameDialogUnlockHeroText");

        // The top bar: settings, bundles, buy-all-heroes, contest and PvP (their dialogs are Resources prefabs).
        top.buttonBuyAllHeroObject = main.buttonBuyAllHeroObject;
        // The top bar's Fill runs after buttonBuyAllHeroObject is copied from main, so the top bar
        // uses main's button.
        Wiring.Fill(top, "dialogObjectTemp panelBuyed panelSetting panelBuyAllHero panelDialogAllHero contestTemp pvpSelect",
            "itemBuyedObject=6 itemImageBuyed=6 itemNumberText=6 musicSprite=2 audioSprite=2 itemUnlockAllHero=4 " +
            "nameUnlockAllHeroText=4 numberUnlockAllHeroText=4");
        // Six bought-item rows each take their own image and number text, and then all the rows go
        // into panelBuyed.
        Wiring.IntoEach(top, "itemBuyedObject", "itemImageBuyed itemNumberText");
        Wiring.Into(top, top.panelBuyed, "itemBuyedObject");
        Wiring.Into(top, top.panelSetting, "btnMusicImage btnAudioImage");
        Wiring.IntoEach(top, "itemUnlockAllHero", "nameUnlockAllHeroText numberUnlockAllHeroText");
        Wiring.Into(top, top.panelDialogAllHero, "itemUnlockAllHero");

        // The left frame: ten missions, the 30 sign-in days, VIP, gift code and the dial.
        SignRewardControl[] days = Ui<SignRewardControl>("loginMissionDay", 30, left.transform);
        // Sign-in days get idDay 1 to 30, so days[0] is day 1. Their links are set before Fill,
        // and each day gets a Button so it can be tapped.
        for (int i = 0; i < 30; i++)
        {
            days[i].idDay = i + 1;
            days[i]._Left = left;
            days[i]._Main = main;
            days[i]._Shop = shop;
            days[i].gameObject.AddComponent<Button>();
            Wiring.Fill(days[i], "tickObject");
        }
        left.loginMissionDay = days.Select(d => d.gameObject).ToArray();
        // There are ten mission rows of each kind, matching the ten ButtonReceive handlers wired
        // below.
        Wiring.Fill(left, "panelMission panelReceived panelLoginMission panelDialogSignReward dialogObjectTemp panelGiftCode " +
            "panelBuyItem panelShowBuyedItem",
            "itemImage=10 nameMission=10 infomationMission=10 taskValueNumber=10 missionButton=10 missionBaseImage=10 " +
            "textButtonMissionText=10 itemDialogSignRewardObject=3 itemDialogSignRewardImage=3 numberDialogSignRewardText=3 " +
            "nameDialogSignRewardText=3 itemBuyedObject=10 itemBuyedImage=10 itemNameBuyedText=10");
        // panelReceived is gathered first because panelMission's list includes it.
        Wiring.Into(left, left.panelReceived, "itemReceivedImage itemReceivedText");
        Wiring.Into(left, left.panelMission, "itemImage nameMission infomationMission taskValueNumber missionButton missionBaseImage " +
            "textButtonMissionText panelReceived");
        // Each of the three sign-reward rows takes its own image, number and name, and then the
        // rows go into the sign-reward dialog.
        Wiring.IntoEach(left, "itemDialogSignRewardObject", "itemDialogSignRewardImage numberDialogSignRewardText nameDialogSignRewardText");
        Wiring.Into(left, left.panelDialogSignReward, "itemDialogSignRewardObject");
        Wiring.Into(left, left.panelLoginMission, "loginMissionDay numberDayText panelDialogSignReward");
        Wiring.Into(left, left.panelGiftCode, "_txtUserID");
        // panelShowBuyedItem is filled before panelBuyItem, which lists it among its parts.
        Wiring.IntoEach(left, "itemBuyedObject", "itemBuyedImage itemNameBuyedText");
        Wiring.Into(left, left.panelShowBuyedItem, "itemBuyedObject");
        Wiring.Into(left, left.panelBuyItem, "freeDialGoldTimeText freeGoldText freeDialDiamondTimeText freeDiamondText panelShowBuyedItem");

        // The item shop: three sets in a carousel, the buy result and the free fragment.
        Wiring.Fill(itemShop, "panelItemShop panelSuccess",
            "lstImage=3 itemIdexText1=3 itemIdexText2=3 itemIdexText3=3 itemIdexText4=3 successItemImage=4 " +
            "successItemNameText=4 starSprite=3");
        // Each of the three carousel sets gets its own Canvas.
        foreach (GameObject set in itemShop.lstImage) set.AddComponent<Canvas>();
        // Labels are added for the three item packages, under the item shop panel.
        foreach (string id in new[] { PayManager.item1Package, PayManager.item2Package, PayManager.item3Package })
            Price(id, itemShop.panelItemShop.transform);
        Wiring.Into(itemShop, itemShop.panelSuccess, "successItemImage successItemNameText");
        Wiring.Into(itemShop, itemShop.panelItemShop, "lstImage itemImage1 itemImage2 itemImage3 itemImage4 itemIdexText1 itemIdexText2 itemIdexText3 itemIdexText4 nameRightFrameText txtDes botDesText panelSuccess " +
            "starImage btnFreeFragment timeText");

        // The bag: one cell prefab per bag entry, spawned into the bag's content.
        spawn.parentContent = main.contentBag.transform;
        // The bag cell is built once and cached. Its root has a RectTransform, Image, Button and
        // Canvas before ItemBagControl is added and filled.
        spawn.bagItemPrefabs = bagCell = bagCell ?? EngineLoop.BuildAsset(() => Wiring.Fill(
            new GameObject("ItemBag", typeof(RectTransform), typeof(Image), typeof(Button), typeof(Canvas)).AddComponent<ItemBagControl>(),
            "levelItemText numberItemText effectItemBag").gameObject);
        // The spawner is filled only after its content parent and cell prefab are set, which were
        // set by assignment rather than by Fill.
        Wiring.Fill(spawn);

        // The tutorial: its arrow, markers and the parts it lifts above its dark screen sit in its panel.
        Transform tt = tut.transform;
        // Only the tutorial arrow starts hidden; the position markers are visible.
        tut.arrowTut = Ui<RectTransform>("arrowTut", tt, true);
        tut.posTut2 = Ui<RectTransform>("posTut2", 4, tt);
        tut.posTut5 = Ui<RectTransform>("posTut5", 6, tt);
        tut.posTut8 = Ui<RectTransform>("posTut8", 4, tt);
        // Each mark carries a Canvas, through Marks.
        tut.parentObject = Marks("parentObject", 4, tt);
        tut.showObject = Marks("showObject", 5, tt);
        tut.showObjectTut5 = Marks("showObjectTut5", 9, tt);
        tut.parentObjectTut5 = Marks("parentObjectTut5", 7, tt);
        tut.showObjectTut8 = Marks("showObjectTut8", 5, tt);
        tut.parentObjectTut8 = Marks("parentObjectTut8", 5, tt);
        // panelTut2 is passed to Fill as hidden, and the gathering step that follows needs every
        // part Fill made, including bgTut and diamlogReceiveRune.
        Wiring.Fill(tut, "panelTut2 bgTut diamlogReceiveRune tempObject tempObjectTut5", "heroSprite=5");
        Wiring.Into(tut, tut.panelTut2, "arrowTut posTut2 posTut5 posTut8 parentObject showObject showObjectTut5 parentObjectTut5 " +
            "showObjectTut8 parentObjectTut8 bgTut tutText diamlogReceiveRune runeTutObject");

        // The buttons the code turns off or hides, wired to their handlers.
        Wiring.OnClick(main.btnFreeDiamond.gameObject, main.ButtonReceiveFreeDiamond);
        // Registering these handlers lets the call command find each one by handler and method
        // name, so it taps the button and reports off or not shown instead of calling the method.
        Wiring.OnClick(main.btnFreeRune.gameObject, main.ButtonReceiveFreeRune);
        Wiring.OnClick(main.btnFreeHeroFragment.gameObject, main.ButtonReceiveFreeHeroFragment);
        Wiring.OnClick(main.btnUpgrateStar.gameObject, main.ButtonUpgrateStar);
        Wiring.OnClick(main.btnUpgrateRune.gameObject, main.ButtonUpgrateRune);
        Wiring.OnClick(main.btnUpgrateObject, main.ButtonUpgrateItem);
        Wiring.OnClick(main.btnUpgrateSlotObject, main.ButtonUpgrateSlotItem);
        // Two buttons share ButtonOpenPanelHeroStar. The call command taps the first one that is
        // enabled, interactable and shown, and reports the handler as off only when neither is
        // usable.
        Wiring.OnClick(main.btnOpenPanelHero, main.ButtonOpenPanelHeroStar);
        Wiring.OnClick(main.btnOpenPanelHeroSlot, main.ButtonOpenPanelHeroStar);
        // The settings button lives on main's object, but the handler's target is the top bar, so
        // it is reached with call TopControl.ButtonOpenPanelSetting.
        Wiring.OnClick(main.btnSetting.gameObject, top.ButtonOpenPanelSetting);
        Wiring.OnClick(main.buttonBuyAllHeroObject, top.ButtonOpenPanelBuyAllHero);
        Wiring.OnClick(shop.receiveFreeGoldButton.gameObject, shop.ButtonReceiveGold);
        Wiring.OnClick(itemShop.btnFreeFragment.gameObject, itemShop.ButtonReceiveFreeFragment);
        // The array order pairs handler i with missionButton[i]: ButtonReceive1 goes with button
        // 0.
        UnityAction[] missions = { left.ButtonReceive1, left.ButtonReceive2, left.ButtonReceive3, left.ButtonReceive4, left.ButtonReceive5,
            left.ButtonReceive6, left.ButtonReceive7, left.ButtonReceive8, left.ButtonReceive9, left.ButtonReceive10 };
        // This needs Fill to have made the ten mission buttons.
        for (int i = 0; i < 10; i++) Wiring.OnClick(left.missionButton[i].gameObject, missions[i]);
        // Each day's button calls that day's own ButtonClick, with the day as the handler's
        // target.
        foreach (SignRewardControl day in days) Wiring.OnClick(day.gameObject, day.ButtonClick);

        // Every UI button has its image, as Unity's buttons do.
        foreach (Button b in canvas.gameObject.GetComponentsInChildren<Button>(true))
            if (b.GetComponent<Image>() == null) b.gameObject.AddComponent<Image>();
    }

    // A UI object (RectTransform) named after its field, with its component.
    static T Ui<T>(string name, Transform parent, bool hidden = false) where T : Component
    {
        // Naming the object after its field lets Show list it and lets the type and tap commands
        // find it by name.
        var go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps local values, so the new object is not moved to preserve a world
        // position.
        go.transform.SetParent(parent, false);
        // Hidden objects are turned off after parenting and before any component is added.
        if (hidden) go.SetActive(false);
        // When T is RectTransform (or another component already present), the existing one is
        // returned instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Cells are named name0 up to name(count-1) and are never hidden.
    /// </summary>
    static T[] Ui<T>(string name, int count, Transform parent) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Ui<T>(name + i, parent)).ToArray();
    }

    // The four equipment slots of the shown hero (Life, Attack, Armor, Crit).
    static T[] Slots<T>(string name, Transform parent) where T : Component
    {
        // The four slot cells are indexed 0 to 3.
        T[] cells = Ui<T>(name, 4, parent);
        for (int i = 0; i < 4; i++)
        {
            // An ItemSlotControl already on the cell is reused (when T is ItemSlotControl);
            // otherwise one is added next to T.
            var slot = cells[i].GetComponent<ItemSlotControl>() ?? cells[i].gameObject.AddComponent<ItemSlotControl>();
            // IDSlot follows the cell index, so slot 0 is the first cell. Each cell also gets a
            // Button, and Fill runs on the slot.
            slot.IDSlot = i;
            cells[i].gameObject.AddComponent<Button>();
            Wiring.Fill(slot);
        }
        return cells;
    }

    // Parts the tutorial lifts above its dark screen (each with its own canvas sorting).
    static Transform[] Marks(string name, int count, Transform parent)
    {
        // Marks returns the Canvas holders' transforms, not the canvases themselves.
        return Ui<Canvas>(name, count, parent).Select(c => c.transform).ToArray();
    }

    // A store price label (InappLocalPrice) for one product.
    static void Price(string id, Transform parent)
    {
        // The label's object is named after the product id and holds a Text, and InappLocalPrice
        // is added beside it.
        var price = Ui<Text>(id, parent).gameObject.AddComponent<InappLocalPrice>();
        // The product id is assigned only after the component has been added.
        price.id = id;
    }
}
