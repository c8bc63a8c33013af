/*
 * Shows one hero equipment slot in the UI. GetItemIndex copies one slot of one hero from the
 * HeroSlots data and draws either the equipped item or an empty slot. ButtonClickItem opens
 * MainControl's slot info panel, but only for an equipped item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotControl : MonoBehaviour
{
    private MainControl _Main;

    public int IDSlot;

    [Header("Index")]
    public int idItem;
    public string nameItem;
    public string namePropertyItem;
    public int typeItem;
    public int typeItem2;
    public int numberItem;
    public int levelItem;
    public int maxLevelItem;
    public int healthItem;
    public int damageItem;
    public int armorItem;
    public int critItem;
    public int priceSellItem;
    public int priceUpgrateItem;
    public int sortID;
    public int randomPropertyNum;
    public int randomProperty1;
    public int randomProperty2;
    public int randomProperty3;
    public int randomProperty4;
    public int randomProperty5;
    public int randomProperty6;
    public string randomName1;
    public string randomName2;
    public string randomName3;
    public string randomName4;
    public string randomName5;
    public string randomName6;

    [Header("Other")]
    public Text levelItemText;
    public Image itemImage;
    public GameObject childrenObject;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// idHero indexes lstItemSlots and _idSlot indexes that hero's lstSlot; both must be in range.
    /// The MainControl reference is stored for ButtonClickItem.
    /// </summary>
    public void GetItemIndex(int idHero, MainControl _mainControl, HeroSlots _heroSlot, int _idSlot)
    {
        _Main = _mainControl;

        idItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].idItem;
        nameItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].nameItem;
        namePropertyItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].namePropertyItem;
        typeItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].typeItem;
        numberItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].numberItem;
        levelItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].levelItem;
        maxLevelItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].maxLevelItem;
        healthItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].healthItem;
        damageItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].damageItem;
        armorItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].armorItem;
        critItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].critItem;
        priceSellItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].priceSellItem;
        priceUpgrateItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].priceUpgrateItem;
        sortID = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].SortID;
        typeItem2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].typeItem2;

        randomPropertyNum = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomPropertyNum;
        randomProperty1 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty1;
        randomProperty2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty2;
        randomProperty3 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty3;
        randomProperty4 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty4;
        randomProperty5 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty5;
        randomProperty6 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty6;

        randomName1 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName1;
        randomName2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName2;
        randomName3 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName3;
        randomName4 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName4;
        randomName5 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName5;
        randomName6 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName6;

        // Ids above 0 are equipped items and map to sprite index id - 1, so id 4 uses
        // itemSprites[3]. childrenObject is hidden when an item is equipped and shown when the
        // slot is empty.
        if (idItem > 0)
        {
            itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            childrenObject.SetActive(false);

            OpenAndCloseLevelItem();
        }
        else
        {
            // For an empty slot, the base sprite comes from MainControl and the level label is
            // hidden whatever levelItem holds.
            itemImage.sprite = _Main.slotBaseSprite;
            childrenObject.SetActive(true);
            levelItemText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same rule as the bag button: level 2 shows "+2", and level 0 hides the label.
    /// </summary>
    public void OpenAndCloseLevelItem()
    {
        if (levelItem > 0)
        {
            levelItemText.gameObject.SetActive(true);
            levelItemText.text = "+" + levelItem;
        }
        else
        {
            levelItemText.gameObject.SetActive(false);
            levelItemText.text = "+" + levelItem;
        }
    }

    /// <summary>
    /// Clicks on an empty slot (id 0) are ignored. Before opening the panel, this slot object is
    /// stored in MainControl.ItemIndexObject, and it is also passed as the panel's first argument.
    /// </summary>
    public void ButtonClickItem()
    {
        if (idItem != 0)
        {
            _Main.ItemIndexObject = this.gameObject;
            _Main.OpenPanelSlotInfoItem(this.gameObject, idItem, nameItem, healthItem, damageItem, armorItem, critItem, priceSellItem, levelItem, maxLevelItem);
        }
    }
}
