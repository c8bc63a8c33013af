/*
 * Describes one item as a flat serializable record: identity and position, two type codes, count,
 * level and level cap, four combat stats, sell and upgrade prices, a sort key and six numbered
 * random-property slots each paired with a name string. The single constructor copies every
 * argument into its matching field.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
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
    /// <summary>
    /// Stored alongside the six slots; nothing here ties it to how many slots are filled.
    /// </summary>
    public int randomPropertyNum;
    /// <summary>
    /// Each randomPropertyN pairs with randomNameN by the shared number.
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
    public int SortID;
    public bool isEffect;

    /// <summary>
    /// Argument order differs from field order: the 16th argument is the sort ID and the 17th
    /// randomPropertyNum, then six property values, six names, and isEffect last, so callers must
    /// follow this list, not the field list.
    /// </summary>
    public Item(int _IDPosition, int _idItem, string _nameItem, string _namePropertyItem, int _typeItem, int _typeItem2, int _numberItem, int _levelItem, int _maxLevelItem, int _healthItem, int _damageItem, int _armorItem, int _critItem, int _priceSellItem, int _priceUpgrateItem,int _sortID,int _randomPropertyNum,int _randomProperty1,int _randomProperty2,int _randomProperty3,int _randomProperty4,int _randomProperty5,int _randomProperty6,string _randomName1,string _randomName2,string _randomName3, string _randomName4, string _randomName5, string _randomName6, bool _isEffect)
    {
        this.IDPosition = _IDPosition;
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
        this.isEffect = _isEffect;
        this.randomPropertyNum = _randomPropertyNum;
        this.randomProperty1 = _randomProperty1;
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
