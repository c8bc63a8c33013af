/*
 * Wraps a single int array so it saves and loads as one JSON object.
 */
using UnityEngine;

[System.Serializable] 
public class SaveSweep
{
    public int[] sweep;
    public SaveSweep(int[] _sweep)
    {
        this.sweep = _sweep;
    }
}
