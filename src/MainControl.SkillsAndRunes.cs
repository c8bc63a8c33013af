/*
 * Builds three main-screen panels: bulk selling of bag items chosen by filter toggles, the hero
 * skill info panel with stats, skill upgrades and skill animation previews, and the rune panel
 * that shows rune stats and spends debris items to level runes. The toggle handler fills
 * lstSellItemSelected and priceSellItemSelected, and the sell button then consumes and clears
 * them. The ButtonInfoSkillHeroN handlers set heroIndex, which the stat, skill text, preview and
 * upgrade methods all read afterwards. The opened or clicked rune object is held in
 * runeIndexObject, which both ShowIndexRune and ButtonUpgrateRune read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class MainControl : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the sell selection from scratch on every toggle change, then sorts it and shows the
	/// total price. Only items whose typeItem is 2 or 3 can be selected. Each active filter adds
	/// matches to the selection, so the filters combine as a union.
	/// </summary>
	public void OnChageValueToggleSellItem()
	{
		ItemBags itemBag = this._Data.GetItemBag();
		// Resetting the total and the list here keeps a toggle that was just turned off from
		// leaving its items selected.
		this.priceSellItemSelected = 0;
		this.lstSellItemSelected = new List<Item>();
		for (int i = 0; i < this.toggleItemColor.Length; i++)
		{
			if (this.toggleItemColor[i].isOn)
			{
				// Color toggles 0 to 3 pick unlevelled items (levelItem 0) whose maxLevelItem is
				// 5, 10, 15 or 20.
				switch (i)
				{
				case 0:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].maxLevelItem == 5 && itemBag.lstItems[itemIndex].levelItem == 0)
							{
								// The Contains check lets an item match several toggles but keeps
								// it listed once and priced once.
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 1:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].maxLevelItem == 10 && itemBag.lstItems[itemIndex].levelItem == 0)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 2:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].maxLevelItem == 15 && itemBag.lstItems[itemIndex].levelItem == 0)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 3:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].maxLevelItem == 20 && itemBag.lstItems[itemIndex].levelItem == 0)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				}
			}
		}
		for (int i = 0; i < this.toggleItemLevel.Length; i++)
		{
			if (this.toggleItemLevel[i].isOn)
			{
				// Level toggles 0 to 2 pick items with levelItem below 5, 10 or 15. Toggle 3 picks
				// any item with levelItem above 0.
				switch (i)
				{
				case 0:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].levelItem < 5)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 1:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].levelItem < 10)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 2:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].levelItem < 15)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				case 3:
					for (int itemIndex = 0; itemIndex < itemBag.lstItems.Count; itemIndex++)
					{
						if (itemBag.lstItems[itemIndex].typeItem == 2 || itemBag.lstItems[itemIndex].typeItem == 3)
						{
							if (itemBag.lstItems[itemIndex].levelItem > 0)
							{
								if (!this.lstSellItemSelected.Contains(itemBag.lstItems[itemIndex]))
								{
									this.priceSellItemSelected += itemBag.lstItems[itemIndex].priceSellItem;
									this.lstSellItemSelected.Add(itemBag.lstItems[itemIndex]);
								}
							}
						}
					}
					break;
				}
			}
		}
		// AsendingSellItem makes one swap per call, so looping until it returns false gives a
		// bubble sort by IDPosition. For example, positions 5, 2, 7 become 2, 5, 7 after one swap,
		// and the next call returns false.
		while (this.AsendingSellItem())
		{
		}
		this.priceSellItemSelectedText.text = this.priceSellItemSelected.ToString();
	}

	/// <summary>
	/// Sells every selected item, credits the precomputed total gold and resets all filters. With
	/// nothing selected it only closes the panel.
	/// </summary>
	public void ButtonSellItemBagHero()
	{
		this._Data.RefreshItem();
		if (this.lstSellItemSelected.Count > 0)
		{
			int removedCount = 0;
			for (int i = 0; i < this.lstSellItemSelected.Count; i++)
			{
				// The position passed for each item is lowered by the number of items already
				// sold. This relies on the ascending IDPosition order set by the toggle handler.
				// For positions 2, 5 and 7, the calls use 2, 4 and 5.
				this._Data.SetItem(0, 1, 0, this.lstSellItemSelected[i].IDPosition - removedCount);
				removedCount++;
			}
			// The price added is the total summed while the filters were toggled, not a sum
			// recomputed here.
			this._Data.AddGold(this.priceSellItemSelected, this.goldText);
			this.lstSellItemSelected.Clear();
			this.panelSellItem.SetActive(false);
			AudioManager.Instance.PlayAudioSell();
		}
		else
		{
			this.panelSellItem.SetActive(false);
			AudioManager.Instance.PlayAudioButton();
		}
		// The loop bound comes from toggleItemColor for both arrays, so toggleItemLevel needs at
		// least as many entries.
		for (int j = 0; j < this.toggleItemColor.Length; j++)
		{
			this.toggleItemColor[j].isOn = false;
			this.toggleItemLevel[j].isOn = false;
		}
		this.lstSellItemSelected.Clear();
		this._Data.RefreshItem();
	}

	/// <summary>
	/// Performs one pass over adjacent pairs and swaps the first pair found out of IDPosition
	/// order. It returns true after that swap, and false when the list is sorted or has fewer than
	/// two items.
	/// </summary>
	private bool AsendingSellItem()
	{
		if (this.lstSellItemSelected.Count > 1)
		{
			for (int i = 0; i < this.lstSellItemSelected.Count - 1; i++)
			{
				Item current = this.lstSellItemSelected[i];
				Item next = this.lstSellItemSelected[i + 1];
				if (next.IDPosition < current.IDPosition)
				{
					this.lstSellItemSelected[i] = next;
					this.lstSellItemSelected[i + 1] = current;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Opening the panel always selects hero 0 first, so heroIndex and the skill buttons match the
	/// shown hero. The settings button stays disabled until ButtonCloseInfoSkill.
	/// </summary>
	public void ButtonOpenPanelInfoSkill()
	{
		this.btnSetting.enabled = false;
		this.panelInfoSkill.SetActive(true);
		this.ButtonInfoSkillHero1();
		this.CheckUnlockHeroInfoSkill();
		this.InfoSkillEffect();
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonCloseInfoSkill()
	{
		this.btnSetting.enabled = true;
		this.panelInfoSkill.SetActive(false);
		this.ShowRedPointInfoSkill();
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// A hero flag of 0 shows the lock sprite and any other value shows that hero's head sprite.
	/// The button and head sprite arrays need at least unlockHero.hero.Length entries.
	/// </summary>
	public void CheckUnlockHeroInfoSkill()
	{
		UnlockHero unlockHero = this._Data.GetUnlockHero();
		for (int i = 0; i < unlockHero.hero.Length; i++)
		{
			if (unlockHero.hero[i] == 0)
			{
				this.buttonInfoSkillHeroImage[i].GetComponent<Image>().sprite = this.unlockSprite;
			}
			else
			{
				this.buttonInfoSkillHeroImage[i].GetComponent<Image>().sprite = this.headHeroButtonSprite[i];
			}
		}
	}

	/// <summary>
	/// Hero 0 is shown with no unlock check. The other hero buttons check the unlock flag first.
	/// </summary>
	public void ButtonInfoSkillHero1()
	{
		this.heroIndex = 0;
		this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[0];
		// Initialize(true) rebuilds the skeleton after the asset swap, so the new hero is drawn.
		this.infoSkillHeroAnim.Initialize(true);
		// Each hero owns three consecutive skill sprites starting at 3 * heroIndex: hero 0 uses
		// entries 0 to 2, and hero 4 uses 12 to 14.
		this.btnSkill[0].GetComponent<Image>().sprite = this.sprSkill[0];
		this.btnSkill[1].GetComponent<Image>().sprite = this.sprSkill[1];
		this.btnSkill[2].GetComponent<Image>().sprite = this.sprSkill[2];
		// The slots, stats and skill texts all read heroIndex, so it is set before these calls.
		this.GetValueSlotInfoSkillHero(this.heroIndex);
		this.ShowValueIndexInfoSkill();
		this.ShowInfoSkill();
		for (int i = 0; i < this.selectInfoSkillHeroImage.Length; i++)
		{
			this.selectInfoSkillHeroImage[i].SetActive(false);
		}
		this.selectInfoSkillHeroImage[0].SetActive(true);
		this.nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameLava");
	}

	/// <summary>
	/// Locked heroes open the hero panel on that hero instead of showing skill info. This panel
	/// closes, as heroIndex now points at the locked hero and its skill buttons would act on it.
	/// </summary>
	public void ButtonInfoSkillHero2()
	{
		this.heroIndex = 1;
		UnlockHero unlockHero = this._Data.GetUnlockHero();
		// Only a flag of exactly 1 counts as unlocked here.
		if (unlockHero.hero[this.heroIndex] == 1)
		{
			this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[1];
			this.infoSkillHeroAnim.Initialize(true);
			this.btnSkill[0].GetComponent<Image>().sprite = this.sprSkill[3];
			this.btnSkill[1].GetComponent<Image>().sprite = this.sprSkill[4];
			this.btnSkill[2].GetComponent<Image>().sprite = this.sprSkill[5];
			this.GetValueSlotInfoSkillHero(this.heroIndex);
			this.ShowValueIndexInfoSkill();
			this.ShowInfoSkill();
			for (int i = 0; i < this.selectInfoSkillHeroImage.Length; i++)
			{
				this.selectInfoSkillHeroImage[i].SetActive(false);
			}
			this.selectInfoSkillHeroImage[1].SetActive(true);
			this.nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
		}
		else
		{
			this.panelInfoSkill.SetActive(false);
			this.ButtonOpenPanelHero();
		}
	}

	/// <summary>
	/// Same flow as hero 2 for hero index 2, using skill sprites 6 to 8 and selection marker 2.
	/// </summary>
	public void ButtonInfoSkillHero3()
	{
		this.heroIndex = 2;
		UnlockHero unlockHero = this._Data.GetUnlockHero();
		if (unlockHero.hero[this.heroIndex] == 1)
		{
			this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[2];
			this.infoSkillHeroAnim.Initialize(true);
			this.btnSkill[0].GetComponent<Image>().sprite = this.sprSkill[6];
			this.btnSkill[1].GetComponent<Image>().sprite = this.sprSkill[7];
			this.btnSkill[2].GetComponent<Image>().sprite = this.sprSkill[8];
			this.GetValueSlotInfoSkillHero(this.heroIndex);
			this.ShowValueIndexInfoSkill();
			this.ShowInfoSkill();
			for (int i = 0; i < this.selectInfoSkillHeroImage.Length; i++)
			{
				this.selectInfoSkillHeroImage[i].SetActive(false);
			}
			this.selectInfoSkillHeroImage[2].SetActive(true);
			this.nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
		}
		else
		{
			this.panelInfoSkill.SetActive(false);
			this.ButtonOpenPanelHero();
		}
	}

	/// <summary>
	/// Same flow for hero index 3, using skill sprites 9 to 11 and selection marker 3.
	/// </summary>
	public void ButtonInfoSkillHero4()
	{
		this.heroIndex = 3;
		UnlockHero unlockHero = this._Data.GetUnlockHero();
		if (unlockHero.hero[this.heroIndex] == 1)
		{
			this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[3];
			this.infoSkillHeroAnim.Initialize(true);
			this.btnSkill[0].GetComponent<Image>().sprite = this.sprSkill[9];
			this.btnSkill[1].GetComponent<Image>().sprite = this.sprSkill[10];
			this.btnSkill[2].GetComponent<Image>().sprite = this.sprSkill[11];
			this.GetValueSlotInfoSkillHero(this.heroIndex);
			this.ShowValueIndexInfoSkill();
			this.ShowInfoSkill();
			for (int i = 0; i < this.selectInfoSkillHeroImage.Length; i++)
			{
				this.selectInfoSkillHeroImage[i].SetActive(false);
			}
			this.selectInfoSkillHeroImage[3].SetActive(true);
			this.nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
		}
		else
		{
			this.panelInfoSkill.SetActive(false);
			this.ButtonOpenPanelHero();
		}
	}

	/// <summary>
	/// Same flow for hero index 4, using skill sprites 12 to 14 and selection marker 4.
	/// </summary>
	public void ButtonInfoSkillHero5()
	{
		this.heroIndex = 4;
		UnlockHero unlockHero = this._Data.GetUnlockHero();
		if (unlockHero.hero[this.heroIndex] == 1)
		{
			this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[4];
			this.infoSkillHeroAnim.Initialize(true);
			this.btnSkill[0].GetComponent<Image>().sprite = this.sprSkill[12];
			this.btnSkill[1].GetComponent<Image>().sprite = this.sprSkill[13];
			this.btnSkill[2].GetComponent<Image>().sprite = this.sprSkill[14];
			this.GetValueSlotInfoSkillHero(this.heroIndex);
			this.ShowValueIndexInfoSkill();
			this.ShowInfoSkill();
			for (int i = 0; i < this.selectInfoSkillHeroImage.Length; i++)
			{
				this.selectInfoSkillHeroImage[i].SetActive(false);
			}
			this.selectInfoSkillHeroImage[4].SetActive(true);
			this.nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
		}
		else
		{
			this.panelInfoSkill.SetActive(false);
			this.ButtonOpenPanelHero();
		}
	}

	/// <summary>
	/// Refreshes only the equipped slots and the animation for the given hero. It leaves heroIndex,
	/// the skill texts and the stats as they are.
	/// </summary>
	private void ChangeInfoInfoSkill(int idHero)
	{
		this.GetValueSlotInfoSkillHero(idHero);
		this.infoSkillHeroAnim.skeletonDataAsset = this.HeroAsset[idHero];
		this.infoSkillHeroAnim.Initialize(true);
	}

	/// <summary>
	/// Loads the hero's slots from _Data and hands them, with this MainControl, to each of the four
	/// slot images. Image j receives slot index j (0 to 3).
	/// </summary>
	private void GetValueSlotInfoSkillHero(int idHero)
	{
		HeroSlots heroSlots = new HeroSlots(new ItemSlots[5]);
		for (int i = 0; i < 5; i++)
		{
			heroSlots.lstItemSlots[i] = new ItemSlots(new Slot[4]);
		}
		heroSlots = this._Data.GetSlot(idHero);
		for (int j = 0; j < 4; j++)
		{
			this.slotInfoSkillImage[j].GetComponent<ItemSlotControl>().GetItemIndex(idHero, base.gameObject.GetComponent<MainControl>(), heroSlots, j);
		}
	}

	private void ShowValueIndexInfoSkill()
	{
		// The four summed stat values are shown in the order the recipe returns them.
		int[] indexValues = HeroRecipe.Instance.SumValueIndexHero(this.heroIndex);
		this.infoInfoSkillText[0].text = indexValues[0].ToString();
		this.infoInfoSkillText[1].text = indexValues[1].ToString();
		this.infoInfoSkillText[2].text = indexValues[2].ToString();
		this.infoInfoSkillText[3].text = indexValues[3].ToString();
		// Power combines the four stats with the sum of all three skill levels. The stats are
		// reordered as [1], [2], [0], [3], matching the argument order ButtonUpgrateRune uses for
		// attack, defense, HP and crit.
		int totalSkillLevel = this._Data.GetLevelSkill(this.heroIndex, 1) + this._Data.GetLevelSkill(this.heroIndex, 2) + this._Data.GetLevelSkill(this.heroIndex, 3);
		this.powerInfoSkillText.text = ((int)HeroRecipe.Instance.getFightValue(indexValues[1], indexValues[2], indexValues[0], indexValues[3], totalSkillLevel)).ToString();
		int level = this._Data.GetLevel(this.heroIndex);
		this.levelInfoSkillText.text = level.ToString();
		this.expBarInfoSkillImage.fillAmount = this._Data.GetExp(this.heroIndex) / HeroRecipe.Instance.getMaxExpValue(this.heroIndex, level);
		// Every star is reset first, so a hero with fewer stars than the one shown before leaves
		// no filled stars behind.
		for (int i = 0; i < this.starInfoSkillImage.Length; i++)
		{
			this.starInfoSkillImage[i].sprite = this.baseStarSprite;
		}
		int star = this._Data.GetStar(this.heroIndex);
		// A star count outside 1 to 5 leaves all stars at the base sprite.
		if (star > 0 && star <= 5)
		{
			for (int j = 0; j < star; j++)
			{
				this.starInfoSkillImage[j].sprite = this.starSprite;
			}
		}
	}

	public void ButtonCloseCheckSkill()
	{
		this.panelCheckSkill.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Shows the preview panel and plays the current hero's first skill animation once on track 0.
	/// Initialize(true) must run after the asset swap so that state belongs to the new skeleton.
	/// </summary>
	public void ButtonCheckSkill1()
	{
		this.panelCheckSkill.SetActive(true);
		this.checkSkillAnim.skeletonDataAsset = this.HeroAsset[this.heroIndex];
		this.checkSkillAnim.Initialize(true);
		this.checkSkillAnim.state.SetAnimation(0, "jineng1", false);
	}

	/// <summary>
	/// Same as ButtonCheckSkill1 for the second skill animation.
	/// </summary>
	public void ButtonCheckSkill2()
	{
		this.panelCheckSkill.SetActive(true);
		this.checkSkillAnim.skeletonDataAsset = this.HeroAsset[this.heroIndex];
		this.checkSkillAnim.Initialize(true);
		this.checkSkillAnim.state.SetAnimation(0, "jineng2", false);
	}

	/// <summary>
	/// Same as ButtonCheckSkill1 for the third skill animation.
	/// </summary>
	public void ButtonCheckSkill3()
	{
		this.panelCheckSkill.SetActive(true);
		this.checkSkillAnim.skeletonDataAsset = this.HeroAsset[this.heroIndex];
		this.checkSkillAnim.Initialize(true);
		this.checkSkillAnim.state.SetAnimation(0, "jineng3", false);
	}

	/// <summary>
	/// Each skill row holds four texts: level, percent, damage and upgrade cost. All values come
	/// from the current heroIndex.
	/// </summary>
	private void ShowInfoSkill()
	{
		this.infoSkill1text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(this.heroIndex, 1);
		this.infoSkill1text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(this.heroIndex, 1) + " %";
		this.infoSkill1text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(this.heroIndex, 1);
		this.infoSkill1text[3].text = HeroRecipe.Instance.getSkillCost(this.heroIndex, 1).ToString();
		this.infoSkill2text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(this.heroIndex, 2);
		this.infoSkill2text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(this.heroIndex, 2) + " %";
		this.infoSkill2text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(this.heroIndex, 2);
		this.infoSkill2text[3].text = HeroRecipe.Instance.getSkillCost(this.heroIndex, 2).ToString();
		this.infoSkill3text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(this.heroIndex, 3);
		this.infoSkill3text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(this.heroIndex, 3) + " %";
		this.infoSkill3text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(this.heroIndex, 3);
		this.infoSkill3text[3].text = HeroRecipe.Instance.getSkillCost(this.heroIndex, 3).ToString();
		// Skill names are set for hero indexes 0 to 4 only. Any other index keeps the previous
		// names.
		switch (this.heroIndex)
		{
		case 0:
			this.nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Nava_1");
			this.nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Nava_2");
			this.nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Nava_3");
			break;
		case 1:
			this.nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
			this.nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
			this.nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
			break;
		case 2:
			this.nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
			this.nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
			this.nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
			break;
		case 3:
			this.nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
			this.nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
			this.nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
			break;
		case 4:
			this.nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
			this.nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
			this.nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
			break;
		}
	}

	/// <summary>
	/// The upgrade needs enough gold for the cost and a skill level below the hero's level. For
	/// example, a level 10 hero with the skill at level 10 gets the max level dialog and spends no
	/// gold. Not enough gold opens the gold shop instead.
	/// </summary>
	public void UpgrateSkill1()
	{
		int level = this._Data.GetLevel(this.heroIndex);
		int levelSkill = this._Data.GetLevelSkill(this.heroIndex, 1);
		int gold = this._Data.GetGold();
		int skillCost = HeroRecipe.Instance.getSkillCost(this.heroIndex, 1);
		if (gold >= skillCost)
		{
			if (levelSkill < level)
			{
				this._Data.SetMission(3, 1);
				levelSkill++;
				// The texts are refreshed after SetLevelSkill so they show the new level, and only
				// then is the gold taken.
				this._Data.SetLevelSkill(this.heroIndex, 1);
				this.ShowInfoSkill();
				this.ShowValueIndexInfoSkill();
				this._Data.SubGold(skillCost, this.goldText);
				this.panelDialogMaxLevelSkill.SetActive(false);
				AudioManager.Instance.PlayAudioLevelUpMain();
			}
			else
			{
				this.ShowDialogMaxLevelSkill();
				AudioManager.Instance.PlayAudioFail();
			}
		}
		else
		{
			AudioManager.Instance.PlayAudioFail();
			this._Shop.OpenPanelGold();
		}
	}

	/// <summary>
	/// Same checks and steps as UpgrateSkill1, applied to skill 2.
	/// </summary>
	public void UpgrateSkill2()
	{
		int level = this._Data.GetLevel(this.heroIndex);
		int levelSkill = this._Data.GetLevelSkill(this.heroIndex, 2);
		int gold = this._Data.GetGold();
		int skillCost = HeroRecipe.Instance.getSkillCost(this.heroIndex, 2);
		if (gold >= skillCost)
		{
			if (levelSkill < level)
			{
				this._Data.SetMission(3, 1);
				levelSkill++;
				this._Data.SetLevelSkill(this.heroIndex, 2);
				this.ShowInfoSkill();
				this.ShowValueIndexInfoSkill();
				this._Data.SubGold(skillCost, this.goldText);
				this.panelDialogMaxLevelSkill.SetActive(false);
				AudioManager.Instance.PlayAudioLevelUpMain();
			}
			else
			{
				AudioManager.Instance.PlayAudioFail();
				this.ShowDialogMaxLevelSkill();
			}
		}
		else
		{
			AudioManager.Instance.PlayAudioFail();
			this._Shop.OpenPanelGold();
		}
	}

	/// <summary>
	/// Same checks and steps as UpgrateSkill1, applied to skill 3.
	/// </summary>
	public void UpgrateSkill3()
	{
		int level = this._Data.GetLevel(this.heroIndex);
		int levelSkill = this._Data.GetLevelSkill(this.heroIndex, 3);
		int gold = this._Data.GetGold();
		int skillCost = HeroRecipe.Instance.getSkillCost(this.heroIndex, 3);
		if (gold >= skillCost)
		{
			if (levelSkill < level)
			{
				this._Data.SetMission(3, 1);
				levelSkill++;
				this._Data.SetLevelSkill(this.heroIndex, 3);
				this.ShowInfoSkill();
				this.ShowValueIndexInfoSkill();
				this._Data.SubGold(skillCost, this.goldText);
				this.panelDialogMaxLevelSkill.SetActive(false);
				AudioManager.Instance.PlayAudioLevelUpMain();
			}
			else
			{
				this.ShowDialogMaxLevelSkill();
				AudioManager.Instance.PlayAudioFail();
			}
		}
		else
		{
			AudioManager.Instance.PlayAudioFail();
			this._Shop.OpenPanelGold();
		}
	}

	/// <summary>
	/// Any pending hide coroutine is stopped before a new one starts, so repeated taps keep the
	/// dialog open a full second after the last tap.
	/// </summary>
	private void ShowDialogMaxLevelSkill()
	{
		this.panelDialogMaxLevelSkill.SetActive(true);
		if (this.checkMaxLevelSkill != null)
		{
			base.StopCoroutine(this.checkMaxLevelSkill);
		}
		this.checkMaxLevelSkill = this.HideDialogMaxLevelSkill();
		base.StartCoroutine(this.checkMaxLevelSkill);
	}

	private IEnumerator HideDialogMaxLevelSkill()
	{
		yield return new WaitForSeconds(1f);
		this.panelDialogMaxLevelSkill.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Each time the panel opens, the first rune object is selected, so the shown rune and the rune
	/// that ButtonUpgrateRune uses start at that entry.
	/// </summary>
	public void ButtonOpenPanelRune()
	{
		this.btnSetting.enabled = false;
		this.panelRune.SetActive(true);
		this.runeIndexObject = this.runeObject[0];
		this.ShowIndexRune();
		this.RuneEffect();
		this.ShowTimeFreeRune();
		AudioManager.Instance.PlayAudioButton();
		// At tutorial step 7, opening, closing and upgrading rune 0 all advance the tutorial.
		if (TutorialIndex.Instance.TutIndex == 7)
		{
			TutorialIndex.Instance.ShowTut8();
		}
	}

	public void ButtonClosePanelRune()
	{
		this.btnSetting.enabled = true;
		this.panelRune.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
		if (TutorialIndex.Instance.TutIndex == 7)
		{
			TutorialIndex.Instance.ShowTut8();
		}
	}

	/// <summary>
	/// Shows all four rune stat totals, then fills the detail area for the selected rune object.
	/// </summary>
	public void ShowIndexRune()
	{
		RuneData rune = this._Data.GetRune();
		int[] runeLevels = new int[4];
		for (int i = 0; i < runeLevels.Length; i++)
		{
			runeLevels[i] = rune.level[i];
		}
		this.runeIndexText[0].text = HeroRecipe.Instance.RuneHPValue(runeLevels[0]).ToString();
		this.runeIndexText[1].text = HeroRecipe.Instance.RuneAttValue(runeLevels[1]).ToString();
		this.runeIndexText[2].text = HeroRecipe.Instance.RuneDefValue(runeLevels[2]).ToString();
		this.runeIndexText[3].text = HeroRecipe.Instance.RuneCritValue(runeLevels[3]).ToString();
		int runeID = this.runeIndexObject.GetComponent<RuneControl>().runeID;
		int itemID = this.runeIndexObject.GetComponent<RuneControl>().itemID;
		string runeName = this.runeIndexObject.GetComponent<RuneControl>().runeName;
		// A selected rune with itemID 0 falls back to rune 0, item 6 and the first rune name key,
		// so RuneClick always gets an item ID of 1 or more.
		if (itemID == 0)
		{
			runeID = 0;
			itemID = 6;
			runeName = LocalizationManager.GetTranslation("Rune/rune_name_" + (runeID + 1));
		}
		this.RuneClick(runeID, itemID, runeName);
	}

	/// <summary>
	/// Fills the detail view for one rune: its name, level, icons, debris owned against debris
	/// needed, and the stat gain of the next level.
	/// </summary>
	public void RuneClick(int runeID, int itemID, string runeName)
	{
		RuneData rune = this._Data.GetRune();
		this.runeNameText.text = runeName;
		this.runeLevelText.text = "Level:  " + rune.level[runeID];
		this.runeTopImage.sprite = this.runeSprite[runeID];
		// Item IDs start at 1 while itemSprites is indexed from 0, so itemID must be at least 1.
		this.runeBotImage.sprite = SpriteControl.Instance.itemSprites[itemID - 1];
		int runeLevel = rune.level[runeID];
		int itemCount = this._Data.NumberItem(itemID);
		int needDebris = HeroRecipe.Instance.RuneNeedDebris(runeID, runeLevel);
		this.preRuneNumber.text = itemCount.ToString();
		this.curRuneNumber.text = " / " + needDebris;
		// The owned count turns green when it covers the next level's cost and red otherwise.
		if (itemCount >= needDebris)
		{
			this.preRuneNumber.color = Color.green;
		}
		else
		{
			this.preRuneNumber.color = Color.red;
		}
		int currentValue = 0;
		int nextValue = 0;
		// For the chosen rune stat, the value at the current level and the next level are both
		// computed. runeLevel is incremented on the way.
		switch (runeID)
		{
		case 0:
			this.nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_health");
			currentValue = HeroRecipe.Instance.RuneHPValue(runeLevel);
			runeLevel++;
			nextValue = HeroRecipe.Instance.RuneHPValue(runeLevel);
			break;
		case 1:
			this.nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_damage");
			currentValue = HeroRecipe.Instance.RuneAttValue(runeLevel);
			runeLevel++;
			nextValue = HeroRecipe.Instance.RuneAttValue(runeLevel);
			break;
		case 2:
			this.nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_armor");
			currentValue = HeroRecipe.Instance.RuneDefValue(runeLevel);
			runeLevel++;
			nextValue = HeroRecipe.Instance.RuneDefValue(runeLevel);
			break;
		case 3:
			this.nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_crit");
			currentValue = HeroRecipe.Instance.RuneCritValue(runeLevel);
			runeLevel++;
			nextValue = HeroRecipe.Instance.RuneCritValue(runeLevel);
			break;
		}
		// Shown as the current value plus the gain. If the HP value at level 3 were 120 and at
		// level 4 150, the text would read "120 + 30".
		this.indexPlusText.text = currentValue + " + " + (nextValue - currentValue);
		// The check uses the already incremented level, so the upgrade frame hides when the
		// current level is 50 or above, the cap ButtonUpgrateRune keeps.
		if (runeLevel > 50)
		{
			this.frameUpgrateRune.SetActive(false);
		}
		else
		{
			this.frameUpgrateRune.SetActive(true);
		}
		// Only the selected rune's effect stays active.
		for (int i = 0; i < this.effectRune.Length; i++)
		{
			this.effectRune[i].SetActive(false);
		}
		this.effectRune[runeID].SetActive(true);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Upgrades the rune held in runeIndexObject by spending its debris items, then shows the power
	/// gained.
	/// </summary>
	public void ButtonUpgrateRune()
	{
		RuneData rune = this._Data.GetRune();
		int runeID = this.runeIndexObject.GetComponent<RuneControl>().runeID;
		int itemID = this.runeIndexObject.GetComponent<RuneControl>().itemID;
		int runeLevel = rune.level[runeID];
		// The position and count of the rune's debris item are read before any change, so they
		// match the bag as it was before the upgrade.
		int itemPosition = this._Data.IDPosition(itemID);
		int itemCount = this._Data.NumberItem(itemID);
		int needDebris = HeroRecipe.Instance.RuneNeedDebris(runeID, runeLevel);
		int currentValue = 0;
		int nextValue = 0;
		// The upgrade cap is the stored level below 50, as the frame check above shows.
		if (runeLevel < 50)
		{
			// With too little debris, the promotional rune panel opens instead of an upgrade.
			if (itemCount >= needDebris)
			{
				this._Data.SetRune(runeID);
				// The number of debris items used up equals the cost at the level before the
				// upgrade.
				this._Data.SetItem(0, needDebris, 0, itemPosition);
				this.ShowIndexRune();
				this.ShowBagHeroIndex();
				this.panelRunePower.SetActive(true);
				UnlockHero unlockHero = this._Data.GetUnlockHero();
				// Power indicators are shown only for heroes whose unlock flag is exactly 1.
				for (int i = 0; i < unlockHero.hero.Length; i++)
				{
					if (unlockHero.hero[i] == 1)
					{
						this.runeHeroPowerGameObject[i].SetActive(true);
					}
					else
					{
						this.runeHeroPowerGameObject[i].SetActive(false);
					}
				}
				int powerPlus = 0;
				// The gain is the stat difference between the old level and the next level, scored
				// alone by getFightValue. Attack goes in the first argument, defense the second,
				// HP the third and crit the fourth, with skill level 0.
				switch (runeID)
				{
				case 0:
					currentValue = HeroRecipe.Instance.RuneHPValue(runeLevel);
					runeLevel++;
					nextValue = HeroRecipe.Instance.RuneHPValue(runeLevel);
					powerPlus = (int)HeroRecipe.Instance.getFightValue(0, 0, nextValue - currentValue, 0, 0);
					break;
				case 1:
					currentValue = HeroRecipe.Instance.RuneAttValue(runeLevel);
					runeLevel++;
					nextValue = HeroRecipe.Instance.RuneAttValue(runeLevel);
					powerPlus = (int)HeroRecipe.Instance.getFightValue(nextValue - currentValue, 0, 0, 0, 0);
					break;
				case 2:
					currentValue = HeroRecipe.Instance.RuneDefValue(runeLevel);
					runeLevel++;
					nextValue = HeroRecipe.Instance.RuneDefValue(runeLevel);
					powerPlus = (int)HeroRecipe.Instance.getFightValue(0, nextValue - currentValue, 0, 0, 0);
					break;
				case 3:
					currentValue = HeroRecipe.Instance.RuneCritValue(runeLevel);
					runeLevel++;
					nextValue = HeroRecipe.Instance.RuneCritValue(runeLevel);
					powerPlus = (int)HeroRecipe.Instance.getFightValue(0, 0, 0, nextValue - currentValue, 0);
					break;
				}
				this.runeUpgrateEffect.SetActive(true);
				// The upgrade button is disabled here and DelayEnableButtonUpgrateRune is started
				// right after.
				this.btnUpgrateRune.enabled = false;
				base.StartCoroutine(this.DelayEnableButtonUpgrateRune());
				this.runePowerText.text = "+ " + powerPlus;
				base.StartCoroutine(this.WaitHideRunePower());
				AudioManager.Instance.PlayAudioRuneBreak();
			}
			else
			{
				AudioManager.Instance.PlayAudioFail();
				this._Top.ButtonOpenPanelPromotionalRune();
			}
		}
		else
		{
			// At the level cap only the fail sound plays, and no items or gold change.
			AudioManager.Instance.PlayAudioFail();
		}
		if (runeID == 0 && TutorialIndex.Instance.TutIndex == 7)
		{
			TutorialIndex.Instance.ShowTut8();
		}
		// The red point refreshes whichever branch was taken, including failed attempts.
		this.ShowRedPointRune();
	}
}
