/*
 * Runs a ranged enemy on top of EnemyControl. EnemyAttack plays attack1 or attack2, and a Spine
 * event named "EnemyBullet" spawns a projectile. AnimComplete clears isAttacking and
 * isSetDistanceAttack when either attack animation finishes. The projectile slot, 0 or 1, is
 * chosen by numberAttack when the event fires, while the animation choice lets CurrentIndex2
 * override numberAttack. bullet, bulletPoint and posX are indexed together, so each needs two
 * entries for the second attack.
 */
using UnityEngine;

public class Archer : EnemyControl
{
    public GameObject[] bullet;
    public Transform[] bulletPoint;

    /// <summary>
    /// Horizontal distance from the archer's position to the spawn point for each bullet slot,
    /// mirrored by facing.
    /// </summary>
    public float[] posX;

    public override void EnemyAttack()
    {
        base.EnemyAttack();
        // CurrentIndex2 values 1 and 2 are checked first; numberAttack decides only when
        // CurrentIndex2 is neither.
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
        }
    }
    public override void OnEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
        if (e.Data.Name == "EnemyBullet")
        {
            // The slot follows numberAttack alone, even when CurrentIndex2 chose the animation;
            // any other value spawns nothing.
            if (numberAttack == 1)
            {
                SpawnBullet1();
            }
            else if (numberAttack == 2)
            {
                SpawnBullet2();
            }
        }
    }
    void SpawnBullet1()
    {
        // Mirrors the spawn point: with transform x = 4 and posX[0] = 1.5 it lands at x 2.5 when
        // FlipX is set and 5.5 otherwise, and y is left as it was.
        if (anim.skeleton.FlipX == true)
        {
            bulletPoint[0].position = new Vector2(this.transform.position.x - posX[0], bulletPoint[0].position.y);
        }
        else
        {
            bulletPoint[0].position = new Vector2(this.transform.position.x + posX[0], bulletPoint[0].position.y);
        }
        GameObject projectile = Instantiate(bullet[0], new Vector2(bulletPoint[0].position.x, bulletPoint[0].position.y), Quaternion.identity);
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
    void SpawnBullet2()
    {
        if (anim.skeleton.FlipX == true)
        {
            bulletPoint[1].position = new Vector2(this.transform.position.x - posX[1], bulletPoint[1].position.y);
        }
        else
        {
            bulletPoint[1].position = new Vector2(this.transform.position.x + posX[1], bulletPoint[1].position.y);
        }
        GameObject projectile = Instantiate(bullet[1], new Vector2(bulletPoint[1].position.x, bulletPoint[1].position.y), Quaternion.identity);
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
