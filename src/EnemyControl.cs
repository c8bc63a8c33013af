/*
 * Drives one Spine-animated enemy: Start hooks the animation callbacks, loads level-scaled stats
 * from EnemyRecipe and publishes HP to GameManager, then each Update picks the nearest trooper,
 * walks or idles and clamps x. Attacks run as a cycle of idle countdown, choosing a range and
 * attack number, approaching, then EnemyAttack, which subclasses can extend. Flags are cleared
 * again when the hurt or stand-up animation completes. GetHitPlayer applies knockback or falls,
 * while SetHealth lowers HP, animates the bars and floating numbers, and on death drops loot,
 * shares exp and disables the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;
using Spine;
using Event = Spine.Event;

public class EnemyControl : MonoBehaviour
{

    //**info
    [Header("Index")]
    public int ID = 1;
    /// <summary>
    /// ID minus one selects the EnemyRecipe row in GetData; Index picks the spawn effect, the
    /// collider disabled on death and the death sound (Index - 1).
    /// </summary>
    public int Index = 0;

    /// <summary>
    /// Number of attack ranges RandomDistanceAttack may choose from (1 to 3); other values leave
    /// the range unchanged.
    /// </summary>
    public int CurrentIndex = 1;
    /// <summary>
    /// CurrentIndex2 of 0 rolls a range from CurrentIndex, 1 and 2 fix range one or two, and any
    /// other value chooses nothing.
    /// </summary>
    [Header("Index2")]
    public int CurrentIndex2 = 0;

    /// <summary>
    /// Only GetHitPlayer reads this; SetHealth still applies damage.
    /// </summary>
    public bool isNotHurt = false;



    //**
    protected UIGamePlayController _UIGame;
    private GameManager _Game;

    //**anim
    public SkeletonAnimation anim;
    //string
    protected string move = "yidong";
    protected string stand = "daiji";
    protected string attack1 = "gongji1";
    protected string attack2 = "gongji2";
    protected string attack3 = "gongji3";
    protected string attack4 = "gongji4";
    protected string hatTungNhe = "jifei";
    protected string hatTungManh = "fukong";
    protected string hurt = "jitui";
    protected string standUp = "qishen";
    protected string die = "siwang";

    //**Info
    [Header("Info")]
    private int enemyDropGold;
    private int goldNumber;
    private int enemyDropDiamond;
    private float enemyExp;
    [HideInInspector]
    public int idItem = 0;

    //**Move
    [Header("Move")]
    public float speed = 2f;
    /// <summary>
    /// Bounds applied to x every frame by EnemyClampX.
    /// </summary>
    [HideInInspector]
    public float minclampX = -100f;
    [HideInInspector]
    public float maxClampX = 100f;

    //**head
    [Header("head")]
    public GameObject target;

    //**check die
    private bool isDie = false;

    //**attack
    [Header("Attack")]
    public bool isAttack = false;
    public bool isAttacking = false;
    /// <summary>
    /// Set once the range for the current attack is chosen, so it is not rerolled every frame while
    /// approaching.
    /// </summary>
    protected bool isSetDistanceAttack = false;
    protected int numberAttack = 0;
    [HideInInspector]
    public float minDistanceAttack = 1.5f;
    public float distanceAttack1 = 2f;
    public float distanceAttack2 = 3f;
    public float distanceAttack3 = 4f;
    /// <summary>
    /// Idle time before isAttack is set; reset to the max on each attack and to 1 after a hurt or
    /// stand-up.
    /// </summary>
    protected float coolDownTimeAttack = 1.4f;
    public float maxCoolDownTimeAttack = 1.4f;

    public float damageEnemy;

    //**health
    [Header("Health")]
    public Image healthBarImage;
    public Image healthEffectImage;
    public float healthNow;
    /// <summary>
    /// Derived from current HP and bar fill on every hit, not taken from the recipe.
    /// </summary>
    private float maxHealthEnemy;
    public float armorEnemy;

    /// <summary>
    /// Kept so a new hit can complete the running fill tweens before reading the fill.
    /// </summary>
    private Tween healthBarTween;
    private Tween healthEffectTween;

    //**hurt
    [Header("Hurt")]
    protected bool isHurt = false;
    protected bool isFall = false;
    /// <summary>
    /// Each pair is the {min, max} knockback distance for a hit type, in world units.
    /// </summary>
    private float[] hurtValue = { 0.5f, 0.7f };
    private float[] hatTungNheValue = { 2.8f, 3.0f };
    private float[] hatTungManhValue = { 3.8f, 4.0f };

    // Start is called before the first frame update
    void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
        _Game = FindObjectOfType<GameManager>();
        StartAnim();
        SpawnEnemyEffect();
        GetData();
        AudioManager.Instance.PlayAudioEnemyOut();
    }
    /// <summary>
    /// Stats come from EnemyRecipe by row ID - 1 and a level: the summed player level on LevelIndex
    /// 66 or 67, EnemyLevel otherwise, and 1 whenever the tutorial is on, which overrides both.
    /// </summary>
    private void GetData()
    {
        int LV = 0;
        if(GameManager.Instance.LevelIndex == 66 || GameManager.Instance.LevelIndex == 67)
        {
            LV = _Game.sumLevelPlayer;
        }
        else
        {
            LV = _Game.EnemyLevel;
        }

        if(TutorialIndex.Instance.isTut == true)
        {
            LV = 1;
        }

        int i = ID - 1;

        damageEnemy = EnemyRecipe.Instance.getNakedAtt(i, LV);
        healthNow = EnemyRecipe.Instance.getNakedHP(i, LV);
        armorEnemy = EnemyRecipe.Instance.getNakedDef(i, LV);
        enemyExp = EnemyRecipe.Instance.getNpcDropExp(i, LV);
        enemyDropGold = EnemyRecipe.Instance.getNpcDropGold(i, LV);
        goldNumber = EnemyRecipe.Instance.getNpcDropGoldNum(i, LV);
        enemyDropDiamond = EnemyRecipe.Instance.getNpcDropDiamond(i, LV);

        // The recipe HP becomes both max and current on GameManager, so the last enemy to start
        // overwrites them.
        _Game.maxHpEnemy = healthNow;
        _Game.curHpEnemy = healthNow;
    }

    /// <summary>
    /// Must run before animations play so completions and Move_X/EnemyBeHitType events reach this
    /// object; EndAnim removes the same handlers.
    /// </summary>
    private void StartAnim()
    {
        anim.state.Complete += AnimComplete;
        anim.state.Event += OnEvent;
    }
    private void EndAnim()
    {
        anim.state.Complete -= AnimComplete;
        anim.state.Event -= OnEvent;
    }

    /// <summary>
    /// Picks the trooper at the smallest distance, ties keeping the earlier one; an empty list
    /// clears the target, so the enemy idles.
    /// </summary>
    private void UpdateTarget()//targetPlayer
    {
        if(_UIGame.lstTrooper.Count > 0)
        {
            float minDistance = Mathf.Infinity;
            GameObject nearestTrooper = null;
            for (int i = 0; i < _UIGame.lstTrooper.Count; i++)
            {
                float dis = Vector2.Distance(transform.position, _UIGame.lstTrooper[i].transform.position);
                if (dis < minDistance)
                {
                    minDistance = dis;
                    nearestTrooper = _UIGame.lstTrooper[i];
                }
            }
            if (nearestTrooper != null)
            {
                target = nearestTrooper;
            }
        }
        else
        {
            target = null;
        }
    }

    /// <summary>
    /// The target is refreshed before moving, and the x clamp runs last so this frame's walking
    /// cannot leave the bounds.
    /// </summary>
    public virtual void Update()
    {
        UpdateTarget();

        if (target != null)
        {
            EnemyMove();
        }
        else
        {
            SetAnim(stand, true);
        }

        EnemyClampX();
    }
    private void EnemyMove()
    {
        // Falling, hurt or dead enemies neither move nor count down; their animations and tweens
        // finish that state.
        if (!isFall && !isHurt && !isDie)
        {
            // isAttack comes from CountDownAttack; while it is false the enemy idles and counts
            // down, unless an attack is still playing.
            if (isAttack)
            {
                SetFace(target.transform.position - transform.position);
                if (!isSetDistanceAttack)
                {
                    isSetDistanceAttack = true;
                    if (CurrentIndex2 == 0)
                    {
                        RandomDistanceAttack();
                    }
                    else if (CurrentIndex2 == 1)
                    {
                        SetDistanceAttack1();
                    }
                    else if (CurrentIndex2 == 2)
                    {
                        SetDistanceAttack2();
                    }
                }
                // Walks straight at the target at speed units per second until within the chosen
                // range, e.g. range 3 at distance 5 means about two more units of walking.
                if (Vector2.Distance(transform.position, target.transform.position) > minDistanceAttack)
                {
                    Vector2 dir = target.transform.position - transform.position;
                    transform.Translate(dir.normalized * speed * Time.deltaTime);
                    SetAnim(move, true);
                }
                else
                {
                    EnemyAttack();
                }
            }
            else
            {
                if(!isAttacking)
                {
                    SetAnim(stand, true);
                    CountDownAttack();
                }
            }
        }
    }
    /// <summary>
    /// A zero x difference keeps the current facing.
    /// </summary>
    private void SetFace(Vector2 dir)
    {
        if (dir.x > 0)
        {
            anim.skeleton.FlipX = false;
        }
        else if (dir.x < 0)
        {
            anim.skeleton.FlipX = true;
        }
    }
    private void EnemyClampX()
    {
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, minclampX, maxClampX), transform.position.y);
    }

    /// <summary>
    /// Skips a name already playing so looping clips are not restarted every frame; while attack1
    /// or attack2 plays, only a name other than those two replaces it, and after death nothing
    /// does.
    /// </summary>
    public void SetAnim(string name, bool loop)
    {
        if (!isDie)
        {
            if (anim.AnimationName != name)
            {
                if (anim.AnimationName == attack1 || anim.AnimationName == attack2)
                {
                    if (name != attack1 && name != attack2)
                    {
                        anim.state.SetAnimation(0, name, loop);
                    }
                }
                else
                {
                    anim.state.SetAnimation(0, name, loop);
                }
            }
        }
    }
    /// <summary>
    /// Completing either fall clip waits via DelayStandUp and then plays standUp; completing
    /// standUp or hurt clears all state flags and sets a 1 s cooldown, shorter than the default
    /// 1.4; completing die destroys the object.
    /// </summary>
    public virtual void AnimComplete(TrackEntry entry)
    {
        if (entry.Animation.Name == hatTungNhe)
        {
            StartCoroutine(DelayStandUp(3));
        }
        else if (entry.Animation.Name == hatTungManh)
        {
            StartCoroutine(DelayStandUp(2));
        }
        else if (entry.Animation.Name == standUp)
        {
            SetAnim(stand, true);
            isFall = false;
            isHurt = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeAttack = 1f;
        }
        else if (entry.Animation.Name == hurt)
        {
            SetAnim(stand, true);
            isFall = false;
            isHurt = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeAttack = 1f;
        }
        else if (entry.Animation.Name == die)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Routes Spine events by name; EnemyBeHitType is empty here for subclasses to override.
    /// </summary>
    public virtual void OnEvent(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "Move_X")
        {
            MoveX(e);
        }
        else if (e.Data.Name == "EnemyBeHitType")
        {
            EnemyBeHitType(e);
        }
    }
    /// <summary>
    /// The event's Int is in hundredths of a unit, moved along the facing in 0.03 s: Int 50 moves
    /// 0.5 units left when FlipX is true, right otherwise.
    /// </summary>
    private void MoveX(Event e)
    {
        int value = e.Int;
        if (anim.skeleton.FlipX)
        {
            transform.DOMoveX(transform.position.x - value / 100f, 0.03f).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOMoveX(transform.position.x + value / 100f, 0.03f).SetEase(Ease.Linear);
        }
    }
    public virtual void EnemyBeHitType(Event e)
    {
    }
    /// <summary>
    /// Runs only while idle; with a Time.deltaTime of 0.016 the default 1.4 s takes about 88 frames
    /// before isAttack turns true.
    /// </summary>
    private void CountDownAttack()
    {
        if (coolDownTimeAttack > 0)
        {
            coolDownTimeAttack -= Time.deltaTime;
        }
        else
        {
            isAttack = true;
        }
    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper one, so CurrentIndex 2 picks attack 1 or 2
    /// and 3 picks 1 to 3 with equal odds; other values keep the previous range and attack number.
    /// </summary>
    private void RandomDistanceAttack()
    {
        if (CurrentIndex == 1)
        {
            minDistanceAttack = distanceAttack1;
            numberAttack = 1;
        }
        else if (CurrentIndex == 2)
        {
            int rd = Random.Range(0, 2);
            if (rd == 0)
            {
                minDistanceAttack = distanceAttack1;
                numberAttack = 1;
            }
            else if (rd == 1)
            {
                minDistanceAttack = distanceAttack2;
                numberAttack = 2;
            }
        }
        else if (CurrentIndex == 3)
        {
            int rd = Random.Range(0, 3);
            if (rd == 0)
            {
                minDistanceAttack = distanceAttack1;
                numberAttack = 1;
            }
            else if (rd == 1)
            {
                minDistanceAttack = distanceAttack2;
                numberAttack = 2;
            }
            else if (rd == 2)
            {
                minDistanceAttack = distanceAttack3;
                numberAttack = 3;
            }
        }
    }
    private void SetDistanceAttack1()
    {
        minDistanceAttack = distanceAttack1;
        numberAttack = 1;
    }
    private void SetDistanceAttack2()
    {
        minDistanceAttack = distanceAttack2;
        numberAttack = 2;
    }
    /// <summary>
    /// Restarts the cooldown and marks the attack as playing; in this class isAttacking is cleared
    /// only when hurt or standUp completes.
    /// </summary>
    public virtual void EnemyAttack()
    {
        coolDownTimeAttack = maxCoolDownTimeAttack;
        isAttack = false;
        isAttacking = true;
    }

    /// <summary>
    /// Passes this enemy's damage, this object and 1 to the player's SetHealth, then plays its hit
    /// animation.
    /// </summary>
    public void SetDame(GameObject player)
    {
        player.GetComponent<PlayerControl>().SetHealth(damageEnemy, gameObject, 1);
        player.GetComponent<PlayerControl>().SetAnimHit();
    }
    /// <summary>
    /// Damage is rounded first so the shown number matches what is subtracted; Mathf.Round rounds
    /// halves to even, so 12.5 becomes 12.
    /// </summary>
    public void SetHealth(float damagePlayer , int isCrit)
    {
        damagePlayer = Mathf.Round(damagePlayer);
        if(!isDie)
        {
            // Finishing the previous tweens first makes the fill amounts reflect the last hit
            // before max HP is read back from them and a new tween starts from them.
            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }
            if (healthEffectTween != null)
            {
                healthEffectTween.Complete();
            }
            // Max HP is recovered from the bar: 80 HP at fill 0.8 gives 100; a hit of 20 leaves
            // 60, so both bars tween to 0.6, the main bar in 0.5 s and the effect bar trailing
            // over 1 s.
            maxHealthEnemy = healthNow / healthBarImage.fillAmount;
            healthNow -= damagePlayer;
            _Game.curHpEnemy = healthNow;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthEnemy, 0.5f);
            healthEffectTween = healthEffectImage.DOFillAmount(healthNow / maxHealthEnemy, 1f);

            // Spawns a floating number 2.5 units above with a random x offset of up to 0.5 either
            // way; it is parented so it follows the enemy until the delay coroutine detaches it,
            // and is destroyed after 1.5 s.
            if (isCrit == 1)
            {
                float rd = Random.Range(-0.5f, 0.5f);
                GameObject temp = Instantiate(_UIGame.flyHealth, new Vector2(transform.position.x + rd, transform.position.y + 2.5f), Quaternion.identity);
                temp.GetComponent<MeshRenderer>().sortingOrder = 20;
                temp.transform.SetParent(transform);
                temp.GetComponent<TextMesh>().text = damagePlayer.ToString();
                StartCoroutine(DelayFlyHealth(temp, rd));
                Destroy(temp, 1.5f);
            }
            else
            {
                float rd = Random.Range(-0.5f, 0.5f);
                GameObject temp = Instantiate(_UIGame.flyHealthCrit, new Vector2(transform.position.x + rd, transform.position.y + 2.5f), Quaternion.identity);
                temp.GetComponent<MeshRenderer>().sortingOrder = 20;
                temp.transform.SetParent(transform);
                temp.GetComponent<TextMesh>().text = damagePlayer.ToString();
                temp.GetComponent<TextMesh>().font = _UIGame.critFont;
                StartCoroutine(DelayFlyHealthCrit(temp, rd));
                Destroy(temp, 1.5f);
            }
            // Order matters: die is set as the animation before isDie turns true, since SetAnim
            // ignores every name afterwards.
            if (healthNow <= 0)
            {
                _UIGame.lstEnemy.Remove(this.gameObject);
                SetAnim(die, false);
                isDie = true;
                DieEnemyEffect();
                DropGold();
                DropDiamond();
                SendExp();
                DropItem();
                // Index 4 and 6 use an EdgeCollider2D, the rest a BoxCollider2D; only that
                // collider is disabled.
                if (Index == 4 || Index == 6)//quairich set đổi edgecolider
                {
                    gameObject.GetComponent<EdgeCollider2D>().enabled = false;
                }
                else
                {
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                }
                AudioManager.Instance.PlayEnemyAudioDie(Index - 1);
            }
        }
    }
    /// <summary>
    /// After 0.5 s the number is detached and drifts 1 to 1.5 units up and 0.1 to 0.7 units further
    /// out on the side of its spawn offset, over 0.5 s.
    /// </summary>
    IEnumerator DelayFlyHealth(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);
        temp.transform.parent = null;
        float rd = 0;
        if (rdPos > 0)
        {
            rd = Random.Range(0.1f, 0.7f);
        }
        else
        {
            rd = Random.Range(-0.1f, -0.7f);
        }

        temp.transform.DOMove(new Vector2(temp.transform.position.x + rd, temp.transform.position.y + Random.Range(1f, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }
    IEnumerator DelayFlyHealthCrit(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);
        temp.transform.parent = null;
        float rd = 0;
        if (rdPos > 0)
        {
            rd = Random.Range(0.1f, 0.7f);
        }
        else
        {
            rd = Random.Range(-0.1f, -0.7f);
        }

        temp.transform.DOMove(new Vector2(temp.transform.position.x + rd, temp.transform.position.y + Random.Range(1f, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }
    /// <summary>
    /// Ignored while isNotHurt or attacking. Type 0 plays hurt and pushes 0.5 to 0.7 units over 0.5
    /// s; type 2 plays hatTungManh, 3.8 to 4.0 over 1.5 s; type 3 plays hatTungNhe, 2.8 to 3.0 over
    /// 1 s; other types do nothing. A fall in progress blocks all three.
    /// </summary>
    public void GetHitPlayer(int beHitTypeValue , GameObject player)
    {
        if(!isNotHurt)
        {
            if (!isAttacking)
            {
                if (beHitTypeValue == 0)
                {
                    if (!isFall)
                    {
                        isHurt = true;
                        SetAnim(hurt, false);
                        // If the player is not flipped the enemy is pushed toward +x and turned to
                        // face back toward it (FlipX true faces left); otherwise the mirror image.
                        if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                        {
                            anim.skeleton.FlipX = true;
                            transform.DOMoveX(transform.position.x + Random.Range(hurtValue[0], hurtValue[1]), 0.5f).SetEase(Ease.Linear);
                        }
                        else
                        {
                            anim.skeleton.FlipX = false;
                            transform.DOMoveX(transform.position.x - Random.Range(hurtValue[0], hurtValue[1]), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                }
                else if (beHitTypeValue == 2)
                {
                    if (!isFall)
                    {
                        isFall = true;
                        SetAnim(hatTungManh, false);

                        if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                        {
                            anim.skeleton.FlipX = true;
                            transform.DOMoveX(transform.position.x + Random.Range(hatTungManhValue[0], hatTungManhValue[1]), 1.5f).SetEase(Ease.Linear);
                        }
                        else
                        {
                            anim.skeleton.FlipX = false;
                            transform.DOMoveX(transform.position.x - Random.Range(hatTungManhValue[0], hatTungManhValue[1]), 1.5f).SetEase(Ease.Linear);
                        }
                    }
                }
                else if (beHitTypeValue == 3)
                {
                    if (!isFall)
                    {
                        isFall = true;
                        SetAnim(hatTungNhe, false);

                        if (!player.transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                        {
                            anim.skeleton.FlipX = true;
                            transform.DOMoveX(transform.position.x + Random.Range(hatTungNheValue[0], hatTungNheValue[1]), 1f).SetEase(Ease.Linear);
                        }
                        else
                        {
                            anim.skeleton.FlipX = false;
                            transform.DOMoveX(transform.position.x - Random.Range(hatTungNheValue[0], hatTungNheValue[1]), 1f).SetEase(Ease.Linear);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The value matches the fall clip: 2 waits 1 to 1.2 s and 3 waits 0.5 to 0.7 s before standUp,
    /// whose completion then clears the flags.
    /// </summary>
    IEnumerator DelayStandUp(int value)
    {
        if (value == 2)//hatTungManh
        {
            yield return new WaitForSeconds(Random.Range(1f, 1.2f));
            SetAnim(standUp, false);
        }
        else if (value == 3)//hatTungNhe
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 0.7f));
            SetAnim(standUp, false);
        }
    }
    /// <summary>
    /// Index 13 to 34 inclusive uses the second spawn effect, all others the first; the effect
    /// object is destroyed after 0.4 s.
    /// </summary>
    private void SpawnEnemyEffect()
    {
        if(Index >= 13 && Index <= 34)
        {
            Destroy(Instantiate(_UIGame.spawnEnemyEffect[1], transform.position, Quaternion.identity), 0.4f);
        }
        else
        {
            Destroy(Instantiate(_UIGame.spawnEnemyEffect[0], transform.position, Quaternion.identity), 0.4f);
        }
    }
    private void DieEnemyEffect()
    {
        Destroy(Instantiate(_UIGame.dieEnemyEffect, transform.position, Quaternion.identity), 0.333f);
    }

    #region DropEnemy
    /// <summary>
    /// Needs both a nonzero value and count: goldNumber 3 with enemyDropGold 10 spawns three coins
    /// 2 units up, each carrying 10.
    /// </summary>
    private void DropGold()
    {
        if(enemyDropGold != 0 && goldNumber != 0)
        {
            for (int i = 0; i < goldNumber; i++)
            {
                GameObject temp = Instantiate(_Game.goldPrefabs, new Vector2(transform.position.x, transform.position.y + 2f), Quaternion.identity);
                temp.GetComponent<GoldControl>().enemyDropGold = enemyDropGold;
            }
        }
    }
    private void DropDiamond()
    {
        if(enemyDropDiamond != 0)
        {
            GameObject temp = Instantiate(_Game.diamondPrefabs, transform.position, Quaternion.identity);
            temp.GetComponent<DiamondControl>().enemyDropDiamond = enemyDropDiamond;
        }
    }
    /// <summary>
    /// Each trooper gets the full enemyExp; it is not divided among them.
    /// </summary>
    private void SendExp()
    {
        if (_UIGame.lstTrooper.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstTrooper.Count; i++)
            {
                _UIGame.lstTrooper[i].GetComponent<PlayerControl>().GetExp(enemyExp);
            }
        }
    }
    /// <summary>
    /// idItem is 1-based: 0 means no drop and item n uses sprite n - 1.
    /// </summary>
    private void DropItem()
    {
        if(idItem != 0)
        {
            GameObject temp = Instantiate(_Game.itemPrefabs, transform.position, Quaternion.identity);
            temp.GetComponent<DropItemControl>().idItem = idItem;
            temp.GetComponent<SpriteRenderer>().sprite = SpriteControl.Instance.itemSprites[idItem - 1];

        }
    }
    #endregion
}
