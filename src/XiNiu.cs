/*
 * Controls an enemy with three attacks chosen by numberAttack. attack2 also plays sound 0 through
 * AudioManager. redBox stays enabled from EnemyAttack until one of the attack animations
 * completes, and then the attack flags are reset as well. Hit-type events turn hitTypeBox on, then
 * after 0.05 s forward the event's integer to each collected player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class XiNiu : EnemyControl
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
           AudioManager.Instance.PlayAudioOther(0);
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
        // Players collected while hitTypeBox is on during this 0.05 s wait are handled, since the
        // list is read afterwards.
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Each listed object needs a PlayerControl component. The list is cleared after use, and
        // hitTypeBox is disabled whether or not the list had entries.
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
