/*
 * Serializable holder for a hero int array; the constructor keeps the given reference.
 */
using UnityEngine;

[System.Serializable]
public class UnlockHero {
    public int[] hero;
    public UnlockHero(int[] _hero)
    {
        this.hero = _hero;
    }
}
