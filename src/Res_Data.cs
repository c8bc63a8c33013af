/*
 * Serializable resource table, with ResData wrapping the Res array; each Res holds two property
 * entries as a type string, an int value and a float index, plus cost, type, sell, icon and sort
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class ResData
{
    public Res[] Res;
}

[System.Serializable]
public class Res
{
    public int ID;
    public string Name;
    public string PropertyType1;
    public int Property1;
    public float PropertyIndex1;
    public string PropertyType2;
    public int Property2;
    public float PropertyIndex2;
    public int CostCoefficient;
    public int Type;
    public int Sign;
    public int Number;
    public int Sell;
    public int Icon;
    public int Cout;
    public int SortID;
    public int RandomPropertieNum;
}
