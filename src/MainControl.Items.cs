/*
 * Runs the hero bag screen: it shows the selected hero's summed stats, fight power, level, exp and
 * stars, and opens detail panels for stackable items, equipment and fragments. The panel openers
 * store the clicked bag object in ItemIndexObject, and every later button handler reads that
 * field, so an OpenPanelInfoItem call must come before ButtonUseItem1, ButtonAddItemToSlot,
 * ButtonSellItem3 or ButtonForge. heroIndex is the other shared state and picks whose data is read
 * and written. Changes are written through _Data first, then the view is rebuilt with
 * ShowBagHeroIndex, GetValueSlotBagHero, GetItemsShowToBag or FixSizeContentBag. Coroutines hide
 * short-lived effects and dialogs after a fixed delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.EasyInAppPurchase;


public partial class MainControl : MonoBehaviour 
{
	/// <summary>
	/// Rebuilds the bag header for heroIndex from HeroRecipe and _Data on every call, so it is safe
	/// to call again after any change to items, slots, exp or level.
	/// </summary>
	void ShowBagHeroIndex()
	{
		// Indices 0 to 3 hold life, attack, armor and crit, matching the slot order used below.
		int[] _lstSumSlot = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

		infoIndexBagText[0].text = _lstSumSlot[0].ToString();
		infoIndexBagText[1].text = _lstSumSlot[1].ToString();
		infoIndexBagText[2].text = _lstSumSlot[2].ToString();
		infoIndexBagText[3].text = _lstSumSlot[3].ToString();

		// The three skill levels are summed into one number for the power formula; AddItem
		// computes the same sum so its before and after powers are comparable.
		int _skillLevel = _Data.GetLevelSkill(heroIndex, 1) + _Data.GetLevelSkill(heroIndex, 2) + _Data.GetLevelSkill(heroIndex, 3);
		// The slot sums are passed in the order 1, 2, 0, 3 rather than index order; AddItem passes
		// them the same way, so both places must change together.
		float _value = HeroRecipe.Instance.getFightValue(_lstSumSlot[1], _lstSumSlot[2], _lstSumSlot[0], _lstSumSlot[3], _skillLevel);

		powerBagText.text =((int)_value).ToString();

		int _heroLevel = _Data.GetLevel(heroIndex);
		levelText.text = _heroLevel.ToString();
		float _maxExpValue = HeroRecipe.Instance.getMaxExpValue(heroIndex, _heroLevel);
		float _expValue = _Data.GetExp(heroIndex);
		// _expValue is a float, so this is real division: for example 30 exp with a requirement of
		// 120 fills the bar to 0.25.
		expBarBagImage.fillAmount =  _expValue /_maxExpValue;


		// Every star is reset first so that a hero with fewer stars than the previously shown one
		// does not keep stale filled stars.
		for(int i = 0; i < starBagImage.Length; i++)
		{
			starBagImage[i].sprite = baseStarSprite;
		}
		int _heroStar = _Data.GetStar(heroIndex);

		// A star count outside 1 to 5 leaves every star on the base sprite.
		if(_heroStar > 0 && _heroStar <= 5)
		{
			for(int i = 0; i < _heroStar; i++)
			{
				starBagImage[i].sprite = starSprite;
			}
		}

	}

	public void ButtonRefreshItem()
	{
		_Data.RefreshItem();
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonOpenPanelHeroStar()
	{
		ButtonOpenPanelHero();
	}

	/// <summary>
	/// Existing bag GameObjects are destroyed and the list cleared before _Data.GetItem refills it,
	/// so the bag is not shown twice.
	/// </summary>
	public void GetItemsShowToBag()
	{
		if(_Spawn.lstItem.Count > 0)
		{
			for(int i = 0; i < _Spawn.lstItem.Count; i++)
			{
				Destroy(_Spawn.lstItem[i]);
			}
		}
		_Spawn.lstItem.Clear();
		_Data.GetItem();
	}

	/// <summary>
	/// Height is 125 plus 125 per full group of four items: 3 items give 125, 4 give 250, 9 give 9
	/// / 4 = 2 extra rows, so 375.
	/// </summary>
	public void FixSizeContentBag()
	{
		int _numberOfItemInBag = _Spawn.lstItem.Count;

		int _extraRows = _numberOfItemInBag / 4;
		contentBag.GetComponent<RectTransform> ().sizeDelta = new Vector2(0, (125) + (_extraRows * 125));
	}

	/// <summary>
	/// Opens the stackable item panel and remembers itemObj for the use and sell buttons. The name
	/// comes from a localization key built from idItem, and the sprite uses idItem - 1, so item ids
	/// start at 1.
	/// </summary>
	public void OpenPanelInfoItem1(GameObject itemObj,int idItem , string nameItem, int number, int priceSell)
	{
		ItemIndexObject = itemObj;
		panelItem2.SetActive(true);

		itemBagNameText2.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
		itemBagSellText2.text =  priceSell.ToString();
		itemBagNumberText2.text = number.ToString();
		itemBagImage2.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
		itemBagImage2.SetNativeSize();

		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// typeItem2 selects the action: 1 adds exp, 4 opens the rune panel, 6 opens the hero panel for
	/// a star upgrade; any other value only plays the click sound.
	/// </summary>
	public void ButtonUseItem1()
	{
		int _typeItem2 = ItemIndexObject.GetComponent<ItemBagControl> ().typeItem2;
		switch(_typeItem2)
		{
		case 1:
			UseExp();
			break;
		case 4:
			UseUpgrateRune();
			break;
		case 6:
			UseUpgrateStar();
			break;
		}
		AudioManager.Instance.PlayAudioButton();
	}


	/// <summary>
	/// Adds the item's maxLevelItem value to the hero's current exp, then spends the pool level by
	/// level, re-reading the requirement after each level-up. For example, with a pool of 250 and a
	/// requirement of 100 at every level, the passes give 150 and one level, then 50 and another
	/// level, then SetExp stores 50.
	/// </summary>
	void UseExp()
	{
		int _pooledExp = ItemIndexObject.GetComponent<ItemBagControl> ().maxLevelItem;
		int _heroExp = _Data.GetExp(heroIndex);
		_pooledExp += _heroExp;

		int _heroLevel = _Data.GetLevel(heroIndex);
		int _maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, _heroLevel);

		// Integer division by the current level's requirement sets the pass count, and the loop
		// runs one extra pass to store the leftover. Once the pool no longer exceeds the
		// requirement, every remaining pass writes the same leftover with SetExp.
		int _levelsCovered = _pooledExp / _maxExpValue;
		if(_levelsCovered > 0)
		{
			for(int i = 0; i < _levelsCovered + 1; i++)
			{
				if(_pooledExp > _maxExpValue)
				{
					_pooledExp -= _maxExpValue;
					_Data.SetLevel(heroIndex);
					_heroLevel++;
					_maxExpValue = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, _heroLevel);
				}
				else
				{
					_Data.SetExp(heroIndex, _pooledExp);
				}
			}
		}
		else
		{
			_Data.SetExp(heroIndex, _pooledExp);
		}

		// The item is written back through _Data.SetItem with id 0 and count 1 at its bag
		// position, the same call selling uses. The visible counts on the bag object and in the
		// panel are then decremented locally instead of rebuilding the bag.
		_Data.SetItem(0,1,0,ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);
		ItemIndexObject.GetComponent<ItemBagControl> ().numberItem--;
		int _number = ItemIndexObject.GetComponent<ItemBagControl> ().numberItem;
		ItemIndexObject.GetComponent<ItemBagControl> ().numberItemText.text = _number.ToString();
		itemBagNumberText2.text = _number.ToString();
		// The panel closes when the last unit is used; the bag object itself is not destroyed
		// here.
		if(ItemIndexObject.GetComponent<ItemBagControl> ().numberItem <= 0)
		{
			panelItem2.SetActive(false);
		}

		ShowBagHeroIndex();
		AudioManager.Instance.PlayAudioUse();
	}

	/// <summary>
	/// Star items 109 to 113 switch heroIndex to heroes 0 to 4 before the hero panel opens. Any
	/// other id keeps the current hero, and nothing is consumed here.
	/// </summary>
	void UseUpgrateStar()
	{
		int _id = ItemIndexObject.GetComponent<ItemBagControl> ().idItem;

		switch(_id)
		{
		case 109:
			heroIndex =0;
			break;
		case 110:
			heroIndex =1;
			break;
		case 111:
			heroIndex =2;
			break;
		case 112:
			heroIndex =3;
			break;
		case 113:
			heroIndex =4;
			break;
		}
		ButtonOpenPanelHero();
	}

	void UseUpgrateRune()
	{
		ButtonOpenPanelRune();
	}

	/// <summary>
	/// The rated flag is set in memory and stored in ObscuredPrefs under "Rate" before the rating
	/// request is made through UniRate.
	/// </summary>
	public void RateGameUser()
	{
		PayManager.Instance.isRate = 1;
		ObscuredPrefs.SetInt("Rate", 1);
		UniRate.Instance.RateIfNetworkAvailable();
	}

	public void ButtonClosePanelItem2()
	{
		panelItem2.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Opens the equipment detail panel for itemObj, filling name, sell price, sprite, level and
	/// base stats, then the comparison with the equipped slot and the random properties.
	/// </summary>
	public void OpenPanelInfoItem2(GameObject itemObj, int idItem, string nameItem, int healthItem, int damageItem, int armorItem, int critItem, int priceSell, int levelItem, int maxLevelItem)
	{
		ItemIndexObject = itemObj;
		panelInfoItem.SetActive(true);

		itemBagName.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
		itemBagSellText.text = priceSell.ToString();
		itemBagImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
		itemBagImage.SetNativeSize();

		itemLevelText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_level") + ": " + levelItem + " / " + maxLevelItem;

		// The panel is reused between items, so every stat row is hidden first and only stats
		// above zero are shown again.
		for(int i = 0; i < itemBagInfoText.Length;i++)
		{
			itemBagInfoText[i].gameObject.SetActive(false);
		}

		if(healthItem > 0)
		{
			itemBagInfoText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_health") + " " + healthItem.ToString();
			itemBagInfoText[0].gameObject.SetActive(true);

		}
		if(damageItem > 0)
		{
			itemBagInfoText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_damage") + " " + damageItem.ToString();
			itemBagInfoText[1].gameObject.SetActive(true);
		}
		if(armorItem > 0)
		{
			itemBagInfoText[2].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_armor") + " " + armorItem.ToString();
			itemBagInfoText[2].gameObject.SetActive(true);
		}
		if(critItem > 0)
		{
			itemBagInfoText[3].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_crit") + " " + critItem.ToString();
			itemBagInfoText[3].gameObject.SetActive(true);
		}

		// CompareItem reads ItemIndexObject, so it must run after the field is set above.
		CompareItem();

		for(int i = 0; i < itemRDPropertyText.Length;i++)
		{
			itemRDPropertyText[i].gameObject.SetActive(false);
		}

		// Exactly six random property values are collected, so itemRDPropertyText must not have
		// more than six entries.
		int[] _randomProperty = new int[6];
		_randomProperty[0] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty1;
		_randomProperty[1] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty2;
		_randomProperty[2] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty3;
		_randomProperty[3] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty4;
		_randomProperty[4] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty5;
		_randomProperty[5] = ItemIndexObject.GetComponent<ItemBagControl> ().randomProperty6;


		string[] _randomName = new string[6];

		// An empty random name leaves that entry null. A non-empty one must be a numeric string,
		// because int.Parse throws FormatException on anything else.
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName1 != string.Empty)
		{
			_randomName [0] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName1));
		}
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName2 != string.Empty)
		{
			_randomName [1] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName2));
		}
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName3 != string.Empty)
		{
			_randomName [2] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName3));
		}
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName4 != string.Empty)
		{
			_randomName [3] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName4));
		}
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName5 != string.Empty)
		{
			_randomName [4] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName5));
		}
		if(ItemIndexObject.GetComponent<ItemBagControl> ().randomName6 != string.Empty)
		{
			_randomName [5] = I2.Loc.LocalizationManager.GetTranslation ("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl> ().randomName6));
		}

		// Only rows with a positive value are shown. The text is the localized name followed
		// directly by the value, and a null name gives just the number.
		for(int i = 0; i < itemRDPropertyText.Length; i++)
		{
			if(_randomProperty[i] > 0)
			{
				itemRDPropertyText[i].gameObject.SetActive(true);
				itemRDPropertyText [i].text = _randomName [i] + _randomProperty [i];
			}
		}

		AudioManager.Instance.PlayAudioButton();

		// While the tutorial is at step 1, opening an item moves it to the second hint;
		// ButtonAddItemToSlot makes the same check.
		if(TutorialIndex.Instance.TutIndex == 1)
		{
			TutorialIndex.Instance.ShowTut2();
		}

	}



	/// <summary>
	/// Every comparison row is hidden first. Type 2 compares the main property, type 3 compares
	/// both properties, and any other type shows no comparison.
	/// </summary>
	void  CompareItem()
	{
		int _idItem = ItemIndexObject.GetComponent<ItemBagControl> ().idItem;
		int _typeItem = ItemIndexObject.GetComponent<ItemBagControl> ().typeItem;

		for(int i = 0; i <  compareObject.Length;i++)
		{
			compareObject[i].SetActive(false);
		}

		if(_typeItem == 2)
		{
			CompareMainProperty(_idItem);
		}
		else if(_typeItem == 3)
		{
			CompareMainProperty(_idItem);
			CompareSecondProperty(_idItem);
		}

	}

	/// <summary>
	/// Compares the item with the equipped item in the slot matching its main property: Life 0,
	/// Attack 1, Armor 2, Crit 3. An item with 120 health against 80 equipped shows an up arrow and
	/// 40, 50 against 80 shows a down arrow and 30, and equal values show the none sprite with no
	/// text. An unknown property name shows nothing.
	/// </summary>
	void CompareMainProperty(int idItem)
	{
		switch(ItemIndexObject.GetComponent<ItemBagControl> ().namePropertyItem)
		{
		case "Life":
			int _compareValueLife = ItemIndexObject.GetComponent<ItemBagControl>().healthItem - slotBagObject[0].GetComponent<ItemSlotControl>().healthItem;
			if(_compareValueLife > 0)
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = upArrow;
				itemBagCompareText[0].text = _compareValueLife.ToString();
			}
			else if(_compareValueLife < 0)
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = downArrow;
				itemBagCompareText[0].text = Mathf.Abs(_compareValueLife).ToString();
			}
			else
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = noneSprite;
				itemBagCompareText[0].text = string.Empty;
			}
			break;
		case "Attack":
			int _compareValueAttack = ItemIndexObject.GetComponent<ItemBagControl>().damageItem - slotBagObject[1].GetComponent<ItemSlotControl>().damageItem;
			if(_compareValueAttack > 0)
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = upArrow;
				itemBagCompareText[1].text = _compareValueAttack.ToString();
			}
			else if(_compareValueAttack < 0)
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = downArrow;
				itemBagCompareText[1].text = Mathf.Abs(_compareValueAttack).ToString();
			}
			else
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = noneSprite;
				itemBagCompareText[1].text = string.Empty;
			}
			break;
		case "Armor":
			int _compareValueArmor = ItemIndexObject.GetComponent<ItemBagControl>().armorItem - slotBagObject[2].GetComponent<ItemSlotControl>().armorItem;
			if(_compareValueArmor > 0)
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = upArrow;
				itemBagCompareText[2].text = _compareValueArmor.ToString();
			}
			else if(_compareValueArmor < 0)
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = downArrow;
				itemBagCompareText[2].text = Mathf.Abs(_compareValueArmor).ToString();
			}
			else
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = noneSprite;
				itemBagCompareText[2].text = string.Empty;
			}
			break;
		case "Crit":
			int _compareValueCrit = ItemIndexObject.GetComponent<ItemBagControl>().critItem - slotBagObject[3].GetComponent<ItemSlotControl>().critItem;
			if(_compareValueCrit > 0)
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = upArrow;
				itemBagCompareText[3].text = _compareValueCrit.ToString();
			}
			else if(_compareValueCrit < 0)
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = downArrow;
				itemBagCompareText[3].text = Mathf.Abs(_compareValueCrit).ToString();
			}
			else
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = noneSprite;
				itemBagCompareText[3].text = string.Empty;
			}
			break;
		}
	}

	/// <summary>
	/// The second property name comes from the resource table entry at idItem - 1. The main
	/// property only chooses which slot index CompareProperty compares against.
	/// </summary>
	void CompareSecondProperty(int idItem)
	{
		string _nameProperty1 = ItemIndexObject.GetComponent<ItemBagControl> ().namePropertyItem;
		string _nameProperty2 = _Data._dataResource.Res[idItem - 1].PropertyType2;

		switch(_nameProperty1)
		{
		case "Life":
			CompareProperty(_nameProperty2, 0);
			break;
		case "Attack":
			CompareProperty(_nameProperty2, 1);
			break;
		case "Armor":
			CompareProperty(_nameProperty2, 2);
			break;
		case "Crit":
			CompareProperty(_nameProperty2, 3);
			break;
		}
	}

	/// <summary>
	/// The second property is compared against the slot chosen by the item's first property. The
	/// result is drawn in the row for the second property, so it can overwrite the row CompareMainProperty
	/// just filled.
	/// </summary>
	void CompareProperty(string nameProperty2, int index)
	{
		switch(nameProperty2)
		{
		case "Life":
			int _compareValueLife = ItemIndexObject.GetComponent<ItemBagControl>().healthItem - slotBagObject[index].GetComponent<ItemSlotControl>().healthItem;
			if(_compareValueLife > 0)
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = upArrow;
				itemBagCompareText[0].text = _compareValueLife.ToString();
			}
			else if(_compareValueLife < 0)
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = downArrow;
				itemBagCompareText[0].text = Mathf.Abs(_compareValueLife).ToString();
			}
			else
			{
				compareObject[0].SetActive(true);
				itemBagCompareImage[0].sprite = noneSprite;
				itemBagCompareText[0].text = string.Empty;
			}
			break;
		case "Attack":
			int _compareValueAttack = ItemIndexObject.GetComponent<ItemBagControl>().damageItem - slotBagObject[index].GetComponent<ItemSlotControl>().damageItem;
			if(_compareValueAttack > 0)
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = upArrow;
				itemBagCompareText[1].text = _compareValueAttack.ToString();
			}
			else if(_compareValueAttack < 0)
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = downArrow;
				itemBagCompareText[1].text = Mathf.Abs(_compareValueAttack).ToString();
			}
			else
			{
				compareObject[1].SetActive(true);
				itemBagCompareImage[1].sprite = noneSprite;
				itemBagCompareText[1].text = string.Empty;
			}
			break;
		case "Armor":
			int _compareValueArmor = ItemIndexObject.GetComponent<ItemBagControl>().armorItem - slotBagObject[index].GetComponent<ItemSlotControl>().armorItem;
			if(_compareValueArmor > 0)
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = upArrow;
				itemBagCompareText[2].text = _compareValueArmor.ToString();
			}
			else if(_compareValueArmor < 0)
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = downArrow;
				itemBagCompareText[2].text = Mathf.Abs(_compareValueArmor).ToString();
			}
			else
			{
				compareObject[2].SetActive(true);
				itemBagCompareImage[2].sprite = noneSprite;
				itemBagCompareText[2].text = string.Empty;
			}
			break;
		case "Crit":
			int _compareValueCrit = ItemIndexObject.GetComponent<ItemBagControl>().critItem - slotBagObject[index].GetComponent<ItemSlotControl>().critItem;
			if(_compareValueCrit > 0)
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = upArrow;
				itemBagCompareText[3].text = _compareValueCrit.ToString();
			}
			else if(_compareValueCrit < 0)
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = downArrow;
				itemBagCompareText[3].text = Mathf.Abs(_compareValueCrit).ToString();
			}
			else
			{
				compareObject[3].SetActive(true);
				itemBagCompareImage[3].sprite = noneSprite;
				itemBagCompareText[3].text = string.Empty;
			}
			break;
		}
	}

	public void ButtonClosePanelInfoItem()
	{
		panelInfoItem.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Equips the remembered item, closes the detail panel and advances the tutorial from step 1.
	/// </summary>
	public void ButtonAddItemToSlot()
	{
		AddItem(ItemIndexObject);
		panelInfoItem.SetActive(false);

		if(TutorialIndex.Instance.TutIndex == 1)
		{
			TutorialIndex.Instance.ShowTut2();
		}

	}

	/// <summary>
	/// Measures the hero's fight power before and after equipping and shows the difference. An item
	/// with an empty property name does nothing, and a name outside the four cases falls back to
	/// slot 0.
	/// </summary>
	void AddItem(GameObject _itemIndexObject)
	{
		int[] _lstSumSlotOld = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

		int _skillLevel = _Data.GetLevelSkill(heroIndex, 1) + _Data.GetLevelSkill(heroIndex, 2) + _Data.GetLevelSkill(heroIndex, 3);
		float _value = HeroRecipe.Instance.getFightValue(_lstSumSlotOld[1], _lstSumSlotOld[2], _lstSumSlotOld[0], _lstSumSlotOld[3], _skillLevel);
		int _heroPowerOld = (int)_value;

		int _idPosition = _itemIndexObject.GetComponent<ItemBagControl> ().IDPosition;
		int _idItem = _itemIndexObject.GetComponent<ItemBagControl> ().idItem;
		int _levelItem = _itemIndexObject.GetComponent<ItemBagControl> ().levelItem;

		int _slotNumber = 0;

		if(_itemIndexObject.GetComponent<ItemBagControl> ().namePropertyItem != string.Empty)
		{
			switch(_itemIndexObject.GetComponent<ItemBagControl> ().namePropertyItem)
			{
			case "Life":
				_slotNumber = 0;
				break;
			case "Attack":
				_slotNumber = 1;
				break;
			case "Armor":
				_slotNumber = 2;
				break;
			case "Crit":
				_slotNumber = 3;
				break;
			}
			effectSlotItem[_slotNumber].SetActive(true);
			StartCoroutine(HideEffectSlotItem(_slotNumber));

			// An occupied slot's item goes back into the bag through SetItem(old id, 1, old level,
			// 0), and the bag is rebuilt. The new item's id, level and position were already read
			// above, before this rebuild.
			if(slotBagObject[_slotNumber].GetComponent<ItemSlotControl> ().idItem != 0)
			{
				int _idItemOld = slotBagObject[_slotNumber].GetComponent<ItemSlotControl> ().idItem;
				int _levelItemOld = slotBagObject[_slotNumber].GetComponent<ItemSlotControl> ().levelItem;
				_Data.SetItem(_idItemOld, 1, _levelItemOld, 0);
				GetItemsShowToBag();
			}

			// The new item leaves its bag position before the slot is written, then the slot
			// objects and header are reloaded from _Data so the new power below reflects the
			// change.
			_Data.SetItem(0,1,0,_idPosition);
			_Data.SetSlot(heroIndex, _idItem, _levelItem, _slotNumber,  ItemIndexObject);
			GetValueSlotBagHero(heroIndex);

			ShowBagHeroIndex();

			int[] _lstSumSlotNew = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

			int _skillLevel2 = _Data.GetLevelSkill(heroIndex, 1) + _Data.GetLevelSkill(heroIndex, 2) + _Data.GetLevelSkill(heroIndex, 3);
			float _valueNew = HeroRecipe.Instance.getFightValue(_lstSumSlotNew[1], _lstSumSlotNew[2], _lstSumSlotNew[0], _lstSumSlotNew[3],_skillLevel2);

			int _heroPowerNew = (int)_valueNew;

			// For example, an old power of 500 and a new power of 540 show a green 40 with an up
			// arrow. Zero or a drop shows red with a down arrow, so no change appears as a red 0.
			int _upgratePower = _heroPowerNew - _heroPowerOld;

			if(_upgratePower > 0)
			{
				powerUpgrateSlotText.text ="<color=green>" +  _upgratePower + "</color>";
				powerArrowImage.sprite = upArrow;
			}
			else
			{
				
				powerUpgrateSlotText.text ="<color=red>" +  Math.Abs(_upgratePower) + "</color>";
				powerArrowImage.sprite = downArrow;
			}
			heroImageUpgrateSlotImage.sprite = heroUpgrateSlotSprite [heroIndex];
			panelShowPowerUpgrateSlot.SetActive(true);
			StartCoroutine(HidePowerUpgrateSlot());

			AudioManager.Instance.PlayAudioUpgrateItem();
		}
	}

	/// <summary>
	/// Turns off the equip effect on the given slot after 0.8 seconds.
	/// </summary>
	IEnumerator HideEffectSlotItem(int idSlot)
	{
		yield return new WaitForSeconds(0.8f);
		effectSlotItem[idSlot].SetActive(false);
	}

	/// <summary>
	/// Adds the sell price as gold, shows the gold dialog and removes the item at its bag position.
	/// Stackable items (typeItem 1) decrement their visible count and close panelItem2 at zero; any
	/// other type closes the equipment panel.
	/// </summary>
	void ButtonSellItem()
	{
		int _priceItem = ItemIndexObject.GetComponent<ItemBagControl> ().priceSellItem;
		_Data.AddGold(_priceItem, goldText);
		ShowDialogGoldSell(_priceItem);
		_Data.SetItem(0,1,0,ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);
		if(ItemIndexObject.GetComponent<ItemBagControl> ().typeItem == 1)
		{
			ItemIndexObject.GetComponent<ItemBagControl> ().numberItem--;
			int _number = ItemIndexObject.GetComponent<ItemBagControl> ().numberItem;
			ItemIndexObject.GetComponent<ItemBagControl> ().numberItemText.text = _number.ToString();
			itemBagNumberText2.text = _number.ToString();
			if(ItemIndexObject.GetComponent<ItemBagControl> ().numberItem <= 0)
			{
				panelItem2.SetActive(false);
			}
		}
		else
		{
			panelInfoItem.SetActive(false);
		}


		// The bag height is recomputed from the current list, and the red point state is rechecked
		// after the sale.
		FixSizeContentBag();
		_Data.CheckIsRedPoint();
		AudioManager.Instance.PlayAudioSell();
	}


	/// <summary>
	/// Shows the earned gold for one second.
	/// </summary>
	void ShowDialogGoldSell(int price)
	{
		panelDialogSell.SetActive(true);
		priceSellDialogText.text = "+ " + price;
		StartCoroutine(HidePanelDialogSell());
	}
	IEnumerator HidePanelDialogSell()
	{
		yield return new WaitForSeconds(1f);
		panelDialogSell.SetActive(false);
	}

	/// <summary>
	/// idFragment, numberFragment and idNewItem are parallel arrays sharing index i.
	/// ItemIndexObject is set and the panel opens only when idItem is found; otherwise only the
	/// click sound plays.
	/// </summary>
	public void OpenPanelInfoItem3(GameObject itemObj,int idItem , string nameItem, int number, int priceSell)
	{

		for(int i = 0; i < idFragment.Length; i++)
		{
			if(idItem == idFragment[i])
			{
				ItemIndexObject = itemObj;
				panelItem3.SetActive(true);

				itemBagNameText3.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
				itemBagSellText3.text =  priceSell.ToString();
				itemBagImage3.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
				itemBagImage3.SetNativeSize();

				// The count is red while short of the requirement and green otherwise, for example
				// 7 of 10 shows a red 7 followed by / 10.
				if(number < numberFragment[i])
				{
					itemBagNumberText3.text = "<color=red>" + number + "</color>" + " / "+ numberFragment[i];
				}
				else
				{
					itemBagNumberText3.text = "<color=#00FF00>" + number + "</color>" + " / "+ numberFragment[i];
				}

				int _newItem = idNewItem[i];
				nameNewItemText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + _newItem);
				newItemImage.sprite = SpriteControl.Instance.itemSprites[_newItem - 1];
				// The forged item is shown at level 0 out of its Number field in the resource
				// table.
				levelNewItemText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_newItem_level") + " " + 0 + " / " + _Data._dataResource.Res[_newItem - 1].Number;


				string _propertyType1 = _Data._dataResource.Res [_newItem - 1].PropertyType1;
				string _propertyType2 = _Data._dataResource.Res [_newItem - 1].PropertyType2;
				// Known property keys become localized labels; any other value is shown as it is.
				switch(_propertyType1)
				{
				case "Life":
					_propertyType1 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_health");
					break;
				case "Attack":
					_propertyType1 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_damage");
					break;
				case "Armor":
					_propertyType1 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_armor");
					break;
				case "Crit":
					_propertyType1 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_crit");
					break;
				}

				switch(_propertyType2)
				{
				case "Life":
					_propertyType2 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_health");
					break;
				case "Attack":
					_propertyType2 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_damage");
					break;
				case "Armor":
					_propertyType2 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_armor");
					break;
				case "Crit":
					_propertyType2 = I2.Loc.LocalizationManager.GetTranslation("main_ui_bag_crit");
					break;
				}

				propertyNewItemText1.text = _propertyType1 +" "+ Mathf.Round((float)_Data._dataResource.Res[_newItem - 1].Property1);

				// An empty second property clears its row so text from a previously shown fragment
				// does not remain.
				if(_propertyType2 != string.Empty)
				{
					propertyNewItemText2.text = _propertyType2 +" "+ Mathf.Round((float)_Data._dataResource.Res[_newItem - 1].Property2);
				}
				else
				{
					propertyNewItemText2.text = string.Empty;
				}
			}
		}

		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonClosePanelItem3()
	{
		panelItem3.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Sells one fragment with the same steps as ButtonSellItem, but refreshes the red or green
	/// required-count text. It acts only when the remembered item's id is in idFragment.
	/// </summary>
	public void ButtonSellItem3()
	{
		int _idItem = ItemIndexObject.GetComponent<ItemBagControl> ().idItem;
		for(int i = 0; i < idFragment.Length; i++)
		{
			if(_idItem == idFragment[i])
			{
				int _priceItem = ItemIndexObject.GetComponent<ItemBagControl> ().priceSellItem;
				_Data.AddGold(_priceItem, goldText);
				ShowDialogGoldSell(_priceItem);
				_Data.SetItem(0,1,0,ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);
				if(ItemIndexObject.GetComponent<ItemBagControl> ().typeItem == 1)
				{
					ItemIndexObject.GetComponent<ItemBagControl> ().numberItem--;
					int _number = ItemIndexObject.GetComponent<ItemBagControl> ().numberItem;
					ItemIndexObject.GetComponent<ItemBagControl> ().numberItemText.text = _number.ToString();
					if(_number < numberFragment[i])
					{
						itemBagNumberText3.text = "<color=red>" + _number + "</color>" + " / "+ numberFragment[i];
					}
					else
					{
						itemBagNumberText3.text = "<color=#00FF00>" + _number + "</color>" + " / "+ numberFragment[i];
					}

					if(ItemIndexObject.GetComponent<ItemBagControl> ().numberItem <= 0)
					{
						panelItem3.SetActive(false);
					}
				}
				else
				{
					panelInfoItem.SetActive(false);
				}


				FixSizeContentBag();
				_Data.CheckIsRedPoint();
				AudioManager.Instance.PlayAudioSell();
			}
		}
	}

	/// <summary>
	/// If the fragment count meets the requirement, that many fragments are removed from the bag
	/// position, one new item with id idNewItem[i] is added, and the bag is refreshed. The reward
	/// dialog is then shown with one entry. Otherwise the missing-fragment dialog shows for one
	/// second. The button sound plays in every case, after the fail or upgrade sound.
	/// </summary>
	public void ButtonForge()
	{
		int _idItem = ItemIndexObject.GetComponent<ItemBagControl> ().idItem;
		for(int i = 0; i < idFragment.Length; i++)
		{
			if(_idItem == idFragment[i])
			{
				int _numberFragments = ItemIndexObject.GetComponent<ItemBagControl> ().numberItem;
				if(_numberFragments >= numberFragment[i])
				{
					_Data.SetItem(0, numberFragment [i], 0, ItemIndexObject.GetComponent<ItemBagControl> ().IDPosition);
					_Data.SetItem (idNewItem [i], 1, 0, 0);
					ButtonRefreshItem();
					panelItem3.SetActive(false);
					int[] _number = new int[]{ 1 };
					int[] _idItemNew = new int[]{ idNewItem [i] };
					OpenDialogFree (_number, _idItemNew);
					AudioManager.Instance.PlayAudioUpgrateItem();
				}
				else
				{
					panelItem3.SetActive(false);
					panelDialogMissingFragment.SetActive(true);
					StartCoroutine(DelayHideMissingFragment());
					AudioManager.Instance.PlayAudioFail();
				}
			}
		}
		AudioManager.Instance.PlayAudioButton();
	}
	IEnumerator DelayHideMissingFragment()
	{
		yield return new WaitForSeconds(1f);
		panelDialogMissingFragment.SetActive(false);
	}



	/// <summary>
	/// The HeroSlots built here is replaced by the result of _Data.GetSlot. Each of the four slot
	/// objects loads its item for idHero, and the red point is hidden only for occupied slots, so
	/// empty slots keep their current red point state.
	/// </summary>
	void GetValueSlotBagHero(int idHero)
	{
		HeroSlots _lstItemSlots = new HeroSlots (new  ItemSlots[5]);
		for(int i = 0; i < 5; i ++)
		{
			_lstItemSlots.lstItemSlots [i] = new ItemSlots (new  Slot[4]);
		}
		_lstItemSlots = _Data.GetSlot(idHero);

		for(int j = 0; j < 4; j++)
		{
			slotBagObject[j].GetComponent<ItemSlotControl>().GetItemIndex (idHero,gameObject.GetComponent<MainControl>(),_lstItemSlots, j);
			if(slotBagObject[j].GetComponent<ItemSlotControl>().idItem != 0)
			{
				redPoint[j].SetActive(false);
			}
		}
	}
}
