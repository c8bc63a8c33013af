/*
 * Serializable task table, with MissionData wrapping the TaskData array so JsonUtility can read it
 * as one object.
 */
using UnityEngine;

[System.Serializable]
public class MissionData
{
    public TaskData[] TaskData;
}

[System.Serializable]
public class TaskData
{
    public int ID;
    public string Name;
    public int TaskValue;
    public int RewardItem;
    public int RewardNumber;
    public string Information;
}
