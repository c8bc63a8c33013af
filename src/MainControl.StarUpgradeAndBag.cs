/*
 * Drives the hero star-upgrade and bag screens of the main menu. The selected hero lives in the
 * shared heroIndex field. The bag buttons set it, and the star, recipe and missing-item views read
 * it, along with star, level and item counts from _Data and the recipe from HeroRecipe. An upgrade
 * press checks gold, hero fragments and a star stone, then spends them and plays a fly effect.
 * After a delay matching that effect, it redraws the stars, recipe, bag and stat comparison. Flags
 * such as isUpgratingStar, isScrollHero and isInItemBags are set when a panel or upgrade starts
 * and reset by the matching close handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Spine.Unity;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// Fills the three skill buttons, their names and the hero description for one hero. Hero i
    /// uses three consecutive sprites, sprSkill[3*i] to sprSkill[3*i+2]. For example, index 2 takes
    /// sprites 6, 7 and 8. An index outside 0 to 4 matches no case and leaves the current images
    /// and texts as they were.
    /// </summary>
    private void ChangeHeroSkillImage(int _heroIndex)
    {
        switch (_heroIndex)
        {
            case 0:
                // sprSkill must hold at least 15 sprites so that hero 4 can reach sprSkill[14].
                btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[0];
                btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[1];
                btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[2];

                // The texts come from localization keys, so they follow the active language at the
                // moment of the call, not later language changes.
                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Nava_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Nava_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Nava_3");
                heroDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("des_Lava");
                break;
            case 1:
                btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[3];
                btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[4];
                btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[5];

                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_3");
                heroDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("des_Tsunami");
                break;
            case 2:
                btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[6];
                btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[7];
                btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[8];

                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_3");
                heroDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("des_Tornado");
                break;
            case 3:
                btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[9];
                btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[10];
                btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[11];

                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_3");
                heroDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("des_Cliff");
                break;
            case 4:
                btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[12];
                btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[13];
                btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[14];

                nameSkillText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_3");
                heroDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("des_Atlas");
                break;
        }
    }

    /// <summary>
    /// Redraws both star rows for heroIndex, then refreshes the upgrade recipe. Every slot is first
    /// reset to the base sprite and its fixed size (40 for small stars, 55 for big ones). Only the
    /// first "star" slots are then switched to the filled sprite. For example, a hero with 3 stars
    /// shows slots 0 to 2 filled and the rest empty.
    /// </summary>
    private void ShowStar()
    {
        // The loop runs over smallStarHero's length and also indexes bigStarHero, so bigStarHero
        // needs at least as many entries.
        for (int i = 0; i < smallStarHero.Length; i++)
        {
            smallStarHero[i].sprite = baseStarSprite;
            bigStarHero[i].sprite = baseStarSprite;
            smallStarHero[i].GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
            bigStarHero[i].GetComponent<RectTransform>().sizeDelta = new Vector2(55, 55);
        }
        var star = _Data.GetStar(heroIndex);
        if (star > 0)
        {
            // The stored star count must not exceed the number of slots, or indexing goes past the
            // end of the arrays.
            for (int j = 0; j < star; j++)
            {
                smallStarHero[j].sprite = starSprite;
                bigStarHero[j].sprite = starSprite;
            }
        }
        // Every star redraw also refreshes the recipe, because the next upgrade step depends on
        // the star count just shown.
        ShowItemInUpgrade();
    }

    /// <summary>
    /// Hands a fixed URL to Application.OpenURL. What opens it is decided by the platform.
    /// </summary>
    public void OpenFanpage()
    {
        Application.OpenURL("fb://page/100000000000000");
    }




    /// <summary>
    /// Shows what the next star step costs for heroIndex. The step is the stored star plus one.
    /// HeroRecipe returns a pair for that step: [0] is the hero fragment count and [1] is the star
    /// stone count. Each row shows "have/need", red when short and green otherwise. For example, 7
    /// fragments against a need of 10 shows a red 7/10. The price text rises by 4000 per step and
    /// must stay in line with the prices charged in ButtonUpgrateStar.
    /// </summary>
    public void ShowItemInUpgrade()
    {
        int level = _Data.GetLevel(heroIndex);
        int star = _Data.GetStar(heroIndex);
        // Adding one turns "stars owned" into "step being bought". A hero with 0 stars is
        // therefore offered step 1.
        star++;
        int[] itemReturn = new int[2] { 0, 0 };
        itemReturn = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, level, star);
        switch (star)
        {
            case 1:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
                itemUprateStar1.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
                // Item ids start at 1, so the sprite table is indexed with id - 1. The same offset
                // is used for every item sprite in this file.
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                var numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                var numberRecipe1 = itemReturn[0];
                if (numberItem1 < numberRecipe1)
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }
                else
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }

                // At step 1 the stone row stays hidden, so only the fragment requirement is shown.
                // Its labels are still written, taking the name from the resource table rather
                // than from localization.
                itemUprateStar2.gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar2[0].text = _Data._dataResource.Res[starStone[0] - 1].Name;
                nameAndNumberItemUpgrateStar2[1].text = _Data.NumberItem(starStone[0]) + " / " + itemReturn[1];
                priceUpgrateStarText.text = "4000";
                break;
            case 2:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
                itemUprateStar1.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                numberRecipe1 = itemReturn[0];
                if (numberItem1 < numberRecipe1)
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }
                else
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }

                // Steps 2 and 3 show starStone[0] as the second ingredient. Steps 4 and 5 switch
                // to starStone[1].
                itemUprateStar2.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
                itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[0] - 1];
                nameAndNumberItemUpgrateStar2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[0]);

                var numberItem2 = _Data.NumberItem(starStone[0]);
                var numberRecipe2 = itemReturn[1];
                if (numberItem2 < numberRecipe2)
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                else
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                priceUpgrateStarText.text = "8000";
                break;
            case 3:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
                itemUprateStar1.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                numberRecipe1 = itemReturn[0];
                if (numberItem1 < numberRecipe1)
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }
                else
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }

                itemUprateStar2.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
                itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[0] - 1];
                nameAndNumberItemUpgrateStar2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[0]);

                numberItem2 = _Data.NumberItem(starStone[0]);
                numberRecipe2 = itemReturn[1];
                if (numberItem2 < numberRecipe2)
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                else
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                priceUpgrateStarText.text = "12000";
                break;
            case 4:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
                itemUprateStar1.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                numberRecipe1 = itemReturn[0];
                if (numberItem1 < numberRecipe1)
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }
                else
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }

                itemUprateStar2.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
                itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
                nameAndNumberItemUpgrateStar2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);

                numberItem2 = _Data.NumberItem(starStone[1]);
                numberRecipe2 = itemReturn[1];
                if (numberItem2 < numberRecipe2)
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                else
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }

                priceUpgrateStarText.text = "16000";
                break;
            case 5:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
                itemUprateStar1.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                numberRecipe1 = itemReturn[0];
                if (numberItem1 < numberRecipe1)
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }
                else
                {
                    nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItem1 + "</color>" + "/" + numberRecipe1;
                }

                itemUprateStar2.gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
                itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
                nameAndNumberItemUpgrateStar2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);

                numberItem2 = _Data.NumberItem(starStone[1]);
                numberRecipe2 = itemReturn[1];
                if (numberItem2 < numberRecipe2)
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }
                else
                {
                    nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItem2 + "</color>" + "/" + numberRecipe2;
                }

                priceUpgrateStarText.text = "20000";
                break;
            // Any step outside 1 to 5, such as a hero that already has five stars, hides the
            // upgrade button and both rows and labels them "Max". The sprites are still assigned,
            // so HeroFragment and starStone must be valid here as well.
            default:
                btnUpgrateAndPriceStarObject.gameObject.SetActive(false);
                itemUprateStar1.gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(false);
                itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
                nameAndNumberItemUpgrateStar1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
                nameAndNumberItemUpgrateStar1[1].text = "Max";

                itemUprateStar2.gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(false);
                nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(false);
                itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
                nameAndNumberItemUpgrateStar2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);
                nameAndNumberItemUpgrateStar2[1].text = "Max";
                break;
        }
    }


    /// <summary>
    /// Tries to buy the next star for heroIndex. Checks run in a fixed order: the step must be 5 or
    /// lower, then gold, then fragments, then stones. The first failure decides the response. Too
    /// little gold opens the gold shop, and missing items open the missing-item panel. A step above
    /// 5 only plays the fail sound. On success, gold and both recipe amounts are spent, and the
    /// screen is refreshed later by DelayHideStar.
    /// </summary>
    public void ButtonUpgrateStar()
    {
        int level = _Data.GetLevel(heroIndex);
        int star = _Data.GetStar(heroIndex);
        star++;

        if (star <= 5)
        {
            // The recipe is read only after the star <= 5 gate, so it is never requested for a
            // step past the maximum.
            int[] itemReturn = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, level, star);

            var numberItem1 = 0;
            var numberItem2 = 0;
            var id1 = 0;
            var id2 = 0;
            int price = 0;
            int gold = _Data.GetGold();
            // The prices here (4000, 8000, 12000, 16000, 20000 for steps 1 to 5) are the same
            // numbers ShowItemInUpgrade prints. Steps 1 to 3 count starStone[0] and steps 4 and 5
            // count starStone[1].
            switch (star)
            {
                case 1:
                    price = 4000;
                    numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                    numberItem2 = _Data.NumberItem(starStone[0]);
                    // Scans the spawned bag entries for the fragment and stone ids. When several
                    // entries carry the same id, the last match in the list is the one recorded.
                    for (int i = 0; i < _Spawn.lstItem.Count; i++)
                    {
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
                        {
                            id1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
                        {
                            id2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                    }
                    break;
                case 2:
                    price = 8000;
                    numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                    numberItem2 = _Data.NumberItem(starStone[0]);
                    for (int i = 0; i < _Spawn.lstItem.Count; i++)
                    {
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
                        {
                            id1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
                        {
                            id2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                    }
                    break;
                case 3:
                    price = 12000;
                    numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                    numberItem2 = _Data.NumberItem(starStone[0]);
                    for (int i = 0; i < _Spawn.lstItem.Count; i++)
                    {
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
                        {
                            id1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
                        {
                            id2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                    }
                    break;
                case 4:
                    price = 16000;
                    numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                    numberItem2 = _Data.NumberItem(starStone[1]);
                    for (int i = 0; i < _Spawn.lstItem.Count; i++)
                    {
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
                        {
                            id1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[1])
                        {
                            id2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                    }
                    break;
                case 5:
                    price = 20000;
                    numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
                    numberItem2 = _Data.NumberItem(starStone[1]);
                    for (int i = 0; i < _Spawn.lstItem.Count; i++)
                    {
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
                        {
                            id1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                        if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[1])
                        {
                            id2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
                        }
                    }
                    break;
            }

            // The nesting makes gold the first requirement. A player short on both gold and items
            // is sent to the gold shop, not to the missing-item panel.
            if (gold >= price)
            {
                if (numberItem1 >= itemReturn[0])
                {
                    if (numberItem2 >= itemReturn[1])
                    {
                        // isUpgratingStar stays true until ButtonClosePanelIndexUpgrateStar clears
                        // it, which covers the whole animation and the stat panel that follows.
                        isUpgratingStar = true;
                        _Data.SubGold(price, goldText);
                        // The button is disabled until DelayHideStar re-enables it, so a second
                        // press cannot spend resources while the effect plays.
                        btnUpgrateStar.enabled = false;
                        // The coroutine is started before _Data.SetStar, but it waits 2.167
                        // seconds first. By the time it redraws, the stored star value has already
                        // changed.
                        StartCoroutine(DelayHideStar(star));

                        GameObject itemPoolStarFly = Instantiate(starFlyPrefabs, starPoint.position, Quaternion.identity);
                        // The effect's lifetime of 2.167 seconds equals the wait in DelayHideStar,
                        // so the stars redraw as the effect disappears.
                        Destroy(itemPoolStarFly, 2.167f);
                        itemPoolStarFly.transform.SetParent(starParent);
                        // The scale of 100 is applied after parenting to starParent, so it acts on
                        // the local scale under that parent.
                        itemPoolStarFly.transform.localScale = new Vector3(100, 100, 100);
                        _Data.SetStar(heroIndex);
                        // The recipe amounts are removed from the bag positions the fragment and
                        // the stone hold at the moment of each removal.
                        _Data.SetItem(0, itemReturn[0], 0, _Data.IDPosition(HeroFragment[heroIndex]));
                        // The stone spent follows the same split as the checks above. For example,
                        // step 3 removes starStone[0] and step 4 removes starStone[1].
                        _Data.SetItem(0, itemReturn[1], 0, _Data.IDPosition(star <= 3 ? starStone[0] : starStone[1]));
                        AudioManager.Instance.PlayAudioLevelUpMain();
                    }
                    else
                    {
                        AudioManager.Instance.PlayAudioFail();
                        // Reached when fragments suffice but stones fall short. The panel itself
                        // works out which of the two items to show.
                        OpenPanelMissingItem(numberItem1);
                    }
                }
                else
                {
                    AudioManager.Instance.PlayAudioFail();
                    // Reached when fragments fall short. The missing-item panel then shows the
                    // fragment shortfall.
                    OpenPanelMissingItem(numberItem1);
                }
            }
            else
            {
                AudioManager.Instance.PlayAudioFail();
                // Only the fail sound and the gold shop follow. Nothing is spent on this path.
                _Shop.OpenPanelGold();
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioFail();
        }
    }

    /// <summary>
    /// Runs after a successful upgrade. It waits out the fly effect, redraws the stars (which also
    /// refreshes the recipe), re-enables the upgrade button, refreshes the bag view, redraws the
    /// recipe again and opens the stat comparison panel. The starHero argument is not read.
    /// </summary>
    IEnumerator DelayHideStar(int starHero)
    {
        yield return new WaitForSeconds(2.167f);
        ShowStar();
        btnUpgrateStar.enabled = true;
        ShowBagHeroIndex();
        ShowItemInUpgrade();
        // Opened last, so the comparison shows after the star and bag views are up to date.
        ShowIndexUpgrateStarHero();
    }

    /// <summary>
    /// Opens the stat comparison panel for heroIndex. One array comes from
    /// SumValueIndexHeroUpgrateStar and one from SumValueIndexHero, and they are written into the
    /// pre and current text rows. Each array must have at least as many entries as its text row, or
    /// indexing fails.
    /// </summary>
    private void ShowIndexUpgrateStarHero()
    {
        panelIndexUpgrateStar.SetActive(true);
        int[] preStat = HeroRecipe.Instance.SumValueIndexHeroUpgrateStar(heroIndex);

        int[] curStat = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

        for (int i = 0; i < preIndexUpgrateStarText.Length; i++)
        {
            preIndexUpgrateStarText[i].text = preStat[i].ToString();
        }

        for (int i = 0; i < curIndexUpgrateStarText.Length; i++)
        {
            curIndexUpgrateStarText[i].text = curStat[i].ToString();
        }
    }

    /// <summary>
    /// Closing this panel is what clears isUpgratingStar, which ends the upgrade sequence started
    /// in ButtonUpgrateStar.
    /// </summary>
    public void ButtonClosePanelIndexUpgrateStar()
    {
        panelIndexUpgrateStar.SetActive(false);
        isUpgratingStar = false;
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Opens the missing-item panel and sets isScrollHero while it is shown. The shortfall shown is
    /// computed again inside ShowItemMissingInHero rather than taken from the argument.
    /// </summary>
    void OpenPanelMissingItem(int numberItem1)
    {
        panelMissingItem.SetActive(true);
        isScrollHero = true;
        ShowItemMissingInHero();
    }

    /// <summary>
    /// Closes the missing-item panel and clears the isScrollHero flag that OpenPanelMissingItem
    /// set.
    /// </summary>
    public void ButtonClosePanelMissingItem()
    {
        panelMissingItem.SetActive(false);
        isScrollHero = false;
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows one missing ingredient for the next star step of heroIndex. Fragments take priority:
    /// if they fall short, the fragment and its shortfall are shown. Otherwise the stone is shown.
    /// For example, a need of {10, 3} with 7 fragments shows the fragment with 3 missing. With 10
    /// fragments and 1 stone it shows the stone with 2 missing.
    /// </summary>
    private void ShowItemMissingInHero()
    {
        int level = _Data.GetLevel(heroIndex);
        int star = _Data.GetStar(heroIndex);
        star++;
        int[] itemReturn = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, level, star);

        int[] currentItem = new int[2] { 0, 0 };

        // Steps 1 to 3 use starStone[0] and later steps use starStone[1], matching the split in
        // ButtonUpgrateStar and ShowItemInUpgrade.
        if (star <= 3)
        {
            currentItem[0] = _Data.NumberItem(HeroFragment[heroIndex]);
            currentItem[1] = _Data.NumberItem(starStone[0]);
            if (currentItem[0] < itemReturn[0])
            {
                int item = HeroFragment[heroIndex];
                missingItemImage.sprite = SpriteControl.Instance.itemSprites[item - 1];
                nameMissingText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + item);
                // The shortfall is need minus have, so it is positive whenever this branch is
                // taken.
                numberMissingItemText.text = (itemReturn[0] - currentItem[0]).ToString();
            }
            else
            {
                int item = starStone[0];
                missingItemImage.sprite = SpriteControl.Instance.itemSprites[item - 1];
                nameMissingText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + item);
                // This branch is taken whenever fragments are enough, so the number is positive
                // only when the stones really fall short. The call from ButtonUpgrateStar
                // guarantees that.
                numberMissingItemText.text = (itemReturn[1] - currentItem[1]).ToString();
            }
        }
        else
        {
            currentItem[0] = _Data.NumberItem(HeroFragment[heroIndex]);
            currentItem[1] = _Data.NumberItem(starStone[1]);
            if (currentItem[0] < itemReturn[0])
            {
                int item = HeroFragment[heroIndex];
                missingItemImage.sprite = SpriteControl.Instance.itemSprites[item - 1];
                nameMissingText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + item);
                numberMissingItemText.text = (itemReturn[0] - currentItem[0]).ToString();
            }
            else
            {
                int item = starStone[1];
                missingItemImage.sprite = SpriteControl.Instance.itemSprites[item - 1];
                nameMissingText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + item);
                numberMissingItemText.text = (itemReturn[1] - currentItem[1]).ToString();
            }

        }
    }

    /// <summary>
    /// Leaves the missing-item panel for the general shop in one step: it hides the panel, then
    /// opens the shop.
    /// </summary>
    public void ButtonOpenPanelShopInMissingItem()
    {
        panelMissingItem.SetActive(false);
        _Shop.ButtonOpenShop();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Opens the bag screen. isInItemBags is set and the settings button is disabled while the bag
    /// is open. The first hero is always selected first through ButtonBagHero1. During tutorial
    /// step 1 the next tutorial hint is shown and the slot values are read again. Lock icons and
    /// the bag effect are refreshed last.
    /// </summary>
    public void ButtonOpenPanelBag()
    {
        isInItemBags = true;
        btnSetting.enabled = false;
        panelBag.SetActive(true);
        // Selecting hero 0 here resets heroIndex every time the bag opens, whatever hero was
        // chosen before.
        ButtonBagHero1();
        ButtonRefreshItem();
        if (TutorialIndex.Instance.TutIndex == 1)
        {
            TutorialIndex.Instance.ShowTut2();
            GetValueSlotBagHero(heroIndex);
        }
        CheckUnlockHeroBag();
        BagEffect();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Sets each hero button to the lock sprite when its unlock value is 0, and to that hero's head
    /// sprite for any other value. buttonBagHeroImage and headHeroButtonSprite need at least as
    /// many entries as unlockHero.hero.
    /// </summary>
    public void CheckUnlockHeroBag()
    {
        UnlockHero unlockHero = _Data.GetUnlockHero();
        for (int i = 0; i < unlockHero.hero.Length; i++)
        {
            if (unlockHero.hero[i] == 0)
            {
                buttonBagHeroImage[i].GetComponent<Image>().sprite = unlockSprite;
            }
            else
            {
                buttonBagHeroImage[i].GetComponent<Image>().sprite = headHeroButtonSprite[i];
            }
        }
    }

    /// <summary>
    /// Undoes ButtonOpenPanelBag: it clears isInItemBags, re-enables settings and hides the panel.
    /// The red-point markers are then refreshed, since items may have changed while the bag was
    /// open.
    /// </summary>
    public void ButtonClosePanelBag()
    {
        isInItemBags = false;
        btnSetting.enabled = true;
        panelBag.SetActive(false);
        ShowRedPointBag();
        ShowRedPointInfoSkill();
        AudioManager.Instance.PlayAudioButton();
        // During tutorial step 1 the tutorial hint is shown again on close, as it is on open.
        if (TutorialIndex.Instance.TutIndex == 1)
        {
            TutorialIndex.Instance.ShowTut2();
        }
    }

    /// <summary>
    /// Selects hero 0 in the bag. It sets heroIndex first, because the slot, stat and red-point
    /// refreshes all read that field. Unlike the other four hero buttons there is no unlock check,
    /// so hero 0 is always selectable. The selection marker is moved by hiding all markers and then
    /// showing marker 0.
    /// </summary>
    public void ButtonBagHero1()
    {
        heroIndex = 0;
        bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
        // The Spine animation is initialized again after swapping skeletonDataAsset, so the new
        // hero's skeleton is the one displayed.
        bagHeroAnim.Initialize(true);
        GetValueSlotBagHero(heroIndex);
        ShowBagHeroIndex();
        CheckIsRedPoint();
        for (int i = 0; i < selectBagHeroImage.Length; i++)
        {
            selectBagHeroImage[i].SetActive(false);
        }
        selectBagHeroImage[0].SetActive(true);
        nameBagHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameLava");
    }

    /// <summary>
    /// Same flow as ButtonBagHero1 for hero 1, but behind an unlock check.
    /// </summary>
    public void ButtonBagHero2()
    {
        heroIndex = 1;
        // Only a value of exactly 1 counts as unlocked here. For a locked hero, heroIndex has
        // already been changed before the hero panel opens, so the bag closes.
        UnlockHero unlockHero = _Data.GetUnlockHero();
        if (unlockHero.hero[heroIndex] == 1)
        {
            bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
            bagHeroAnim.Initialize(true);
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();
            CheckIsRedPoint();
            for (int i = 0; i < selectBagHeroImage.Length; i++)
            {
                selectBagHeroImage[i].SetActive(false);
            }
            selectBagHeroImage[1].SetActive(true);
            nameBagHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
        }
        else
        {
            panelBag.SetActive(false);
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Same flow for hero 2. Marker 2 and the Tornado name key are used, and a locked hero closes
    /// the bag and opens the hero panel with heroIndex already set to 2.
    /// </summary>
    public void ButtonBagHero3()
    {
        heroIndex = 2;
        UnlockHero unlockHero = _Data.GetUnlockHero();
        if (unlockHero.hero[heroIndex] == 1)
        {
            bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
            bagHeroAnim.Initialize(true);
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();
            CheckIsRedPoint();
            for (int i = 0; i < selectBagHeroImage.Length; i++)
            {
                selectBagHeroImage[i].SetActive(false);
            }
            selectBagHeroImage[2].SetActive(true);
            nameBagHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
        }
        else
        {
            panelBag.SetActive(false);
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Same flow for hero 3. Marker 3 and the Cliff name key are used, and a locked hero sends the
    /// player to the hero panel with heroIndex set to 3.
    /// </summary>
    public void ButtonBagHero4()
    {
        heroIndex = 3;
        UnlockHero unlockHero = _Data.GetUnlockHero();
        if (unlockHero.hero[heroIndex] == 1)
        {
            bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
            bagHeroAnim.Initialize(true);
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();
            CheckIsRedPoint();
            for (int i = 0; i < selectBagHeroImage.Length; i++)
            {
                selectBagHeroImage[i].SetActive(false);
            }
            selectBagHeroImage[3].SetActive(true);
            nameBagHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
        }
        else
        {
            panelBag.SetActive(false);
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Same flow for hero 4, the last hero. Marker 4 and the Atlas name key are used, and a locked
    /// hero closes the bag and opens the hero panel with heroIndex set to 4.
    /// </summary>
    public void ButtonBagHero5()
    {
        heroIndex = 4;
        UnlockHero unlockHero = _Data.GetUnlockHero();
        if (unlockHero.hero[heroIndex] == 1)
        {
            bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
            bagHeroAnim.Initialize(true);
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();
            CheckIsRedPoint();
            for (int i = 0; i < selectBagHeroImage.Length; i++)
            {
                selectBagHeroImage[i].SetActive(false);
            }
            selectBagHeroImage[4].SetActive(true);
            nameBagHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
        }
        else
        {
            panelBag.SetActive(false);
            ButtonOpenPanelHero();
        }
    }
}
