/*
 * Makes a dropped diamond bounce three times with shrinking height, drift and duration, then
 * switches on its BoxCollider2D so the player can pick it up. Start launches the first jump, and
 * CompleteCoin chains the second and third through the tween completion callback, with countJump
 * and rdPos carrying state between calls. On pickup it credits the diamonds, shows a rising
 * translated label, plays a sound and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using I2.Loc;

public class DiamondControl : MonoBehaviour {

    public Animator anim;
    public int enemyDropDiamond;
    int countJump;
    public GameObject flyDropDiamond;
    /// <summary>
    /// Sideways offset for the next jump, divided by 3 after each one; for example 2.4 gives drifts
    /// of 2.4, 0.8 and about 0.27.
    /// </summary>
    float rdPos;
    private void Start () {
        rdPos = Random.Range(-3f, 3f);
        transform.DOJump(new Vector3(transform.position.x + rdPos, -1), Random.Range(3f, 5f), 1, 1f).SetEase(Ease.Linear).OnComplete(CompleteCoin);
        rdPos = rdPos / 3;
       
    }


    /// <summary>
    /// Runs when a jump ends. At count 0 it starts the 0.5 s second jump; at count 1 it starts the
    /// 0.25 s last jump, which has no callback, so the chain stops there.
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
        this.gameObject.GetComponent<BoxCollider2D>().enabled =true ;
        
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            other.GetComponent<PlayerControl>()._Game.SaveDiamond(enemyDropDiamond);
            GameObject goFly = Instantiate(flyDropDiamond, transform.position, Quaternion.identity);
            goFly.transform.DOMoveY(goFly.transform.position.y + 3, Random.Range(0.5f, 1f));

            goFly.GetComponent<TextMesh>().text = LocalizationManager.GetTranslation("game_ui_Diamond") + enemyDropDiamond;
            goFly.GetComponent<MeshRenderer>().sortingOrder = 20;
            Destroy(goFly, 1f);

            // Destroy takes effect at the end of the frame, so the counter and audio lines below
            // still run.
            Destroy(this.gameObject);

            // Counted here as well as through SaveDiamond.
            GameManager.Instance.countDiamond += enemyDropDiamond;
            AudioManager.Instance.PlayAudioDiamond();

            if (TutorialIndex.Instance.isTut)
            {
                TutorialGameManager.Instance.countDiamond += enemyDropDiamond;
            }
        }
    }
}
