/*
 * Turns enemy table rows and a level into enemy combat stats and into gold, diamond and experience
 * drops. Each formula reads its row from DataControl.Instance._dataEnemy.Npc by id, so that data
 * must be loaded before any call, and the drop methods also roll UnityEngine.Random. Strong values
 * 2 and 3 raise drop chances and amounts, and any other Strong value uses the ordinary numbers.
 * One static instance is kept through Awake. The serializable HeroData and Hero types at the end
 * hold hero table rows.
 */
using UnityEngine;



public class EnemyRecipe : MonoBehaviour{


    static EnemyRecipe instance;

    public static EnemyRecipe Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {

        // The first component to wake keeps the slot, and any later copy destroys its whole
        // GameObject, so nothing else should live on that object.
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
    /// 获取赤膊的怪物血量 
    /// </summary>
    /// <param name="id">怪物的ID</param>
    /// <param name="level">怪物的等级</param>
    /// <returns></returns>
    public float getNakedHP(int id,int level)
    {
        // Health grows by eight times HPIndex per level: HP 100, HPIndex 5 and level 3 give 100 +
        // 5*3*8 = 220.
        return DataControl.Instance._dataEnemy.Npc[id].HP + DataControl.Instance._dataEnemy.Npc[id].HPIndex * level*8;
    }

    /// <summary>
    /// 获取赤膊的怪物攻击
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public float getNakedAtt(int id, int level)
    {
        // Only a fifth of the base Att counts, plus three times AttIndex per level: Att 50,
        // AttIndex 2 and level 4 give 10 + 24 = 34.
        return DataControl.Instance._dataEnemy.Npc[id].Att*0.2f +DataControl.Instance._dataEnemy.Npc[id].AttIndex *level *3;
    }

    /// <summary>
    /// 获取赤膊的怪物防御
    /// </summary>
    /// <param name="id">怪物的id</param>
    /// <param name="level">怪物的等级</param>
    /// <returns></returns>
    public float getNakedDef(int id, int level)
    {
        return DataControl.Instance._dataEnemy.Npc[id].Def + DataControl.Instance._dataEnemy.Npc[id].DefIndex * level;
    }

    /// <summary>
    /// 获取赤膊的怪物暴击 目前写死为1
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public float getNakedCrit(int id, int level)
    {
        return 1;
    }

    public float getAttackWaiTime(int id, int level)
    {
        return DataControl.Instance._dataEnemy.Npc[id].AttackWaiTime;
    }







    /// <summary>
    /// 获取掉落金币数
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int getNpcDropGoldNum(int id,int level)
    {
        int npcDropGold = getNpcDropGold(id, level);
        // Integer division by 12*level, so level must be non-zero: 80 gold at level 5 gives 80/60
        // = 1, and a missed roll gives 0.
        return npcDropGold / (12 * level);
    }

    /// <summary>
    /// 怪物掉落金币数量
    /// </summary>
    /// <param name="id">怪物</param>
    /// <param name="level">怪物等级</param>
    /// <returns></returns>
    public int getNpcDropGold(int id, int level)
    {
        int iNpcDropGoldNum = 0;
        int numMin =3;
        int numMax = 5;
        // The roll is 0 to 99 and gold drops when it is below iProbability, so ordinary enemies
        // drop 30% of the time, Strong 2 drops 50% and Strong 3 always drops.
        int iRoll = UnityEngine.Random.Range(0, 100);
        int iProbability = 30;
        if (DataControl.Instance._dataEnemy.Npc[id].Strong ==2)
        {
            numMin = 4;
            numMax = 6;
            iProbability = 50;
        }
        else if(DataControl.Instance._dataEnemy.Npc[id].Strong == 3)
        {
            numMin = 6;
            numMax = 8;
            iProbability = 100;
        }
        // The integer Random.Range excludes its upper bound, so the multiplier is 3-4, 4-5 or 6-7.
        int i = UnityEngine.Random.Range(numMin, numMax);
        if (iRoll < iProbability)
        {
            iNpcDropGoldNum = (10 + 2 * level) *i; 
        }
        return iNpcDropGoldNum;
    }

    /// <summary>
    /// 获取BOSS掉落的钻石数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int getNpcDropDiamond(int id, int level)
    {
        int diamondNum = 0;
        if (DataControl.Instance._dataEnemy.Npc[id].Strong == 3)
        {
            // Range(0, 2) yields 0 or 1, so a Strong 3 enemy drops one diamond about half the
            // time.
            diamondNum = UnityEngine.Random.Range(0, 2);
        }
        return diamondNum;
    }

    /// <summary>
    /// 获取怪物爆出经验数
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    public float getNpcDropExp(int id, int level)
    {
        int iNpcDropExpIndex =1;
        if (DataControl.Instance._dataEnemy.Npc[id].Strong == 2)
        {
            iNpcDropExpIndex = 2;
        }
        else if(DataControl.Instance._dataEnemy.Npc[id].Strong == 3)
        {
            iNpcDropExpIndex = 4;
        }
        // Level 5 with Strong 3 gives (10 + 10) * 4 = 80.
        float iNpcDropExpNum = (10 + 2 * level) * iNpcDropExpIndex;
        return iNpcDropExpNum;
    }

    public float getSpineScale(int id)
    {
        return DataControl.Instance._dataEnemy.Npc[id].Scale;
    }
}
[System.Serializable]
public class HeroData{
    public Hero[] Hero;
}
[System.Serializable]
public class Hero
{
    public int ID;
    public string Name;
    /// <summary>
    /// Base stats, with the matching Index fields as per-level growth.
    /// </summary>
    public int HP;
    public int HPIndex;
    public int Att;
    public int AttIndex;
    public int Def;
    public int DefIndex;
    public int Crit;
    public int CritIndex;
    public int[] AttackCollection;
    public int[] SpinefileID;  //平常，浮动，受击，大招，狂暴
    public float Scale;
    public int initState;
    public int HeadState;
}
