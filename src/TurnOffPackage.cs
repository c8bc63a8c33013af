/*
 * Wraps one int array, turnOff, so it serializes as a JSON object.
 */
using UnityEngine;

[System.Serializable]
public class TurnOffPackage
{
    public int[] turnOff;
    public TurnOffPackage(int[] _turnOff)
    {
        this.turnOff = _turnOff;
    }
}
