/*
 * Adds each Player- or Trooper-tagged object entering this trigger to the controller's
 * lstPlayerSetEnemyBeHitType list.
 */
using UnityEngine;

public class EnemyHitTypeBox : MonoBehaviour
{
    private UIGamePlayController _UIGame;
    void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" || other.tag == "Trooper")
        {
            _UIGame.lstPlayerSetEnemyBeHitType.Add(other.gameObject);
        } 
    }
}
