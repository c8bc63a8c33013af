/*
 * Runs the in-game shop. Purchase buttons only start a store purchase through PayManager, and the
 * matching PaySuccess or RechargeSuccess method later credits diamonds or gold and shows a reward
 * dialog. Items priced in diamonds go through SetItem, which either deducts the price and grants
 * the item or sends the player to the diamond panel. A free-gold timer keeps its last claim time
 * under the "TimeShop" preference: ShowTimeShop must run before CoolDownTimeShop, and
 * ButtonReceiveGold restarts the timer. Hero unlocking needs idRole set first by a
 * ButtonOpenPanelHero method, because ButtonBuyHero, the success callbacks and the unlock dialog
 * all read it.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Spine.Unity;
using I2.Loc;
using Facebook.Unity;

public class ShopControl : MonoBehaviour {

     public SkeletonDataAsset[] heroAssetPvP;
    public MainControl _Main;
    public DataControl _Data;
    public TopControl _Top;
    public GameObject panelShop, dialogObject;
    public Image itemImage;
    public Text nameText, numberText;
    /// <summary>
    /// Rows are indexed by the free-gold claim counter freeData[1], from 0 to 4. Column 0 is the
    /// lowest gold amount and column 1 the upper bound. With 1000 and 1500, ButtonReceiveGold calls
    /// the integer Random.Range, whose upper bound is exclusive, so it gives 1000 to 1499.
    /// </summary>
    private int[,] goldData = new int[, ]{
        { 1000, 1500 },
        { 1000, 1500 },
        { 1000, 1500 },
        { 1000, 1500 },
        { 1000, 1500 }
    };
    /// <summary>
    /// Countdown target copied from a timeData row by ShowTimeShop and ButtonReceiveGold, then read
    /// by CoolDownTimeShop each time it runs.
    /// </summary>
    private double minutesFreeGold, secondsFreeGold;
    /// <summary>
    /// Minutes and seconds to wait before each claim, indexed like goldData. ShowTimeShop unlocks a
    /// claim once the elapsed time reaches minutes + 1, so row 1 (7, 59) needs 8 whole minutes
    /// since the last claim.
    /// </summary>
    public int[, ] timeData = new int[, ]{
        { 0, 0 },
        { 7, 59 },
        { 7, 59 },
        { 9, 59 },
        { 14, 59 }
    };
    /// <summary>
    /// Holds whichever dialog prefab was spawned last, whether the diamond, gold or buy-hero panel.
    /// The Destroy calls in the recharge and close methods remove that latest instance.
    /// </summary>
    [Header("Recharge")] public GameObject dialogObjectTemp;
    public RectTransform parentTop;
    private string strGold = ("Dialogs/PanelShopGold");
    private string strDiamond = ("Dialogs/PanelShopDiamond");
    private string strBuyHero = ("Dialogs/PaneBuyHero");
    /// <summary>
    /// Set to 2 when a diamond or gold panel prefab is spawned, and to 1 when the full shop opens
    /// in its place. The close methods read it to decide whether to clear _Main.isScrollHero.
    /// </summary>
    public int checkScrollHero;
    /// <summary>
    /// Hero choice from 1 to 4, which maps to heroAsset[idRole - 1]. It stays set after a purchase
    /// starts, so a later PaySuccessHero callback unlocks whatever hero it still names.
    /// </summary>
    [HideInInspector] public int idRole = 1;

    [Header("Buy Hero")]
    public GameObject[] btnOpenPanelBuyHerObject;
    public SkeletonDataAsset[] heroAsset;
    public Sprite[] skillSprite;
    public GameObject panelDialogUnlockHero;
    public SkeletonAnimation animDialogUnlockHero;
    public Text nameDialogUnlockHeroText;

    [Header("Time Shop")] public Text timeText;
    /// <summary>
    /// True while the free-gold claim is waiting. It is cleared when the claim becomes ready and
    /// when the shop closes.
    /// </summary>
    public bool isCoolDown;
    public Button receiveFreeGoldButton;

    void Start () {
        // Marks slot 0 unlocked before the buttons are refreshed. The refresh loop starts at slot
        // 1, so slot 0 never gets a buy button.
        _Data.SetUnlockHero (0);
        ShowButtonBuyHeroInMain ();
    }

    /// <summary>
    /// idItem is 1-based. Id 101 uses itemSprites[100] and the translation key
    /// "ItemInfo/item_name_101". The gold and diamond packs reuse ids 98 to 103 only for their
    /// picture and name.
    /// </summary>
    void OpenDialog (int idItem, int number) {
        dialogObject.SetActive (true);
        itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        nameText.text = LocalizationManager.GetTranslation ("ItemInfo/item_name_" + idItem);
        numberText.text = "x" + number;
        AudioManager.Instance.PlayAudioWow ();
    }

    public void ButtonCloseDialog () {
        dialogObject.SetActive (false);
        // A value of 2 means a recharge panel prefab was spawned from OpenPanelDiamond or
        // OpenPanelGold, which set isScrollHero to true. Closing the reward dialog releases
        // scrolling again.
        if (checkScrollHero == 2) {
            _Main.isScrollHero = false;
        }
        AudioManager.Instance.PlayAudioButton ();
    }

    public void ButtonOpenShop () {
        // The settings button stays disabled while the shop is open, and ButtonCloseShop enables
        // it again.
        _Main.btnSetting.enabled = false;
        panelShop.SetActive (true);
        _Main.ShopEffect ();
        // Refreshes the free-gold button state each time the shop opens, so the claim state is
        // current before any countdown runs.
        ShowTimeShop ();
        if (TutorialIndex.Instance.TutIndex == 4) {
            TutorialIndex.Instance.ShowTut5 ();
        }
        AudioManager.Instance.PlayAudioButton ();
    }
    public void ButtonCloseShop () {
        _Main.btnSetting.enabled = true;
        panelShop.SetActive (false);
        isCoolDown = false;
        _Main.ShowRedPointRune();
        // The block after this one also clears scrolling whenever isInPanelHero is true, whatever
        // the value of checkScrollHero. It then refreshes the upgrade item display.
        if (checkScrollHero == 1 && _Main.isInPanelHero) {
            _Main.isScrollHero = false;
        }
        if (_Main.isInPanelHero) {
            _Main.isScrollHero = false;
            _Main.ShowItemInUpgrade ();
        }
        if (TutorialIndex.Instance.TutIndex == 4) {
            TutorialIndex.Instance.ShowTut5 ();
        }
        AudioManager.Instance.PlayAudioButton ();
    }
    public void ButtonBuy60Diamond () {
        // Only starts the purchase. The diamonds are added later by PaySuccess60Diamond.
        PayManager.Buy("com.starlight.superhero.fight.60diamond");
        AudioManager.Instance.PlayAudioButton ();
    }

     /// <summary>
     /// Adds 60 diamonds and shows them with item id 101. The 300 and 800 packs follow the same
     /// pattern with ids 102 and 103.
     /// </summary>
     public void PaySuccess60Diamond()
    {
        int number = 60;
        _Data.AddDiamond (number, _Main.diamondText);
        OpenDialog (101, number);
    }

    public void ButtonBuy300Diamond () {
         PayManager.Buy("com.starlight.superhero.fight.300diamond");
        AudioManager.Instance.PlayAudioButton ();
    }

     public void PaySuccess300Diamond()
    {
        int number = 300;
        _Data.AddDiamond (number, _Main.diamondText);
        OpenDialog (102, number);
    }

    public void ButtonBuy800Diamond () {
        PayManager.Buy("com.starlight.superhero.fight.800diamond");
        AudioManager.Instance.PlayAudioButton ();
    }

     public void PaySuccess800Diamond()
    {
        int number = 800;
        _Data.AddDiamond (number, _Main.diamondText);
        OpenDialog (103, number);
    }

    public void ButtonBuy20000Gold () {

        PayManager.Buy ("com.starlight.superhero.fight.20000coin");
        AudioManager.Instance.PlayAudioButton ();

    }

    /// <summary>
    /// Adds 20000 gold and shows it with id 98, the same id ButtonReceiveGold uses for free gold.
    /// </summary>
    public void PaySuccess20000Coin () {
        int number = 20000;
        _Data.AddGold (number, _Main.goldText);
        OpenDialog (98, number);
    }

    public void ButtonBuy66666Gold () {

        PayManager.Buy("com.starlight.superhero.fight.66666coin");
        AudioManager.Instance.PlayAudioButton ();
    }

     public void ButtonRestore()
    {        
        // Asks PayManager to restore earlier purchases. Anything it grants arrives through the
        // same success callbacks.
        PayManager.RestorePurchases();
        AudioManager.Instance.PlayAudioButton ();
    }

    /// <summary>
    /// Credits 133333 gold, and the dialog displays that same number with item id 99.
    /// </summary>
    public void PaySuccess66666Coin () 
    {
        int number = 133333;
        _Data.AddGold (number, _Main.goldText);
        OpenDialog (99, number);
    }

    public void ButtonBuy150000Gold () {

        PayManager.Buy("com.starlight.superhero.fight.150000coin");
        AudioManager.Instance.PlayAudioButton ();
    }

    public void PaySuccess150000Coin () {
        // 150000 * 2 gives 300000 gold, shown with item id 100. RechargeSuccessCoin uses the same
        // amount and id.
        int number = 150000 * 2;
        _Data.AddGold (number, _Main.goldText);
        OpenDialog (100, number);
    }

    /// <summary>
    /// The five fragment buttons each give 25 of items 109 to 113 for 90 diamonds. The amounts are
    /// applied only through SetItem.
    /// </summary>
    public void ButtonBuyFragmentLava () {
        int number = 25;
        int id = 109;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyFragmentTsunami () {
        int number = 25;
        int id = 110;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyFragmentTornado () {
        int number = 25;
        int id = 111;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyFragmentCliff () {
        int number = 25;
        int id = 112;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyFragmentAtlas () {
        int number = 25;
        int id = 113;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }

    /// <summary>
    /// The two stone buttons cost 90 diamonds each but give different amounts: 35 of id 114 and 20
    /// of id 115.
    /// </summary>
    public void ButtonBuyStone1 () {
        int number = 35;
        int id = 114;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }
    public void ButtonBuyStone2 () {
        int number = 20;
        int id = 115;
        int priceDiamond = 90;
        SetItem (id, number, priceDiamond);
    }
    /// <summary>
    /// The rune buttons give 25 of ids 4 to 7 for 40 diamonds each. ButtonBuyExp gives 5 of id 3
    /// for 60 diamonds.
    /// </summary>
    public void ButtonBuyRuneLife () {
        int number = 25;
        int id = 6;
        int priceDiamond = 40;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyRuneDef () {
        int number = 25;
        int id = 5;
        int priceDiamond = 40;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyRuneAttack () {
        int number = 25;
        int id = 4;
        int priceDiamond = 40;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyRuneCrit () {
        int number = 25;
        int id = 7;
        int priceDiamond = 40;
        SetItem (id, number, priceDiamond);
    }

    public void ButtonBuyExp () {
        int number = 5;
        int id = 3;
        int priceDiamond = 60;
        SetItem (id, number, priceDiamond);
    }

    /// <summary>
    /// A balance equal to the price is enough. For example, 100 diamonds and a price of 90 leaves
    /// 10 diamonds and adds 25 of the item. With 89 diamonds nothing is deducted, the diamond panel
    /// opens and the fail sound plays.
    /// </summary>
    void SetItem (int id, int number, int priceDiamond) {
        int d = _Data.GetDiamond ();
        if (d >= priceDiamond) {
            _Data.SubDiamond (priceDiamond, _Main.diamondText);
            _Data.SetItem (id, number);
            OpenDialog (id, number);
            AudioManager.Instance.PlayAudioButton ();
        } else {
            OpenPanelDiamond ();
            AudioManager.Instance.PlayAudioFail();
        }

    }
    void ShowTimeShop () {
        // On first use, the last claim time is seeded to 59 minutes ago. With row 0 (0, 0) the
        // threshold is 1 minute, so the first free gold can be claimed at once.
        if (ObscuredPrefs.GetString ("TimeShop") == string.Empty) {
            ObscuredPrefs.SetString ("TimeShop", DateTime.Now.AddMinutes (-59).ToBinary ().ToString ());
        }
        // The time is stored as the string form of DateTime.ToBinary. FromBinary restores it with
        // its local-time kind, so the subtraction below compares like with like.
        long binary = Convert.ToInt64 (ObscuredPrefs.GetString ("TimeShop"));
        DateTime oldTime = DateTime.FromBinary (binary);
        DateTime currentDate = DateTime.Now;
        TimeSpan differenceDate = currentDate - oldTime;
        SaveFreeGift data = _Data.GetFreeGift ();
        // freeData[1] picks a row of timeData and goldData, so it must stay in 0..4. Once it
        // reaches 5, ButtonReceiveGold hides the button and there is no countdown to show.
        if (data.freeData[1] >= 5) return;
        minutesFreeGold = timeData[data.freeData[1], 0];
        secondsFreeGold = timeData[data.freeData[1], 1];

        // The + 1 makes the button unlock one minute after the listed minutes. Row 3 (9, 59), for
        // example, unlocks after 10 elapsed minutes.
        if (differenceDate.TotalMinutes >= minutesFreeGold + 1) {
            timeText.text = LocalizationManager.GetTranslation ("main_ui_receive");
            receiveFreeGoldButton.enabled = true;
            receiveFreeGoldButton.GetComponent<Image> ().color = Color.white;
            isCoolDown = false;
            _Main.effectFree[4].SetActive (true);
            _Main.redPointMain[12].SetActive (true);
        } else {
            // While waiting, the button stays disabled. CoolDownTimeShop then updates the text
            // until the wait ends.
            receiveFreeGoldButton.enabled = false;
            isCoolDown = true;
            _Main.redPointMain[12].SetActive (false);
        }

    }

    /// <summary>
    /// This reads the same "TimeShop" key that ShowTimeShop seeds. It depends on ShowTimeShop
    /// having run first, both to create the key and to fill minutesFreeGold and secondsFreeGold.
    /// </summary>
    public void CoolDownTimeShop () {
        long binary = Convert.ToInt64 (ObscuredPrefs.GetString ("TimeShop"));
        DateTime oldTime = DateTime.FromBinary (binary);
        DateTime currentDate = DateTime.Now;
        TimeSpan differenceDate = currentDate - oldTime;
        // Only whole elapsed minutes are subtracted, and seconds use the 0 to 59 Seconds part. For
        // example, with target 7:59 and 3m20s elapsed, this gives 7 - 3 = 4 and 59 - 20 = 39,
        // shown as "4 : 39". At 7m59s both values reach 0 and the claim unlocks.
        double minutes = minutesFreeGold - Math.Floor (differenceDate.TotalMinutes);
        double seconds = secondsFreeGold - differenceDate.Seconds;
        // Once the whole minutes pass the target, both parts are forced to 0 so the display never
        // goes negative. A negative seconds value alone is clamped as well.
        if (minutes < 0) {
            minutes = 0;
            seconds = 0;
        } else if (seconds < 0) {
            seconds = 0;
        }
        // The numbers are not zero-padded, so 4 minutes and 9 seconds displays as "4 : 9".
        timeText.text = minutes + " : " + seconds;
        if (minutes <= 0 && seconds <= 0) {
            receiveFreeGoldButton.enabled = true;
            receiveFreeGoldButton.GetComponent<Image> ().color = Color.white;
            timeText.text = LocalizationManager.GetTranslation ("main_ui_receive");
            isCoolDown = false;
            _Main.effectFree[4].SetActive (true);
            _Main.redPointMain[12].SetActive (true);
        }
    }

    public void ButtonReceiveGold () {
        isCoolDown = true;
        // Saving the time first restarts the cooldown from this claim, before any gold is granted.
        ObscuredPrefs.SetString ("TimeShop", DateTime.Now.ToBinary ().ToString ());
        receiveFreeGoldButton.enabled = false;
        SaveFreeGift dataFree = _Data.GetFreeGift ();
        // The counter from before SetFreeGift picks the gold row, so it must be 0 to 4 on entry.
        // At 5 or more, goldData indexing would throw.
        int checkFree = dataFree.freeData[1];
        int goldNumber = 0;
        // When both bounds are equal, that exact amount is paid. Otherwise the exclusive-max
        // Random.Range would return only the lower bound.
        if (goldData[checkFree, 0] == goldData[checkFree, 1]) {
            goldNumber = goldData[checkFree, 0];
        } else {
            goldNumber = UnityEngine.Random.Range (goldData[checkFree, 0], goldData[checkFree, 1]);
        }
        int idItem = 98;
        int[] number = new int[] { goldNumber};
        int[] id = new int[] {idItem };
        _Main.OpenDialogFree (number, id);
        _Data.AddGold (goldNumber, _Main.goldText);
        _Data.SetFreeGift (1);
        // The next wait comes from the counter read again after SetFreeGift(1). At 5 or more there
        // is no row left, so the button is hidden.
        SaveFreeGift dataFreeAgain = _Data.GetFreeGift ();
        if (dataFreeAgain.freeData[1] >= 5) {
            receiveFreeGoldButton.gameObject.SetActive (false);
        } else {
            minutesFreeGold = timeData[dataFreeAgain.freeData[1], 0];
            secondsFreeGold = timeData[dataFreeAgain.freeData[1], 1];
        }
        _Main.redPointMain[6].SetActive (false);
        _Main.effectFree[4].SetActive (false);
        _Main.redPointMain[12].SetActive (false);
        AudioManager.Instance.PlayAudioButton ();
        if (TutorialIndex.Instance.TutIndex == 4) {
            TutorialIndex.Instance.ShowTut5 ();
        }
    }

    public void OpenPanelDiamond () {
        // Scrolling is locked before either branch. The close paths later use checkScrollHero to
        // unlock it.
        _Main.isScrollHero = true;
        TurnOffPackage dataTurnOff = DataControl.Instance.GetTurnOffPackage ();
        // A zero in turnOff[5] means the diamond recharge offer is still available. Its prefab is
        // spawned under parentTop and, with zero offsets, stretched to fill it. Otherwise the full
        // shop opens.
        if (dataTurnOff.turnOff[5] == 0) {
            dialogObjectTemp = Instantiate (Resources.Load (strDiamond, typeof (GameObject))) as GameObject;
            dialogObjectTemp.transform.SetParent (parentTop);
            dialogObjectTemp.GetComponent<Dialogs> ().GetObject (_Top.gameObject, 5);
            dialogObjectTemp.transform.localScale = new Vector3 (1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
            dialogObjectTemp.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
            checkScrollHero = 2;
        } else {
            ButtonOpenShop ();
            checkScrollHero = 1;
        }
    }

    public void ButtonRechargeDiamond () {
       PayManager.Buy("com.starlight.superhero.fight.rechargediamond");
        AudioManager.Instance.PlayAudioButton ();
    }
     /// <summary>
     /// Adds 800 diamonds, destroys the panel stored in dialogObjectTemp, and shows the same reward
     /// as the 800-diamond pack.
     /// </summary>
     public void RechargeSuccessDiamond()
    {
        int id = 103;
        int numberDiamond = 800;
        _Data.AddDiamond (numberDiamond, _Main.diamondText);
        Destroy (dialogObjectTemp);
        OpenDialog (id, numberDiamond);
        
    }

    public void OpenPanelGold () {
        _Main.isScrollHero = true;
        TurnOffPackage dataTurnOff = DataControl.Instance.GetTurnOffPackage ();
        // Mirrors OpenPanelDiamond, but uses turnOff[4], the gold prefab, and passes 6 to
        // Dialogs.GetObject where the diamond panel passes 5.
        if (dataTurnOff.turnOff[4] == 0) {
            dialogObjectTemp = Instantiate (Resources.Load (strGold, typeof (GameObject))) as GameObject;
            dialogObjectTemp.transform.SetParent (parentTop);
            dialogObjectTemp.GetComponent<Dialogs> ().GetObject (_Top.gameObject, 6);
            dialogObjectTemp.transform.localScale = new Vector3 (1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
            dialogObjectTemp.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
            checkScrollHero = 2;
        } else {
            ButtonOpenShop ();
            checkScrollHero = 1;
        }

    }

     public void ButtonRechargeGold()
    {
         PayManager.Buy("com.starlight.superhero.fight.rechargecoin");
        AudioManager.Instance.PlayAudioButton ();
    }

        /// <summary>
        /// Adds 300000 gold and removes the spawned gold panel before showing the reward with id
        /// 100.
        /// </summary>
        public void RechargeSuccessCoin()
    {
        int id = 100;
        int numberGold = 300000;
        _Data.AddGold (numberGold, _Main.goldText);
        Destroy (dialogObjectTemp);
        OpenDialog (id, numberGold);
    }

    // hero
    public void ShowButtonBuyHeroInMain () {
        UnlockHero data = _Data.GetUnlockHero ();
        // A 0 in hero[i] means that slot is still locked, so its button is shown. The button array
        // needs at least hero.Length - 1 entries.
        for (int i = 1; i < data.hero.Length; i++) {
            if (data.hero[i] == 0) {
                btnOpenPanelBuyHerObject[i - 1].SetActive (true);
            } else {
                btnOpenPanelBuyHerObject[i - 1].SetActive (false);
            }
        }
    }
    /// <summary>
    /// The number in each ButtonOpenPanelHero name is idRole + 1. Here idRole becomes 1, which
    /// matches UnlockHero2 and heroAsset[0].
    /// </summary>
    public void ButtonOpenPanelHero2 () {
        idRole = 1;
        ButtonOpenPanelBuyHero ();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelHero3 () {
        idRole = 2;
        ButtonOpenPanelBuyHero ();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelHero4 () {
        idRole = 3;
        ButtonOpenPanelBuyHero ();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelHero5 () {
        idRole = 4;
        ButtonOpenPanelBuyHero ();
        AudioManager.Instance.PlayAudioButton();
    }

    void ButtonOpenPanelBuyHero () {
        _Main.isScrollHero = true;
        // Spawns the buy-hero panel and hands it this ShopControl, so its buttons can call
        // ButtonBuyHero. The panel is also registered as the object that tutorial steps 5 and 8
        // highlight.
        dialogObjectTemp = Instantiate (Resources.Load (strBuyHero, typeof (GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent (parentTop);
        dialogObjectTemp.GetComponent<BuyHero> ().GetObject (this.gameObject.GetComponent<ShopControl> ());
        dialogObjectTemp.transform.localScale = new Vector3 (1, 1, 1);
        TutorialIndex.Instance.showObjectTut5[0] = dialogObjectTemp.transform;
        TutorialIndex.Instance.showObjectTut8[0] = dialogObjectTemp.transform;
        dialogObjectTemp.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
        dialogObjectTemp.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
        AudioManager.Instance.PlayAudioButton ();
    }

    public void ButtonClosePanelBuyHero () {
        // Destroys whatever dialogObjectTemp holds, then refreshes the buy buttons so a newly
        // unlocked hero's button disappears.
        Destroy (dialogObjectTemp);
        ShowButtonBuyHeroInMain();
        if(_Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
        }
        _Main.ShowUnlock ();
        // Tutorial index 4 moves on to step 5, and index 7 moves on to step 8. Any other index
        // leaves the tutorial as it is.
        if( TutorialIndex.Instance.TutIndex == 4 )
        {
            TutorialIndex.Instance.ShowTut5();
        }else if ( TutorialIndex.Instance.TutIndex == 7 )
        {
            TutorialIndex.Instance.ShowTut8();
        }
        AudioManager.Instance.PlayAudioButton ();
    }

    public void ButtonBuyHero () {
        // An idRole outside 1 to 4 buys nothing, but ChangeLockTop and the sound still run.
        switch (idRole) {
            case 1:
                UnlockHero2 ();
                break;
            case 2:
                UnlockHero3 ();
                break;
            case 3:
                UnlockHero4 ();
                break;
            case 4:
                UnlockHero5 ();
                break;
        }
        _Main.ChangeLockTop ();
        AudioManager.Instance.PlayAudioButton ();
    }

    void UnlockHero2 () {
        int price = 150000;
        int g = _Data.GetGold ();
        // Hero 2 costs 150000 gold. If gold is short, the paid package starts instead, and
        // PaySuccessHero2 finishes the unlock later.
        if (g >= price) {
            _Data.SubGold (price, _Main.goldText);
            // The unlock is saved before the dialog opens and the panel closes. That way
            // ShowButtonBuyHeroInMain, called from ButtonClosePanelBuyHero, already sees the hero
            // as unlocked.
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero ();
        } else {
            PayManager.Buy("com.starlight.superhero.fight.hero2package");
        }
    }
     public void PaySuccessHero2()
    {
            // Relies on idRole still naming hero 2 when the purchase completes.
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero ();
    }

    void UnlockHero3 () {
        // Hero 3 costs 400 diamonds, and the paid package is the fallback.
        int price = 400;
        int d = _Data.GetDiamond ();
        if (d >= price) {
            _Data.SubDiamond (price, _Main.diamondText);
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero ();

        } else {
            PayManager.Buy("com.starlight.superhero.fight.hero3package");
        }
    }

     public void PaySuccessHero3()
    {
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero();
    }

    void UnlockHero4 () {
        // Hero 4 has no in-game currency price. It is unlocked only through PaySuccessHero4.
        PayManager.Buy("com.starlight.superhero.fight.hero4package");
    }
     public void PaySuccessHero4()
    {
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero ();
    }

    void UnlockHero5 () {
        // Hero 5 costs 1000 diamonds, and the paid package is the fallback.
        int price = 1000;
        int d = _Data.GetDiamond ();
        if (d >= price) {
            _Data.SubDiamond (price, _Main.diamondText);
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero ();
        } else {
            PayManager.Buy("com.starlight.superhero.fight.hero5package");
        }
    }

    public void PaySuccessHero5()
    {
            DataControl.Instance.SetUnlockHero (idRole);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero();
    }

    public void OpenPanelDialockUnlogHero () {
        panelDialogUnlockHero.SetActive (true);
        // Each case loads heroAsset[idRole - 1], plays a looping animation, shows the localized
        // name and resets that hero's experience. With an idRole outside 1 to 4, the panel opens
        // with whatever it showed before.
        switch (idRole) {
            case 1:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[0]; //Hero Tsunami
                animDialogUnlockHero.Initialize (true);
                animDialogUnlockHero.state.SetAnimation (0, "xuanrendaiji", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation ("main_ui_nameTsunami");
                _Data.ResetExp (idRole);
                break;
            case 2:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[1];
                animDialogUnlockHero.Initialize (true);
                animDialogUnlockHero.state.SetAnimation (0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation ("main_ui_nameTornado");
                _Data.ResetExp (idRole);
                break;
            case 3:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[2];
                animDialogUnlockHero.Initialize (true);
                animDialogUnlockHero.state.SetAnimation (0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation ("main_ui_nameCliff");
                _Data.ResetExp (idRole);
                break;
            case 4:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[3];
                animDialogUnlockHero.Initialize (true);
                animDialogUnlockHero.state.SetAnimation (0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation ("main_ui_nameAtlas");
                _Data.ResetExp (idRole);
                break;
        }
        _Main.ShowTurnOffBuyAllHero();
        AudioManager.Instance.PlayAudioWow ();
    }

    public void ButtonClosePanelDialogUnlockHero () {
        if(_Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
        }
        panelDialogUnlockHero.SetActive (false);
        _Main.CheckUnlockHeroBag ();
        _Main.CheckUnlockHeroInfoSkill ();
        // Heroes waiting in _Top.countHeroNotUnlock are shown one at a time. Each close takes the
        // first entry as idRole, opens its dialog and removes it, until the list is empty.
        if(_Top.countHeroNotUnlock.Count > 0 )
        {
            idRole = _Top.countHeroNotUnlock[0];
            OpenPanelDialockUnlogHero ();
            _Top.countHeroNotUnlock.RemoveAt (0);
            ShowButtonBuyHeroInMain ();
        }
        AudioManager.Instance.PlayAudioButton ();
    }
}
