/*
 * Serializable containers for item data. HeroSlots holds one ItemSlots per hero, each ItemSlots
 * holds that hero's Slot entries, and ItemBags holds a list of Item. HeroRecipe sums four stat
 * fields over every Slot of a hero and reads six random value/name pairs from the first four
 * Slots.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class HeroSlots
{
    public ItemSlots[] lstItemSlots;
    public HeroSlots(ItemSlots[] _lstItemSlots)
    {
        this.lstItemSlots = _lstItemSlots;
    }

}

[System.Serializable]
public class ItemSlots
{
    /// <summary>
    /// HeroRecipe.GetRandomProperty reads entries 0 to 3, so that path needs at least four slots.
    /// GetValueIndexItem sums over however many there are.
    /// </summary>
    public Slot[] lstSlot;
    public ItemSlots(Slot[] _lstSlot)
    {
        this.lstSlot = _lstSlot;
    }
}

[System.Serializable]
public class Slot
{
    public int idItem;
    public string nameItem;
    public string namePropertyItem;
    public int typeItem;
    public int typeItem2;
    public int numberItem;
    public int levelItem;
    public int maxLevelItem;
    /// <summary>
    /// These four are added straight into the hero's HP, attack, defence and crit totals, in that
    /// order.
    /// </summary>
    public int healthItem;
    public int damageItem;
    public int armorItem;
    public int critItem;
    public int priceSellItem;
    public int priceUpgrateItem;
    public int SortID;
    public int randomPropertyNum;
    /// <summary>
    /// Each randomPropertyN pairs with randomNameN. The name must be the text "1" to "8" to count
    /// toward one of the eight random totals, and other text is skipped.
    /// </summary>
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
    public Slot(int _idItem,
        string _nameItem,
        string _namePropertyItem,
        int _typeItem,
        int _typeItem2,
        int _numberItem,
        int _levelItem,
        int _maxLevelItem,
        int _healthItem,
        int _damageItem,
        int _armorItem,
        int _critItem,
        int _priceSellItem,
        int _priceUpgrateItem,
        int _sortID,
        int _randomPropertyNum,
        int _randomProperty1,
        int _randomProperty2,
        int _randomProperty3,
        int _randomProperty4,
        int _randomProperty5,
        int _randomProperty6,
        string _randomName1,
        string _randomName2,
        string _randomName3,
        string _randomName4,
        string _randomName5,
        string _randomName6)

    {
        // Copies each argument into its field as given, with nothing checked or derived.
        this.idItem = _idItem;
        this.nameItem = _nameItem;
        this.namePropertyItem = _namePropertyItem;
        this.typeItem = _typeItem;
        this.typeItem2 = _typeItem2;
        this.numberItem = _numberItem;
        this.levelItem = _levelItem;
        this.maxLevelItem = _maxLevelItem;
        this.healthItem = _healthItem;
        this.damageItem = _damageItem;
        this.armorItem = _armorItem;
        this.critItem = _critItem;
        this.priceSellItem = _priceSellItem;
        this.priceUpgrateItem = _priceUpgrateItem;
        this.SortID = _sortID;
        this.randomPropertyNum = _randomPropertyNum;

        this.randomProperty1= _randomProperty1;
        this.randomProperty2 = _randomProperty2;
        this.randomProperty3 = _randomProperty3;
        this.randomProperty4 = _randomProperty4;
        this.randomProperty5 = _randomProperty5;
        this.randomProperty6 = _randomProperty6;

        this.randomName1 = _randomName1;
        this.randomName2 = _randomName2;
        this.randomName3 = _randomName3;
        this.randomName4 = _randomName4;
        this.randomName5 = _randomName5;
        this.randomName6 = _randomName6;
    }
}



[System.Serializable]
public class ItemBags
{
    public List<Item> lstItems;
    public ItemBags(List<Item> _lstItem)
    {
        this.lstItems = _lstItem;

    }

}
