/*
 * Serializable per-hero progress. HeroInfo holds one Info per hero, indexed by hero id, and
 * HeroRecipe reads level and star from lstInfo[idHero] this way.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class HeroInfo
{
    public Info[] lstInfo;
    public HeroInfo(Info[] _lstInfo)
    {
        this.lstInfo = _lstInfo;
    }
}

[System.Serializable]
public class Info
{
    public int level;
    public int star;
    public int exp;
    public int levelSkill1;
    public int levelSkill2;
    public int levelSkill3;

    public Info(int _level, int _star, int _exp, int _levelSkill1, int _levelSkill2, int _levelSkill3)
    {
        this.level = _level;
        this.star = _star;
        this.exp = _exp;
        this.levelSkill1 = _levelSkill1;
        this.levelSkill2 = _levelSkill2;
        this.levelSkill3 = _levelSkill3;
    }
}
