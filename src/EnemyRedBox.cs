/*
 * Attack hit box: the first Player or Trooper entering plays a hit sound, takes the enemy's
 * damage, then disables this collider.
 */
using UnityEngine;

public class EnemyRedBox : MonoBehaviour
{
    public EnemyControl _Enemy;

    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" || other.tag == "Trooper")
        {
            AudioManager.Instance.PlayAudioBeHit(1);
            _Enemy.SetDame(other.gameObject);
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
