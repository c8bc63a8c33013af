/*
 * Runs the top-bar menu: settings toggles, promotional dialogs loaded from Resources, store
 * purchases, reward granting, the buy-all-hero flow, contest and PvP panels. Open methods
 * instantiate a dialog into dialogObjectTemp, Buy methods call PayManager, and the BuySuccess
 * methods grant rewards and destroy that dialog. Because of this, a success handler acts on
 * whichever dialog was opened last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class TopControl : MonoBehaviour
{
    /// <summary>
    /// Passed to the PvP panel together with the shop and main controllers.
    /// </summary>
    public TopControl _Top;
    public MainControl _Main;
    public ShopControl _Shop;
    public LeftFrameControl _Left;
    public RectTransform parentTop;
    /// <summary>
    /// Latest instantiated promotional dialog; each Open method overwrites it and OpenPanelBuyed
    /// destroys it.
    /// </summary>
    public GameObject dialogObjectTemp;

    public GameObject panelBuyed;
    public GameObject[] itemBuyedObject;
    public Image[] itemImageBuyed;
    public Text[] itemNumberText;

    [Header("Setting")]
    public GameObject panelSetting;
    public Sprite[] musicSprite;
    public Image btnMusicImage;
    public Sprite[] audioSprite;
    public Image btnAudioImage;

    [Header("Buy All Hero")]
    public GameObject buttonBuyAllHeroObject;
    /// <summary>
    /// Hero indices found still locked (value 0); ShowDialogUnlockHero appends to it and consumes
    /// its first entry.
    /// </summary>
    public List<int> countHeroNotUnlock;
    public GameObject panelBuyAllHero;
    public GameObject panelDialogAllHero;
    public Image[] itemUnlockAllHero;
    public Text[] nameUnlockAllHeroText;
    public Text[] numberUnlockAllHeroText;

    [Header("Contest")]
    public Transform parentContest;
    public GameObject contestTemp;

    [Header("PvP")]
    public GameObject pvpSelect; 
    /// <summary>
    /// Resources paths of the dialog prefabs instantiated below.
    /// </summary>
    string strRune = "Dialogs/PanelPromotionalRune";
    string strStarter = "Dialogs/PanelPromotionalItem";
    string strGoldDiamond = "Dialogs/PanelPromotionalGoldDiamond";
    string strBuyAllHero = "Dialogs/PanelBuyAllHero";
    string strContest = "Dialogs/PanelContest";
    string strSelectPvP = "Dialogs/PvP/PanelSelectPvP";
    // Buy Start

    public void ButtonBuy(int id)
    {
        // Ids 1 to 4 start the purchase of the matching promotion, 5 and 6 open shop recharge, 7
        // the VIP purchase; other ids do nothing.
        switch (id)
        {
            case 1:
                ButtonBuyPromotionalRune();
                break;
            case 2:
                ButtonBuyPromotionItem();
                break;
            case 3:
                ButtonBuyPromotionalGoldDiamond();
                break;
            case 4:
                ButtonBuyAllHero();
                break;
            case 5:
                _Shop.ButtonRechargeDiamond();
                break;
            case 6:
                _Shop.ButtonRechargeGold();
                break;
            case 7:
                //don vip
                _Left.ButtonBuyVip();
                break;
            default:
                break;
        }
    }

    // Setting

    public void ButtonOpenPanelSetting()
    {
        panelSetting.SetActive(true);
        // Refreshes both toggle icons from the current AudioManager flags when the panel opens.
        SetSpriteSound();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelSetting()
    {
        panelSetting.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    void SetSpriteSound()
    {
        // Sprite index 0 is used when the flag is true, index 1 when it is false; the music pair
        // follows the same rule.
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }

        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
    }

    public void ButtonAudio()
    {
        // Toggles first and then reads the flag, so the icon shows the state after the change.
        AudioManager.Instance.SetAudio();
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonMusic()
    {
        AudioManager.Instance.SetMusic(1);
        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBackToMenu()
    {
        SceneManager.LoadScene("LoadingFirst");
    }

    // Promotion Rune

    public void ButtonOpenPanelPromotionalRune()
    {
        TurnOffPackage turnOff = DataControl.Instance.GetTurnOffPackage();
        // A first TurnOffPackage entry of 0 opens the rune promotion; any other value sends the
        // player to the shop instead.
        if (turnOff.turnOff[0] == 0)
        {
            // Parented under parentTop, scaled to 1 and given zero offsets so its edges sit on its
            // anchors.
            dialogObjectTemp = Instantiate(Resources.Load(strRune, typeof(GameObject))) as GameObject;
            dialogObjectTemp.transform.SetParent(parentTop);
            // Hands this object and id 1 to the dialog; the id matches ButtonBuy case 1, as 2, 3
            // and 4 do for the other dialogs.
            dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 1);
            dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            AudioManager.Instance.PlayAudioButton();
        }
        else
        {
            _Shop.ButtonOpenShop();
        }
    }

    public void ButtonBuyPromotionalRune()
    {
        // Only starts the purchase; the rune rewards are granted separately by BuySuccessRune.
        PayManager.Buy(PayManager.runePackage);
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessRune()
    {
        // Grants 30 each of item ids 4 to 7; the arrays below repeat the same ids and counts for
        // the summary panel.
        DataControl.Instance.SetItem(4, 30, 0, 0);
        DataControl.Instance.SetItem(5, 30, 0, 0);
        DataControl.Instance.SetItem(6, 30, 0, 0);
        DataControl.Instance.SetItem(7, 30, 0, 0);

        int[] idItem = new int[] { 4, 5, 6, 7 };
        int[] numberItem = new int[] { 30, 30, 30, 30 };
        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);
        //update count rune
        _Main.ShowIndexRune();
    }

    // Promotion Item

    public void ButtonOpenPanelPromotionalItem()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strStarter, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);
        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 2);
        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyPromotionItem()
    {
        PayManager.Buy(PayManager.starterPackage);
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessStarter()
    {
        // Summary list: ids 100 and 103 are paired with the gold and diamond amounts added below,
        // so they appear beside the four items.
        int[] idItem = new int[] { 100, 103, 56, 57, 58, 59 };
        int[] numberItem = new int[] { 15000, 120, 1, 1, 1, 1 };
        DataControl.Instance.AddGold(15000, _Main.goldText);
        DataControl.Instance.AddDiamond(120, _Main.diamondText);
        DataControl.Instance.SetItem(56, 1, 0, 0);
        DataControl.Instance.SetItem(57, 1, 0, 0);
        DataControl.Instance.SetItem(58, 1, 0, 0);
        DataControl.Instance.SetItem(59, 1, 0, 0);
        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);
    }

    // Promotion Gold & Diamond

    public void ButtonOpenPanelPromotionalGoldDiamond()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strGoldDiamond, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);
        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 3);
        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyPromotionalGoldDiamond()
    {
        PayManager.Buy(PayManager.valuePackage);
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessValue()
    {
        int[] idItem = new int[] { 100, 103 };
        int[] numberItem = new int[] { 150000, 1200 };
        DataControl.Instance.AddGold(150000, _Main.goldText);
        DataControl.Instance.AddDiamond(1200, _Main.diamondText);

        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);
    }

    // Panel Buyed Show

    void OpenPanelBuyed(int[] idItem, int[] numberItem, GameObject panel)
    {
        // Destroys the promotional dialog, hides every summary slot, then fills slots 0 to n-1 in
        // order. idItem and numberItem must be the same length and no longer than itemBuyedObject.
        Destroy(panel);
        panelBuyed.SetActive(true);
        for (int i = 0; i < itemBuyedObject.Length; i++)
        {
            itemBuyedObject[i].SetActive(false);
        }
        for (int i = 0; i < idItem.Length; i++)
        {
            itemBuyedObject[i].SetActive(true);
            // Sprites are looked up by id minus one, so item id 4 uses sprite 3.
            itemImageBuyed[i].sprite = SpriteControl.Instance.itemSprites[idItem[i] - 1];
            itemNumberText[i].text = "x" + numberItem[i];
        }
        // Calls back into the main controller after every reward summary.
        _Main.ShowTurnOffPackage();
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelBuyed()
    {
        panelBuyed.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    // Buy All Hero

    public void ButtonOpenPanelBuyAllHero()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strBuyAllHero, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);
        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 4);
        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        // Kept separately because the later hero dialogs hide this panel, while dialogObjectTemp
        // can be replaced by another Open call.
        panelBuyAllHero = dialogObjectTemp;

        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyAllHero()
    {
        PayManager.Buy(PayManager.epicPackage);
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuyAllHeroSuccess()
    {
        // The hero check runs before the buy-all button is hidden.
        CheckUnlockAllHero();
        buttonBuyAllHeroObject.SetActive(false);
    }

    void CheckUnlockAllHero()
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        // If heroes 1 to 4 are all locked, the unlock flow starts at once; if any is unlocked, the
        // compensation item dialog shows first.
        if (unlockHero.hero[1] == 0 && unlockHero.hero[2] == 0 && unlockHero.hero[3] == 0 && unlockHero.hero[4] == 0)
        {
            ShowDialogUnlockHero();
        }
        else
        {
            ShowDialogItem(unlockHero);
        }
    }
    /// <summary>
    /// Shows one reward slot per already unlocked hero and grants 30 of that hero's item. Closing
    /// this dialog through ButtonClosePanelDialogAllHero continues into the unlock flow.
    /// </summary>
    private void ShowDialogItem(UnlockHero _unlockHero)
    {
        panelDialogAllHero.SetActive(true);
        panelBuyAllHero.SetActive(false);

        // idItem is incremented before each check, so hero 1 maps to item 110, hero 2 to 111; slot
        // i - 1 shows hero i.
        int idItem = 109;
        int number = 30;
        for (int i = 0; i < itemUnlockAllHero.Length; i++)
        {
            itemUnlockAllHero[i].gameObject.SetActive(false);
        }

        for (int i = 1; i < _unlockHero.hero.Length; i++)
        {
            idItem += 1;
            if (_unlockHero.hero[i] == 1)
            {
                //items
                itemUnlockAllHero[i - 1].gameObject.SetActive(true);
                itemUnlockAllHero[i - 1].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                // The translation key is built from the item id, for example
                // ItemInfo/item_name_110.
                nameUnlockAllHeroText[i - 1].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + (idItem), true);
                numberUnlockAllHeroText[i - 1].text = "x" + number;
                DataControl.Instance.SetItem(idItem, number, 0, 0);
            }
        }
        AudioManager.Instance.PlayAudioWow();
    }

    void ShowDialogUnlockHero()
    {
        panelBuyAllHero.SetActive(false);
        // Collects locked hero indices from 1 upward before unlocking, since the unlock loop below
        // changes the data.
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        for (int i = 1; i < unlockHero.hero.Length; i++)
        {
            if(unlockHero.hero[i]==0)
            {
                countHeroNotUnlock.Add(i);
            }
        }
        for (int i = 0; i < 5; i++)
        {
            // Unlocks hero indices 0 through 4.
            DataControl.Instance.SetUnlockHero(i);
        }

        // When no hero was locked, no unlock dialog opens; otherwise the first collected index
        // goes to the shop and is removed from the list.
        if (countHeroNotUnlock.Count > 0)
        {
            _Shop.idRole = countHeroNotUnlock[0];
            _Shop.OpenPanelDialockUnlogHero();
            countHeroNotUnlock.RemoveAt(0);
            _Shop.ShowButtonBuyHeroInMain();
        }
    }

    public void ButtonClosePanelDialogAllHero()
    {
        panelDialogAllHero.SetActive(false);
        // Closing the compensation dialog leads into the unlock flow, so the two dialogs appear in
        // sequence.
        ShowDialogUnlockHero();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelContest()
    {
        // Contest panel is parented to parentContest, not parentTop, and receives the main
        // controller.
        contestTemp = Instantiate(Resources.Load(strContest, typeof(GameObject))) as GameObject;
        contestTemp.transform.SetParent(parentContest);
        contestTemp.transform.localScale = new Vector3(1, 1, 1);
        contestTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        contestTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        contestTemp.GetComponent<ContestControl>().GetObject(_Main);
        AudioManager.Instance.PlayAudioButton();
    }

    //PvP

    public void  ButtonOpenPanelSelectPvP()
    {
        int level = ObscuredPrefs.GetInt("LevelGamePlay");
        // PvP opens only at a saved level of 16 or more; at level 15 a localized condition message
        // is shown instead.
        if (level >= 16)
        {
            pvpSelect = Instantiate(Resources.Load(strSelectPvP, typeof(GameObject))) as GameObject;
            pvpSelect.transform.SetParent(parentTop);
            pvpSelect.transform.localScale = new Vector3(1, 1, 1);
            // Besides the zero offsets, the local position is also reset to the origin.
            pvpSelect.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

            pvpSelect.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            pvpSelect.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            // Hands the top, shop and main controllers and the parent transform to the PvP panel.
            pvpSelect.GetComponent<PvPManager>().GetObject(_Top,_Shop, _Main, parentTop);
            AudioManager.Instance.PlayAudioButton();
        }
        else
        {
            //show text
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_condition_join"));
        }
    }
}
