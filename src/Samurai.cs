/*
 * Controls an enemy with three attacks picked by numberAttack. redBox is on from EnemyAttack until
 * AnimComplete sees one of the attack animations end, and then the attack flags are cleared too.
 * For attack3, DelayAttack also switches redBox on at 0.9333 s and at 1.1666 s after the attack
 * starts. Hit-type events open hitTypeBox for 0.05 s and then pass the event's integer to the
 * collected players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Samurai : EnemyControl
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
            StartCoroutine(DelayAttack());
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
        // Reading the list only after this pause includes players added while hitTypeBox was on.
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Entries are each called once with the value, then the list is cleared so the next event
        // starts empty, and hitTypeBox is turned off in either branch.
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

    IEnumerator DelayAttack()
    {
        yield return new WaitForSeconds(0.9333f);
        redBox.enabled = true;
        yield return new WaitForSeconds(0.2333f);
        redBox.enabled = true;
    }
}
