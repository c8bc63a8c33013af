/*
 * Creates one bag item button under a content parent on each call and keeps every created button
 * in lstItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnItemControl : MonoBehaviour
{
    public List<GameObject> lstItem;
    public MainControl _Main;

    public Transform parentContent;
    public GameObject bagItemPrefabs;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SpawnBagButton(ItemBags _itemBags, int _itemIndex)
    {
        // Created at the parent's position and then parented. localScale is reset to 1 because
        // SetParent keeps world scale, which would otherwise rescale the button under a scaled
        // parent.
        GameObject temp = Instantiate(bagItemPrefabs, parentContent.position, Quaternion.identity);
        temp.transform.SetParent(parentContent);
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
        temp.GetComponent<ItemBagControl>().GetItemIndex(_Main, _itemBags, _itemIndex);

        // Tracks every spawned button; nothing here removes entries.
        lstItem.Add(temp);
    }
}
