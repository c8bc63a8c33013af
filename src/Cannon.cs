/*
 * Runs a ranged enemy that plays attack1 and a sound when it attacks. A Spine "EnemyBullet" event
 * then fires one of two projectiles, and numberAttack chooses which slot. AnimComplete clears
 * isAttacking and isSetDistanceAttack when attack1 or attack2 finishes. bullet, bulletPoint and
 * posX are indexed together, so slot 1 needs a second entry in each.
 */
using UnityEngine;

public class Cannon : EnemyControl
{
    public GameObject[] bullet;
    public Transform[] bulletPoint;

    public float[] posX;

    public override void EnemyAttack()
    {
        base.EnemyAttack();
        // Every branch plays attack1; CurrentIndex2 1 or 2 is checked before numberAttack.
        if (CurrentIndex2 == 1)
        {
            SetAnim(attack1, false);
        }
        else if (CurrentIndex2 == 2)
        {
            SetAnim(attack1, false);
        }
        else if (numberAttack == 1)
        {
            SetAnim(attack1, false);
        }
        else if (numberAttack == 2)
        {
            SetAnim(attack1, false);
        }
        // This sits after the branches, so sound 1 plays on every call, even when no branch
        // matched.
        AudioManager.Instance.PlayAudioOther(1);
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
        // Example: at transform x = 10 with posX[0] = 2, the spawn point moves to x 8 when FlipX
        // is set and to 12 otherwise, keeping its y. The bullet is then sent along -x or +x to
        // match.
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
        // The projectile is scheduled for removal 3 s after it spawns.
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
