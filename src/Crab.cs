/*
 * Controls an enemy that keeps redBox on during an attack and can fire one projectile. EnemyAttack
 * plays attack1 or attack2, with CurrentIndex2 1 or 2 taking precedence over numberAttack.
 * AnimComplete switches redBox off and clears the attack flags when either animation finishes. An
 * "EnemyBullet" Spine event calls SpawnBullet.
 */
using UnityEngine;
using DG.Tweening;
public class Crab : EnemyControl
{
    public BoxCollider2D redBox;
  
    public GameObject bullet;
    public Transform bulletPoint;
    public float posX;

    public override void EnemyAttack()
    {
        base.EnemyAttack();
        // Enabled before any branch is tested, so it is on even when no branch matches.
        redBox.enabled = true;
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);
        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack2, false);
        }
        else if (numberAttack == 1)
        {
            SetAnim(attack1, false);
        }
        else if (numberAttack == 2)
        {
            SetAnim(attack2, false);
        }
    }
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2)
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
        // Mirrors the spawn point by facing: transform x = 0 with posX = 1 gives x -1 when FlipX
        // is set and 1 otherwise. The bullet then travels in that direction carrying damageEnemy.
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
}
