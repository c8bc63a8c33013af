// The Map scene: the stage map (12 stages of 5 level buttons) and the counterpart maps, with the hero select panel
// (drops, sweep, stars, hero unlock), the stage chest and the free diamond (MapControl), and the singletons it reads.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void BuildMap()
    {
        // Filled with no hidden names and no lengths, so any null array, list or string field gets
        // an empty value, and engine-typed fields get placeholder children.
        Wiring.Fill(Wiring.Add<ListItem>("ListItem"));
        // itemSprites gets 120 entries, named itemSprites0 to itemSprites119.
        Wiring.Fill(Wiring.Add<SpriteControl>("SpriteControl"), "", "itemSprites=120");
        // HeroRecipe and EnemyRecipe are added but not filled, so their fields keep whatever the
        // components set themselves.
        Wiring.Add<HeroRecipe>("HeroRecipe");
        Wiring.Add<EnemyRecipe>("EnemyRecipe");

        var map = Wiring.Add<MapControl>("MapControl");
        // Assigned before Fill, which only sets fields still null, so the one shared SelectHero is
        // kept rather than replaced.
        map._SelectHero = SharedSelectHero;
        // Names in the first string start inactive, and for arrays each element starts inactive.
        // For example, levelButton=5 makes levelButton0 to levelButton4 under the map's transform.
        // Everything below reads these placeholders, so this call must come first.
        Wiring.Fill(map, "panelMap panelMapCounterPart panelSelectHero panelSweep panelDialogNotSweep panelGiftDialog panelBuyHero " +
            "panelDialogUnlockHero dialogNeedLevel panelTut3 panelShopGold panelShopDiamond panelDialogFreeDiamond " +
            "arrowTut effectGiftObject effectFree redPointFreeDiamond imgSelectHero selectedEffectObject stagePoint sweepObject starShow",
            "levelButton=5 numberLevelText=5 starLevelObject=5 levelPoint=5 line=5 buttonPoint=20 stagePoint=20 selectedEffectObject=5 " +
            "btnSelectHero=5 imgSelectHero=5 anim=5 unlockHeroImage=5 priceHeroObject=5 powerHeroText=5 starShow=3 " +
            "dropItemObj=5 dropItemImage=5 dropIteNameText=5 buttonSweepObject=2 lockSweepObject=2 " +
            "sweepObject=5 itemSweepContent=5 expSweepText=5 goldSweepText=5 diamondSweepText=5 lstImageSweep1=16 " +
            "lstImageSweep2=16 lstImageSweep3=16 lstImageSweep4=16 lstImageSweep5=16 itemGiftDialogImage=2 " +
            "itemGiftDialogNumberText=2 itemGiftDialogNameText=2 skillImage=3 nameSkillText=3 titleText=2 " +
            "heroAsset=4 skillSprite=12 bigSprite=4 sprPrice=4 lockObject=3 numberCounterPartText=3 showObjectTut3=2 showObjectTut6=2");

        // The level buttons are the objects moved onto one of four layouts; each holds three stars.
        map.buttonObject = Array.ConvertAll(map.levelButton, b => b.gameObject);
        // The RectTransform goes onto the button's object before the Image, so the button is laid
        // out as a UI rect.
        foreach (Button b in map.levelButton) MapRect(b.gameObject).gameObject.AddComponent<Image>();
        foreach (GameObject stars in map.starLevelObject)
            for (int i = 0; i < 3; i++) Wiring.Child("star" + i, stars.transform, true);
        // These are plain GameObjects, so the image and the button that receives taps are added
        // here.
        foreach (GameObject b in map.btnSelectHero) { b.AddComponent<Image>(); b.AddComponent<Button>(); }
        // Adding the Button now means OnClick below finds it and attaches to it, rather than
        // adding a second Button.
        foreach (GameObject b in map.buttonSweepObject) b.AddComponent<Button>();
        map.btnFreeDiamond.gameObject.AddComponent<Image>();
        foreach (GameObject o in map.buttonPoint) MapRect(o);
        foreach (GameObject o in map.itemSweepContent) MapRect(o);
        MapRect(map.dropContent);
        MapRect(map.sweepContent);
        MapRect(map.stageLevelObject);

        // Into reparents without keeping world position. Array fields move element by element, so
        // all five level buttons end up under panelMap.
        Wiring.Into(map, map.panelMap, "stageLevelObject levelButton numberLevelText starLevelObject levelPoint line buttonPoint stagePoint " +
            "selectedEffectObject stageText giftButton giftImage giftNumberText effectGiftObject");
        Wiring.Into(map, map.panelSelectHero, "btnSelectHero imgSelectHero anim unlockHeroImage priceHeroObject powerHeroText numberHeroText " +
            "dropContent dropItemObj levelShowText starShow numberTimesText buttonSweepObject lockSweepObject");
        // Row i gets lstImageSweep(i+1): itemSweepContent0 holds the 16 lstImageSweep1 images.
        for (int i = 0; i < 5; i++) Wiring.Into(map, map.itemSweepContent[i], "lstImageSweep" + (i + 1));
        // Row i of sweepObject takes element i of each named array, so each of those arrays needs
        // at least five entries.
        Wiring.IntoEach(map, "sweepObject", "itemSweepContent expSweepText goldSweepText diamondSweepText");
        // Nesting runs inward to outward: parts into rows, then rows into sweepContent, then
        // sweepContent into panelSweep.
        Wiring.Into(map, map.sweepContent, "sweepObject");
        Wiring.Into(map, map.panelSweep, "sweepContent");
        Wiring.Into(map, map.panelMapCounterPart, "lockObject numberCounterPartText btnFreeDiamond timeText redPointFreeDiamond effectFree");
        Wiring.IntoEach(map, "itemGiftDialogImage", "itemGiftDialogNumberText itemGiftDialogNameText");
        Wiring.Into(map, map.panelGiftDialog, "itemGiftDialogImage");
        Wiring.Into(map, map.panelBuyHero, "skillImage nameSkillText bigImage bigImageEffect animBuyHero nameHeroText nameHeroDesText desText titleText priceImage");
        Wiring.Into(map, map.panelDialogUnlockHero, "animDialogUnlockHero nameDialogUnlockHeroText");
        Wiring.Into(map, map.panelDialogFreeDiamond, "nameDialogFreeDiamondText numberDialogFreeDiamondText");
        Wiring.Into(map, map.dialogNeedLevel, "levelDialogNeedLevelText");
        Wiring.Into(map, map.parentTut.gameObject, "showObjectTut3 showObjectTut6");
        // The buttons the code turns off or hides, wired to their handlers.
        UnityAction[] levels = { map.ButtonLevel1, map.ButtonLevel2, map.ButtonLevel3, map.ButtonLevel4, map.ButtonLevel5 };
        // Button i calls ButtonLevel(i+1). OnClick also records each button and its handler in
        // Wiring.Taps.
        for (int i = 0; i < 5; i++) Wiring.OnClick(map.levelButton[i].gameObject, levels[i]);
        Wiring.OnClick(map.buttonSweepObject[0], map.ButtonSweepX1);
        Wiring.OnClick(map.buttonSweepObject[1], map.ButtonSweepX5);
        Wiring.OnClick(map.giftButton.gameObject, map.ButtonReceiveGift);
        Wiring.OnClick(map.btnFreeDiamond.gameObject, map.ButtonReceiveFreeDiamond);
        Wiring.IntoEach(map, "dropItemObj", "dropItemImage dropIteNameText");
    }

    /// <summary>
    /// Adds a RectTransform to the object and returns it, so callers can add UI components to its
    /// gameObject.
    /// </summary>
    static RectTransform MapRect(GameObject go)
    {
        return (RectTransform)go.AddComponent(typeof(RectTransform));
    }
}
