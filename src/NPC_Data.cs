using UnityEngine;

[System.Serializable]
public class NPCData
{
    public NPC[] Npc;
}

[System.Serializable]
public class NPC
{
    public int ID;
    public string Name;

    public int Strong;              // chien luc
    public int HP;                  // mau
    /// <summary>
    /// Each *Index field pairs with the base stat above it. The per-level growth is applied by
    /// other code, and these classes compute nothing themselves.
    /// </summary>
    public int HPIndex;             // muc tang chi so mau theo level
    public int Att;                 // suc danh
    public int AttIndex;            // muc tang chi so suc danh theo level
    public int Def;                 // phong thu
    public int DefIndex;            // muc tang chi so phong thu theo level
    public int Crit;                // ti le chi mang
    public int CritIndex;           // muc tang chi so chi mang theo level

    /// <summary>
    /// AttackCollection and AttackWaiTime are read from JSON as they stand. No range or length is
    /// enforced here.
    /// </summary>
    public int[] AttackCollection;
    public float AttackWaiTime;

    /// <summary>
    /// SpinefileID, Scale and HeadState are plain values filled from JSON. Their field names must
    /// match the JSON keys exactly.
    /// </summary>
    public int SpinefileID;                                             // id quai
    public float Scale;                                                 // scale do lon
    public int HeadState;                                               // kieu khung mau tren dau
}
