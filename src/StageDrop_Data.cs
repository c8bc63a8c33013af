/*
 * Drop table for JsonUtility; each Drop lists Library entries with ID, Chance, Min and Max.
 */
using UnityEngine;

[System.Serializable]
public class StageDrop
{
    public Drop[] Drop;
}

[System.Serializable]
public class Drop
{
    public int ID;
    public int[] UIShow;
    public Library[] Library;
}
[System.Serializable]
public class Library
{
    public int ID;
    public int Chance;
    public int Min;
    public int Max;
}
