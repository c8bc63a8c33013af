/*
 * StageData holds Stage entries, each with an EnemyCollection int array, plus three int settings.
 */
using UnityEngine;

[System.Serializable]
public class StageData
{
    public Stage[] Stage;
    public int EnemyLevel;
    public int EnemyDrop;
    public int Map;
}

[System.Serializable]
public class Stage
{
    public int WaveNum;
    public int InitState;
    public int[] EnemyCollection;
}
