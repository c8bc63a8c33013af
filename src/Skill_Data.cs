/*
 * Serializable skill table, with SkillData wrapping the array for JsonUtility; each Skill is keyed
 * by SkillID and holds six float values.
 */
using UnityEngine;

[System.Serializable]
public class SkillData 
{
    public Skill[] Skill;
}

[System.Serializable]
public class Skill
{
    public int SkillID;
    public float CD;
    /// <summary>
    /// Distance: khoang cach tan cong
    /// </summary>
    public float Distance;
    public float Coefficient;
    public float Damage;
    public float DamageIndex;
    public float CostCoefficient;
}
