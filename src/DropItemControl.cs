/*
 * Tosses a dropped item to a random spot within one unit sideways at y = -1 and turns on its
 * collider half a second after landing. On contact with the player it stores the item, shows an
 * "x1" label that rises and is destroyed after a second, and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DG.Tweening;

public class DropItemControl : MonoBehaviour {
    /// <summary>
    /// Set from code rather than the Inspector; it picks both the stored item and the name key, so
    /// 3 reads "ItemInfo/item_name_3".
    /// </summary>
    [HideInInspector]
    public int idItem;
    public GameObject flyDropItem;

    void Start () {
        transform.DOJump(new Vector3(transform.position.x + Random.Range(-1f, 1f), -1), 1f, 1, 1f).SetEase(Ease.Linear).OnComplete(OnComplete);
    }

    void OnComplete() {
        StartCoroutine(DelayEnable());
    }
    IEnumerator DelayEnable()
    {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.GetComponent<BoxCollider2D>().enabled = true;

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            
            other.GetComponent<PlayerControl>().SaveItem(idItem);
            Destroy(this.gameObject);

            GameObject goFly = Instantiate(flyDropItem, transform.position, Quaternion.identity);
            goFly.transform.DOMoveY(goFly.transform.position.y+3, Random.Range(0.5f,1f));
            goFly.GetComponent<TextMesh>().text = "x1 " + LocalizationManager.GetTranslation("ItemInfo/item_name_"+idItem);

            goFly.GetComponent<MeshRenderer>().sortingOrder = 20;
            Destroy(goFly, 1f);
            AudioManager.Instance.PlayAudioItem();
        }
    }
}
