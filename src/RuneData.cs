/*
 * Serializable holder for an int array of rune levels, stored as given.
 */
using UnityEngine;

[System.Serializable]
public class RuneData
{
    public int[] level;
    public RuneData(int [] _level)
    {
        this.level = _level;
    }
}
