/*
 * Holds the hero-side formulas: stat totals, combat power, skill damage, cost and range, item
 * prices and properties, rune bonuses and costs, star results, random item properties and hidden
 * boss rewards. Most methods read a table row from DataControl.Instance by id, so that data must
 * be loaded first, and several also read saved hero, slot and rune state. Stat totals add item
 * bonuses from GetValueIndexItem, base stats from the getNaked methods and rune bonuses, index by
 * index, in the order HP, attack, defence, crit. Damage, crit and item rolls use
 * UnityEngine.Random. One static instance is kept through Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// 所有的计算公式
/// </summary>
public class HeroRecipe : MonoBehaviour
{

    /// <summary>
    /// Set by the first HeroRecipe to run Awake. It stays null before that, and the public setter
    /// allows replacement.
    /// </summary>
    static HeroRecipe instance;

    public static HeroRecipe Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {

        // Later copies destroy their whole GameObject, so only the first one is reachable through
        // Instance.
        if (instance == null)
        {

            instance = this;

        }

        else
        {

            Destroy(gameObject);

        }

    }

    /// <summary>
    /// 计算与神居有关的数据改变 攻击 暴击 防御 生命 
    /// </summary>
    /// <param name="idHero"></param>
    /// <returns></returns>
    public int[] SumValueIndexHero(int idHero)
    {
        //1.生命 2.攻击 3.护甲 4.暴击
        HeroInfo HeroObject = DataControl.Instance.GetObjectHeroInfo();
        // Index 0 to 3 is HP, attack, defence, crit, and the item, base and rune arrays below use
        // the same order so they can be added index by index.
        int[] lstValue = new int[4];
        int[] lstValueIndexItem = GetValueIndexItem(idHero);
        int levelHero = HeroObject.lstInfo[idHero].level;
        int starHero = HeroObject.lstInfo[idHero].star;
        int[] lstNakeValue = new int[4];
        // Each base stat is truncated to int before adding, so an HP of 329.9 counts as 329.
        lstNakeValue[0] = (int)getNakedHP(idHero, levelHero, starHero);
        lstNakeValue[1] = (int)getNakedAtt(idHero, levelHero, starHero);
        lstNakeValue[2] = (int)getNakedDef(idHero, levelHero, starHero);
        lstNakeValue[3] = (int)getNakedCrit(idHero, levelHero, starHero);
        int[] lstRuneIndex = new int[4];
        RuneData rune = DataControl.Instance.GetRune();
        // rune.level entries 0 to 3 are taken as the HP, attack, defence and crit rune levels,
        // matching the result order.
        lstRuneIndex[0] = RuneHPValue(rune.level[0]);
        lstRuneIndex[1] = RuneAttValue(rune.level[1]);
        lstRuneIndex[2] = RuneDefValue(rune.level[2]);
        lstRuneIndex[3] = RuneCritValue(rune.level[3]);



        // For example, item HP 50, base HP 330 and rune HP 410 give 790 at index 0.
        for (int i = 0; i < lstValue.Length; i++)
        {
            lstValue[i] = lstValueIndexItem[i] + lstNakeValue[i] + lstRuneIndex[i];
        }
        return lstValue;
    }

    /// <summary>
    /// 计算与神居有关的数据改变 攻击 暴击 防御 生命 
    /// </summary>
    /// <param name="idHero"></param>
    /// <returns></returns>
    public int[] SumValueIndexHeroUpgrateStar(int idHero)
    {
        //1.生命 2.攻击 3.护甲 4.暴击
        HeroInfo HeroObject = DataControl.Instance.GetObjectHeroInfo();
        int[] lstValue = new int[4];
        int[] lstValueIndexItem = GetValueIndexItem(idHero);
        int levelHero = HeroObject.lstInfo[idHero].level;
        int starHero = HeroObject.lstInfo[idHero].star;
        // Computes with one star less and without rune bonuses. A star of 0 becomes -1, giving a
        // star multiplier of 1 - 0.6 = 0.4.
        starHero--;
        int[] lstNakeValue = new int[4];
        lstNakeValue[0] = (int)getNakedHP(idHero, levelHero, starHero);
        lstNakeValue[1] = (int)getNakedAtt(idHero, levelHero, starHero);
        lstNakeValue[2] = (int)getNakedDef(idHero, levelHero, starHero);
        lstNakeValue[3] = (int)getNakedCrit(idHero, levelHero, starHero);

        lstValue[0] = lstValueIndexItem[0] + lstNakeValue[0] ;
        lstValue[1] = lstValueIndexItem[1] + lstNakeValue[1] ;
        lstValue[2] = lstValueIndexItem[2] + lstNakeValue[2] ;
        lstValue[3] = lstValueIndexItem[3] + lstNakeValue[3] ;

        return lstValue;
    }

    /// <summary>
    /// 获得神器所加的属性数值
    /// </summary>
    /// <param name="idHero">英雄的ID</param>
    /// <returns>int[属性1值，属性2值，属性3值，属性4值]</returns>
    private int[] GetValueIndexItem(int idHero)
    {
        HeroSlots HeroSlotObject = DataControl.Instance.GetHeroSlotObject();
        int[] lstValue = new int[4];
        // Sums over every slot the hero has, whatever their number, and an empty slot array gives
        // four zeros.
        for (int i = 0; i < HeroSlotObject.lstItemSlots[idHero].lstSlot.Length; i++)
        {
            lstValue[0] += HeroSlotObject.lstItemSlots[idHero].lstSlot[i].healthItem;
            lstValue[1] += HeroSlotObject.lstItemSlots[idHero].lstSlot[i].damageItem;
            lstValue[2] += HeroSlotObject.lstItemSlots[idHero].lstSlot[i].armorItem;
            lstValue[3] += HeroSlotObject.lstItemSlots[idHero].lstSlot[i].critItem;
        }
        return lstValue;
    }


    /// <summary>
    /// 目前面板属性值计算公式
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="def"></param>
    /// <param name="hp"></param>
    /// <param name="crit"></param>
    /// <param name="skillLevel"></param>
    /// <returns></returns>
    public float getFightValue(int atk, int def, int hp, int crit, int skillLevel)
    {
        int fightValue = 0;
        // Atk 100, def 50, hp 1000, crit 5 and skill level 3 give 1000 + 400 + 1000 + 50 + 300 =
        // 2750, and the int is returned as a float.
        fightValue = (atk) * 10 + def * 8 + hp + crit * 10 + skillLevel*100;
        return fightValue;
    }





    /// <summary>
    /// 获得赤膊的血量值
    /// </summary>
    /// <param name="id">英雄ID</param>
    /// <param name="level">英雄等级</param>
    /// <returns></returns>
    public float getNakedHP(int id, int level,int star)
    {
        // Base plus growth per level, scaled by 60% per star: HP 100, HPIndex 10, level 5 and star
        // 2 give 150 * 2.2 = 330. The other three getNaked methods use the same form with their
        // own fields.
        return (DataControl.Instance._dataHero.Hero[id].HP+DataControl.Instance._dataHero.Hero[id].HPIndex* level)* (1+0.6f*star);
    }
    /// <summary>
    /// 获得赤膊的攻击
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public float getNakedAtt(int id, int level, int star)
    {
        return (DataControl.Instance._dataHero.Hero[id].Att + DataControl.Instance._dataHero.Hero[id].AttIndex * level) * (1 + 0.6f * star); ;
    }
    public float getNakedDef(int id, int level, int star)
    {
        return (DataControl.Instance._dataHero.Hero[id].Def + DataControl.Instance._dataHero.Hero[id].DefIndex * level) * (1 + 0.6f * star); ;
    }
    public float getNakedCrit(int id, int level, int star)
    {
        return (DataControl.Instance._dataHero.Hero[id].Crit + DataControl.Instance._dataHero.Hero[id].CritIndex * level) * (1 + 0.6f * star); ;
    }



    /// <summary>
    /// 获得神器升级到下一级用了多少经验
    /// </summary>
    /// <param name="id">神器ID</param>
    /// <param name="level">神器等级</param>
    /// <returns></returns>
    public float getMaxExpValue(int id, int level)
    {
        // Cubic in level, computed in int and then widened: level 1 gives 1 + 10 + 100 + 200 =
        // 311, and level 2 gives 8 + 40 + 200 + 200 = 448.
        return level * level * level + level * level * 10 + 100 * level + 200; ;
    }




    /// <summary>
    /// 计算神居技能威力
    /// </summary>
    /// <param name="id"></param>
    /// <param name="atk"></param>
    /// <param name="skillLevel"></param>
    /// <returns></returns>
    public float getSkillDamage(int id, float atk, int skillLevel)
    {
        float coefficient = DataControl.Instance._dataSkill.Skill[id].Coefficient;
        float damage = DataControl.Instance._dataSkill.Skill[id].Damage;
        float damageIndex = DataControl.Instance._dataSkill.Skill[id].DamageIndex;
        // Atk 100, Coefficient 1.5, Damage 50, DamageIndex 10 and skill level 2 give 150 + 50 + 20
        // = 220.
        float skillDamage = atk * coefficient + damage + skillLevel * damageIndex;
        return skillDamage;
    }

    /// <summary>
    /// 伤害计算公式
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="crit"></param>
    /// <returns></returns>
    public float[] GameDamageCalculationFormula(float skillDamage, float atk, float crit, float def, float damagescale)
    {
        // Slot 0 holds the final damage and slot 1 holds the crit multiplier, 1 or 2, so callers
        // can tell a crit hit.
        float[] damagNum = new float[2];
        int critNum = getAttackCrit(crit);
        // Defence keeps the share atk/(atk+def): skill damage 200 with atk 100 and def 100 gives
        // 100, and with def 0 gives the full 200.
        float damage = skillDamage * atk / (atk + def);
        // Range(900, 1100) gives 900 to 1099, so the spread is 0.9 to 1.099 times, and a crit
        // doubles the whole result.
        damage = damage * damagescale* critNum * UnityEngine.Random.Range(900, 1100) * 0.001f;
        damagNum[0] = damage;
        damagNum[1] = critNum;
        return damagNum;
    }
    private int getAttackCrit(float crit)
    {
        // The roll is 0 to 99 and a crit needs roll <= crit/10, so crit 300 wins on 31 of 100
        // rolls, and crit 0 still wins on a roll of 0.
        int iCrit = UnityEngine.Random.Range(0, 100);
        if (iCrit <= crit / 10)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// 技能伤害间震系数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private float GetTrueScale(int id)
    {
        float scale = 0;
        // Three bands by skill id: up to 60 keeps full range, 61 to 100 takes 0.84, and above 100
        // takes 0.7.
        if (id <= 60)
        {
            scale = 1;
        }
        else if (id > 100)
        {
            scale = 0.7f;
        }
        else
        {
            scale = 0.84f;
        }
        return scale;





    }

    public float getSkillDistance(int id)
    {
        // Distance 500 for id 80 gives 500 * 0.84 / 100 = 4.2.
        float distance = DataControl.Instance._dataSkill.Skill[id].Distance * GetTrueScale(id) / 100;
        return distance;
    }
    public int[] getHeroStarLevelUp(int idHero, int levelHero, int levelStar)
    {
        int[] lstHeroStarLevelUp = new int[2];
        // Star 1 gives 5, star 2 gives 20, and star 3 gives 5 + 30 + 5 = 40. (s-1)*(s-2)
        // multiplies consecutive integers and is always even, so the integer division by 2 is
        // exact.
        lstHeroStarLevelUp[0] = 5 + (levelStar - 1) * 15 + (levelStar - 1) * (levelStar - 2) * 5 / 2;

        // The second value is a fixed table for stars 1 to 5, and any other star leaves it at 0.
        if (levelStar == 1)
        {
            lstHeroStarLevelUp[1] = 0;
        }
        else if (levelStar == 2)
        {
            lstHeroStarLevelUp[1] = 5;
        }
        else if (levelStar == 3)
        {
            lstHeroStarLevelUp[1] = 20;
        }
        else if (levelStar == 4)
        {
            lstHeroStarLevelUp[1] = 30;
        }
        else if (levelStar == 5)
        {
            lstHeroStarLevelUp[1] = 55;
        }


        return lstHeroStarLevelUp;
    }

    /// <summary>
    /// 获得技能系数
    /// </summary>
    /// <param name="idHero"></param>
    /// <param name="idSkill"></param>
    /// <returns></returns>
    public int getPercentSkill(int idHero, int idSkill)
    {
        int id = GetIdSkill(idHero, idSkill);
        float coefficient = DataControl.Instance._dataSkill.Skill[id].Coefficient;
        // The coefficient becomes a truncated percent, so 1.5 gives 150.
        return (int)(coefficient*100);
    }

    public int getDameSkill(int idHero,int idSkill)
    {
        int levelSkill = DataControl.Instance.GetLevelSkill(idHero, idSkill);
        int id = GetIdSkill(idHero,idSkill);
        int damageSkill = 0;
        // Flat skill damage without the attack part used in getSkillDamage, truncated to int:
        // Damage 50, DamageIndex 10 and level 2 give 70.
        damageSkill = (int)(DataControl.Instance._dataSkill.Skill[id].Damage +DataControl.Instance._dataSkill.Skill[id].DamageIndex* levelSkill);
        return damageSkill;
    }

    public int getSkillCost(int idHero, int idSkill)
    {
        int levelSkill = DataControl.Instance.GetLevelSkill(idHero, idSkill);
        // The level lookup must run first, while idSkill still holds the caller's skill number,
        // because this line overwrites it with the table id. Level 3 with CostCoefficient 1.2
        // gives (int)356.4 = 356.
        idSkill = GetIdSkill(idHero, idSkill);
        int cost = (int)(99 * levelSkill * DataControl.Instance._dataSkill.Skill[idSkill].CostCoefficient);
        return cost;

    }

    private int GetIdSkill(int idHero, int idSkill)
    {
        // Heroes 0 to 5 with skills 1 to 3 map to table id 4*idHero + idSkill, so hero 2 skill 3
        // gives 11. Any other hero or skill number is returned unchanged.
        if (idHero == 0)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 1;
                    break;
                case 2:
                    idSkill = 2;
                    break;
                case 3:
                    idSkill = 3;
                    break;
            }
        }
        else if (idHero == 1)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 5;
                    break;
                case 2:
                    idSkill = 6;
                    break;
                case 3:
                    idSkill = 7;
                    break;
            }
        }
        else if (idHero == 2)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 9;
                    break;
                case 2:
                    idSkill = 10;
                    break;
                case 3:
                    idSkill = 11;
                    break;
            }
        }
        else if (idHero == 3)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 13;
                    break;
                case 2:
                    idSkill = 14;
                    break;
                case 3:
                    idSkill = 15;
                    break;
            }
        }
        else if (idHero == 4)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 17;
                    break;
                case 2:
                    idSkill = 18;
                    break;
                case 3:
                    idSkill = 19;
                    break;
            }
        }
        else if (idHero == 5)
        {
            switch (idSkill)
            {
                case 1:
                    idSkill = 21;
                    break;
                case 2:
                    idSkill = 22;
                    break;
                case 3:
                    idSkill = 23;
                    break;
            }
        }
        return idSkill;
    }


    /// <summary>
    /// 生成特殊属性一
    /// </summary>
    /// <param name="_idItem"></param>
    /// <param name="_levelItem"></param>
    /// <returns></returns>
    public int RecipeProperty1(int _idItem, int _levelItem)
    {
        int propertyItem1 = 0;
        // Item ids start at 1 while Res starts at 0, hence the -1, so item id 0 is out of range.
        int Property1 = DataControl.Instance._dataResource.Res[_idItem - 1].Property1;
        float PropertyIndex1 = DataControl.Instance._dataResource.Res[_idItem - 1].PropertyIndex1;

        // Only the scaled part is truncated: Property1 10 with PropertyIndex1 2.5 at level 3 gives
        // 10 + (int)7.5 = 17.
        propertyItem1 = Property1 + (int)(PropertyIndex1 * _levelItem);



        return propertyItem1;
    }

    /// <summary>
    /// 生成特殊属性二
    /// </summary>
    /// <param name="_idItem"></param>
    /// <param name="_levelItem"></param>
    /// <returns></returns>
    public int RecipeProperty2(int _idItem, int _levelItem)
    {

        int propertyItem2 = 0;
        int Property2 = DataControl.Instance._dataResource.Res[_idItem - 1].Property2;
        float PropertyIndex2 = DataControl.Instance._dataResource.Res[_idItem - 1].PropertyIndex2;


        // Same form as RecipeProperty1, using the second pair of fields.
        propertyItem2 = Property2 + (int)(PropertyIndex2 * _levelItem);

        return propertyItem2;
    }

    /// <summary>
    /// 神器出售价格公式
    /// </summary>
    /// <param name="_idItem"></param>
    /// <param name="_levelItem"></param>
    /// <returns></returns>
    public int PriceSell(int _idItem, int _levelItem)
    {
        int CostCoefficientheart = DataControl.Instance._dataResource.Res[_idItem - 1].CostCoefficient;
        int Sellheart = DataControl.Instance._dataResource.Res[_idItem - 1].Sell;
        int NumSell = 0;
        // Quartic in level, truncated after the 0.7 factor, then multiplied by CostCoefficient and
        // added to Sell. Level 1 gives (int)(199 * 0.7) = 139, and level 2 gives (int)(496 * 0.7)
        // = 347.
        NumSell = Sellheart + CostCoefficientheart * (int)((7f / 2 * _levelItem * _levelItem * _levelItem * _levelItem + 7 * _levelItem * _levelItem * _levelItem + 7f / 2 * _levelItem * _levelItem + 185 * _levelItem) * 0.7f);
        return NumSell;

    }
    /// <summary>
    /// 神器升级花费公式
    /// </summary>
    /// <param name="_idItem"></param>
    /// <param name="_levelItem"></param>
    /// <returns></returns>
    public int PriceUpgrate(int _idItem, int _levelItem)
    {
        int CostCoefficientheart = DataControl.Instance._dataResource.Res[_idItem - 1].CostCoefficient;
        // Uses the cube of level + 1: level 1 gives 8 * 14 + 185 = 297 times CostCoefficient.
        int NumUpgrate = CostCoefficientheart * ((_levelItem + 1) * (_levelItem + 1) * (_levelItem + 1) * 14 + 185);

        return NumUpgrate;
    }



    /// <summary>
    /// 符文加成的数值
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int RuneAttValue(int level)
    {
        // The flat bonus per rune level is 52 for attack, 13 for defence, 205 for HP and 3 for
        // crit. SumValueIndexHero adds these.
        int value = level * 52;
        return value;
    }
    public int RuneDefValue(int level)
    {
        int value = level * 13;
        return value;
    }

    public int RuneHPValue(int level)
    {
        int value = level * 205;
        return value;
    }

    public int RuneCritValue(int level)
    {
        int value = level * 3;
        return value;
    }



    /// <summary>
    /// 升级符文和解锁符文花费的碎片数量
    /// </summary>
    /// <param name="runeType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int RuneNeedDebris(int runeType, int level)
    {
        int needDebris = 0;
        if (runeType == 0)
        {
            // All four rune types use 3 + 3 * level, so level 2 needs 9, and an unknown runeType
            // needs 0.
            needDebris = 3 + 3 * level;
        }
        else if (runeType == 1)
        {
            needDebris = 3 + 3 * level;
        }
        else if (runeType == 2)
        {
            needDebris = 3 + 3 * level;
        }
        else if (runeType == 3)
        {
            needDebris = 3 + 3 * level;
        }
        return needDebris;
    }


    /// <summary>
    /// 计算击杀最终BOSS获得的星数
    /// </summary>
    public int getStarLevel(int idLevel, float maxHp, float curHp)
    {
        // Level ids start at 1, and the thresholds are compared with the fraction of HP left.
        float star3 = DataControl.Instance._starData.Star[idLevel - 1].star3;
        float star2 = DataControl.Instance._starData.Star[idLevel - 1].star2; 
        float star1 = DataControl.Instance._starData.Star[idLevel - 1].star1;
        int levelStar = 0;
        // The checks are strict and run from the top. With thresholds 0.7, 0.4 and 0.1, a ratio of
        // 0.5 gives 2, exactly 0.4 drops to 1, and 0.1 or less gives 0.
        if (curHp / maxHp > star3)
        {
            levelStar = 3;
        }
        else if (curHp / maxHp > star2)
        {
            levelStar = 2;
        }
        else if (curHp / maxHp > star1)
        {
            levelStar = 1;
        }
        return levelStar;
    }







    /// <summary>
    /// 随机主属性1值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie1Value(int level, int num)
    {
        // Each RandomPropertieN returns a two-item list of type N and its value. Type 1 at level 2
        // with num 1 gives 24 + 10 + 30 = 64.
        ArrayList lstReturn = new ArrayList();
        int propertyType = 1;
        lstReturn.Add(propertyType);
        int propertyValue = 24 + level*5 + level*num*15;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }

    /// <summary>
    /// 随机主属性2值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie2Value(int level, int num)
    {
        ArrayList lstReturn = new ArrayList();
        int propertyType = 2;
        lstReturn.Add(propertyType);
        // Types 2 to 4 grow with level alone, so level 2 gives 11 here.
        int propertyValue = 7 + level * 2;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }
    /// <summary>
    /// 随机主属性3值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie3Value(int level, int num)
    {
        ArrayList lstReturn = new ArrayList();
        int propertyType = 3;
        lstReturn.Add(propertyType);
        int propertyValue = 15 + level * 4;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }

    /// <summary>
    /// 随机主属性4值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie4Value(int level, int num)
    {

        ArrayList lstReturn = new ArrayList();
        int propertyType = 4;
        lstReturn.Add(propertyType);
        int propertyValue = 10 + level * 2;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }
    /// <summary>
    /// 随机主属性5值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie5Value(int level, int num)
    {

        ArrayList lstReturn = new ArrayList();
        int propertyType = 5;
        lstReturn.Add(propertyType);
        // Level 3 with num 2 gives 80 + 6 + 6 = 92.
        int propertyValue = 80 + level * 2 + level * num*1;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }
    /// <summary>
    /// 随机主属性6值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie6Value(int level, int num)
    {

        ArrayList lstReturn = new ArrayList();
        int propertyType = 6;
        lstReturn.Add(propertyType);
        int propertyValue = 15 + level * 1 + level * num*1;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }

    /// <summary>
    /// 随机主属性7值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie7Value(int level, int num)
    {

        ArrayList lstReturn = new ArrayList();
        int propertyType = 7;
        lstReturn.Add(propertyType);
        int propertyValue = 8 + level * 3 + level * num * 5;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }
    /// <summary>
    /// 随机主属性8值
    /// </summary>
    /// <returns></returns>
    public ArrayList RandomPropertie8Value(int level, int num)
    {

        ArrayList lstReturn = new ArrayList();
        int propertyType = 8;
        lstReturn.Add(propertyType);
        // Level 2 with num 1 gives 82 + 8 + 16 = 106.
        int propertyValue = 82 + level * 4 + level * num * 8;
        lstReturn.Add(propertyValue);
        return lstReturn;
    }


    public int[] GetRandomProperty(int idHero)
    {
        int[] allNum = new int[8];
        int[] randomNumSlot1 = new int[8];
        int[] randomNumSlot2 = new int[8];
        int[] randomNumSlot3 = new int[8];
        int[] randomNumSlot4 = new int[8];

        // The slot data is fetched for idHero and then indexed again by idHero, so its
        // lstItemSlots must reach that index, and the hero needs at least four slots.
        HeroSlots heroSlot = DataControl.Instance.GetSlot(idHero);
        List<ArrayList> lstRandomSlot1 = new List<ArrayList>();
        List<ArrayList> lstRandomSlot2 = new List<ArrayList>();
        List<ArrayList> lstRandomSlot3 = new List<ArrayList>();
        List<ArrayList> lstRandomSlot4 = new List<ArrayList>();

        // Pass i gathers the i-th random property of each of the first four slots. After six
        // passes, each per-slot list holds six value/name pairs in order 1 to 6.
        for (int i = 0; i < 6; i++)
        {

            switch (i)
            {
                
                case 0:
                    ArrayList slot1 = new ArrayList();
                    ArrayList slot2 = new ArrayList();
                    ArrayList slot3 = new ArrayList();
                    ArrayList slot4 = new ArrayList();

                    
                    // The value goes at [0] and the name at [1], and the GetRandomPropertySlot
                    // helpers read them in that order.
                    slot1.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty1);
                    slot1.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName1);
                    slot2.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty1);
                    slot2.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName1);
                    slot3.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty1);
                    slot3.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName1);
                    slot4.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty1);
                    slot4.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName1);

                    lstRandomSlot1.Add(slot1);
                    lstRandomSlot2.Add(slot2);
                    lstRandomSlot3.Add(slot3);
                    lstRandomSlot4.Add(slot4);
                    break;
                case 1:
                    ArrayList slot1_2 = new ArrayList();
                    ArrayList slot2_2 = new ArrayList();
                    ArrayList slot3_2 = new ArrayList();
                    ArrayList slot4_2 = new ArrayList();


                    slot1_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty2);
                    slot1_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName2);
                    slot2_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty2);
                    slot2_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName2);
                    slot3_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty2);
                    slot3_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName2);
                    slot4_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty2);
                    slot4_2.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName2);
                    lstRandomSlot1.Add(slot1_2);
                    lstRandomSlot2.Add(slot2_2);
                    lstRandomSlot3.Add(slot3_2);
                    lstRandomSlot4.Add(slot4_2);
                    break;
                case 2:
                    ArrayList slot1_3 = new ArrayList();
                    ArrayList slot2_3 = new ArrayList();
                    ArrayList slot3_3 = new ArrayList();
                    ArrayList slot4_3 = new ArrayList();


                    slot1_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty3);
                    slot1_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName3);
                    slot2_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty3);
                    slot2_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName3);
                    slot3_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty3);
                    slot3_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName3);
                    slot4_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty3);
                    slot4_3.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName3);
                    lstRandomSlot1.Add(slot1_3);
                    lstRandomSlot2.Add(slot2_3);
                    lstRandomSlot3.Add(slot3_3);
                    lstRandomSlot4.Add(slot4_3);
                    break;
                case 3:
                    ArrayList slot1_4 = new ArrayList();
                    ArrayList slot2_4 = new ArrayList();
                    ArrayList slot3_4 = new ArrayList();
                    ArrayList slot4_4 = new ArrayList();


                    slot1_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty4);
                    slot1_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName4);
                    slot2_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty4);
                    slot2_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName4);
                    slot3_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty4);
                    slot3_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName4);
                    slot4_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty4);
                    slot4_4.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName4);
                    lstRandomSlot1.Add(slot1_4);
                    lstRandomSlot2.Add(slot2_4);
                    lstRandomSlot3.Add(slot3_4);
                    lstRandomSlot4.Add(slot4_4);
                    break;
                case 4:
                    ArrayList slot1_5 = new ArrayList();
                    ArrayList slot2_5 = new ArrayList();
                    ArrayList slot3_5 = new ArrayList();
                    ArrayList slot4_5 = new ArrayList();


                    slot1_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty5);
                    slot1_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName5);
                    slot2_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty5);
                    slot2_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName5);
                    slot3_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty5);
                    slot3_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName5);
                    slot4_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty5);
                    slot4_5.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName5);
                    lstRandomSlot1.Add(slot1_5);
                    lstRandomSlot2.Add(slot2_5);
                    lstRandomSlot3.Add(slot3_5);
                    lstRandomSlot4.Add(slot4_5);
                    break;
                case 5:
                    ArrayList slot1_6 = new ArrayList();
                    ArrayList slot2_6 = new ArrayList();
                    ArrayList slot3_6 = new ArrayList();
                    ArrayList slot4_6 = new ArrayList();


                    slot1_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty6);
                    slot1_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[0].randomName6);
                    slot2_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty6);
                    slot2_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[1].randomName6);
                    slot3_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty6);
                    slot3_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[2].randomName6);
                    slot4_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty6);
                    slot4_6.Add(heroSlot.lstItemSlots[idHero].lstSlot[3].randomName6);
                    lstRandomSlot1.Add(slot1_6);
                    lstRandomSlot2.Add(slot2_6);
                    lstRandomSlot3.Add(slot3_6);
                    lstRandomSlot4.Add(slot4_6);
                    break;
            }
           
        }


        // Each helper turns one slot's six pairs into eight totals indexed by property type.
        randomNumSlot1 = GetRandomPropertySlot1(lstRandomSlot1);
        randomNumSlot2 = GetRandomPropertySlot2(lstRandomSlot2);
        randomNumSlot3 = GetRandomPropertySlot3(lstRandomSlot3);
        randomNumSlot4 = GetRandomPropertySlot4(lstRandomSlot4);


        for (int i = 0; i < allNum.Length; i++)
        {
            // Adds the four slot totals per type, so index 0 sums name "1" over all four slots, up
            // to index 7 for "8".
            allNum[i] = randomNumSlot1[i] + randomNumSlot2[i] + randomNumSlot3[i] + randomNumSlot4[i];
        }
        return allNum;

    }

    private int [] GetRandomPropertySlot1(List<ArrayList> lstRandomSlot1)
    {
        int[] lstNum = new int[8];
        for (int i = 0; i < lstRandomSlot1.Count; i++)
        {
            // The value was stored as a boxed int, so this unboxing cast needs it to stay an int.
            int valueUp = (int)lstRandomSlot1[i][0];
            // The name text picks the bucket: "1" to "8" add to index 0 to 7, and any other text
            // is skipped. A null name throws here because ToString is called on it.
            switch (lstRandomSlot1[i][1].ToString())
            {
                case "1":
                    lstNum[0] += valueUp;
                    break;
                case "2":
                    lstNum[1] += valueUp;
                    break;
                case "3":
                    lstNum[2] += valueUp;
                    break;
                case "4":
                    lstNum[3] += valueUp;
                    break;
                case "5":
                    lstNum[4] += valueUp;
                    break;
                case "6":
                    lstNum[5] += valueUp;
                    break;
                case "7":
                    lstNum[6] += valueUp;
                    break;
                case "8":
                    lstNum[7] += valueUp;
                    break;

            }
        }
        return lstNum;
    }


    /// <summary>
    /// Same bucketing as GetRandomPropertySlot1, applied to the second slot's pairs.
    /// </summary>
    private int[] GetRandomPropertySlot2(List<ArrayList> lstRandomSlot2)
    {
        int[] lstNum = new int[8];
        for (int i = 0; i < lstRandomSlot2.Count; i++)
        {
            int valueUp = (int)lstRandomSlot2[i][0];
            switch (lstRandomSlot2[i][1].ToString())
            {
                case "1":
                    lstNum[0] += valueUp;
                    break;
                case "2":
                    lstNum[1] += valueUp;
                    break;
                case "3":
                    lstNum[2] += valueUp;
                    break;
                case "4":
                    lstNum[3] += valueUp;
                    break;
                case "5":
                    lstNum[4] += valueUp;
                    break;
                case "6":
                    lstNum[5] += valueUp;
                    break;
                case "7":
                    lstNum[6] += valueUp;
                    break;
                case "8":
                    lstNum[7] += valueUp;
                    break;

            }
        }
        return lstNum;
    }


    /// <summary>
    /// Same bucketing, applied to the third slot's pairs.
    /// </summary>
    private int[] GetRandomPropertySlot3(List<ArrayList> lstRandomSlot3)
    {
        int[] lstNum = new int[8];
        for (int i = 0; i < lstRandomSlot3.Count; i++)
        {
            int valueUp = (int)lstRandomSlot3[i][0];
            switch (lstRandomSlot3[i][1].ToString())
            {
                case "1":
                    lstNum[0] += valueUp;
                    break;
                case "2":
                    lstNum[1] += valueUp;
                    break;
                case "3":
                    lstNum[2] += valueUp;
                    break;
                case "4":
                    lstNum[3] += valueUp;
                    break;
                case "5":
                    lstNum[4] += valueUp;
                    break;
                case "6":
                    lstNum[5] += valueUp;
                    break;
                case "7":
                    lstNum[6] += valueUp;
                    break;
                case "8":
                    lstNum[7] += valueUp;
                    break;

            }
        }
        return lstNum;
    }


    /// <summary>
    /// Same bucketing, applied to the fourth slot's pairs.
    /// </summary>
    private int[] GetRandomPropertySlot4(List<ArrayList> lstRandomSlot4)
    {
        int[] lstNum = new int[8];
        for (int i = 0; i < lstRandomSlot4.Count; i++)
        {
            int valueUp = (int)lstRandomSlot4[i][0];
            switch (lstRandomSlot4[i][1].ToString())
            {
                case "1":
                    lstNum[0] += valueUp;
                    break;
                case "2":
                    lstNum[1] += valueUp;
                    break;
                case "3":
                    lstNum[2] += valueUp;
                    break;
                case "4":
                    lstNum[3] += valueUp;
                    break;
                case "5":
                    lstNum[4] += valueUp;
                    break;
                case "6":
                    lstNum[5] += valueUp;
                    break;
                case "7":
                    lstNum[6] += valueUp;
                    break;
                case "8":
                    lstNum[7] += valueUp;
                    break;

            }
        }
        return lstNum;
    }

    
    /// <summary>
    /// 获得隐藏BOSS等级
    /// </summary>
    /// <param name="levelHero"></param>
    /// <returns></returns>
    public int getSpecialEnemyLevel(int levelHero)
    {
        // Hero level 7 gives 21.
        return levelHero*3;
    }

    /// <summary>
    /// 击杀隐藏Boss掉落金币数量
    /// </summary>
    /// <param name="levelHero"></param>
    /// <param name="maxHP"></param>
    /// <param name="curHP"></param>
    /// <returns></returns>
    public int getGoldDrop(int levelHero, float maxHP,float curHP)
    {
        int goldNum = 0;
        // The bonus scales with the share of HP removed, so maxHP must be non-zero. Level 4 with
        // 250 of 1000 HP left gives 10000 + 10000 * 0.75 = 17500.
        goldNum =(int)( 10000 + levelHero*2500 * ((maxHP - curHP) / maxHP));
        return goldNum;
    }

    /// <summary>
    /// 击杀隐藏Boss掉落 钻石数量
    /// </summary>
    /// <param name="levelHero"></param>
    /// <param name="maxHP"></param>
    /// <param name="curHP"></param>
    /// <returns></returns>
    public int getDiamondDrop(int levelHero, float maxHP, float curHP)
    {
        int diamondNum = 0;
        // Same form with base 10 and 2 per hero level: level 4 with 0.75 of HP removed gives 10 +
        // 8 * 0.75 = 16.
        diamondNum = (int)(10 + levelHero*2 * ((maxHP - curHP) / maxHP));
        return diamondNum;
    }

}
