/*
 * Wraps one int array in an object so JsonUtility can serialize it.
 */
using UnityEngine;

[System.Serializable]
public class SaveGiftMap
{
    public int[] gift;
    public SaveGiftMap(int[] _gift)
    {
        this.gift = _gift;
    }
}
