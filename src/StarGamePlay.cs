/*
 * Serializable wrapper for a starNumber int array, stored as passed.
 */
using UnityEngine;

[System.Serializable]
public class StarGamePlay {
    public int[] starNumber;

    public StarGamePlay(int[] _starNumber)
    {
        this.starNumber = _starNumber;
    }
}
