/*
 * Moves a Spine-animated projectile straight each frame; on touching an object tagged Player or
 * Trooper it applies damage, stops, turns off its collider and plays a break animation chosen by
 * its own tag. The spawner must call SetDir first, since dir starts at zero and Update moves
 * nothing until then. AnimComplete, hooked in Start, destroys the object once one of the three
 * break animations finishes.
 */
using UnityEngine;
using Spine.Unity;

public class BulletControl : MonoBehaviour
{
    public float speed = 5f;
    /// <summary>
    /// Only its direction counts, because Update normalizes it, so (3, 0) and (1, 0) give the same
    /// speed.
    /// </summary>
    private Vector2 dir;

    private float damageEnemy;

    [HideInInspector]
    public GameObject parent;
    private float offsetX;
    private float offsetY;

    public SkeletonAnimation anim;

    private string destroyGongShou1 = "siwang_zidan1";
    private string destroyGongShou2 = "siwang_zidan2";
    private string destroyBullet = "siwang_zidan";
    private void Start()
    {
        anim.state.Complete += AnimComplete;
    }
    public void SetDir(Vector2 _dir, float _damageEnemy, GameObject _parent)
    {
        dir = _dir;
        damageEnemy = _damageEnemy;
        parent = _parent;
        if (dir.x < 0)
        {
            anim.skeleton.FlipX = true;
            // Mirrors the collider's x offset to match the flipped skeleton, so an offset of (0.4,
            // 0.1) becomes (-0.4, 0.1 + offsetY); a second leftward call negates x again.
            transform.GetComponent<BoxCollider2D>().offset = new Vector2(-transform.GetComponent<BoxCollider2D>().offset.x, transform.GetComponent<BoxCollider2D>().offset.y+offsetY);
        }
        else
        {
            anim.skeleton.FlipX = false;
            transform.GetComponent<BoxCollider2D>().offset = new Vector2(transform.GetComponent<BoxCollider2D>().offset.x,transform.GetComponent<BoxCollider2D>().offset.y + offsetY);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With speed 5 and a 0.02 s frame the bullet moves 0.1 units; EffectBullet sets speed to 0
        // to hold it in place.
        transform.Translate(dir.normalized * speed * Time.deltaTime);
    }

    private void SetAnim(string name, bool loop)
    {
        // Skips SetAnimation when that animation is already current, so it is not restarted.
        if (anim.AnimationName != name)
        {
            anim.state.SetAnimation(0, name, loop);
        }
    }

    private void AnimComplete(Spine.TrackEntry entry)
    {
        if (entry.Animation.Name == destroyBullet || entry.Animation.Name == destroyGongShou1 || entry.Animation.Name == destroyGongShou2)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Both tags must carry a PlayerControl component, or this line throws.
        if (other.tag == "Player" || other.tag == "Trooper")
        {
            if (this.gameObject.tag == "PaoChe1" || this.gameObject.tag == "PaoChe2")
            {
                other.GetComponent<PlayerControl>().GetHitEnemy(5, this.gameObject);
            }
            other.GetComponent<PlayerControl>().SetHealth(damageEnemy, parent, 1); 
            EffectBullet();
            AudioManager.Instance.PlayAudioOther(2);
        }
    }
    private void EffectBullet()
    {
        // Stopping here leaves the bullet where it hit while its break animation plays, and with
        // its collider off nothing more is hit by it.
        speed = 0;
        transform.GetComponent<BoxCollider2D>().enabled = false;
        if (this.gameObject.tag == "XiaoChou2" || this.gameObject.tag == "ChuanZhang2" || this.gameObject.tag == "PaoChe1" || this.gameObject.tag == "PaoChe2" || this.gameObject.tag=="Succubus")
        {
            SetAnim(destroyBullet,false);
        }
        else if (this.gameObject.tag == "GongShou1")
        {
            SetAnim(destroyGongShou1, false);
        }
        else if (this.gameObject.tag == "GongShou2")
        {
            SetAnim(destroyGongShou2, false);
        }
    }
}
