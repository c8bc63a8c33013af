/*
 * Holds one int array as an object for JsonUtility; the constructor keeps the passed array.
 */
using UnityEngine;

[System.Serializable]
public class SaveMission
{
    public int[] saveMission;
    public SaveMission(int[] _saveMission)
    {
        this.saveMission = _saveMission;
    }
}
