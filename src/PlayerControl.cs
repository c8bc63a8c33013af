/*
 * Drives one Spine-animated hero, either the player-controlled unit or a computer-run unit tagged
 * Trooper that fights the nearest enemy and otherwise follows the Player-tagged object. Start
 * pulls shared references from the UI controller and registers the unit in its troop list. It then
 * loads stats, level, experience and skill cooldowns, and subscribes to Spine's complete and event
 * callbacks. Each Update runs timers, then input-gated or AI movement, clamps x and returns
 * finished attacks to the stand pose. Events keyed inside the animations move the unit, shake the
 * camera, play sound and start delayed damage and hit-reaction passes over target lists held by
 * the UI controller. Other units call the public methods to apply damage, knockback and
 * experience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Event = Spine.Event;

/// <summary>
/// The flags isAttack, isAttacking, isSkill, isHurt and isFall are shared between input, the AI,
/// SetAnim and AnimComplete. Most of them are cleared only when an animation completes, so a state
/// lasts as long as its animation. GetDamageData and ComboAttack are empty hooks for subclasses.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    [Header("Index")]
    public int Index;
    /// <summary>
    /// Picks the control path in Update. SetHealth turns it off when the player unit dies.
    /// </summary>
    public bool isPlayer;
    /// <summary>
    /// Set once health reaches zero outside the tutorial. From then on SetAnim, the AI block in
    /// Update and Healing do nothing.
    /// </summary>
    private bool isDie;
    /// <summary>
    /// Switches the target component between EnemyControl and PvPPlayerControl. It also halves
    /// loaded damage, shortens the AI cooldown and remaps incoming hit types.
    /// </summary>
    public bool isPvP;
    #region[Name Animation]
    /// <summary>
    /// These strings must match animation names in the Spine skeleton exactly. They are compared
    /// against AnimationName and against completed TrackEntry names.
    /// </summary>
    [Header("NameAnim")]
    protected string stand = "daiji";
    protected string move;
    [Header("NameAnim")]
    protected string attack1 = "pugong_01";
    [Header("NameAnim")]
    protected string attack2 = "pugong_02";
    [Header("NameAnim")]
    protected string attack3 = "pugong_03";
    [Header("NameAnim")]
    protected string attack4 = "pugong_04";
    [Header("NameAnim")]
    protected string attack5 = "pugong_05";
    [Header("NameAnim")]
    protected string skill1 = "jineng1";
    [Header("NameAnim")]
    protected string skill2 = "jineng2";
    [Header("NameAnim")]
    protected string skill3 = "jineng3";
    [Header("NameAnim")]
    protected string solo = "zhandoudaiji";
    [Header("NameAnim")]
    protected string die = "siwang_01";
    [Header("NameAnim")]
    protected string hatTungNhe = "jifei";
    [Header("NameAnim")]
    protected string hatTungManh = "fukong";
    [Header("NameAnim")]
    protected string hurt = "jitui";
    [Header("NameAnim")]
    protected string standUp = "qishen";
    #endregion

    [Header("Head")]
    protected UIGamePlayController _UIGame;
    /// <summary>
    /// The references from here down are resolved in Start; everything after Start assumes they are
    /// set.
    /// </summary>
    private CameraControl _Camera;
    [HideInInspector]
    public GameManager _Game;
    public TutorialGameManager _TutGame;
    private PvPGameManager _PvPGame;
    protected SkeletonAnimation anim;
    #region[Move]
    [Header("Move")]
    public float playerSpeed = 4f;
    public float computerSpeed = 3.5f;
    /// <summary>
    /// Every frame PlayerClampX keeps x between minclampX and maxClampX.
    /// </summary>
    public float minclampX = -6f;
    public float maxClampX = 12f;
    public Animator animHit;

    /// <summary>
    /// Holds the nearest enemy, or the Player-tagged object when no enemies are listed. The player
    /// path clears it when the tag is corrected.
    /// </summary>
    public GameObject target;
    public bool isMove;
    /// <summary>
    /// The AI stops approaching and picks an action once its distance to the target is at or below
    /// this value.
    /// </summary>
    public float minDistanceAttack = 2f;
    public float[] minDistanceSkill = new float[3];
    #endregion

    #region[PlayerAttack]
    [Header("PlayerAttack")]
    public bool isButtonDown;
    /// <summary>
    /// A request to attack, set by PlayerAttack or the AI. A skill start, a hurt or fall reaction,
    /// or (for the player) a finished attack clears it. While it is set, Update does not return to
    /// the stand pose.
    /// </summary>
    public bool isAttack;
    /// <summary>
    /// AI latch: the AI picks one action, then waits until a skill, hurt, stand-up or stand
    /// animation completes and clears this.
    /// </summary>
    public bool isAttacking;
    /// <summary>
    /// Counts completed attack animations. It is reset to 0 by any skill start and every frame that
    /// coolDownTimeIsPlayerAttack is at or below zero.
    /// </summary>
    protected int countAttack;
    protected float coolDownTimeIsPlayerAttack;
    public float timeDelayAttack;
    /// <summary>
    /// Filled per Index in Start. Any other Index leaves it at 0.
    /// </summary>
    float maxTimeDelayAttack; // delay tùy theo anim
    /// <summary>
    /// Starts at maxCoolDownMove after each completed player attack. PlayerMove does nothing until
    /// it runs out.
    /// </summary>
    protected float coolDownMove;
    public float maxCoolDownMove = 0.15f ;
    /// <summary>
    /// Attack hit area. Its collider is switched on when an attack or skill animation starts or a
    /// DamageScale event fires, and switched off at the end of every damage pass.
    /// </summary>
    public GameObject redBox;
    /// <summary>
    /// Hit-reaction area. Its collider is switched on by an EnemyBeHitType event and off after the
    /// reaction pass.
    /// </summary>
    public GameObject beHitBox;
    #endregion

    #region[PlayerSkill]
    [Header("PlayerSkill")]
    public bool isSkill;
    #endregion

    #region[ComAi]
    [Header("ComAi")]
    public float coolDownTimeIsComAttack;
    protected float maxCoolDownTimeIsComAttack = 1.5f;

    /// <summary>
    /// Remaining and maximum AI cooldown per skill, indexed 0 to 2. GetData sets the maxima.
    /// </summary>
    float[] coolDownTimeComSkill = new float[3];
    protected float[] maxCoolDownTimeComSkill = new float[3];
    #endregion

    #region[Set Dame]
    [Header("SetDame")]
    public float damagePlayer;
    public float DamageNow;
    /// <summary>
    /// DamageBasic and DamageSkill stay at their defaults unless a GetDamageData override fills
    /// them. skillNumber 0 to 3 chooses which one SetDameScale uses.
    /// </summary>
    public float DamageBasic;
    public float[] DamageSkill = new float[3];
    public int skillNumber;
	#endregion

	#region[Set Health]
	[Header("SetHealth")]
    public GameObject flyHealth;
    public Image healthBarImage;
    public float healthNow;
    public float armorPlayer;
    public float critPlayer;
    /// <summary>
    /// Rebuilt on each hit from health and bar fill, not loaded from data.
    /// </summary>
    [HideInInspector]public float maxHealthPlayer;
    /// <summary>
    /// Completed before each new tween so fillAmount holds the final value of the previous change.
    /// </summary>
    public Tween healthBarTween;
    #endregion

    #region[Hurt]
    [Header("Hurt")]
    public bool isHurt;
    public bool isFall;
    #endregion

    #region[Exp]
    [Header("Exp")]
    private Tween expBarTween;
    public Image expBarImage;
    /// <summary>
    /// Experience needed for the next level, taken from HeroRecipe for the current level.
    /// </summary>
    public float maxExpLevelUp;
    public float expNow;
    public Text levelText;
    public int lv;
    public GameObject levelUpPrefab;
    #endregion

    #region[Random Property]
    [Header("Random Property")]
    public int hoiMau;
    public int coolDownSkill;
    public int crit;//tăng tỷ lệ chí mạng %
    public int phanSatThuong;
    public int xuyenGiap;
    public int neTranh;//né tránh 
    public int boQuaSatThuong;
    public int satThuongChiMang;
    /// <summary>
    /// Health as loaded in GetData, used by Healing as its ceiling.
    /// </summary>
    float maxHealthCheck;
    float nextHealTime;
    #endregion

    /// <summary>
    /// The steps run in a set order. References come first, then the unit is added to lstTrooper
    /// and the Spine handlers are attached. The UI bar and text slots are chosen next, and then
    /// GetData writes into them, so the slots must be assigned before it runs. GetDamageData
    /// follows the stat load so overrides can read loaded values.
    /// </summary>
    public virtual void Start()
    {
        _UIGame = FindObjectOfType<UIGamePlayController>();
        _Camera = _UIGame._Camera;
        _Game = FindObjectOfType<GameManager>();
        _TutGame = _UIGame._TutGame;
        _PvPGame = _UIGame._PvPGame;
        // In PvP the AI's first wait is also shortened to 0.5 s, not only the limit.
        if (isPvP)
        {
            maxCoolDownTimeIsComAttack = 0.5f;
            coolDownTimeIsComAttack = 0.5f;
        }
        anim = GetComponent<SkeletonAnimation>();
        // GetExp reads this list's count to split experience, and SetHealth removes the unit on
        // death.
        _UIGame.lstTrooper.Add(gameObject);
        StartListenAnim();
        if (isPlayer)
        {
            healthBarImage = _UIGame.healBarPlayer;
            expBarImage = _UIGame.expBarPlayerImage;
            levelText = _UIGame.lvPlayerText;
            gameObject.tag = "Player";
        }
        else
        {
            healthBarImage = _UIGame.healthBarTrooper;
            expBarImage = _UIGame.expBarTrooperImage;
            levelText = _UIGame.lvTrooperText;
            gameObject.tag = "Trooper";
        }
        GetData();
        GetDamageData();
        // Adds this unit's loaded health to the game manager's running total.
        _Game.maxHpPlayer += healthNow;
        // Pause after each attack animation before Update may return to stand. For example, Index
        // 2 waits 0.22 s.
        switch (Index)
        {
            case 1:
                maxTimeDelayAttack = 0.12f;
                break;
            case 2:
                maxTimeDelayAttack = 0.22f;
                break;
            case 3:
                maxTimeDelayAttack = 0.13f;
                break;
            case 4:
                maxTimeDelayAttack = 0.33f;
                break;
            case 5:
                maxTimeDelayAttack = 0.202f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Loads level, stats, experience and random properties for the zero-based hero index, updates
    /// the UI, and derives the three AI skill cooldowns.
    /// </summary>
    void GetData()
    {
        int index = Index - 1;
        int level = DataControl.Instance.GetLevel(index);
		// In the tutorial, heroes 5 and 3 get fixed levels instead of saved ones. That affects the
		// level sum, level text and experience curve.
		if (TutorialIndex.Instance.isTut)
		{
            if (Index == 5)
                level = 50;
            else if (Index == 3)
                level = 20;
		}
        _Game.sumLevelPlayer += level;
        // Stat array order is health, damage, armor, crit.
        int[] heroStats = HeroRecipe.Instance.SumValueIndexHero(index);
        healthNow = heroStats[0];
        damagePlayer = heroStats[1];
        if (isPvP)
            damagePlayer /= 2;
        armorPlayer = heroStats[2];
        critPlayer = heroStats[3];
        healthBarImage.fillAmount = healthNow / healthNow;
        maxExpLevelUp = HeroRecipe.Instance.getMaxExpValue(index,level);
        expNow = DataControl.Instance.GetExp(index);
        // For example, 30 experience of a 120 maximum shows a quarter-filled bar.
        expBarImage.fillAmount = expNow / maxExpLevelUp;
        lv = level;
        levelText.text = lv.ToString();
        int[] randomProperty = HeroRecipe.Instance.GetRandomProperty(Index - 1);
        hoiMau = randomProperty[0];
        coolDownSkill = randomProperty[1];
        crit = randomProperty[2];
        phanSatThuong = randomProperty[3];
        xuyenGiap = randomProperty[4];
        neTranh = randomProperty[5];
        boQuaSatThuong = randomProperty[6];
        satThuongChiMang = randomProperty[7];
        // The random crit bonus is added once, at load, on top of the stat value.
        critPlayer += crit;
        maxHealthCheck = healthNow;
        // Hero n reads skill records 4n-3 to 4n-1, so Index 1 uses 1 to 3 and Index 5 uses 17 to
        // 19. Each cooldown is cut by coolDownSkill percent: a 10 s cooldown with coolDownSkill 20
        // gives 10 - 2 = 8 s. The result goes both to the AI limit and to this hero's UI cooldown
        // array.
        switch (Index)
        {
            case 1:
                for (int i = 0; i < 3; i++)
                {
                    float cd = (DataControl.Instance._dataSkill.Skill[i+1].CD - (DataControl.Instance._dataSkill.Skill[i + 1].CD*coolDownSkill/100f));
                    maxCoolDownTimeComSkill[i] = cd;
                    _UIGame.maxCoolDownTimeHero1[i] = cd;
                }
                break;
            case 2:
                for (int i = 0; i < 3; i++)
                {
                    float cd = (DataControl.Instance._dataSkill.Skill[i + 5].CD - (DataControl.Instance._dataSkill.Skill[i + 5].CD * coolDownSkill / 100f));
                    maxCoolDownTimeComSkill[i] = cd;
                    _UIGame.maxCoolDownTimeHero2[i] = cd;
                }
                break;
            case 3:
                for (int i = 0; i < 3; i++)
                {
                    float cd = (DataControl.Instance._dataSkill.Skill[i + 9].CD - (DataControl.Instance._dataSkill.Skill[i + 9].CD * coolDownSkill / 100f));
                    maxCoolDownTimeComSkill[i] = cd;
                    _UIGame.maxCoolDownTimeHero3[i] = cd;
                }
                break;
            case 4:
                for (int i = 0; i < 3; i++)
                {
                    float cd = (DataControl.Instance._dataSkill.Skill[i + 13].CD - (DataControl.Instance._dataSkill.Skill[i + 13].CD * coolDownSkill / 100f));
                    maxCoolDownTimeComSkill[i] = cd;
                    _UIGame.maxCoolDownTimeHero4[i] = cd;
                }
                break;
            case 5:
                for (int i = 0; i < 3; i++)
                {
                    float cd = (DataControl.Instance._dataSkill.Skill[i + 17].CD - (DataControl.Instance._dataSkill.Skill[i + 17].CD * coolDownSkill / 100f));
                    maxCoolDownTimeComSkill[i] = cd;
                    _UIGame.maxCoolDownTimeHero5[i] = cd;
                }
                break;
            default:
                break;
        }

    }

    public virtual void GetDamageData()
    {
        
    }

    /// <summary>
    /// Linear scan of lstEnemy for the closest object. On equal distances the earlier entry wins.
    /// An empty list switches the target to whatever carries the Player tag, which can be nothing.
    /// </summary>
    void UpdateTarget()
    {
        if (_UIGame.lstEnemy.Count > 0)
        {
            float shortestDistance = Mathf.Infinity;
            GameObject nearestEnemy = null;
            for (int i = 0; i < _UIGame.lstEnemy.Count; i++) //update don vi gan nhat di chuyen toi
            {
                float distance = Vector2.Distance(transform.position, _UIGame.lstEnemy[i].transform.position);
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    nearestEnemy = _UIGame.lstEnemy[i];
                }
            }
            if (nearestEnemy != null)
            {
                target = nearestEnemy;
            }
        }
        else
            target = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Shared per-frame loop. The player branch only runs timers, because movement and attacks come
    /// through PlayerMove and PlayerAttack. The computer branch picks a target and runs the AI.
    /// Both then clamp, run the combo hook, settle the idle pose and heal.
    /// </summary>
    public virtual void Update()
    {
        if (isPlayer)
        {
            // Corrects the tag when isPlayer is set on a unit still tagged Trooper, and drops the
            // old AI target.
            if (gameObject.tag != "Player")
            {
                gameObject.tag = "Player";
                target = null;
            }
            CountDownTimePlayerAttack();
            CountDownTimeDelayAttack();
            CoolDownMove();
        }
        else
        {
            if (gameObject.tag != "Trooper")
                gameObject.tag = "Trooper";
            UpdateTarget();
            // A dead hero's body stays out of the fight.
            if(target!=null && !isDie)
            {
                ComputerMove();
                // Skill cooldowns tick every frame here. Their return values are only used when
                // RandomComAttackAndSkill checks them again.
                CountDownComSkill1();
                CountDownComSkill2();
                CountDownComSkill3();
                // Keeps the attacking AI unit turned toward its target for the whole attack.
                if (isAttack == true)
                {
                    Vector2 dir = target.transform.position - transform.position;
                    SetFace(dir);
                }
            }
        }
        PlayerClampX();
        ComboAttack();
        // Only an attack animation is replaced, and only after the post-attack delay with no new
        // request pending. Skills, reactions and walking keep playing.
        if (timeDelayAttack <= 0 && !isAttack) //set animation ve đứng
        {
            if (anim.AnimationName == attack1
                || anim.AnimationName == attack2
                || anim.AnimationName == attack3
                || anim.AnimationName == attack4
                || anim.AnimationName == attack5)
            {
                SetAnim(stand, true);
            }
        }
        // Healing runs for both player and computer units.
        Healing();
    }

    /// <summary>
    /// Horizontal only: dir.y is ignored and the step is always one unit-length vector scaled by
    /// speed. CoolDownMove is evaluated last, so the move timer only ticks here when every other
    /// condition holds. On such frames it drops twice, once here and once in Update.
    /// </summary>
    public virtual void PlayerMove(Vector2 dir)
    {
        if (!isHurt && !isFall && isPlayer && !isAttack && !isSkill && CoolDownMove())
        {
            if (dir.x > 0)
            {
                Vector2 a = new Vector2(1, 0);
                transform.Translate((a.normalized) * playerSpeed * Time.deltaTime);
                SetAnim(move, true);
                SetFace(dir);
            }
            else if (dir.x < 0)
            {
                Vector2 a = new Vector2(-1, 0);
                transform.Translate((a.normalized) * playerSpeed * Time.deltaTime);
                SetAnim(move, true);
                SetFace(dir);
            }
            else if (dir.x == 0)
            {
                SetAnim(stand, true);
            }
        }
    }
    /// <summary>
    /// Two modes. Against an enemy, the unit waits out its cooldown, walks into range, then fires
    /// one random action and latches isAttacking. When the target is the Player-tagged object, it
    /// simply follows until within 1 unit. Example with minDistanceAttack 2: at distance 3 it
    /// walks, and at 1.8 it acts.
    /// </summary>
    public virtual void ComputerMove()
    {
        if (!isHurt && !isFall && !isSkill && !isAttack)
        {
            if (target.tag != "Player")
            {
                if (CountDownComAttackAndSkill())
                {
                    // If the unit is out of range but still latched, nothing happens this frame
                    // until an animation completion clears the latch.
                    if (Vector2.Distance(transform.position, target.transform.position) > minDistanceAttack && isAttacking==false)
                    {
                        Vector2 dir = target.transform.position - transform.position;
                        transform.Translate((dir.normalized) * computerSpeed * Time.deltaTime);
                        SetAnim(move, true);
                    }
                    else if (Vector2.Distance(transform.position, target.transform.position) <= minDistanceAttack)
                    {
                        if (isAttacking == false)
                        {
                            RandomComAttackAndSkill();
                            isAttacking = true;
                        }
                    }
                }
                else
                {
                    // While the cooldown runs, the unit stands facing its target instead of
                    // closing in.
                    Vector2 dir = target.transform.position - transform.position;
                    SetFace(dir);
                    SetAnim(stand, true);
                }
            }
            else
            {
                Vector2 dir = target.transform.position - transform.position;
                SetFace(dir);
                if (Vector2.Distance(transform.position, target.transform.position) >= 1)
                {
                    transform.Translate((dir.normalized) * computerSpeed * Time.deltaTime);
                    SetAnim(move, true);
                }
                else
                {
                    SetAnim(stand, true);
                }
            }
        }
    }

    /// <summary>
    /// Facing is done by flipping the skeleton, so transforms keep no rotation. A zero x keeps the
    /// last facing.
    /// </summary>
    private void SetFace(Vector2 dir)
    {
        if (dir.x > 0)
            anim.skeleton.FlipX = false;
        else if (dir.x < 0)
            anim.skeleton.FlipX = true;
    }

    /// <summary>
    /// Only x is clamped. Assigning a Vector2 to the position also sets z to 0.
    /// </summary>
    private void PlayerClampX()
    {
        transform.position = new Vector2(Mathf.Clamp(transform.position.x,
            minclampX, maxClampX), transform.position.y);
    }

    /// <summary>
    /// Must run after anim is fetched, since it uses anim.state.
    /// </summary>
    void StartListenAnim()
    {
        anim.state.Complete += AnimComplete;
        anim.state.Event += OnEvent;
    }

    /// <summary>
    /// Detaches the same two handlers that StartListenAnim attaches.
    /// </summary>
    void EndListenAnim()
    {
        anim.state.Complete -= AnimComplete;
        anim.state.Event -= OnEvent;
    }

    /// <summary>
    /// Calls are cheap to repeat every frame because a name already playing on track 0 is not
    /// restarted. Attack names speed playback to 1.1 and arm redBox, the walk plays at 1.3, and
    /// everything else at 1. After death nothing changes. That is why SetHealth starts the death
    /// animation before setting isDie.
    /// </summary>
    public virtual void SetAnim(string name, bool loop)
    {
        if (isDie)
            return;
        if (anim.AnimationName != name)
        {
            if (name == attack1
                || name == attack2
                || name == attack3 
                || name == attack4
                || name == attack5)
            {
                anim.timeScale = 1.1f;
                redBox.GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (name == move)
            {
                anim.timeScale = 1.3f;
            }
            else
            {
                anim.timeScale = 1f;
            }
            anim.state.SetAnimation(0, name, loop);
        }
    }

    /// <summary>
    /// Central reset point for the state flags. Spine raises Complete at the end of every loop of a
    /// looping track, so the looping stand pose clears the flags once per cycle.
    /// </summary>
    public virtual void AnimComplete(TrackEntry entry)
    {
        if (entry.Animation.Name == attack1 
           || entry.Animation.Name == attack2
           || entry.Animation.Name == attack3
           || entry.Animation.Name == attack4
           || entry.Animation.Name == attack5)
        {
            // For the player this also starts the short move lock and releases the attack request.
            // The AI's request stays until ComboAttack or a reaction clears it.
            countAttack++;
            if (isPlayer)
            {
                coolDownMove = maxCoolDownMove;
                isAttack = false;
            }
            if (!isButtonDown)
            {
                SetAnim(stand, true);
            }            
            timeDelayAttack = maxTimeDelayAttack;
        }
        else if (entry.Animation.Name == skill1)
        {
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            // The skill's cooldown restarts when the animation ends, even though
            // RandomComAttackAndSkill also set it at the start. For the AI, the wait therefore
            // counts from the end of the skill.
            coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == skill2)
        {
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeComSkill[1] = maxCoolDownTimeComSkill[1];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == skill3)
        {
            isSkill = false;
            isAttack = false;
            isAttacking = false;
            coolDownTimeComSkill[2] = maxCoolDownTimeComSkill[2];
            coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
            SetAnim(stand, true);
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (entry.Animation.Name == die)
        {
            // The object is removed 2 s after the death animation finishes, leaving the body
            // visible until then.
            Destroy(gameObject, 2);
        }
        else if (entry.Animation.Name == hurt)
        {
            isHurt = false;
            isFall = false;
            isSkill = false;
            isAttacking = false;
            SetAnim(stand, true);
        }
        else if (entry.Animation.Name == hatTungManh)
        {
            // Each launch animation is followed by a short random pause before the stand-up
            // animation. The 5 and 6 codes only pick the pause length in DelayStandUp.
            StartCoroutine(DelayStandUp(5));
        }
        else if (entry.Animation.Name == hatTungNhe)
        {
            StartCoroutine(DelayStandUp(6));
        }
        else if (entry.Animation.Name == standUp)
        {
            isHurt = false;
            isFall = false;
            isAttacking = false;
            SetAnim(stand, true);
        }
        else if (entry.Animation.Name == stand)
        {
            isHurt = false;
            isFall = false;
            isSkill = false;
            isAttacking = false;
        }
	}

    /// <summary>
    /// Dispatches named Spine events keyed in the animations. Names not listed here are ignored.
    /// </summary>
    public virtual void OnEvent(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "Move_X")
        {
            MoveX(e);
        }
        else if (e.Data.Name == "EventData")
        {
            EventData(e);
        }
        else if (e.Data.Name == "DamageScale")
        {
            DamageScale(e);
        }
        else if (e.Data.Name == "EnemyBeHitType")
        {
            EnemyBeHitType(e);
        }
        else if (e.Data.Name == "soundEvent")
        {
            SoundEvent(e);
        }
    }

    /// <summary>
    /// The event integer is in hundredths of a unit, pushed in the facing direction over 0.03 s.
    /// For example, 50 moves the unit 0.5 units to the left when FlipX is set.
    /// </summary>
    void MoveX(Event e)
    {
        int move = e.Int;
        if (anim.skeleton.FlipX)
        {
            transform.DOMoveX(transform.position.x - move / 100f, 0.03f).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOMoveX(transform.position.x + move / 100f, 0.03f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Maps event codes to camera effects. Codes 7 and 9 do the same thing, and 11 or any unlisted
    /// code runs only the trailing calls. Every event, whatever its code, ends by calling the white
    /// and red hide methods.
    /// </summary>
    void EventData(Event e)
    {
        if(e.Int==6)
        {
            _Camera.ShakeCameraHitShanPing();
        }
        else if (e.Int == 7)
        {
            _Camera.ShakeCameraHit();
        }
        else if (e.Int == 8)
        {
            _Camera.ShakeCameraUp();
        }
        else if (e.Int == 9)
        {
            _Camera.ShakeCameraHit();
        }
        else if (e.Int == 10)
        {
            _Camera.BlackScreenShow();
        }
        else if (e.Int == 11)
        {
            
        }
        else if (e.Int == 12)
        {
            _Camera.BlackScreenShow();
        }
        else if (e.Int == 13)
        {
            _Camera.RedScreenShow();
        }
        else if (e.Int == 14)
        {
            _Camera.WhiteScreenShow();
        }
        else if (e.Int == 15)
        {
            _Camera.BlackScreenHidden();
        }
        _Camera.WhiteScreenHidden();
        _Camera.RedScreenHidden();
    }
	void SoundEvent(Event e)
	{
        // Sound lookup is by hero Index and the event's string.
        AudioManager.Instance.PlayPlayerAudio(Index, e.String);
    }

    void DamageScale(Event e)
    {
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        // The event string must parse as a float with a dot, whatever the device's culture; any
        // other text throws here.
        StartCoroutine(DelaySetDamageScale(float.Parse(e.String, System.Globalization.CultureInfo.InvariantCulture)));
    }
    /// <summary>
    /// Opens the hit-reaction area and resolves it 0.05 s later with the event's integer as the hit
    /// type.
    /// </summary>
    void EnemyBeHitType(Event e)
    {
        beHitBox.GetComponent<BoxCollider2D>().enabled = true;
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }

    /// <summary>
    /// Returns true only when the timer was already at or below zero on entry. With 0.02 s left and
    /// 0.016 s frames, it returns false, then false at -0.012, then true on the third frame. The
    /// other countdown helpers follow the same pattern.
    /// </summary>
    public bool CountDownTimeDelayAttack()
    {
        if (timeDelayAttack > 0)
        {
            timeDelayAttack -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }

    /// <summary>
    /// Same pattern as CountDownTimeDelayAttack, applied to the move lock.
    /// </summary>
    bool CoolDownMove()
    {
        if (coolDownMove > 0)
        {
            coolDownMove -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }

    /// <summary>
    /// Only raises the request with skillNumber 0. This method does not start an attack animation.
    /// </summary>
    public virtual void PlayerAttack()
    {
        if (isPlayer && !isSkill && !isHurt && !isFall)
        {
            skillNumber = 0;
            isAttack = true;
        }
    }
    public virtual void ComboAttack()
    {
        
    }
    /// <summary>
    /// Once the timer runs out, countAttack is held at 0 every frame.
    /// </summary>
    void CountDownTimePlayerAttack()
    {
        if (coolDownTimeIsPlayerAttack > 0)
        {
            coolDownTimeIsPlayerAttack -= Time.deltaTime;
        }
        else
            countAttack = 0;
    }
    
    /// <summary>
    /// No cooldown or state check is made here. The AI path checks CountDownComSkill1 first. The
    /// redBox is armed directly, and SetAnim arms it only for attack names.
    /// </summary>
    public virtual void PlayerSkill1()
    {
        skillNumber = 1;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        SetAnim(skill1, false);
    }

    public virtual void PlayerSkill2()
    {
        skillNumber = 2;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        SetAnim(skill2, false);
    }

    public virtual void PlayerSkill3()
    {
        skillNumber = 3;
        isSkill = true;
        isAttack = false;
        countAttack = 0;
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        SetAnim(skill3, false);
    }

    /// <summary>
    /// General AI wait. It is restarted when a skill animation finishes.
    /// </summary>
    bool CountDownComAttackAndSkill()
    {
        if (coolDownTimeIsComAttack > 0)
        {
            coolDownTimeIsComAttack -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }

    bool CountDownComSkill1()
    {
        if (coolDownTimeComSkill[0] > 0)
        {
            coolDownTimeComSkill[0] -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }

    bool CountDownComSkill2()
    {
        if (coolDownTimeComSkill[1] > 0)
        {
            coolDownTimeComSkill[1] -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }

    bool CountDownComSkill3()
    {
        if (coolDownTimeComSkill[2] > 0)
        {
            coolDownTimeComSkill[2] -= Time.deltaTime;
        }
        else
            return true;
        return false;
    }
    /// <summary>
    /// Random.Range with integers excludes the upper bound, so 0 to 3 come out with equal chance.
    /// Zero asks for a basic attack. One to three use that skill if its cooldown has run out, and
    /// otherwise fall back to an attack request.
    /// </summary>
    void RandomComAttackAndSkill()
    {
        int rd = Random.Range(0, 4);
        switch (rd)
        {
            case 0:
                isAttack = true;
                skillNumber = 0;
                break;
            case 1:
                if (CountDownComSkill1())
                {
                    PlayerSkill1();
                    coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
                    // Tells the UI to start the cooldown display for this hero's skill.
                    _UIGame.GetCoolDoownTime(Index,1);
                }
                else
                {
                    isAttack = true;
                }
                break;
            case 2:
                if (CountDownComSkill2())
                {
                    PlayerSkill2();
                    coolDownTimeComSkill[1] = maxCoolDownTimeComSkill[1];
                    _UIGame.GetCoolDoownTime(Index, 2);
                }
                else
                {
                    isAttack = true;
                }
                break;
            case 3:
                if (CountDownComSkill3())
                {
                    PlayerSkill3();
                    coolDownTimeComSkill[2] = maxCoolDownTimeComSkill[2];
                    _UIGame.GetCoolDoownTime(Index, 3);
                }
                else
                {
                    isAttack = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Damage pass started by a DamageScale event. DamageNow follows skillNumber, and a value
    /// outside 0 to 3 keeps the previous DamageNow. Each collected target still in lstEnemy is
    /// damaged, so ones already removed are skipped. The collected list is cleared and redBox
    /// closed whether or not anything was hit.
    /// </summary>
    void SetDameScale(float damageScaleValue)
    {
        if (skillNumber == 0)
        {
            DamageNow = DamageBasic;
        }
        else if (skillNumber == 1)
        {
            DamageNow = DamageSkill[0];
        }
        else if (skillNumber == 2)
        {
            DamageNow = DamageSkill[1];
        }
        else if (skillNumber == 3)
        {
            DamageNow = DamageSkill[2];
        }
        if (_UIGame.lstEnemySetDamageScale.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetDamageScale.Count; i++)
            {
                if (_UIGame.lstEnemy.Contains(_UIGame.lstEnemySetDamageScale[i]))
                {
                    float[] damageAndCrit = new float[2];
                    // The roll is 0 to 999. Only an exact match with xuyenGiap ignores the
                    // target's armor, a 1 in 1000 chance when xuyenGiap lies in that range.
                    int rd = Random.Range(0, 1000);
                    if (rd == xuyenGiap)
                    {
                        damageAndCrit = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, 0, damageScaleValue);
                    }
                    else
                    {
                        float Defen = 0;
                        if (!isPvP)
                            Defen = _UIGame.lstEnemySetDamageScale[i].GetComponent<EnemyControl>().armorEnemy;
                        else
                            Defen = _UIGame.lstEnemySetDamageScale[i].GetComponent<PvPPlayerControl>().armorPlayer;
                        damageAndCrit = HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow, DamageBasic, critPlayer, Defen, damageScaleValue);
                    }
                    // For example, 152.6 rounds to 153. A crit flag of 2 with satThuongChiMang 20
                    // makes it 173.
                    float dame = Mathf.Round(damageAndCrit[0]);
                    if ((int)damageAndCrit[1] == 2)
                    {
                        dame += satThuongChiMang;
                    }
                    if (!isPvP)
                        _UIGame.lstEnemySetDamageScale[i].GetComponent<EnemyControl>().SetHealth(dame, (int)damageAndCrit[1]);
                    else
                        _UIGame.lstEnemySetDamageScale[i].GetComponent<PvPPlayerControl>().SetHealth(dame,gameObject, (int)damageAndCrit[1]);
                    SpawnBeHitEffect(_UIGame.lstEnemySetDamageScale[i].transform.position);
                }
            }
            _UIGame.lstEnemySetDamageScale.Clear();
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    /// <summary>
    /// The pass runs 0.1 s after the event, so the newly enabled redBox has been through physics
    /// steps first.
    /// </summary>
    IEnumerator DelaySetDamageScale(float damageScaleValue)
    {
        yield return new WaitForSeconds(0.1f);
        SetDameScale(damageScaleValue);
    }

    /// <summary>
    /// Same flow as SetDameScale for hit reactions. The hit type goes to each collected target
    /// still in lstEnemy, then the list is cleared and beHitBox closed.
    /// </summary>
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        if (_UIGame.lstEnemySetEnemyBeHitType.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetEnemyBeHitType.Count; i++)
            {
                if (_UIGame.lstEnemy.Contains(_UIGame.lstEnemySetEnemyBeHitType[i]))
                {
                    if(!isPvP)
                        _UIGame.lstEnemySetEnemyBeHitType[i].GetComponent<EnemyControl>().GetHitPlayer(beHitTypeValue, gameObject);
                    else
                        _UIGame.lstEnemySetEnemyBeHitType[i].GetComponent<PvPPlayerControl>().GetHitEnemy(beHitTypeValue, gameObject);
                }
            }
            _UIGame.lstEnemySetEnemyBeHitType.Clear();
            beHitBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            beHitBox.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DelaySetEnemyBeHitType(int beHitTypeValue)
    {
        yield return new WaitForSeconds(0.05f);
        SetEnemyBeHitType(beHitTypeValue);
    }


    /// <summary>
    /// Applies a hit from another unit. The attacker's component supplies its armor and damage. A
    /// dodge roll may turn the hit into a miss popup. Otherwise the formula damage is reduced,
    /// shown as a floating number and subtracted from health. isCrit 2 doubles it.
    /// </summary>
    public void SetHealth(float damageEnemy,GameObject enemy,int isCrit)
    {

        float Defen, DameEnemy;
        if (!isPvP)
        {
            Defen = enemy.GetComponent<EnemyControl>().armorEnemy;
            DameEnemy = enemy.GetComponent<EnemyControl>().damageEnemy;
        }
        else
        {
            Defen =enemy.GetComponent<PvPPlayerControl>().armorPlayer;
            DameEnemy = enemy.GetComponent<PvPPlayerControl>().damagePlayer;
        }
        float neTranhRate = Random.Range(0f, 1f);
        // ReturnBlockDamage gives the dodge chance. With neTranh 250 it is 1 - 1000/1250 = 0.2, so
        // rolls above 0.2 hit and about 80% of hits land.
        if (neTranhRate > ReturnBlockDamage(neTranh))
        {
            // The attacker's damage is used as both damage inputs, with crit fixed at 1 and this
            // unit's armor as defence.
            float[] dameOnPlayer = HeroRecipe.Instance.GameDamageCalculationFormula(DameEnemy, DameEnemy, 1, armorPlayer, 1);
            SpawnBeHitEffect(transform.position);
            // The maximum is rebuilt from the current health and bar fill before health changes,
            // once the last bar tween is finished. With 300 health at fill 0.5 this gives 600. A
            // fill of 0 makes this a division by zero.
            if(healthBarTween!=null)
                healthBarTween.Complete();
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;
            // Reflected damage goes through the same formula against the attacker's armor. It is
            // applied before this unit's own damage.
            if (phanSatThuong > 0)
            {
                float[] dameop = HeroRecipe.Instance.GameDamageCalculationFormula(phanSatThuong, phanSatThuong, 1, Defen, 1);
                if(!isPvP)
                    enemy.GetComponent<EnemyControl>().SetHealth(dameop[0], 1);
                else
                    enemy.GetComponent<PvPPlayerControl>().SetHealthPD(dameop[0],gameObject, 1);
            }
            if (isCrit == 2)
            {
                dameOnPlayer[0] *= 2;
            }
            // Flat reduction of value × value/(value + 1000). With boQuaSatThuong 500 that is
            // 0.333 × 500 = 166, so 300 damage becomes 134. Any result of 0 or less is raised to
            // 1.
            int dameBL = (int)(ReturnBlockDamage(boQuaSatThuong) * boQuaSatThuong);
            int dameNew = (int)(dameOnPlayer[0] - dameBL);
            if (dameNew <= 0)
                dameNew = 1;
            healthNow -= dameNew;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);
            // The number spawns up to 0.5 units left or right of the unit, 2 above it, and follows
            // it until DelayFlyHealth detaches it.
            float rdPos = Random.Range(-0.5f, 0.5f);
            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2),
            Quaternion.identity);
            temp.GetComponent<MeshRenderer>().sortingOrder = 20;
            temp.transform.SetParent(transform);
            temp.GetComponent<TextMesh>().text = dameNew.ToString();
            StartCoroutine(DelayFlyHealth(temp, rdPos));
            Destroy(temp, 1.5f);
            // Inside the tutorial, health can drop to zero or below without the unit dying.
            if (!TutorialIndex.Instance.isTut)
            {
                if (healthNow <= 0)
                {
                    _Camera.BlackScreenHidden();
                    _Camera.WhiteScreenHidden();
                    _Camera.RedScreenHidden();
                    playerSpeed = 0;
                    healthBarTween.Kill(false);
                    // Removal from lstTrooper changes how GetExp splits experience for the
                    // survivors.
                    _UIGame.lstTrooper.Remove(gameObject);
                    SetAnim(die, false);
                    isDie = true;
                    // A dying player unit is retagged and loses player control before the UI is
                    // told. Its Update then takes the computer branch, where isDie keeps it out of
                    // the fight.
                    if (gameObject.tag == "Player")
                    {
                        gameObject.tag = "Trooper";
                        isPlayer = false;
                        _UIGame.PlayerDie();
                    }
                    else if (gameObject.tag == "Trooper")
                    {
                        _UIGame.TrooperDie();
                    }
                }
            }
        }
        else
        {
            GameObject go = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f),
                Quaternion.identity);
            go.transform.SetParent(transform);
            go.transform.DOMoveY(go.transform.position.y + 1.5f, 0.7f);
            Destroy(go, 0.7f);
        }
    }
    /// <summary>
    /// Returns value/(value + 1000): 0 gives 0, 1000 gives 0.5, and larger values approach 1
    /// without reaching it.
    /// </summary>
    float ReturnBlockDamage(int value)
    {
        return 1 - 1000f / (value + 1000f);
    }
    /// <summary>
    /// After 0.5 s the number stops following the unit and drifts up 1 to 1.5 units. It drifts 0.1
    /// to 0.7 units sideways toward the side it spawned on. An offset of exactly 0 drifts left.
    /// </summary>
    IEnumerator DelayFlyHealth(GameObject temp,float rdPos)
    {
        yield return new WaitForSeconds(0.5f);
        temp.transform.parent = null;
        float rd = 0;
        if (rdPos > 0)
            rd = Random.Range(0.1f, 0.7f);
        else
            rd = Random.Range(-0.1f, -0.7f);
        temp.transform.DOMove(new Vector2(temp.transform.position.x + rd, temp.transform.position.y + Random.Range(1f, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Applies a knockback reaction from another unit. In PvP, types 0, 2 and 3 are first mapped to
    /// 4, 5 and 6. Nothing happens during a skill. Type 4 staggers the unit unless it is already
    /// falling. Types 5 and 6 launch it. The unit turns to face the attacker and is pushed away
    /// from it. Equal x positions give no turn and no push.
    /// </summary>
    public void GetHitEnemy(int beHitTypeValue,GameObject enemy)
    {
        if(isPvP)
        {
            if (beHitTypeValue == 0)
            {
                beHitTypeValue = 4;
            }
            else if (beHitTypeValue == 2)
            {
                beHitTypeValue = 5;
            }
            else if (beHitTypeValue == 3)
            {
                beHitTypeValue = 6;
            }
        }
        if (!isSkill)
        {
            if (beHitTypeValue == 4)
            {
                if (!isFall)
                {
                    isHurt = true;
                    isAttack = false;
                    SetAnim(hurt, false);
                    if (enemy.transform.position.x<transform.position.x)
                    {
                        anim.skeleton.FlipX = true;
                        transform.DOMoveX(transform.position.x + 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                    else if(enemy.transform.position.x > transform.position.x)
                    {
                        anim.skeleton.FlipX = false;
                        transform.DOMoveX(transform.position.x - 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
            else if (beHitTypeValue == 5)
            {
                isFall = true;
                isAttack = false;
                SetAnim(hatTungManh, false);
                if (enemy.transform.position.x < transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    // Type 5 pushes 2 units and type 6 pushes 1.5, both over 0.7 s. The stagger
                    // pushes 0.3 over 0.5 s.
                    transform.DOMoveX(transform.position.x + 2, 0.7f).SetEase(Ease.Linear);
                }
                else if (enemy.transform.position.x > transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 2, 0.7f).SetEase(Ease.Linear);
                }
            }
            else if (beHitTypeValue == 6)
            {
                isFall = true;
                isAttack = false;
                SetAnim(hatTungNhe, false);
                if (enemy.transform.position.x < transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    transform.DOMoveX(transform.position.x + 1.5f, 0.7f).SetEase(Ease.Linear);
                }
                else if (enemy.transform.position.x > transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 1.5f, 0.7f).SetEase(Ease.Linear);
                }
            }
        }
    }

    public void SetAnimHit()
    {
        animHit.SetTrigger("Hit");
    }

    /// <summary>
    /// Code 5 waits 0.4 to 0.6 s and code 6 waits 0.2 to 0.4 s before standing up. Any other code
    /// does nothing.
    /// </summary>
    IEnumerator DelayStandUp(int value)
    {
        if (value == 5)
        {
            yield return new WaitForSeconds(Random.Range(0.4f,0.6f));
            SetAnim(standUp, false);
        }
        else if(value==6)
        {
            yield return new WaitForSeconds(Random.Range(0.2f,0.4f));
            SetAnim(standUp, false);
        }
    }
    /// <summary>
    /// The integer range gives 0 to 4, so beHitEffect needs at least five entries. The last effect
    /// lives 0.5 s and the others 0.267 s.
    /// </summary>
    void SpawnBeHitEffect(Vector2 pos)
    {
        int rd = Random.Range(0, 5);
        GameObject go = Instantiate(_Game.beHitEffect[rd],
            new Vector2(pos.x,pos.y+1), Quaternion.identity);
        if(rd==4)
            Destroy(go, 0.5f);
        else
            Destroy(go, 0.267f);
    }

    /// <summary>
    /// Level-up is checked before anything is added. The call that fills the bar only fills it; the
    /// next call performs the level-up and adds nothing. Experience is split by living unit count.
    /// One unit gets all of it, doubled when vip is 1. Two units each get half, so 40 gives 20
    /// each. Other counts add nothing.
    /// </summary>
    public void GetExp(float exp)
    {
        if (expNow >= maxExpLevelUp)
        {
            expNow = 0;
            expBarTween.Kill(false);
            expBarImage.fillAmount = 0;
            // The reset value of 0 is saved before the level is raised and reloaded.
            DataControl.Instance.SetExp(Index-1, (int)expNow);
            DataControl.Instance.SetLevel(Index - 1);
            lv = DataControl.Instance.GetLevel(Index - 1);
            maxExpLevelUp = HeroRecipe.Instance.getMaxExpValue(Index - 1, lv);
            levelText.text = lv.ToString();
            GameObject temp = Instantiate(levelUpPrefab, transform.position, Quaternion.identity);
            Destroy(temp, 0.633f);
            AudioManager.Instance.PlayAudioLevelUp();
        }
        else
        {
            if (_UIGame.lstTrooper.Count == 1)
            {
                if(DataControl.Instance.vip==1)
                    expNow += (exp*2);
                else
                    expNow += exp;
                // The game total counts the base amount, not the doubled one.
                _Game.countExp += (int)exp;
                if (TutorialIndex.Instance.isTut)
                    _TutGame.countExp += (int)exp;
            }
            else if (_UIGame.lstTrooper.Count == 2)
            {
                expNow += (exp / 2);
                _Game.countExp += (int)(exp/2);
            }
            if (expBarTween != null)
                expBarTween.Complete();
            expBarTween = expBarImage.DOFillAmount(expNow / maxExpLevelUp, 0.5f);
            // The saved value is truncated to an integer: 20.5 is stored as 20 while expNow keeps
            // the fraction.
            DataControl.Instance.SetExp(Index-1,(int)expNow);
        }
    }
    public void SaveItem(int idItem)
    {
        // Stores one of the item and records it for the UI. Ids 4 to 7 also add 1 to mission 5.
        DataControl.Instance.SetItem(idItem, 1, 0, 0);
        _UIGame.lstItemRecived.Add(idItem);
        if(idItem==4||idItem==5||idItem==6||idItem==7)
            DataControl.Instance.SetMission(5, 1); //nhiem vu thu tuong linh huyet
    }
    void Healing()
    {
        // Regeneration ticks at most once every 10 seconds and only while alive and below the
        // health captured at load. maxHealthCheck is that captured value, not the rebuilt
        // maxHealthPlayer.
        if (hoiMau > 0 && !isDie && healthNow< maxHealthCheck && Time.time >= nextHealTime)
        {
            nextHealTime = Time.time + 10f;
            // Healing is capped at the loaded health. With a ceiling of 1000, health 950 and
            // hoiMau 80, the popup shows +50 and health becomes 1000. From 800 it shows +80 and
            // becomes 880.
            if (healthNow + hoiMau >= maxHealthCheck)
            {
                if(maxHealthCheck-healthNow>0)
                    SpawnHealing((int)(maxHealthCheck - healthNow));
                healthNow = maxHealthCheck;
                if (healthBarTween != null)
                    healthBarTween.Complete();
                healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
            }
            else
            {
                SpawnHealing(hoiMau);
                healthNow += hoiMau;
                if (healthBarTween != null)
                    healthBarTween.Complete();
                healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
            }
        }
    }
    /// <summary>
    /// Spawns a +value popup at z -1 with sorting order 20. It follows the unit and rises 1 unit
    /// over 0.7 s, when it is destroyed.
    /// </summary>
    void SpawnHealing(int _health)
    {
        GameObject temp = Instantiate(_UIGame.healingPrefab, 
            new Vector3(transform.position.x, transform.position.y + 1.5f, -1),
            Quaternion.identity);
        temp.GetComponent<MeshRenderer>().sortingOrder = 20;
        temp.transform.SetParent(transform);
        temp.GetComponent<TextMesh>().text = "+" + _health.ToString();
        temp.transform.DOMoveY(temp.transform.position.y + 1f, 0.7f);
        Destroy(temp, 0.7f);
    }
}
