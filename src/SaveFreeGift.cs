/*
 * Serializable wrapper so one int array can be saved as a JSON object.
 */
using UnityEngine;

[System.Serializable]
public class  SaveFreeGift
{
    public int[] freeData;
    public SaveFreeGift(int[] _freeData)
    {
        this.freeData = _freeData;
    }
}
