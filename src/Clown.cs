/*
 * Controls an enemy that enables redBox while attacking, fires one kind of projectile and passes
 * hit types on to players. EnemyAttack turns redBox on and plays an attack animation, and
 * AnimComplete turns redBox off when that animation ends. An "EnemyBullet" event spawns a bullet
 * on the facing side. EnemyBeHitType turns hitTypeBox on, waits 0.05 s, then applies the event's
 * integer to each player in _UIGame.lstPlayerSetEnemyBeHitType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Clown : EnemyControl
{
    public BoxCollider2D redBox,hitTypeBox;
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;

    public override void EnemyAttack()
    {
        base.EnemyAttack();
        redBox.enabled = true;
        // CurrentIndex2 2 and numberAttack 3 both map to attack4; attack3 is never played here.
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);
        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack4, false);
        }
        else if (numberAttack == 1)
        {
            SetAnim(attack1, false);
        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);
        }
        else if (numberAttack == 3)
        {
            SetAnim(attack4, false);
        }
    }
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack4)
        {

            isAttacking = false;
            isSetDistanceAttack = false;
            redBox.enabled = false;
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
        if (anim.skeleton.FlipX == true)
        {
            // The spawn point sits posX to the left when FlipX is set and to the right otherwise,
            // and the bullet flies the same way.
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
   
    public override void EnemyBeHitType(Spine.Event e)
    {
        base.EnemyBeHitType(e);
        hitTypeBox.enabled = true;
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }
    IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
    {
        // The list is read only after this 0.05 s wait, so players added while hitTypeBox is on
        // are included.
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        // Both branches switch hitTypeBox off, so it stays on for about 0.05 s per event. Clearing
        // the list stops the same players from being hit again by the next event. Each entry needs
        // a PlayerControl component.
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
