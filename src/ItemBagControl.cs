/*
 * A UI button for one inventory item. GetItemIndex copies the item's fields from the bag list into
 * this component, sets the sprite and labels, and stores the MainControl reference that a later
 * click needs. ButtonClickItem then sends the click to one of three MainControl info panels,
 * chosen by item type and id. The component holds copies, so later changes in the bag list don't
 * show until GetItemIndex runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBagControl : MonoBehaviour
{
    /// <summary>
    /// Set only in GetItemIndex. ButtonClickItem calls through it, so a click works only after
    /// GetItemIndex has run.
    /// </summary>
    private MainControl _Main;

    [Header("Index")]
    public int IDPosition;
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
    public Text numberItemText;
    public Image itemImage;

    public GameObject effectItemBag;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// _itemIndex must be a valid index into _itemBags.lstItems. Values are copied field by field,
    /// and isEffect is the only value written back to the list.
    /// </summary>
    public void GetItemIndex(MainControl _mainControl, ItemBags _itemBags, int _itemIndex)
    {
        _Main = _mainControl;

        IDPosition = _itemBags.lstItems[_itemIndex].IDPosition;
        idItem = _itemBags.lstItems[_itemIndex].idItem;
        nameItem = _itemBags.lstItems[_itemIndex].nameItem;
        namePropertyItem = _itemBags.lstItems[_itemIndex].namePropertyItem;
        typeItem = _itemBags.lstItems[_itemIndex].typeItem;
        typeItem2 = _itemBags.lstItems[_itemIndex].typeItem2;
        numberItem = _itemBags.lstItems[_itemIndex].numberItem;
        levelItem = _itemBags.lstItems[_itemIndex].levelItem;
        maxLevelItem = _itemBags.lstItems[_itemIndex].maxLevelItem;
        healthItem = _itemBags.lstItems[_itemIndex].healthItem;
        damageItem = _itemBags.lstItems[_itemIndex].damageItem;
        armorItem = _itemBags.lstItems[_itemIndex].armorItem;
        critItem = _itemBags.lstItems[_itemIndex].critItem;
        priceSellItem = _itemBags.lstItems[_itemIndex].priceSellItem;
        priceUpgrateItem = _itemBags.lstItems[_itemIndex].priceUpgrateItem;
        sortID = _itemBags.lstItems[_itemIndex].SortID;

        randomPropertyNum = _itemBags.lstItems[_itemIndex].randomPropertyNum;
        randomProperty1 = _itemBags.lstItems[_itemIndex].randomProperty1;
        randomProperty2 = _itemBags.lstItems[_itemIndex].randomProperty2;
        randomProperty3 = _itemBags.lstItems[_itemIndex].randomProperty3;
        randomProperty4 = _itemBags.lstItems[_itemIndex].randomProperty4;
        randomProperty5 = _itemBags.lstItems[_itemIndex].randomProperty5;
        randomProperty6 = _itemBags.lstItems[_itemIndex].randomProperty6;

        randomName1 = _itemBags.lstItems[_itemIndex].randomName1;
        randomName2 = _itemBags.lstItems[_itemIndex].randomName2;
        randomName3 = _itemBags.lstItems[_itemIndex].randomName3;
        randomName4 = _itemBags.lstItems[_itemIndex].randomName4;
        randomName5 = _itemBags.lstItems[_itemIndex].randomName5;
        randomName6 = _itemBags.lstItems[_itemIndex].randomName6;

        // A one-shot highlight: the flag is cleared in the shared list, so the effect shows the
        // first time a button is built for this item but not when the bag is rebuilt.
        if (_itemBags.lstItems[_itemIndex].isEffect == true)
        {
            _itemBags.lstItems[_itemIndex].isEffect = false;
            effectItemBag.SetActive(true);
        }

        // Item ids start at 1 when used as sprite indices: id 1 uses itemSprites[0] and id 5 uses
        // itemSprites[4].
        itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        itemImage.SetNativeSize();

        OpenAndCloseLevelItem();
        OpenNumberItem();

    }

    /// <summary>
    /// A level of 0 or below hides the label, and level 3 shows "+3". The text is updated in both
    /// cases.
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
    /// Shows the count only for stacks of 2 or more. It never hides the label, so for 0 or 1 the
    /// label keeps whatever state the prefab gave it.
    /// </summary>
    public void OpenNumberItem()
    {
        if (numberItem > 1)
        {
            numberItemText.gameObject.SetActive(true);
            numberItemText.text = numberItem.ToString();
        }
    }

    /// <summary>
    /// Type 1 items with ids 8 to 31 open panel 3, and other type 1 ids open panel 1; both get the
    /// count and sell price. Types 2 and 3 open panel 2 with stats and levels. For example, id 8
    /// opens panel 3 and id 32 opens panel 1. Any other type does nothing.
    /// </summary>
    public void ButtonClickItem()
    {
        if (this.typeItem == 1)
        {
            if (this.idItem >= 8 && this.idItem <= 31)
            {
                _Main.OpenPanelInfoItem3(this.gameObject, this.idItem, this.nameItem, this.numberItem,this.priceSellItem);
            }
            else
            {
                _Main.OpenPanelInfoItem1(this.gameObject, this.idItem, this.nameItem, this.numberItem, this.priceSellItem);
            }
            
        }
        else if (this.typeItem == 2 || this.typeItem == 3)
        {
            _Main.OpenPanelInfoItem2(this.gameObject, this.idItem, this.nameItem, this.healthItem, this.damageItem, this.armorItem, this.critItem, this.priceSellItem, this.levelItem, this.maxLevelItem);
        }
    }
}
