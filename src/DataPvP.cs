/*
 * Holds the serializable records for PvP: the player's picked heroes for two modes, competitor and
 * user profiles, a top-rank list, a battle history and two per-mode flags. Every class uses public
 * fields and [System.Serializable], so JsonUtility maps each field to the JSON key of the same
 * name, and renaming a field leaves that value at its default. Array results sit inside a class
 * with one array or List field, because JsonUtility cannot read a bare JSON array at top level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mode 1 stores one hero as three numbers; mode 2 stores three parallel arrays in which the same
/// index gives one hero's ID, level and power. The constructor keeps the caller's array references,
/// not copies.
/// </summary>
[System.Serializable]
public class PvPData
{
    // Mode 1
    public int heroIDPickMode1;
    public int levelHeroPickMode1;
    public int powerHeroPickMode1;

    // Mode 2
    public int[] heroIDPickMode2;
    public int[] levelHeroPickMode2;
    public int[] powerHeroPickMode2;

    public PvPData(int heroIDPickMode1, int levelHeroPickMode1, int powerHeroPickMode1, int[] heroIDPickMode2, int[] levelHeroPickMode2, int[] powerHeroPickMode2)
    {
        this.heroIDPickMode1 = heroIDPickMode1;
        this.levelHeroPickMode1 = levelHeroPickMode1;
        this.powerHeroPickMode1 = powerHeroPickMode1;
        this.heroIDPickMode2 = heroIDPickMode2;
        this.levelHeroPickMode2 = levelHeroPickMode2;
        this.powerHeroPickMode2 = powerHeroPickMode2;
    }
}

[System.Serializable]
public class GetEnemy_PvP
{
    public PvPHero[] listCompetitor;
}

[System.Serializable]
public class PvPHero
{
    public int id;
    public string userID;
    public string userName;
    public int rankMode1;
    public int rankMode2;
    public string country;
    public int rankRewardMode1;
    public int idRewardMode1;
    public int rankRewardMode2;
    public int idRewardMode2;
    public string timeZone;
    public string competitorMode1;
    public string competitorMode2;
    public int energy;
    public string itemData;
    public string runeData;
    public string skillData;
    public string pvpData;
    public int isBoss;
    public int isBlock;
    public int pvpHistory;
}

[System.Serializable]
public class TopRank_Mode1
{
    public Rank_Mode1[] topRank;
}

[System.Serializable]
public class Rank_Mode1
{
    public string userName;
    public string country;
    public string pvpData;
}

[System.Serializable]
public class History_Mode_1
{
    /// <summary>
    /// Wraps the history list so it can be serialized as one object.
    /// </summary>
    public List<H_Mode_1> history;

    public History_Mode_1(List<H_Mode_1> history)
    {
        this.history = history;
    }
}

[System.Serializable]
public class H_Mode_1
{
    public int idBattle;
    public string idComperit;
    public string nameComperit;
    public int rankComperit;
    public int userRank;
    public string skillData;
    public string pvpData;
    public string comSkillData;
    public string comPvpData;
    public string countryComperit;
    public int victory;
    public int isAttack;

    public H_Mode_1(int idBattle, string idComperit, string nameComperit, int rankComperit, int userRank, string skillData, string pvpData, string comSkillData, string comPvpData, string countryComperit, int victory, int isAttack)
    {
        this.idBattle = idBattle;
        this.idComperit = idComperit;
        this.nameComperit = nameComperit;
        this.rankComperit = rankComperit;
        this.userRank = userRank;
        this.skillData = skillData;
        this.pvpData = pvpData;
        this.comSkillData = comSkillData;
        this.comPvpData = comPvpData;
        this.countryComperit = countryComperit;
        this.victory = victory;
        this.isAttack = isAttack;
    }
}

/// <summary>
/// Mostly mirrors PvPHero but has isRewardMode1 and isRewardMode2 in place of idRewardMode1 and
/// idRewardMode2, adds flag, and carries history as one string per mode rather than a single int.
/// </summary>
[System.Serializable]
public class GetUserPvP
{
    public int id;
    public string userID;
    public string userName;
    public int rankMode1;
    public int rankMode2;
    public string country;
    public int rankRewardMode1;
    public int isRewardMode1;
    public int rankRewardMode2;
    public int isRewardMode2;
    public string timeZone;
    public string competitorMode1;
    public string competitorMode2;
    public int energy;
    public string itemData;
    public string runeData;
    public string skillData;
    public string pvpData;
    public string flag;
    public int isBoss;
    public int isBlock;
    public string pvpHistoryMode1;
    public string pvpHistoryMode2;
}

/// <summary>
/// Two per-mode int flags kept together so they save and load as one JSON object.
/// </summary>
[System.Serializable]
public class SaveIsFresh
{
    public int isFreshGetEnemyMode1;
    public int isFreshGetEnemyMode2;

    public SaveIsFresh(int isFreshGetEnemyMode1, int isFreshGetEnemyMode2)
    {
        this.isFreshGetEnemyMode1 = isFreshGetEnemyMode1;
        this.isFreshGetEnemyMode2 = isFreshGetEnemyMode2;
    }
}
