/*
 * A trigger that plays the hit sound for each accepted contact and queues it in a damage-scale
 * list on the UI controller. It accepts enemies normally, or players and troopers when isEnemyPvP
 * is set.
 */
using UnityEngine;

public class PlayerRedBox : MonoBehaviour
{
    public bool isEnemyPvP = false;
    public PlayerControl _Player;
    UIGamePlayController _UIGame;

    void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isEnemyPvP)
        {
            if (other.tag == "Enemy")
            {
                AudioManager.Instance.PlayAudioHit();
                _UIGame.lstEnemySetDamageScale.Add(other.gameObject);
            }
        }
        else
        {
            if (other.tag == "Player" || other.tag == "Trooper")
            {
                AudioManager.Instance.PlayAudioHit();
                _UIGame.lstEnemySetDamageScale_PvP.Add(other.gameObject);
            }
        }
    }
}
