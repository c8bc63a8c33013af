/*
 * Drives a three-card shop carousel of item bundles and a timed free-fragment reward. Swipes or
 * arrow buttons animate the cards with DOTween, rotate the itemCards array and step countItem
 * through 0..2. ShowInfoItem then reads the bundle chosen by countItem from DataControl's resource
 * table and fills the texts and sprites. Buying passes a product id chosen by countItem to
 * PayManager, and BuySuccessItem grants that bundle's four items. The free-fragment timer keeps
 * its start time in ObscuredPrefs under FreeFragment, and isCoolDown makes Update refresh the
 * countdown each frame until the wait ends.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemShopControl : MonoBehaviour
{
    public MainControl _Main;
    public GameObject panelItemShop;
    public GameObject[] lstImage;
    /// <summary>
    /// Same array object as lstImage (assigned in Start), so Left and Right reorder lstImage too;
    /// after each move index 0 holds the front card.
    /// </summary>
    GameObject[] itemCards;

    Vector2 prePos, curPos;
    /// <summary>
    /// Selected bundle, kept in 0..2 by the wrap in Left and Right; it picks the group array, star
    /// sprite, texts and product id.
    /// </summary>
    int countItem;
    public Image itemImage1, itemImage2, itemImage3, itemImage4;
    public Text[] itemIdexText1, itemIdexText2, itemIdexText3, itemIdexText4;
    public Text nameRightFrameText, txtDes, botDesText;

    [Header("PanelSuccess")]
    public GameObject panelSuccess;
    public Image[] successItemImage;
    public Text[] successItemNameText;
    public Image starImage;
    public Sprite[] starSprite;
    /// <summary>
    /// Item ids of the bundles for countItem 0, 1 and 2; ids are one-based, so every lookup in the
    /// resource table and the sprite list subtracts one.
    /// </summary>
    int[] groupItem1 = new int[] { 32, 33, 34, 35 };
    int[] groupItem2 = new int[] { 44, 45, 46, 47 };
    int[] groupItem3 = new int[] { 52, 53, 54, 55 };

    [Header("Free Fragment")]
    public Button btnFreeFragment;
    double minutesFreeFragment, secondsFreeFragment = 10;
    public Text timeText;
    bool isCoolDown;
    /// <summary>
    /// Pool the free fragment is drawn from; Random.Range with int bounds excludes the upper bound,
    /// so each of these 22 ids is equally likely.
    /// </summary>
    int[] idFragment = new int[] { 9, 10, 11, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22,
        23, 24, 25, 26, 27, 28, 29, 30, 31 };
    /// <summary>
    /// Rows are indexed by the free-gift counter freeData[3], column 0 holding minutes and column 1
    /// seconds of the wait; a counter of 5 or more stops the reward before any row is read, so the
    /// five rows cover counters 0..4.
    /// </summary>
    public int[,] timeFragment = new int[,] { { 0, 0 }, { 14, 59 }, { 17, 59 }, { 21, 59 }, { 24, 59 } };

    void Start()
    {
        itemCards = lstImage;
    }

    void Update()
    {
        // A drag of at least 1.5 world units to the right calls ButtonLeft, at least 1.5 to the
        // left calls ButtonRight, and shorter drags do nothing; pressing at x = 2.0 and releasing
        // at x = 0.2 gives -1.8, which calls ButtonRight.
        if (Input.GetMouseButtonDown(0))
        {
            prePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (curPos.x - prePos.x >= 1.5f)
            {
                ButtonLeft();
            }
            else if (curPos.x - prePos.x <= -1.5f)
            {
                ButtonRight();
            }
        }
        if (isCoolDown)
        {
            CoolDownTimeFreeFragment();
        }
    }

    #region Buy Safe And Item
    public void ButtonOpenPanelItemShop()
    {
        // Disables the settings button while the shop is open; ButtonClosePanelItemShop enables it
        // again.
        _Main.btnSetting.enabled = false;
        panelItemShop.SetActive(true);
        // Each opening refreshes the texts for the current countItem and recomputes the
        // free-fragment state.
        ShowInfoItem();
        _Main.ItemShopEffect();
        ShowTimeFreeFragment();

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelItemShop()
    {
        _Main.btnSetting.enabled = true;
        panelItemShop.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// ButtonLeft runs Right and ButtonRight runs Left, so a rightward swipe advances countItem by
    /// one.
    /// </summary>
    public void ButtonLeft()
    {
        AudioManager.Instance.PlayAudioButton();
        Right();
    }
    public void ButtonRight()
    {
        AudioManager.Instance.PlayAudioButton();
        Left();
    }

    /// <summary>
    /// Card 0 goes back to x = -450, card 1 to x = 10, and card 2 comes to the front at x = -220
    /// with scale 1 and the top sorting order 23. The array is then rotated so the front card is at
    /// index 0, the -450 card at index 1 and the 10 card at index 2, and countItem steps down with
    /// 0 wrapping to 2.
    /// </summary>
    void Left()
    {
        itemCards[0].transform.DOLocalMoveX(-450, 0.5f);
        itemCards[0].transform.DOScale(0.8f, 0.5f);
        itemCards[0].GetComponent<Canvas>().sortingOrder = 22;
        itemCards[1].transform.DOLocalMoveX(10, 0.5f);
        itemCards[1].transform.DOScale(0.8f, 0.5f);
        itemCards[1].GetComponent<Canvas>().sortingOrder = 21;
        itemCards[2].transform.DOLocalMoveX(-220, 0.5f);
        itemCards[2].transform.DOScale(1, 0.5f);
        itemCards[2].GetComponent<Canvas>().sortingOrder = 23;

        // The three references are copied first because the reassignments below would otherwise
        // overwrite slots that are still needed.
        GameObject[] pos = new GameObject[3];
        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = itemCards[i];
        }
        itemCards[0] = pos[2];
        itemCards[1] = pos[0];
        itemCards[2] = pos[1];
        countItem--;
        if (countItem < 0)
        {
            countItem = 2;
        }
        ShowInfoItem();
    }

    /// <summary>
    /// Mirrors Left: card 1 comes to the front and card 2 moves to -450, then the array rotates the
    /// other way and countItem steps up with 2 wrapping to 0. Only the first three cards are moved.
    /// </summary>
    void Right()
    {
        itemCards[0].transform.DOLocalMoveX(10, 0.5f);
        itemCards[0].transform.DOScale(0.8f, 0.5f);
        itemCards[0].GetComponent<Canvas>().sortingOrder = 22;
        itemCards[1].transform.DOLocalMoveX(-220, 0.5f);
        itemCards[1].transform.DOScale(1f, 0.5f);
        itemCards[1].GetComponent<Canvas>().sortingOrder = 23;
        itemCards[2].transform.DOLocalMoveX(-450, 0.5f);
        itemCards[2].transform.DOScale(0.8f, 0.5f);
        itemCards[2].GetComponent<Canvas>().sortingOrder = 21;

        GameObject[] pos = new GameObject[3];
        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = itemCards[i];
        }
        itemCards[0] = pos[1];
        itemCards[1] = pos[2];
        itemCards[2] = pos[0];
        countItem++;
        if (countItem > 2)
        {
            countItem = 0;
        }
        ShowInfoItem();
    }


    /// <summary>
    /// Fills the four item slots of the bundle chosen by countItem: the name comes from the key
    /// ItemInfo/item_name_ plus the id, and up to two property lines come from resource row id - 1,
    /// so for countItem 1 item 44 reads row 43.
    /// </summary>
    void ShowInfoItem()
    {
        int[] groupItem = new int[4];
        switch (countItem)
        {
            case 0:
                groupItem = groupItem1;
                break;
            case 1:
                groupItem = groupItem2;
                break;
            case 2:
                groupItem = groupItem3;
                break;
        }
        string propertyType1 = DataControl.Instance._dataResource.Res[groupItem[0] - 1].PropertyType1;
        // The resource name Life is shown as Health; every other property name is shown as stored.
        if (propertyType1 == "Life") propertyType1 = "Health";
        string propertyType2 = DataControl.Instance._dataResource.Res[groupItem[0] - 1].PropertyType2;
        if (propertyType2 == "Life") propertyType2 = "Health";
        string propertyType21 = DataControl.Instance._dataResource.Res[groupItem[1] - 1].PropertyType1;
        if (propertyType21 == "Life") propertyType21 = "Health";
        string propertyType22 = DataControl.Instance._dataResource.Res[groupItem[1] - 1].PropertyType2;
        if (propertyType22 == "Life") propertyType22 = "Health";
        string propertyType31 = DataControl.Instance._dataResource.Res[groupItem[2] - 1].PropertyType1;
        if (propertyType31 == "Life") propertyType31 = "Health";
        string propertyType32 = DataControl.Instance._dataResource.Res[groupItem[2] - 1].PropertyType2;
        if (propertyType32 == "Life") propertyType32 = "Health";
        string propertyType41 = DataControl.Instance._dataResource.Res[groupItem[3] - 1].PropertyType1;
        if (propertyType41 == "Life") propertyType41 = "Health";
        string propertyType42 = DataControl.Instance._dataResource.Res[groupItem[3] - 1].PropertyType2;
        if (propertyType42 == "Life") propertyType42 = "Health";
        int propertyNum1 = 0, propertyNum2 = 0;

        itemIdexText1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem[0]);
        propertyNum1 = DataControl.Instance._dataResource.Res[groupItem[0] - 1].Property1;
        propertyNum2 = DataControl.Instance._dataResource.Res[groupItem[0] - 1].Property2;
        itemIdexText1[1].text = propertyType1 + ": " + propertyNum1.ToString();
        itemIdexText1[2].text = propertyType2 + ": " + propertyNum2.ToString();
        // The second property line is shown only when its value is above zero.
        if (propertyNum2 > 0)
        {
            itemIdexText1[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText1[2].gameObject.SetActive(false);
        }

        itemIdexText2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem[1]);
        propertyNum1 = DataControl.Instance._dataResource.Res[groupItem[1] - 1].Property1;
        propertyNum2 = DataControl.Instance._dataResource.Res[groupItem[1] - 1].Property2;
        itemIdexText2[1].text = propertyType21 + ": " + propertyNum1.ToString();
        itemIdexText2[2].text = propertyType22 + ": " + propertyNum2.ToString();
        if (propertyNum2 > 0)
        {
            itemIdexText2[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText2[2].gameObject.SetActive(false);
        }

        itemIdexText3[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem[2]);
        propertyNum1 = DataControl.Instance._dataResource.Res[groupItem[2] - 1].Property1;
        propertyNum2 = DataControl.Instance._dataResource.Res[groupItem[2] - 1].Property2;
        itemIdexText3[1].text = propertyType31 + ": " + propertyNum1.ToString();
        itemIdexText3[2].text = propertyType32 + ": " + propertyNum2.ToString();
        if (propertyNum2 > 0)
        {
            itemIdexText3[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText3[2].gameObject.SetActive(false);
        }

        itemIdexText4[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem[3]);
        propertyNum1 = DataControl.Instance._dataResource.Res[groupItem[3] - 1].Property1;
        propertyNum2 = DataControl.Instance._dataResource.Res[groupItem[3] - 1].Property2;
        itemIdexText4[1].text = propertyType41 + ": " + propertyNum1.ToString();
        itemIdexText4[2].text = propertyType42 + ": " + propertyNum2.ToString();
        if (propertyNum2 > 0)
        {
            itemIdexText4[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText4[2].gameObject.SetActive(false);
        }

        // This second switch sets what depends only on the bundle: the star sprite, resized with
        // SetNativeSize, the four item icons, and the frame title and bottom description.
        switch (countItem)
        {
            case 0:
                starImage.sprite = starSprite[0];
                starImage.SetNativeSize();

                itemImage1.sprite = SpriteControl.Instance.itemSprites[groupItem1[0] - 1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[groupItem1[1] - 1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[groupItem1[2] - 1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[groupItem1[3] - 1];

                nameRightFrameText.text = LocalizationManager.GetTranslation("armor_Tornado_name");
                botDesText.text = LocalizationManager.GetTranslation("armor_Tornado_des");
                break;
            case 1:
                starImage.sprite = starSprite[1];
                starImage.SetNativeSize();

                itemImage1.sprite = SpriteControl.Instance.itemSprites[groupItem2[0] - 1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[groupItem2[1] - 1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[groupItem2[2] - 1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[groupItem2[3] - 1];

                nameRightFrameText.text = LocalizationManager.GetTranslation("armor_Tsunami_name");
                botDesText.text = LocalizationManager.GetTranslation("armor_upgrade_des");
                break;
            case 2:
                starImage.sprite = starSprite[2];
                starImage.SetNativeSize();

                itemImage1.sprite = SpriteControl.Instance.itemSprites[groupItem3[0] - 1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[groupItem3[1] - 1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[groupItem3[2] - 1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[groupItem3[3] - 1];

                nameRightFrameText.text = LocalizationManager.GetTranslation("armor_Lava_name");
                botDesText.text = LocalizationManager.GetTranslation("armor_shop_des");
                break;
        }
    }

    /// <summary>
    /// The product ids run in reverse order of the groups, so countItem 0 requests the id ending in
    /// item3package.
    /// </summary>
    public void ButtonBuyItem()
    {
        switch (countItem)
        {
            case 0:
                PayManager.Buy("com.starlight.superhero.fight.item3package");
                break;
            case 1:
                PayManager.Buy("com.starlight.superhero.fight.item2package");
                break;
            case 2:
                PayManager.Buy("com.starlight.superhero.fight.item1package");
                break;
        }
    }

    /// <summary>
    /// The bundle index comes from the caller rather than from the carousel, and neither the
    /// carousel nor the shop texts are refreshed here.
    /// </summary>
    public void BuySuccessItem(int count)
    {
        countItem = count;
        OpenPanelSuccess();
        _Main.ShowRedPointBag();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Grants one of each of the bundle's four items through DataControl.SetItem and shows their
    /// icons and names; successItemImage and successItemNameText need at least four entries.
    /// </summary>
    void OpenPanelSuccess()
    {
        panelSuccess.SetActive(true);

        switch (countItem)
        {
            case 0:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem1[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem1[i] - 1];
                    successItemNameText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem1[i]);
                }
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem2[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem2[i] - 1];
                    successItemNameText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem2[i]);
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem3[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem3[i] - 1];
                    successItemNameText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem3[i]);
                }
                break;
        }

        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelSuccess()
    {
        panelSuccess.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// When the stored string is empty, the start time is set to 59 minutes ago, so with the
    /// counter at 0 (a 0-minute wait) the reward is ready at once.
    /// </summary>
    void ShowTimeFreeFragment()
    {
        if (ObscuredPrefs.GetString("FreeFragment") == string.Empty)
        {
            ObscuredPrefs.SetString("FreeFragment", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }

        long binary = Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment"));
        DateTime oldDate = DateTime.FromBinary(binary);
        System.TimeSpan difference = DateTime.Now - oldDate;

        SaveFreeGift sFG = DataControl.Instance.GetFreeGift();
        // From five claims on, the method returns before touching the button or the flags.
        if (sFG.freeData[3] >= 5) return;
        minutesFreeFragment = timeFragment[sFG.freeData[3], 0];
        secondsFreeFragment = timeFragment[sFG.freeData[3], 1];

        // Ready once the elapsed minutes reach the row's minutes plus one, which covers the
        // seconds column: with row 14:59, 15 or more elapsed minutes makes it ready.
        if (difference.TotalMinutes >= minutesFreeFragment + 1)
        {
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeFragment.enabled = true;
            btnFreeFragment.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            _Main.effectFree[3].SetActive(true);
            _Main.redPointMain[11].SetActive(true);
        }
        else
        {
            btnFreeFragment.enabled = false;
            isCoolDown = true;
            _Main.redPointMain[11].SetActive(false);
        }
    }

    /// <summary>
    /// The remaining time is recomputed from the stored timestamp every frame instead of being
    /// counted down.
    /// </summary>
    void CoolDownTimeFreeFragment()
    {

        long binary = Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment"));

        DateTime oldDate = DateTime.FromBinary(binary);

        DateTime currentDate = DateTime.Now;

        System.TimeSpan difference = currentDate - oldDate;
        // Whole elapsed minutes are subtracted from the minutes, and only the seconds component of
        // the elapsed time from the seconds: with row 14:59 and 3 min 20 s elapsed, m = 11 and s =
        // 39, shown as 11 : 39 without zero padding.
        double m = minutesFreeFragment - Math.Floor(difference.TotalMinutes);
        double s = secondsFreeFragment - difference.Seconds;

        // Negative minutes clamp both parts to zero, which ends the wait below; negative seconds
        // alone clamp only the seconds.
        if (m < 0)
            m = s = 0;
        else if (s < 0)
            s = 0;

        timeText.text = m + " : " + s;

        // Clearing isCoolDown stops Update from calling this method.
        if (m <= 0 && s <= 0)
        {
            btnFreeFragment.enabled = true;
            btnFreeFragment.GetComponent<Image>().color = Color.white;
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            _Main.effectFree[3].SetActive(true);
            _Main.redPointMain[11].SetActive(true);
        }
    }

    /// <summary>
    /// The claim time is written first so the next countdown starts from now; then one random
    /// fragment id is shown in the free dialog and added with amount 1.
    /// </summary>
    public void ButtonReceiveFreeFragment()
    {
        isCoolDown = true;
        ObscuredPrefs.SetString("FreeFragment", DateTime.Now.ToBinary().ToString());
        btnFreeFragment.enabled = false;

        int iamount = 1;
        int idItem = idFragment[UnityEngine.Random.Range(0, idFragment.Length)];
        int[] amount = new int[] { iamount };
        int[] idReceive = new int[] { idItem };

        _Main.OpenDialogFree(amount, idReceive);
        DataControl.Instance.SetItem(idItem, iamount, 0, 0);

        // The counter is read again after SetFreeGift(3): at 5 or more the button is hidden,
        // otherwise the next row of timeFragment sets the new wait.
        DataControl.Instance.SetFreeGift(3);
        SaveFreeGift sFG = DataControl.Instance.GetFreeGift();
        if (sFG.freeData[3] >= 5)
        {
            btnFreeFragment.gameObject.SetActive(false);
        }
        else
        {
            minutesFreeFragment = timeFragment[sFG.freeData[3], 0];
            secondsFreeFragment = timeFragment[sFG.freeData[3], 1];
        }

        _Main.redPointMain[7].SetActive(false);
        _Main.effectFree[3].SetActive(false);
        _Main.redPointMain[11].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion
}
