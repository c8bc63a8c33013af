/*
 * Drives the item detail, upgrade and sell panels for a hero's equipped slot items and bag items.
 * The selected item's GameObject is kept in ItemIndexObject, and every later button handler reads
 * it. OpenPanelSlotInfoItem or other code must set ItemIndexObject before any upgrade or remove
 * button is pressed. The two upgrade flows check gold, record the mission, take the gold, ask
 * _Data to upgrade, then redraw the panels from the updated components. Shown stat values come
 * from the item's resource row as base plus level times per-level increment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// Fills the equipped-slot info panel for one item. The passed numbers drive the name, sprite,
    /// price, level and base stats, but the random property rows are read from the ItemSlotControl
    /// on itemObj itself, so itemObj must carry that component.
    /// </summary>
    public void OpenPanelSlotInfoItem(GameObject itemObj, int idItem, string nameItem, int healthItem, int damageItem,
    int armorItem, int critItem, int priceSell, int levelItem, int maxLevelItem)
    {
        // Stores the selected item so that remove, upgrade and slot-upgrade handlers, which take
        // no arguments, can act on it later.
        ItemIndexObject = itemObj;
        panelInfoSlotItem.SetActive(true);
        // Item ids are 1-based: the localization key uses idItem as is, while the sprite array is
        // indexed with idItem - 1, so id 1 maps to itemSprites[0].
        itemSlotBagName.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        itemSlotImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        itemSlotSellText.text = priceSell.ToString();
        // Builds text such as "<level label>: 3 / 10" for levelItem 3 and maxLevelItem 10.
        levelSlotItemText.text = LocalizationManager.GetTranslation("main_ui_bag_level")
        + ": " + levelItem.ToString() + " / " + maxLevelItem.ToString();

        // The panel is reused between items, so all base stat rows are hidden first; otherwise an
        // item without armor would still show the armor row left from the previous item.
        for (int i = 0; i < itemSlotInfoText.Length; i++)
        {
            itemSlotInfoText[i].gameObject.SetActive(false);
        }
        // Rows are bound by fixed index: 0 health, 1 damage, 2 armor, 3 crit. A stat of zero or
        // below keeps its row hidden.
        if (healthItem > 0)
        {
            itemSlotInfoText[0].gameObject.SetActive(true);
            itemSlotInfoText[0].text = LocalizationManager.GetTranslation("main_ui_bag_health") + " " + healthItem.ToString();
        }
        if (damageItem > 0)
        {
            itemSlotInfoText[1].gameObject.SetActive(true);
            itemSlotInfoText[1].text = LocalizationManager.GetTranslation("main_ui_bag_damage") + " " + damageItem.ToString();
        }
        if (armorItem > 0)
        {
            itemSlotInfoText[2].gameObject.SetActive(true);
            itemSlotInfoText[2].text = LocalizationManager.GetTranslation("main_ui_bag_armor") + " " + armorItem.ToString();
        }
        if (critItem > 0)
        {
            itemSlotInfoText[3].gameObject.SetActive(true);
            itemSlotInfoText[3].text = LocalizationManager.GetTranslation("main_ui_bag_crit") + " " + critItem.ToString();
        }

        // The random property rows are reset the same way before being filled.
        for (int i = 0; i < itemRdPropertySlotText.Length; i++)
        {
            itemRdPropertySlotText[i].gameObject.SetActive(false);
        }

        // The six random values are gathered in slot order so that index i lines up with
        // randomName(i+1) and with itemRdPropertySlotText[i].
        int[] randomProperties = { ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty1,
                         ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty2,
                          ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty3,
                         ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty4,
                         ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty5,
                         ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty6};

        // Entries whose name is empty are left null; concatenating null later yields only the
        // number.
        string[] randomNames = new string[6];
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName1 != string.Empty)
        {
            // The stored name is parsed as an integer before building the key, so a name of "07"
            // becomes key suffix "7". A non-empty name that is not a whole number makes int.Parse
            // throw.
            randomNames[0] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName1));
        }
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName2 != string.Empty)
        {
            randomNames[1] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName2));
        }
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName3 != string.Empty)
        {
            randomNames[2] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName3));
        }
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName4 != string.Empty)
        {
            randomNames[3] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName4));
        }
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName5 != string.Empty)
        {
            randomNames[4] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName5));
        }
        if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName6 != string.Empty)
        {
            randomNames[5] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName6));
        }

        // The loop runs over the UI rows but indexes the six-element arrays, so
        // itemRdPropertySlotText must hold at most six entries. Only values above zero get a
        // visible row.
        for (int i = 0; i < itemRdPropertySlotText.Length; i++)
        {
            if (randomProperties[i] > 0)
            {
                itemRdPropertySlotText[i].gameObject.SetActive(true);
                // Name and value are joined with no separator here, for example "<name>12".
                itemRdPropertySlotText[i].text = randomNames[i] + randomProperties[i];
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hides the slot info panel without changing any item data.
    /// </summary>
    public void ButtonCloseInfoSlotItem()
    {
        panelInfoSlotItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Takes the selected equipped item off the current hero, then rebuilds the hero's slots and
    /// the bag so both views reflect the removal.
    /// </summary>
    public void ButtonRemoveSlotItem()
    {
        // The slot index is read from the component before _Data is called with the same object.
        int idSlot = ItemIndexObject.GetComponent<ItemSlotControl>().IDSlot;
        _Data.PopSlotSetItem(ItemIndexObject);
        // Writes slot idSlot of hero heroIndex with the two zero arguments passed in.
        _Data.SetSlot(heroIndex, 0, 0, idSlot, ItemIndexObject);
        // Refreshing slot values, then the bag, then the hero bag view keeps each view built from
        // data already updated by the previous step.
        GetValueSlotBagHero(heroIndex);
        GetItemsShowToBag();
        panelInfoSlotItem.SetActive(false);
        ShowBagHeroIndex();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hides the bag item upgrade panel.
    /// </summary>
    public void ButtonClosePanelUpgrateItem()
    {
        panelUpgrateItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows current and next-level stats for the selected bag item. It reads ItemBagControl, so
    /// ItemIndexObject must be a bag item here. ButtonUpgrateItem also calls this method to redraw
    /// after an upgrade.
    /// </summary>
    public void ButtonOpenPanelUpgrateItem()
    {
        panelUpgrateItem.SetActive(true);
        // typeItem decides whether a second stat row exists: 2 hides it, 3 shows it, and other
        // values leave it as it was.
        int typeItem = ItemIndexObject.GetComponent<ItemBagControl>().typeItem;
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        int levelItem = ItemIndexObject.GetComponent<ItemBagControl>().levelItem;
        int maxLevelItem = ItemIndexObject.GetComponent<ItemBagControl>().maxLevelItem;
        int priceUpgrateItem = ItemIndexObject.GetComponent<ItemBagControl>().priceUpgrateItem;

        itemUpgrateNameText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        itemUpgrateImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        priceUpgrateText.text = priceUpgrateItem.ToString();


        int valuePropertyUpgrate = 0;
        int valueNextPropertyUpgrate = 0;
        string namePropertyUpgrate = string.Empty;


        // Below max level the panel shows a before and after preview and the upgrade button; at
        // max level it shows the same value in both columns.
        if (levelItem < maxLevelItem)
        {
            levelItemUpgrateText.text = levelItem.ToString() + "  -->  " + (levelItem + 1).ToString();
            // A stat is Mathf.Round(base + level * increment) from resource row idItem - 1. For
            // Property1 10, PropertyIndex1 2.4 and level 3: 10 + 7.2 = 17.2 gives 17, and the next
            // level gives 10 + 9.6 = 19.6, which rounds to 20.
            valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 +
            (levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            // The first stat's type name comes from the item component, while the second stat's
            // type name comes from the resource row.
            namePropertyUpgrate = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;
            // Only "Life", "Attack", "Armor" and "Crit" are swapped for localized labels; any
            // other string is shown as stored.
            switch (namePropertyUpgrate)
            {
                case "Life":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1Text[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
            property1Text[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            // The second row uses the same formula with Property2 and PropertyIndex2.
            if (typeItem == 2)
            {
                property2Obj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2Obj.SetActive(true);
                valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 +
                (levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                namePropertyUpgrate = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch (namePropertyUpgrate)
                {
                    case "Life":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2Text[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
                property2Text[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            }
            // While an upgrade is possible the hero button is hidden and the upgrade button and
            // price are shown.
            btnOpenPanelHero.SetActive(false);
            btnUpgrateObject.SetActive(true);
            priceUpgrateObject.SetActive(true);
        }
        else
        {
            // The max-level label is a fixed, untranslated string.
            levelItemUpgrateText.text = "Max Level";
            // Both columns use the current level, so the preview shows no change at max level.
            valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            namePropertyUpgrate = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;
            switch (namePropertyUpgrate)
            {
                case "Life":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1Text[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
            property1Text[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            if (typeItem == 2)
            {
                property2Obj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2Obj.SetActive(true);
                valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                namePropertyUpgrate = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch (namePropertyUpgrate)
                {
                    case "Life":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2Text[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
                property2Text[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            }
            // At max level the buttons flip: the hero button is shown, and the upgrade button and
            // price are hidden.
            btnOpenPanelHero.SetActive(true);
            btnUpgrateObject.SetActive(false);
            priceUpgrateObject.SetActive(false);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Upgrades the selected bag item if gold allows, then redraws the upgrade panel and the bag
    /// item details from the refreshed item.
    /// </summary>
    public void ButtonUpgrateItem()
    {
        int moneyCurrent = _Data.GetGold();
        int priceUpgrateItem = ItemIndexObject.GetComponent<ItemBagControl>().priceUpgrateItem;
        int idPosition = ItemIndexObject.GetComponent<ItemBagControl>().IDPosition;
        // Gold equal to the price is enough; with 100 gold and a price of 100, the upgrade goes
        // through and leaves 0.
        if (moneyCurrent >= priceUpgrateItem)
        {
            // The mission counter, the gold deduction and the data upgrade all happen only on this
            // branch, so a failed attempt records nothing.
            _Data.SetMission(MISSION.UpgradeItem, 1);
            _Data.SubGold(priceUpgrateItem, goldText);
            // The item is found by its bag position, captured before the data changes.
            _Data.UpgrateItem(idPosition);
            // After the bag is refreshed, the selection is taken again from the spawned list at
            // the same position, so the reads below and the redraw use the object now at that
            // position. This must follow GetItemsShowToBag and come before
            // ButtonOpenPanelUpgrateItem.
            GetItemsShowToBag();
            ItemIndexObject = _Spawn.lstItem[idPosition];
            // Redraws the preview for the new level; this also plays the button sound before the
            // upgrade sound below.
            ButtonOpenPanelUpgrateItem();
            int levelItem = ItemIndexObject.GetComponent<ItemBagControl>().levelItem;
            int maxLevelItem = ItemIndexObject.GetComponent<ItemBagControl>().maxLevelItem;
            int priceSell = ItemIndexObject.GetComponent<ItemBagControl>().priceSellItem;
            int healthItem = ItemIndexObject.GetComponent<ItemBagControl>().healthItem;
            int damageItem = ItemIndexObject.GetComponent<ItemBagControl>().damageItem;
            int armorItem = ItemIndexObject.GetComponent<ItemBagControl>().armorItem;
            int critItem = ItemIndexObject.GetComponent<ItemBagControl>().critItem;
            // The bag detail texts show bare numbers indexed 0 health, 1 damage, 2 armor, 3 crit,
            // unlike the slot panel, which adds labels.
            itemLevelText.text = LocalizationManager.GetTranslation("main_ui_bag_level")
            + ": " + levelItem.ToString() + " / " + maxLevelItem.ToString();
            itemBagSellText.text = priceSell.ToString();
            itemBagInfoText[0].text = healthItem.ToString();
            itemBagInfoText[1].text = damageItem.ToString();
            itemBagInfoText[2].text = armorItem.ToString();
            itemBagInfoText[3].text = critItem.ToString();

            // CompareItem is run after the new stats are written to the bag detail texts.
            CompareItem();
            // Here the random name is used in the key as is, without int.Parse, and a space
            // separates name and value. Rows whose name is empty keep their earlier text.
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName1 != string.Empty)
            {
                itemRDPropertyText[0].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName1) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty1;
            }
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName2 != string.Empty)
            {
                itemRDPropertyText[1].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName2) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty2;
            }
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName3 != string.Empty)
            {
                itemRDPropertyText[2].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName3) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty3;
            }
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName4 != string.Empty)
            {
                itemRDPropertyText[3].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName4) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty4;
            }
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName5 != string.Empty)
            {
                itemRDPropertyText[4].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName5) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty5;
            }
            if (ItemIndexObject.GetComponent<ItemBagControl>().randomName6 != string.Empty)
            {
                itemRDPropertyText[5].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemBagControl>().randomName6) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty6;
            }
            AudioManager.Instance.PlayAudioUpgrateItem();
        }
        else
        {
            // Without enough gold nothing changes: the fail sound plays and the gold panel opens.
            AudioManager.Instance.PlayAudioFail();
            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Opens the item shop first, then closes the upgrade panel behind it.
    /// </summary>
    public void ButtonOpenPanelItemShopOfUpgrate()
    {
        _itemShop.ButtonOpenPanelItemShop();
        panelUpgrateItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hides the equipped slot upgrade panel.
    /// </summary>
    public void ButtonClosePanelUpgrateSlotItem()
    {
        panelUpgrateSlotItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Works like ButtonOpenPanelUpgrateItem but reads ItemSlotControl and writes the slot panel's
    /// own texts and buttons. ButtonUpgrateSlotItem calls it again after an upgrade.
    /// </summary>
    public void ButtonOpenPanelUpgrateSlotItem()
    {
        panelUpgrateSlotItem.SetActive(true);
        // Same typeItem rule: 2 hides the second stat row, 3 shows it, others leave it unchanged.
        int typeItem = ItemIndexObject.GetComponent<ItemSlotControl>().typeItem;
        int idItem = ItemIndexObject.GetComponent<ItemSlotControl>().idItem;
        int levelItem = ItemIndexObject.GetComponent<ItemSlotControl>().levelItem;
        int maxLevelItem = ItemIndexObject.GetComponent<ItemSlotControl>().maxLevelItem;
        int priceUpgrateItem = ItemIndexObject.GetComponent<ItemSlotControl>().priceUpgrateItem;

        itemUpgrateSlotNameText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        itemUpgrateSlotImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        priceUpgrateSlotText.text = priceUpgrateItem.ToString();

        int valuePropertyUpgrate = 0;
        int valueNextPropertyUpgrate = 0;
        string namePropertyUpgrate = string.Empty;

        // Below max level, the preview shows the current level and the next one.
        if (levelItem < maxLevelItem)
        {
            levelItemUpgrateSlotText.text = levelItem.ToString() + "  -->  " + (levelItem + 1).ToString();

            // Same rounding formula as the bag panel, base plus level times increment from
            // resource row idItem - 1.
            valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + (levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            namePropertyUpgrate = ItemIndexObject.GetComponent<ItemSlotControl>().namePropertyItem;
            switch (namePropertyUpgrate)
            {
                case "Life":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1SlotText[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
            property1SlotText[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            if (typeItem == 2)
            {
                property2SlotObj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2SlotObj.SetActive(true);
                valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + (levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                // The second stat's type name is taken from the resource row, not the component.
                namePropertyUpgrate = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch (namePropertyUpgrate)
                {
                    case "Life":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2SlotText[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
                property2SlotText[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            }
            btnOpenPanelHeroSlot.SetActive(false);
            btnUpgrateSlotObject.SetActive(true);
            priceUpgrateSlotObject.SetActive(true);
        }
        else
        {
            // At max level both columns repeat the current value and the upgrade controls are
            // hidden.
            levelItemUpgrateSlotText.text = "Max Level";
            valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1
            + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1);
            namePropertyUpgrate = ItemIndexObject.GetComponent<ItemSlotControl>().namePropertyItem;
            switch (namePropertyUpgrate)
            {
                case "Life":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1SlotText[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
            property1SlotText[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            if (typeItem == 2)
            {
                property2SlotObj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2SlotObj.SetActive(true);
                valuePropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                valueNextPropertyUpgrate = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2
                + levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2);
                namePropertyUpgrate = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch (namePropertyUpgrate)
                {
                    case "Life":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        namePropertyUpgrate = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2SlotText[0].text = namePropertyUpgrate + " " + valuePropertyUpgrate.ToString();
                property2SlotText[1].text = namePropertyUpgrate + " " + valueNextPropertyUpgrate.ToString();
            }
            btnOpenPanelHeroSlot.SetActive(true);
            btnUpgrateSlotObject.SetActive(false);
            priceUpgrateSlotObject.SetActive(false);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Upgrades an equipped item of hero heroIndex, refreshes the slot info panel, and shows a
    /// short pop-up with the gain in fight value.
    /// </summary>
    public void ButtonUpgrateSlotItem()
    {
        int moneyCurrent = _Data.GetGold();
        int priceUpgrateItem = ItemIndexObject.GetComponent<ItemSlotControl>().priceUpgrateItem;
        int idItemSlot = ItemIndexObject.GetComponent<ItemSlotControl>().IDSlot;
        int health = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
        int damage = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
        int armor = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
        int crit = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;
        // Fight value is taken before the upgrade so ShowPowerUpgrateSlot can show the difference.
        // Arguments go as damage, armor, health, crit, not in the order of the locals above.
        int prePower = (int)HeroRecipe.Instance.getFightValue(damage, armor, health, crit, 0);

        // As with bag items, a price equal to current gold is accepted.
        if (moneyCurrent >= priceUpgrateItem)
        {
            _Data.SetMission(MISSION.UpgradeItem, 1);
            _Data.SubGold(priceUpgrateItem, goldText);
            // The slot is found by hero index and slot id. Values are refreshed before the panel
            // is redrawn.
            _Data.UpgrateSlotItem(heroIndex, idItemSlot);
            GetValueSlotBagHero(heroIndex);
            // ItemIndexObject is not fetched again here, so the reads below take values from the
            // same object after GetValueSlotBagHero.
            ButtonOpenPanelUpgrateSlotItem();

            int levelItem = ItemIndexObject.GetComponent<ItemSlotControl>().levelItem;
            int maxLevelItem = ItemIndexObject.GetComponent<ItemSlotControl>().maxLevelItem;
            // This level text uses a different localization key and a space instead of ": ".
            levelSlotItemText.text = LocalizationManager.GetTranslation("main_ui_newItem_level") + " " + levelItem + " / " + maxLevelItem;

            int priceSell = ItemIndexObject.GetComponent<ItemSlotControl>().priceSellItem;
            int healthItem = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
            int damageItem = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
            int armorItem = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
            int critItem = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;
            itemSlotSellText.text = priceSell.ToString();
            // The label and value are joined without a space, and row visibility is not changed,
            // so a row hidden when the panel opened stays hidden even if its stat is now above
            // zero.
            itemSlotInfoText[0].text = LocalizationManager.GetTranslation("main_ui_bag_health") + healthItem.ToString();
            itemSlotInfoText[1].text = LocalizationManager.GetTranslation("main_ui_bag_damage") + damageItem.ToString();
            itemSlotInfoText[2].text = LocalizationManager.GetTranslation("main_ui_bag_armor") + armorItem.ToString();
            itemSlotInfoText[3].text = LocalizationManager.GetTranslation("main_ui_bag_crit") + critItem.ToString();
            // The hero bag view is redrawn before the power pop-up reads the new stats.
            ShowBagHeroIndex();
            ShowPowerUpgrateSlot(prePower);

            // As in the bag path, names are used without int.Parse and empty names leave their row
            // text unchanged.
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName1 != string.Empty)
            {
                itemRdPropertySlotText[0].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName1) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty1;
            }
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName2 != string.Empty)
            {
                itemRdPropertySlotText[1].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName2) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty2;
            }
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName3 != string.Empty)
            {
                itemRdPropertySlotText[2].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName3) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty3;
            }
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName4 != string.Empty)
            {
                itemRdPropertySlotText[3].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName4) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty4;
            }
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName5 != string.Empty)
            {
                itemRdPropertySlotText[4].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName5) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty5;
            }
            if (ItemIndexObject.GetComponent<ItemSlotControl>().randomName6 != string.Empty)
            {
                itemRdPropertySlotText[5].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" +
                ItemIndexObject.GetComponent<ItemSlotControl>().randomName6) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty6;
            }
            AudioManager.Instance.PlayAudioUpgrateItem();
        }
        else
        {
            // Not enough gold: fail sound, gold panel opens, and no data or mission changes.
            AudioManager.Instance.PlayAudioFail();
            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Shows the hero's picture and the fight value gained, computed from the selected slot item's
    /// stats after the upgrade.
    /// </summary>
    private void ShowPowerUpgrateSlot(int prePower)
    {
        panelShowPowerUpgrateSlot.SetActive(true);
        heroImageUpgrateSlotImage.sprite = heroUpgrateSlotSprite[heroIndex];
        int health = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
        int damage = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
        int armor = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
        int crit = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;
        int newPower = (int)HeroRecipe.Instance.getFightValue(damage, armor, health, crit, 0);
        // The difference is always shown in green with an up arrow; with prePower 120 and newPower
        // 135 the text shows 15.
        powerUpgrateSlotText.text = "<color=green>" + (newPower - prePower) + "</color>";
        powerArrowImage.sprite = upArrow;
        // Each call restarts the 2-second timer, so the panel stays 2 seconds after the last upgrade.
        if (hidePowerUpgrateSlot != null)
        {
            StopCoroutine(hidePowerUpgrateSlot);
        }
        hidePowerUpgrateSlot = HidePowerUpgrateSlot();
        StartCoroutine(hidePowerUpgrateSlot);
    }

    /// <summary>
    /// Hides the power pop-up after a delay. ShowPowerUpgrateSlot keeps the running instance in
    /// hidePowerUpgrateSlot so it can be stopped.
    /// </summary>
    private IEnumerator HidePowerUpgrateSlot()
    {
        // WaitForSeconds runs on scaled game time, so the delay stretches or halts with
        // Time.timeScale.
        yield return new WaitForSeconds(2f);
        panelShowPowerUpgrateSlot.SetActive(false);
    }

    public void ButtonOpenPanelItemShopOfSlotUpgrate()
    {
        _itemShop.ButtonOpenPanelItemShop();
        panelUpgrateSlotItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Passes the red point check on to _Data.
    /// </summary>
    private void CheckIsRedPoint()
    {
        _Data.CheckIsRedPoint();
    }

    //		***************************************
    //		**********Panel Sell Item**************
    //		***************************************
    public void ButtonOpenPanelSellItem()
    {
        // Every colour and level filter toggle is switched off each time the sell panel opens.
        panelSellItem.SetActive(true);
        // The loop is bounded by toggleItemColor but also indexes toggleItemLevel, so
        // toggleItemLevel must be at least as long.
        for (int i = 0; i < toggleItemColor.Length; i++)
        {
            toggleItemColor[i].isOn = false;
            toggleItemLevel[i].isOn = false;
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hides the sell panel; toggle states are reset on the next open, not here.
    /// </summary>
    public void ButtonClosePanelSellItem()
    {
        panelSellItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
}
