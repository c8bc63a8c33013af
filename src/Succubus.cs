/*
 * Controls an enemy with three attacks chosen by numberAttack. redBox is enabled when an attack
 * starts and disabled when its animation completes. attack3 also runs DelayAttack, which switches
 * redBox on again at set times. An "EnemyBullet" Spine event spawns a projectile on the facing
 * side. Hit-type events turn hitTypeBox on for 0.05 s, then send the event's integer to each
 * player in _UIGame.lstPlayerSetEnemyBeHitType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Succubus : EnemyControl
{
    public BoxCollider2D redBox;
    public BoxCollider2D hitTypeBox;
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;

 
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
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2|| entry.Animation.Name == attack3)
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
        // Players added to the list during this 0.05 s window are included, because the list is
        // read afterwards.
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Every entry must carry a PlayerControl. Clearing the list keeps one event's targets from
        // being hit by the next, and hitTypeBox ends up off on both paths.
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
    public override void OnEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
        if (e.Data.Name == "EnemyBullet")
        {
            SpawnBullet();
        }
    }
    void SpawnBullet()
    {
        // Example: with transform x = 3 and posX = 0.5, the spawn point goes to x 2.5 when FlipX
        // is set and 3.5 otherwise, and the bullet heads -x or +x accordingly.
        if (anim.skeleton.FlipX == true)
        {
            bulletPoint.position = new Vector2(this.transform.position.x - posX, bulletPoint.position.y);
        }
        else
        {
            bulletPoint.position = new Vector2(this.transform.position.x + posX, bulletPoint.position.y);
        }

        GameObject projectile = Instantiate(bullet, new Vector2(bulletPoint.position.x, bulletPoint.position.y), Quaternion.identity);
        if (anim.skeleton.FlipX == true)
        {
            projectile.GetComponent<BulletControl>().SetDir(new Vector2(-1, 0), damageEnemy, this.gameObject);
        }
        else
        {
            projectile.GetComponent<BulletControl>().SetDir(new Vector2(1, 0), damageEnemy, this.gameObject);
        }
        Destroy(projectile, 3f);
    }

    IEnumerator DelayAttack()
    {
        // redBox is switched on at 1 s and again at 2.2333 s after attack3 begins.
        yield return new WaitForSeconds(1f);
        redBox.enabled = true;
        yield return new WaitForSeconds(1.2333f);
        redBox.enabled = true;
    }
}
