/*
 * A trigger that records what a hit box touches in lists on the scene's UI controller: enemies
 * normally, or players and troopers when isEnemyPvP is set. It looks up that controller once, in
 * Start.
 */
using UnityEngine;

public class PlayerHitTypeBox : MonoBehaviour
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
                _UIGame.lstEnemySetEnemyBeHitType.Add(other.gameObject);
            }
        }
        else
        {
            if(other.tag =="Player" || other.tag == "Trooper"){
                _UIGame.lstEnemySetEnemyBeHitType_PvP.Add(other.gameObject);
            }
        }
    }
}
