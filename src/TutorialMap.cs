/*
 * Map-scene tutorial holder; ShowTut3 reparents showObjectTut3 under parentObjectTut3, keeping its
 * world position.
 */
using UnityEngine;

public class TutorialMap : MonoBehaviour
{
    public Transform showObjectTut3;
    public Transform parentObjectTut3;

    public GameObject panelTut3;

    // Use this for initialization
    void Start()
    {

    }

    void ShowTut3()
    {
        showObjectTut3.SetParent(parentObjectTut3);
    }
}
