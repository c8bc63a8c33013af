/*
 * Serializable reward table: each MyReward has three int IDs and two int arrays, Res and ResNum.
 */
using UnityEngine;

[System.Serializable]
public class DataSignReward
{
    public MyReward[] SignReward;
}

[System.Serializable]
public class MyReward
{
    public int ID;
    public int ShowID;
    public int[] Res;
    public int[] ResNum;
    public int RoleId;
}
