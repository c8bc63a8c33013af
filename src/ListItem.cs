/*
 * Keeps the first ListItem as the static Instance; any later copy destroys its own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListItem : MonoBehaviour {

    public static ListItem Instance { get; set; }

    public List<int> lstItem;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
