/*
 * Serializable object around one int array; the constructor stores the caller's array itself.
 */
using UnityEngine;

[System.Serializable]
public class SaveSignReward
{
    public int[] signReward;
    public SaveSignReward(int[] _signReward)
    {
        this.signReward = _signReward;
    }
}
