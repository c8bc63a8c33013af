/*
 * Controls an enemy that keeps redBox on while one of three attack animations plays and passes its
 * Spine hit-type events on to players. EnemyAttack picks attack1 to attack3 from numberAttack
 * alone. AnimComplete disables redBox and clears the attack flags when any of the three finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Devil : EnemyControl
{
    public BoxCollider2D redBox, hitTypeBox;
    public override void EnemyAttack()
    {
        base.EnemyAttack();
        redBox.enabled = true;
        if (numberAttack == 1)
        {
            SetAnim(attack1, false);
        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);
        }
        else if (numberAttack == 3)
        {
            SetAnim(attack3, false);
        }
    }
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3)
        {
            isAttacking = false;
            isSetDistanceAttack = false;
            redBox.enabled = false;
        }
    }

    public override void EnemyBeHitType(Spine.Event e)
    {
        base.EnemyBeHitType(e);
        hitTypeBox.enabled = true;
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }
    IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
    {
        // The list is read after this 0.05 s wait, so players added while hitTypeBox is on are
        // counted.
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Each list entry gets the event's integer once. The list is then emptied, and hitTypeBox
        // is turned off whether or not anyone was listed.
        if (_UIGame.lstPlayerSetEnemyBeHitType.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstPlayerSetEnemyBeHitType.Count; i++)
            {
                _UIGame.lstPlayerSetEnemyBeHitType[i].GetComponent<PlayerControl>().GetHitEnemy(beHitTypeValue, gameObject);
            }
            _UIGame.lstPlayerSetEnemyBeHitType.Clear();
            hitTypeBox.enabled = false;
        }
        else
        {
            hitTypeBox.enabled = false;
        }
    }
}
