/*
 * Serializable table of Star records, each with floats star1 to star3, two drop ints and
 * stageIcon.
 */
using UnityEngine;

[System.Serializable]
public class StarData
{
    public Star[] Star;
}

[System.Serializable]
public class Star
{
    public int ID;
    public float star1;
    public float star2;
    public float star3;
    public int dropExp;
    public int dropGold;
    public int stageIcon;
}
