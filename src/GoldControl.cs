/*
 * Runs the same three-bounce drop as the diamond but for gold, with a CircleCollider2D turned on
 * once the last bounce starts. On pickup a VIP player (vip equal to 1) gets double. That doubled
 * amount feeds the save call, the floating label, the game counter and, during the tutorial, the
 * tutorial counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using I2.Loc;

public class GoldControl : MonoBehaviour {
    public Animator anim;
    public int enemyDropGold;
    int countJump;
    public GameObject flyDropGold;
    float rdPos;
    private void Start () {
        rdPos = Random.Range(-3f, 3f);
        transform.DOJump(new Vector3(transform.position.x + rdPos, -1), Random.Range(3f, 5f), 1, 1f).SetEase(Ease.Linear).OnComplete(CompleteCoin);
        rdPos = rdPos / 3;
       
    }


    /// <summary>
    /// Jump durations halve from 1 s to 0.5 s to 0.25 s, and height ranges shrink from 3–5 to
    /// 0.25–0.5. The collider coroutine starts with the last jump, so it turns on about 0.25 s
    /// after that jump lands.
    /// </summary>
    void CompleteCoin() {
        if (countJump == 0)
        {
            countJump++;
            transform.DOJump(new Vector3(transform.position.x + rdPos, -1), Random.Range(1f, 2f), 1, 0.5f).SetEase(Ease.Linear).OnComplete(CompleteCoin);
            rdPos = rdPos / 3;
        }
        else if (countJump == 1) {
            transform.DOJump(new Vector3(transform.position.x + rdPos, -1), Random.Range(0.25f, 0.5f), 1, 0.25f).SetEase(Ease.Linear);
            anim.SetBool("isRotate", true);

            StartCoroutine(DelayEnable());
        }
    }
    IEnumerator DelayEnable() {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.GetComponent<CircleCollider2D>().enabled =true ;
        
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            if (DataControl.Instance.vip == 1)
            {
                // Doubles the field itself before any use below, so 50 becomes 100 for the save,
                // label and counters.
                enemyDropGold *= 2;
            }
            other.GetComponent<PlayerControl>()._Game.SaveGold(enemyDropGold);
            GameObject goFly = Instantiate(flyDropGold, transform.position, Quaternion.identity);
            goFly.transform.DOMoveY(goFly.transform.position.y + 3, Random.Range(0.5f, 1f));

            goFly.GetComponent<TextMesh>().text = LocalizationManager.GetTranslation("game_ui_gold") + enemyDropGold;
            goFly.GetComponent<MeshRenderer>().sortingOrder = 20;
            Destroy(goFly, 1f);
           
            Destroy(this.gameObject);

            GameManager.Instance.countGold += enemyDropGold;
            AudioManager.Instance.PlayAudioCoin();

            if (TutorialIndex.Instance.isTut)
            {
                TutorialGameManager.Instance.countGold += enemyDropGold;
            }
        }
    }
}
