/*
 * Drives one computer-controlled hero in a PvP match. At Start it parses the competitor's item,
 * skill and rune JSON at posInList. From that it builds health, damage, armor, crit, eight bonus
 * stats, skill damages, reach and cooldowns, and it adds itself to the UI controller's lstEnemy.
 * While alive, Update retargets to the nearest lstTrooper entry, walks toward it and, once in
 * reach, rolls a basic attack or a ready skill. Spine events then enable the redBox or beHitBox
 * collider and, after a short delay, apply damage or knockback to the PlayerControl objects held
 * in the UI controller's hit lists. Complete callbacks clear the isSkill, isAttack, isAttacking,
 * isHurt and isFall flags that gate movement, while incoming hits arrive through SetHealth or
 * SetHealthPD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class PvPPlayerControl : MonoBehaviour
{
    /// <summary>
    /// Index is a one-based hero number. GetData and GetDamageData_Boss_PvP read lstInfo[Index -
    /// 1], and Start and GetDamageData_Boss_PvP choose per-hero delay and table offsets only for
    /// values 1 to 5. SoundEvent and the UI cooldown call also pass it on.
    /// </summary>
    [Header("Index")]
    public int Index;

    /// <summary>
    /// Set once health reaches zero. From then on Update returns at once and SetAnim ignores every
    /// request, so the die clip must be started before this flag is raised.
    /// </summary>
    private bool isDie;

    /// <summary>
    /// Index into DataControl.Instance._getEnemy_PvP_Mode.listCompetitor. GetData and
    /// GetDamageData_Boss_PvP both parse that entry's JSON, so it has to be set before Start runs.
    /// </summary>
    public int posInList;

    /// <summary>
    /// Spine clip names compared by SetAnim and AnimComplete. AnimComplete tells clips apart only
    /// by these strings in an else-if chain, so two fields holding the same name would both be
    /// handled by the earlier branch.
    /// </summary>
    [Header("NameAnim")]
    protected string stand = "daiji";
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
    /// <summary>
    /// No initializer here. ComputerMove plays it while walking, and SetAnim gives it a 1.3 time
    /// scale.
    /// </summary>
    [Header("NameAnim")]
    protected string move;
    [Header("NameAnim")]
    protected string hatTungNhe = "jifei";
    [Header("NameAnim")]
    protected string hatTungManh = "fukong";
    [Header("NameAnim")]
    protected string hurt = "jitui";
    [Header("NameAnim")]
    protected string standUp = "qishen";

    /// <summary>
    /// playerSpeed is set to 0 on death, and computerSpeed is the world units per second
    /// ComputerMove walks at. The clamp pair bounds transform.position.x in PlayerClampX every
    /// frame.
    /// </summary>
    [Header("Move")]
    public float playerSpeed = 4f;
    public float computerSpeed = 3.5f;
    public float minclampX = -6f;
    public float maxClampX = 12f;

    /// <summary>
    /// Found in Start and used as the shared hub: the lstTrooper target list, the hit lists read by
    /// SetDameScale and SetEnemyBeHitType, the miss and heal text prefabs, and the skill cooldown
    /// display.
    /// </summary>
    [Header("Head")]
    protected UIGamePlayController _UIGame;
    private CameraControl _Camera;
    [HideInInspector]
    public GameManager _Game;
    /// <summary>
    /// SkeletonAnimation on this object. Start subscribes to its Complete and Event callbacks, and
    /// the FlipX flag on its skeleton is the facing that SetFace, MoveX and GetHitEnemy read and
    /// write.
    /// </summary>
    protected SkeletonAnimation anim;
    public Animator animHit;
    public GameObject target;

    /// <summary>
    /// Overwritten in SetDameData from HeroRecipe. ComputerMove walks until the target is within it
    /// and then rolls an action; minDistanceSkill is filled from the next three distance rows.
    /// </summary>
    public float minDistanceAttack = 2f;
    public float[] minDistanceSkill = new float[3];

    public float maxCoolDownMove = 0.15f;

    /// <summary>
    /// isAttack means an action was chosen; it keeps ComputerMove idle and the hero facing the
    /// target. isAttacking blocks a new roll until a Complete callback clears it. When isButtonDown
    /// is true, AnimComplete does not return to stand after an attack clip.
    /// </summary>
    [Header("PlayerAttack")]
    public bool isButtonDown;
    public bool isAttack;
    public bool isAttacking;

    protected int countAttack;
    protected float coolDownTimeIsPlayerAttack;

    /// <summary>
    /// Loaded with maxTimeDelayAttack each time an attack clip completes. Update swaps a
    /// still-showing attack clip for stand only once it is at or below zero. maxTimeDelayAttack
    /// stays 0 for an Index outside 1 to 5.
    /// </summary>
    public float timeDelayAttack;
    private float maxTimeDelayAttack;

    protected float coolDownMove;


    /// <summary>
    /// Their BoxCollider2D components are enabled by attack clips, skills and the DamageScale and
    /// EnemyBeHitType events. They are disabled again after SetDameScale or SetEnemyBeHitType has
    /// handled its list, or when a skill clip completes.
    /// </summary>
    public GameObject redBox;
    public GameObject beHitBox;

    public bool isMove;

    [Header("PlayerSkill")]
    public bool isSkill;

    /// <summary>
    /// Gap before the AI may act again. It is set to maxCoolDownTimeIsComAttack, 0.5 s, after each
    /// skill clip and counted down by CountDownComAttackAndSkill.
    /// </summary>
    [Header("ComAi")]
    public float coolDownTimeIsComAttack;
    protected float maxCoolDownTimeIsComAttack = 0.5f;

    /// <summary>
    /// Starts at zero for all three entries, so every skill is ready at spawn. The matching maxima
    /// are read from DataControl skill rows in SetDameData.
    /// </summary>
    private float[] coolDownTimeComSkill = new float[3];
    protected float[] maxCoolDownTimeComSkill = new float[3];


    /// <summary>
    /// Half the summed attack stat from GetData, which SetDameData scales into DamageBasic and
    /// DamageSkill. DamageNow holds whichever of these SetDameScale picked by skillNumber, where 0
    /// is the basic attack and 1 to 3 are skills.
    /// </summary>
    [Header("SetDame")]
    public float damagePlayer;

    public float DamageNow;
    public float DamageBasic;
    public int skillNumber = 0;

    public float[] DamageSkill = new float[3];

    /// <summary>
    /// flyHealth is the floating damage text prefab; SetHealth and SetHealthPD set its TextMesh to
    /// the damage taken. healthBarImage.fillAmount is the bar ratio those methods and Healing
    /// tween.
    /// </summary>
    [Header("SetHealth")]
    public GameObject flyHealth;
    public Image healthBarImage;
    public float healthNow;
    public float armorPlayer;
    public float critPlayer;
    /// <summary>
    /// Set in GetData, then recomputed on every hit from healthNow and the bar's current fill, for
    /// example 600 / 0.6 = 1000.
    /// </summary>
    [HideInInspector]
    public float maxHealthPlayer;

    /// <summary>
    /// The latest fill tween. SetHealth, SetHealthPD and Healing complete it before starting a new
    /// one, and death kills it.
    /// </summary>
    public Tween healthBarTween;

    [Header("Hurt")]
    public bool isHurt;
    public bool isFall;

    /// <summary>
    /// Filled from the eight sums GetRandomProperty returns, in index order 0 to 7 as listed here.
    /// hoiMau is the heal per tick, and neTranh and boQuaSatThuong feed ReturnBlockDamage.
    /// xuyenGiap is a chance in 1000, phanSatThuong is dealt back to attackers, and
    /// satThuongChiMang is added on a crit.
    /// </summary>
    [Header("Random Property")]
    public int hoiMau;
    public int coolDownSkill;
    public int crit;
    public int phanSatThuong;
    public int xuyenGiap;
    public int neTranh;
    public int boQuaSatThuong;
    public int satThuongChiMang;

    /// <summary>
    /// maxHealthCheck is the fixed cap set once in GetData, and Healing never raises healthNow
    /// above it. timeNow is the next Time.time at which Healing may fire; starting at 0 lets the
    /// first heal happen on the first frame health is below the cap.
    /// </summary>
    float maxHealthCheck;
    float timeNow;

    private static Dictionary<string, int> swapedRtargetIndex;

    private static Dictionary<string, int> swapedRtargetScaling;

    private static Dictionary<string, int> swapedRedIndex;

    private static Dictionary<string, int> swapedRedScaling;

    /// <summary>
    /// Order matters here. GetData must run before GetDamageData_Boss_PvP because SetDameData
    /// scales damagePlayer. It must also run before the maxHpPlayer sum, because healthNow is only
    /// set there.
    /// </summary>
    public virtual void Start()
    {
        this._UIGame = GameObject.FindObjectOfType<UIGamePlayController>();
        this._Camera = _UIGame._Camera;
        this._Game = GameObject.FindObjectOfType<GameManager>();
        this.anim = GetComponent<SkeletonAnimation>();
        // This registration is undone in SetHealth and SetHealthPD when health reaches zero.
        this._UIGame.lstEnemy.Add(this.gameObject);
        StartListenAnim();

        GetData();
        GetDamageData_Boss_PvP();

        _Game.maxHpPlayer += healthNow;

        // Per-hero pause after an attack clip before Update may switch back to stand. An Index
        // outside 1 to 5 leaves it at 0.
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
        }
    }

    /// <summary>
    /// Parses the competitor's itemData, skillData and runeData JSON into HeroSlots, HeroInfo and
    /// RuneData. Level and star come from this hero's lstInfo entry, and only the first rune level
    /// is used.
    /// </summary>
    private void GetData()
    {
        HeroSlots _heroSlot = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].itemData);
        HeroInfo _heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].skillData);
        RuneData _runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].runeData);

        int levelPlayer = _heroInfo.lstInfo[Index - 1].level;
        int starPlayer = _heroInfo.lstInfo[Index - 1].star;
        int levelRune = _runeData.level[0];

        int[] sumValueHero = SumValueIndexHero(Index - 1, levelPlayer, starPlayer, levelRune, _heroSlot);

        maxHealthPlayer = sumValueHero[0];
        // Integer division happens before the float store, so a summed attack of 101 gives
        // damagePlayer 50.
        damagePlayer = sumValueHero[1] / 2;
        armorPlayer = sumValueHero[2];
        critPlayer = sumValueHero[3];

        int[] randomProperties = GetRandomProperty(Index - 1, _heroSlot);

        hoiMau = randomProperties[0];
        coolDownSkill = randomProperties[1];
        crit = randomProperties[2];
        phanSatThuong = randomProperties[3];
        xuyenGiap = randomProperties[4];
        neTranh = randomProperties[5];
        boQuaSatThuong = randomProperties[6];
        Debug.Log(boQuaSatThuong);
        satThuongChiMang = randomProperties[7];

        // critPlayer ends as item, base and rune crit plus the bonus crit, for example 300 + 20 =
        // 320.
        critPlayer += crit;

        // Health starts full, and maxHealthCheck keeps this starting max even after hits recompute
        // maxHealthPlayer.
        healthNow = maxHealthPlayer;
        maxHealthCheck = maxHealthPlayer;
    }

    /// <summary>
    /// Picks two table offsets by Index: the distance base steps by 4 per hero and the skill row is
    /// one past it. So Index 3 reads distances 8 to 11 and cooldown rows 9 to 11, then hands the
    /// three skill levels to SetDameData.
    /// </summary>
    public void GetDamageData_Boss_PvP()
    {
        int _skillDistance = 0;
        int _skillData = 0;

        switch (Index)
        {
            case 1:
                _skillDistance = 0;
                _skillData = 1;
                break;
            case 2:
                _skillDistance = 4;
                _skillData = 5;
                break;
            case 3:
                _skillDistance = 8;
                _skillData = 9;
                break;
            case 4:
                _skillDistance = 12;
                _skillData = 13;
                break;
            case 5:
                _skillDistance = 16;
                _skillData = 17;
                break;
        }

        // The skill levels come from the competitor's skillData, as GetData's level and star do.
        HeroInfo _heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[posInList].skillData);
        int levelSkill1 = _heroInfo.lstInfo[Index - 1].levelSkill1;
        int levelSkill2 = _heroInfo.lstInfo[Index - 1].levelSkill2;
        int levelSkill3 = _heroInfo.lstInfo[Index - 1].levelSkill3;

        SetDameData(levelSkill1, levelSkill2, levelSkill3, _skillDistance, _skillData);
    }

    /// <summary>
    /// Skill id 0 at level 1 is the basic attack, and ids 1 to 3 use the hero's skill levels.
    /// Distances use _skillDistance for the basic attack and the next three rows for skills.
    /// Cooldowns read Skill[_skillData + i] for i from 0 to 2, so _skillData 5 reads rows 5, 6 and
    /// 7.
    /// </summary>
    void SetDameData(int levelSkill1, int levelSkill2, int levelSkill3, int _skillDistance, int _skillData)
    {
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);

        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, levelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, levelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, levelSkill3);

        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(_skillDistance);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 1);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 2);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(_skillDistance + 3);

        for (int i = 0; i < 3; ++i)
        {
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + _skillData].CD;
        }
    }

    /// <summary>
    /// Linear scan of lstTrooper for the smallest 2D distance; the strict comparison keeps the
    /// first of equally near entries. When the list is empty, target keeps its previous value.
    /// </summary>
    void UpdateTarget()
    {
        if (_UIGame.lstTrooper.Count > 0)
        {
            float shortestDistance = Mathf.Infinity;
            GameObject nearestEnemy = null;

            for (int i = 0; i < _UIGame.lstTrooper.Count; ++i)//enemy
            {
                float distanceToEnemy = Vector2.Distance(transform.position, _UIGame.lstTrooper[i].transform.position);
                if (distanceToEnemy < shortestDistance)
                {
                    shortestDistance = distanceToEnemy;
                    nearestEnemy = _UIGame.lstTrooper[i];

                }
            }
            if (nearestEnemy != null)
            {
                target = nearestEnemy;
            }
        }
    }

    /// <summary>
    /// Per-frame order: retarget; then AI move and skill cooldown ticks, only when a target exists;
    /// then clamp and the combo hook; then the attack-clip fallback and healing. The three
    /// CountDownComSkill results are discarded, because they are called here only to tick their
    /// timers.
    /// </summary>
    public virtual void Update()
    {
        // A dead hero no longer moves, picks skills or heals.
        if (isDie)
            return;
        UpdateTarget();

        if (target != null)
        {
            ComputerMove();
            CountDownComSkill1();
            CountDownComSkill2();
            CountDownComSkill3();
            if (isAttack)
            {
                Vector2 dir = (Vector2)(target.transform.position - transform.position);
                SetFace(dir);
            }
        }

        PlayerClampX();
        ComboAttack();

        // Once the post-attack pause has elapsed and no action is chosen, a still-playing attack
        // clip is replaced by the looping stand clip.
        if (timeDelayAttack <= 0 && isAttack == false)
        {
            if (anim.AnimationName == attack1 || anim.AnimationName == attack2 || anim.AnimationName == attack3 || anim.AnimationName == attack4 || anim.AnimationName == attack5)
            {
                SetAnim(stand, true);
            }
        }
        Healing();

    }

    /// <summary>
    /// Nothing happens while hurt, falling, using a skill or committed to an attack. While the
    /// shared gap is still counting down, the hero faces the target and stands. Once the gap is
    /// over, it walks straight at the target until within minDistanceAttack and then rolls one
    /// action.
    /// </summary>
    public virtual void ComputerMove()
    {
        if (!isHurt && !isFall && !isSkill && !isAttack)
        {
            if (CountDownComAttackAndSkill())
            {
                if (Vector2.Distance(transform.position, target.transform.position) > minDistanceAttack && isAttacking == false)
                {
                    Vector2 dir = (Vector2)(target.transform.position - transform.position);
                    // The direction is normalized, so speed is computerSpeed units per second
                    // whatever the distance; for example, 3.5 × 0.02 s gives 0.07 units in one
                    // frame.
                    transform.Translate(dir.normalized * computerSpeed * Time.deltaTime);
                    SetAnim(move, true);
                }
                else if (Vector2.Distance(transform.position, target.transform.position) <= minDistanceAttack && isAttacking == false)
                {
                    RandomComAttackAndSkill();
                    // Set right after the roll so the next frame does not roll again. The Complete
                    // callbacks for skills, hurt, standUp and stand clear it.
                    isAttacking = true;
                }
            }
            else
            {
                SetFace((Vector2)(target.transform.position - transform.position));
                SetAnim(stand, true);
            }

        }
    }

    /// <summary>
    /// FlipX is false for a positive x direction and true for a negative one, and a zero x keeps
    /// the current facing. GetHitEnemy uses the same convention to face the attacker.
    /// </summary>
    void SetFace(Vector2 dir)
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

    /// <summary>
    /// With the default limits, x 13 becomes 12 and x -7 becomes -6, and y is unchanged. Assigning
    /// a Vector2 to position also sets z to 0.
    /// </summary>
    void PlayerClampX()
    {
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, minclampX, maxClampX), transform.position.y);
    }

    /// <summary>
    /// EndListenAnim is the matching unsubscribe for the same two handlers.
    /// </summary>
    private void StartListenAnim()
    {
        anim.state.Complete += AnimComplete;
        anim.state.Event += OnEvent;
    }
    private void EndListenAnim()
    {
        anim.state.Complete -= AnimComplete;
        anim.state.Event -= OnEvent;
    }

    /// <summary>
    /// Returns without change when dead, or when name is already the current clip, so calls
    /// repeated every frame do not restart a loop. Attack clips play at 1.1 speed and enable
    /// redBox, move plays at 1.3, and all others at 1. Only track 0 is used.
    /// </summary>
    public virtual void SetAnim(string name, bool loop)
    {
        if (!isDie)
        {
            if (anim.AnimationName != name)
            {
                if (name == attack1 || name == attack2 || name == attack3 || name == attack4 || name == attack5)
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
    }

    /// <summary>
    /// Spine raises Complete at the end of each play, including each loop of a looping clip, so the
    /// stand branch keeps clearing the flags while idle. Attack completions count combo hits and
    /// start the post-attack pause. Skill completions end the action, restart that skill's cooldown
    /// and the 0.5 s gap, and disable redBox.
    /// </summary>
    public virtual void AnimComplete(TrackEntry entry)
    {
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3 || entry.Animation.Name == attack4 || entry.Animation.Name == attack5)
        {
            countAttack++;
            if (isButtonDown == false)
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
        }else if (entry.Animation.Name == skill3)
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
            // The object is destroyed 2 s after the die clip ends.
            Destroy(gameObject, 2f);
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
            // The stand-up clip only starts after DelayStandUp's random wait; its own completion
            // is what clears isHurt and isFall.
            StartCoroutine(DelayStandUp(5));        // 0.4 - 0.6
        }
        else if (entry.Animation.Name == hatTungNhe)
        {
            StartCoroutine(DelayStandUp(6));        // 0.2 - 0.4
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
    /// Dispatches on the Spine event name; names not listed here are ignored.
    /// </summary>
    public virtual void OnEvent(TrackEntry entry, Spine.Event e)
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
    /// e.Int is in hundredths of a unit, moved over 0.03 s along the facing. For example, Int 50
    /// moves 0.5 units, to the left when FlipX is true.
    /// </summary>
    private void MoveX(Spine.Event e)
    {
        int moveValue = e.Int;

        if (anim.skeleton.FlipX == true)
        {
            transform.DOMoveX(transform.position.x - moveValue / 100f, 0.03f).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOMoveX(transform.position.x + moveValue / 100f, 0.03f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Only Int values 6 to 10 and 12 to 15 call a camera method, and 11 and any other value call
    /// none. After the branch, WhiteScreenHidden and RedScreenHidden are called for every event.
    /// </summary>
    private void EventData(Spine.Event e)
    {
        if (e.Int == 6)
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

    private void SoundEvent(Spine.Event e)
    {
        AudioManager.Instance.PlayPlayerAudio(Index, e.String);
    }
    /// <summary>
    /// The event string is the scale factor later passed to GameDamageCalculationFormula. redBox
    /// stays enabled during the 0.1 s before SetDameScale reads and clears
    /// _UIGame.lstEnemySetDamageScale_PvP.
    /// </summary>
    private void DamageScale(Spine.Event e)
    {
        redBox.GetComponent<BoxCollider2D>().enabled = true;
        // The event string is written with a dot, whatever the device's language.
        StartCoroutine(DelaySetDamageScale(float.Parse(e.String, System.Globalization.CultureInfo.InvariantCulture)));
    }
    /// <summary>
    /// Same pattern as DamageScale, with beHitBox, a 0.05 s wait and the knockback type taken from
    /// e.Int.
    /// </summary>
    private void EnemyBeHitType(Spine.Event e)
    {
        beHitBox.GetComponent<BoxCollider2D>().enabled = true;
        StartCoroutine(DelaySetEnemyBeHitType(e.Int));
    }

    /// <summary>
    /// Each call subtracts Time.deltaTime while time remains and returns false, including on the
    /// call that crosses zero; true comes on the next call. From 0.12 with 0.05 s frames, the
    /// values are 0.07, 0.02 and -0.03, all false, and then true. CoolDownMove,
    /// CountDownComAttackAndSkill and the CountDownComSkill methods follow the same pattern.
    /// </summary>
    public bool CountDownTimeDelayAttack()
    {
        if (timeDelayAttack > 0)
        {
            timeDelayAttack -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }

    private bool CoolDownMove()
    {
        if (coolDownMove > 0)
        {
            coolDownMove -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty virtual hooks; Update calls ComboAttack every frame.
    /// </summary>
    public virtual void PlayerAttack()
    {

    }
    public virtual void ComboAttack()
    {

    }

    /// <summary>
    /// Resets the combo count to zero once coolDownTimeIsPlayerAttack has run out.
    /// </summary>
    void CountDownTimePlayerAttack()
    {
        if (coolDownTimeIsPlayerAttack > 0)
        {
            coolDownTimeIsPlayerAttack -= Time.deltaTime;
        }
        else
        {
            countAttack = 0;
        }
    }
    /// <summary>
    /// skillNumber tells SetDameScale to use DamageSkill[0]. isSkill blocks ComputerMove and makes
    /// GetHitEnemy ignore knockback until the non-looping clip's Complete callback clears it.
    /// PlayerSkill2 and PlayerSkill3 differ only in the skill number and the clip.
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

    private bool CountDownComAttackAndSkill()
    {
        if (coolDownTimeIsComAttack > 0)
        {
            coolDownTimeIsComAttack -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// kiem tra xem skill 1 co dc su dung ko, dung thi return true, chua co the su dung return fale
    /// </summary>
    /// <returns></returns>
    private bool CountDownComSkill1()
    {
        // Update ticks this every frame, and RandomComAttackAndSkill calls it again when case 1
        // comes up. In that frame a timer still above zero drops by a second deltaTime and the
        // roll falls back to a basic attack.
        if (coolDownTimeComSkill[0] > 0)
        {
            coolDownTimeComSkill[0] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// kiem tra xem skill 2 co dc su dung ko, dung thi return true, chua co the su dung return fale
    /// </summary>
    /// <returns></returns>
    private bool CountDownComSkill2()
    {
        if (coolDownTimeComSkill[1] > 0)
        {
            coolDownTimeComSkill[1] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// kiem tra xem skill 3 co dc su dung ko, dung thi return true, chua co the su dung return fale
    /// </summary>
    /// <returns></returns>
    private bool CountDownComSkill3()
    {
        if (coolDownTimeComSkill[2] > 0)
        {
            coolDownTimeComSkill[2] -= Time.deltaTime;
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Random.Range with ints excludes the max, so 0 to 3 each come up about one time in four. 0
    /// picks a basic attack, and 1 to 3 try that skill, falling back to a basic attack while it is
    /// cooling down. A used skill restarts its cooldown at once and informs the UI through
    /// GetCoolDoownTime; its Complete callback restarts the cooldown again.
    /// </summary>
    private void RandomComAttackAndSkill()
    {
        int randomValue = Random.Range(0, 4);
        switch (randomValue)
        {
            case 0:
                isAttack = true;
                skillNumber = 0;
                break;
            case 1:
                if (CountDownComSkill1() == true)
                {
                    PlayerSkill1();
                    coolDownTimeComSkill[0] = maxCoolDownTimeComSkill[0];
                    _UIGame.GetCoolDoownTime(Index, 1);
                }
                else
                {
                    isAttack = true;
                }
                break;
            case 2:
                if (CountDownComSkill2() == true)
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
                if (CountDownComSkill3() == true)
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
        }
    }

    /// <summary>
    /// skillNumber picks DamageNow, and a value outside 0 to 3 keeps the previous one. Each listed
    /// object with a PlayerControl takes one hit; then the list is cleared and redBox disabled, and
    /// redBox is disabled in the empty case too.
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

        if (_UIGame.lstEnemySetDamageScale_PvP.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetDamageScale_PvP.Count; ++i)
            {
                if (_UIGame.lstEnemySetDamageScale_PvP[i] != null && _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>() != null)
                {
                    float[] hitInfo = new float[2];

                    // Armor is ignored when the roll in [0,1000) falls below xuyenGiap, a
                    // xuyenGiap-in-1000 chance.
                    int pierceRoll = UnityEngine.Random.Range(0, 1000);
                    if (pierceRoll < xuyenGiap)
                    {
                        hitInfo =
                            HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow,
                            DamageBasic,
                            critPlayer,
                            0f,
                            damageScaleValue);
                    }
                    else
                    {
                        float armorCaculScale = _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>().armorPlayer;
                        hitInfo =
                         HeroRecipe.Instance.GameDamageCalculationFormula(DamageNow,
                            DamageBasic,
                            critPlayer,
                            armorCaculScale,
                            damageScaleValue);
                    }

                    // hitInfo[0] is the damage and hitInfo[1] a crit flag, where 2 adds
                    // satThuongChiMang after rounding. For example, 123.6 rounds to 124, and
                    // adding 30 gives 154.
                    float totalHit = Mathf.Round(hitInfo[0]);

                    if ((int)hitInfo[1] == 2)
                    {
                        totalHit += satThuongChiMang;
                    }

                    _UIGame.lstEnemySetDamageScale_PvP[i].GetComponent<PlayerControl>().SetHealth(totalHit, this.gameObject, (int)hitInfo[1]);

                    SpawnBeHitEffect(_UIGame.lstEnemySetDamageScale_PvP[i].transform.position);

                }
            }
            // Clearing the list keeps the next DamageScale event from hitting these same entries
            // again.
            _UIGame.lstEnemySetDamageScale_PvP.Clear();
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            redBox.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DelaySetDamageScale(float damageScaleValue)
    {
        yield return new WaitForSeconds(0.1f);
        SetDameScale(damageScaleValue);
    }

    /// <summary>
    /// Each non-null entry's PlayerControl gets GetHitEnemy with this object as the attacker. The
    /// list is then cleared and beHitBox disabled, and beHitBox is disabled in the empty case too.
    /// </summary>
    void SetEnemyBeHitType(int beHitTypeValue)
    {
        if (_UIGame.lstEnemySetEnemyBeHitType_PvP.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemySetEnemyBeHitType_PvP.Count; ++i)
            {
                if (_UIGame.lstEnemySetEnemyBeHitType_PvP[i] != null)
                {
                    _UIGame.lstEnemySetEnemyBeHitType_PvP[i].GetComponent<PlayerControl>().GetHitEnemy(beHitTypeValue, this.gameObject);
                }
            }
            _UIGame.lstEnemySetEnemyBeHitType_PvP.Clear();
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
    /// Called by attackers with the damage already worked out. hitRate in [0,1] must exceed
    /// ReturnBlockDamage(neTranh) to land, so neTranh 250 gives a dodge chance of 250 / 1250 = 0.2.
    /// </summary>
    public void SetHealth(float damageEnemy, GameObject enemy, int isCrit)
    {
        float armorCal = enemy.GetComponent<PlayerControl>().armorPlayer;
        float hitRate = UnityEngine.Random.Range(0f, 1f);

        if (hitRate > ReturnBlockDamage(neTranh))
        {
            SpawnBeHitEffect(this.transform.position);

            // Completes the previous bar tween first, so the fill read below is where the last hit
            // left it and that tween cannot finish later and overwrite the new fill value.
            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }
            // Recovers the max from the current ratio; for example, healthNow 600 at fill 0.6
            // gives 1000. The new fill below is healthNow divided by that value.
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;

            // When above zero, the attacker takes a counter-hit built from phanSatThuong as both
            // damage inputs, with crit 1, the attacker's armor and scale 1, applied through its
            // PlayerControl.SetHealth.
            if (phanSatThuong > 0)
            {
                float[] dealhitInfo = HeroRecipe.Instance.GameDamageCalculationFormula(
                    phanSatThuong,
                    phanSatThuong,
                    1,
                    armorCal,
                    1);
                enemy.GetComponent<PlayerControl>().SetHealth(dealhitInfo[0], this.gameObject, 1);
            }
            // The flat block is boQuaSatThuong times its own ReturnBlockDamage ratio, truncated:
            // 500 × 500 / 1500 = 166.67, which becomes 166, so a 300 hit deals 134. Any result of
            // zero or less becomes 1, so a landed hit costs at least 1 health.
            int fixedNumBlock = (int)(ReturnBlockDamage(boQuaSatThuong) * boQuaSatThuong);
            // damageEnemy is the hit as the attacker figured it, with its skill, its crit and this
            // hero's armor.
            int hitDamage = (int)(damageEnemy - fixedNumBlock);
            if (hitDamage <= 0)
            {
                hitDamage = 1;
            }
            healthNow -= hitDamage;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);

            // The text starts up to 0.5 units to either side and 2 units above, and is parented so
            // it follows the hero. After 0.5 s DelayFlyHealth detaches and moves it, and it is
            // destroyed at 1.5 s.
            float rdPos = UnityEngine.Random.Range(-0.5f, 0.5f);
            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2f), Quaternion.identity);
            temp.GetComponent<MeshRenderer>().sortingOrder = 20;
            temp.transform.SetParent(this.transform);
            temp.GetComponent<TextMesh>().text = hitDamage.ToString();

            StartCoroutine(DelayFlyHealth(temp, rdPos));
            Destroy(temp, 1.5f);

            // On death the overlays are hidden, the tween is killed and the hero is removed from
            // lstEnemy. The die clip starts before isDie is set, because SetAnim refuses every
            // request once isDie is true.
            if (healthNow <= 0)
            {
                healthBarImage.fillAmount = 0f;
                _Camera.BlackScreenHidden();
                _Camera.WhiteScreenHidden();
                _Camera.RedScreenHidden();

                playerSpeed = 0;
                healthBarTween.Kill();
                _UIGame.lstEnemy.Remove(this.gameObject);
                SetAnim(die, false);
                isDie = true;
            }
        }
        else
        {//né tránh
            // The miss text rises 1.5 units over 0.7 s and is destroyed as it arrives.
            GameObject temp = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
            temp.transform.SetParent(this.transform);
            temp.transform.DOMoveY(temp.transform.position.y + 1.5f, 0.7f);
            Destroy(temp, 0.7f);
        }
    }

    /// <summary>
    /// Equals value / (value + 1000): 0 gives 0, 250 gives 0.2, 1000 gives 0.5, and the result
    /// approaches 1 as value grows.
    /// </summary>
    private float ReturnBlockDamage(int value)
    {
        return 1f - 1000f / (value + 1000f);
    }

    /// <summary>
    /// Same flow as SetHealth, with three differences. The dodge roll is an integer in [0,1000)
    /// that must exceed neTranh, so neTranh 100 dodges on 0 to 100, a chance of 101 in 1000.
    /// boQuaSatThuong is subtracted in full, for example 300 - 50 = 250, and no damage is dealt
    /// back.
    /// </summary>
    public void SetHealthPD(float damageEnemy, GameObject enemy, int isCrit)
    {
        float armorCal = enemy.GetComponent<PlayerControl>().armorPlayer;
        int hitRate = UnityEngine.Random.Range(0, 1000);
        if (hitRate > neTranh)
        {
            SpawnBeHitEffect(this.transform.position);

            if (healthBarTween != null)
            {
                healthBarTween.Complete();
            }
            maxHealthPlayer = healthNow / healthBarImage.fillAmount;

            int hitDamage = (int)(damageEnemy - boQuaSatThuong);
            if (hitDamage <= 0)
            {
                hitDamage = 1;
            }
            healthNow -= hitDamage;
            healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthPlayer, 0.5f);

            float rdPos = UnityEngine.Random.Range(-0.5f, 0.5f);
            GameObject temp = Instantiate(flyHealth, new Vector2(transform.position.x + rdPos, transform.position.y + 2f), Quaternion.identity);
            temp.GetComponent<MeshRenderer>().sortingOrder = 20;
            temp.transform.SetParent(this.transform);
            temp.GetComponent<TextMesh>().text = hitDamage.ToString();

            StartCoroutine(DelayFlyHealth(temp, rdPos));
            Destroy(temp, 1.5f);

            if (healthNow <= 0)
            {
                healthBarImage.fillAmount = 0f;
                _Camera.BlackScreenHidden();
                _Camera.WhiteScreenHidden();
                _Camera.RedScreenHidden();

                playerSpeed = 0;
                healthBarTween.Kill();
                _UIGame.lstEnemy.Remove(this.gameObject);
                SetAnim(die, false);
                isDie = true;
            }
        }
        else
        {//né tránh
            GameObject temp = Instantiate(_UIGame.missPrefab, new Vector2(transform.position.x, transform.position.y + 1.5f), Quaternion.identity);
            temp.transform.SetParent(this.transform);
            temp.transform.DOMoveY(temp.transform.position.y + 1.5f, 0.7f);
            Destroy(temp, 0.7f);
        }
    }

    /// <summary>
    /// After 0.5 s the text is unparented so the hero no longer carries it. It then drifts 0.1 to
    /// 0.7 units sideways, positive when rdPos was positive and drawn from the negative range
    /// otherwise, while rising 1 to 1.5 units over 0.5 s.
    /// </summary>
    IEnumerator DelayFlyHealth(GameObject temp, float rdPos)
    {
        yield return new WaitForSeconds(0.5f);
        temp.transform.parent = null;
        float rd = 0;
        if (rdPos > 0)
        {
            rd = UnityEngine.Random.Range(0.1f, 0.7f);
        }
        else
        {
            rd = UnityEngine.Random.Range(-0.1f, -0.7f);
        }
        temp.transform.DOMove(new Vector2(temp.transform.position.x + rd, temp.transform.position.y + UnityEngine.Random.Range(1.0f, 1.5f)), 0.5f).SetEase(Ease.Linear);
    }


    /// <summary>
    /// Type codes 0, 2 and 3 are remapped to 4, 5 and 6. Codes 4, 5 and 6 sent directly act the
    /// same, and any other value, such as 1, does nothing. While a skill is playing, every type is
    /// ignored.
    /// </summary>
    public void GetHitEnemy(int beHitTypeValue, GameObject enemy)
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

        if (isSkill == false)
        {
            // Type 4 plays the hurt clip, unless the hero is already falling, and slides 0.3 units
            // away over 0.5 s. The hero turns to face the attacker, so an attacker to the left
            // sets FlipX true and the slide goes right. If both share an x, neither facing nor
            // position changes.
            if (beHitTypeValue == 4)
            {
                if (isFall == false)
                {
                    isHurt = true;
                    isAttack = false;
                    SetAnim(hurt, false);
                    if (enemy.transform.position.x < this.transform.position.x)
                    {
                        anim.skeleton.FlipX = true;
                        transform.DOMoveX(transform.position.x + 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                    else if (enemy.transform.position.x > this.transform.position.x)
                    {
                        anim.skeleton.FlipX = false;
                        transform.DOMoveX(transform.position.x - 0.3f, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
            else if (beHitTypeValue == 5)
            {
                // Type 5 launches with hatTungManh and a 2 unit slide over 0.7 s; type 6 below
                // uses hatTungNhe and 1.5 units. Both set isFall, which blocks ComputerMove and
                // further type 4 reactions until standUp completes.
                isFall = true;
                isAttack = false;
                SetAnim(hatTungManh, false);
                if (enemy.transform.position.x < this.transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    transform.DOMoveX(transform.position.x + 2f, 0.7f).SetEase(Ease.Linear);

                }
                else if (enemy.transform.position.x > this.transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 2f, 0.7f).SetEase(Ease.Linear);
                }
            }
            else if (beHitTypeValue == 6)
            {
                isFall = true;
                isAttack = false;
                SetAnim(hatTungNhe, false);
                if (enemy.transform.position.x < this.transform.position.x)
                {
                    anim.skeleton.FlipX = true;
                    transform.DOMoveX(transform.position.x + 1.5f, 0.7f).SetEase(Ease.Linear);

                }
                else if (enemy.transform.position.x > this.transform.position.x)
                {
                    anim.skeleton.FlipX = false;
                    transform.DOMoveX(transform.position.x - 1.5f, 0.7f).SetEase(Ease.Linear);
                }
            }
        }
    }

    /// <summary>
    /// Fires the Hit trigger on the animHit Animator, which is separate from the Spine skeleton.
    /// </summary>
    public void SetAnimHit()
    {
        animHit.SetTrigger("Hit");
    }

    /// <summary>
    /// Only 5 and 6 are handled, and any other value ends the coroutine without standing up. If the
    /// hero died during the wait, SetAnim ignores the standUp request.
    /// </summary>
    IEnumerator DelayStandUp(int value)
    {
        if (value == 5)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.6f));
            SetAnim(standUp, false);
        }
        else if (value == 6)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.4f));
            SetAnim(standUp, false);
        }
    }

    /// <summary>
    /// Random.Range(0, 5) gives 0 to 4, so _Game.beHitEffect needs at least five entries. Entry 4
    /// lives 0.5 s and the rest 0.267 s, each spawned 1 unit above pos.
    /// </summary>
    void SpawnBeHitEffect(Vector2 pos)
    {
        int rd = UnityEngine.Random.Range(0, 5);
        GameObject temp = Instantiate(_Game.beHitEffect[rd], new Vector2(pos.x, pos.y + 1f), Quaternion.identity);
        if (rd == 4)
        {
            Destroy(temp, 0.5f);
        }
        else
        {
            Destroy(temp, 0.267f);
        }
    }

    /// <summary>
    /// Passes idItem to DataControl.SetItem, records it in the UI's lstItemRecived, and for ids 4
    /// to 7 also calls SetMission(5, 1).
    /// </summary>
    public void SaveItem(int idItem)
    {
        DataControl.Instance.SetItem(idItem, 1, 0, 0);
        _UIGame.lstItemRecived.Add(idItem);

        if (idItem == 4 || idItem == 5 || idItem == 6 || idItem == 7)
        {
            DataControl.Instance.SetMission(5, 1);
        }
    }

    /// <summary>
    /// Heals hoiMau every 10 s while health is below maxHealthCheck, the max health GetData sets.
    /// </summary>
    void Healing()
    {
        // Example with cap 1000 and hoiMau 80: at 950 health it shows +50 and fills to 1000, and
        // at 500 it shows +80 and reaches 580. The bar ratio here uses maxHealthCheck, and after
        // death Update returns before reaching Healing.
        if (hoiMau > 0 && healthNow < maxHealthCheck && Time.time >= timeNow)
        {
            // The next tick is scheduled before healing, so at most one heal happens per 10 s
            // whichever branch runs.
            timeNow = Time.time + 10f;
            if (healthNow + hoiMau >= maxHealthCheck)
            {
                if (maxHealthCheck - healthNow > 0)
                {
                    SpawnHealing((int)(maxHealthCheck - healthNow));
                }
                healthNow = maxHealthCheck;
                if (healthBarTween != null)
                {
                    healthBarTween.Complete();
                }
                healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
            }
            else
            {
                SpawnHealing(hoiMau);
                healthNow += hoiMau;
                if (healthBarTween != null)
                {
                    healthBarTween.Complete();
                }
                healthBarTween = healthBarImage.DOFillAmount(healthNow / maxHealthCheck, 0.5f);
            }
        }
    }

    /// <summary>
    /// The "+N" text appears at z -1, 1.5 units above the hero, and is parented so it follows it.
    /// It rises 1 unit over 0.7 s and is destroyed at that point.
    /// </summary>
    void SpawnHealing(int _health)
    {
        GameObject healingHealth = Instantiate(_UIGame.healingPrefab, new Vector3(transform.position.x, transform.position.y + 1.5f, -1f), Quaternion.identity);
        healingHealth.GetComponent<MeshRenderer>().sortingOrder = 20;
        healingHealth.transform.SetParent(this.transform);
        healingHealth.GetComponent<TextMesh>().text = "+" + _health.ToString();

        healingHealth.transform.DOMoveY(healingHealth.transform.position.y + 1.0f, 0.7f);
        Destroy(healingHealth, 0.7f);
    }

    /// <summary>
    /// Element-wise sum of item, base and rune stats in the order HP, attack, defence, crit, where
    /// idHero is zero-based. For example, 200 HP from items, 800 base and 50 from runes give 1050.
    /// Base stats are truncated to int before summing.
    /// </summary>
    public int[] SumValueIndexHero(int idHero, int level, int star, int levelRune, HeroSlots heroSlot)
    {
        int[] valueSumResult = new int[4];                              //mang chua tong gia tri sau khi tinh toan
        int[] valueIndexItem = GetValueIndexItem(idHero, heroSlot);           //lay gia tri cua trang bi
        int[] nakedValueHero = new int[4];

        nakedValueHero[0] = (int)HeroRecipe.Instance.getNakedHP(idHero, level, star);   //dat gia tri cua HP nhan vat tu HeroRecipe
        nakedValueHero[1] = (int)HeroRecipe.Instance.getNakedAtt(idHero, level, star); //dat gia tri cua Att nhan vat tu HeroRecipe
        nakedValueHero[2] = (int)HeroRecipe.Instance.getNakedDef(idHero, level, star);  //dat gia tri cua Def nhan vat tu HeroRecipe
        nakedValueHero[3] = (int)HeroRecipe.Instance.getNakedCrit(idHero, level, star);  //dat gia tri cua Crit nhan vat tu HeroRecipe

        int[] valueRunes = new int[4];
        valueRunes[0] = HeroRecipe.Instance.RuneHPValue(levelRune);
        valueRunes[1] = HeroRecipe.Instance.RuneAttValue(levelRune);
        valueRunes[2] = HeroRecipe.Instance.RuneDefValue(levelRune);
        valueRunes[3] = HeroRecipe.Instance.RuneCritValue(levelRune);

        //gan gia tri cho valueSumResult 
        for (int i = 0; i < valueSumResult.Length; ++i)
        {
            valueSumResult[i] = valueIndexItem[i] + nakedValueHero[i] + valueRunes[i];
        }
        return valueSumResult;
    }
    /// <summary>
    /// Reads the first four slots of lstItemSlots[idHero], so that hero's slot list needs at least
    /// four entries.
    /// </summary>
    int[] GetValueIndexItem(int idHero, HeroSlots heroSlot)
    {
        int[] value = new int[4];
        //lap qua 4 slot va lay gia tri cua trang bi
        for (int i = 0; i < 4; i++)
        {
            value[0] += heroSlot.lstItemSlots[idHero].lstSlot[i].healthItem;
            value[1] += heroSlot.lstItemSlots[idHero].lstSlot[i].damageItem;
            value[2] += heroSlot.lstItemSlots[idHero].lstSlot[i].armorItem;
            value[3] += heroSlot.lstItemSlots[idHero].lstSlot[i].critItem;
        }
        return value;                                       // tra lai gia tri
    }

    /// <summary>
    /// For each of the four slots, builds six two-item ArrayLists, value then name, from
    /// randomProperty1..6 and randomName1..6; the switch on j only picks which numbered pair to
    /// read. Each slot is bucketed by its GetRandomPropertySlot method, and the four eight-entry
    /// results are summed per index.
    /// </summary>
    public int[] GetRandomProperty(int idHero, HeroSlots _heroSlot)
    {
        int[] randomPropertyIndexPlayer = new int[8];           //mang character random property
        int[] randomPropertyFormSlot1 = new int[8];             //mang slot 1 random property
        int[] randomPropertyFormSlot2 = new int[8];             //mang slot 2 random property
        int[] randomPropertyFormSlot3 = new int[8];             //mang slot 3 random property
        int[] randomPropertyFormSlot4 = new int[8];             //mang slot 4 random property

        List<ArrayList> randomProperties_Slot1 = new List<ArrayList>();     //mang cull slot 1 random property
        List<ArrayList> randomProperties_Slot2 = new List<ArrayList>();     //mang cull slot 2 random property
        List<ArrayList> randomProperties_Slot3 = new List<ArrayList>();     //mang cull slot 3 random property
        List<ArrayList> randomProperties_Slot4 = new List<ArrayList>();     //mang cull slot 4 random property

        for (int j = 0; j < 6; j++)
        {
            switch (j)
            {
                case 0:
                    //random property index 0 cua indexCharacter
                    ArrayList randomProperty1_Slot1 = new ArrayList();  //random equipment property 1 cua slot 1    
                    ArrayList randomProperty1_Slot2 = new ArrayList();  //random equipment property 1 cua slot 2
                    ArrayList randomProperty1_Slot3 = new ArrayList();  //random equipment property 1 cua slot 3
                    ArrayList randomProperty1_Slot4 = new ArrayList();  //random equipment property 1 cua slot 4

                    randomProperty1_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty1);
                    randomProperty1_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName1);

                    randomProperty1_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty1);
                    randomProperty1_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName1);

                    randomProperty1_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty1);
                    randomProperty1_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName1);

                    randomProperty1_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty1);
                    randomProperty1_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName1);

                    randomProperties_Slot1.Add(randomProperty1_Slot1);
                    randomProperties_Slot2.Add(randomProperty1_Slot2);
                    randomProperties_Slot3.Add(randomProperty1_Slot3);
                    randomProperties_Slot4.Add(randomProperty1_Slot4);
                    break;
                case 1:
                    //random property index 1 cua indexCharacter
                    ArrayList randomProperty2_Slot1 = new ArrayList();  //random equipment property 2 cua slot 1    
                    ArrayList randomProperty2_Slot2 = new ArrayList();  //random equipment property 2 cua slot 2
                    ArrayList randomProperty2_Slot3 = new ArrayList();  //random equipment property 2 cua slot 3
                    ArrayList randomProperty2_Slot4 = new ArrayList();  //random equipment property 2 cua slot 4

                    randomProperty2_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty2);
                    randomProperty2_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName2);

                    randomProperty2_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty2);
                    randomProperty2_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName2);

                    randomProperty2_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty2);
                    randomProperty2_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName2);

                    randomProperty2_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty2);
                    randomProperty2_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName2);

                    randomProperties_Slot1.Add(randomProperty2_Slot1);
                    randomProperties_Slot2.Add(randomProperty2_Slot2);
                    randomProperties_Slot3.Add(randomProperty2_Slot3);
                    randomProperties_Slot4.Add(randomProperty2_Slot4);
                    break;
                case 2:
                    //random property index 2 cua indexCharacter
                    ArrayList randomProperty3_Slot1 = new ArrayList();  //random equipment property 3 cua slot 1    
                    ArrayList randomProperty3_Slot2 = new ArrayList();  //random equipment property 3 cua slot 2
                    ArrayList randomProperty3_Slot3 = new ArrayList();  //random equipment property 3 cua slot 3
                    ArrayList randomProperty3_Slot4 = new ArrayList();  //random equipment property 3 cua slot 4

                    randomProperty3_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty3);
                    randomProperty3_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName3);

                    randomProperty3_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty3);
                    randomProperty3_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName3);

                    randomProperty3_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty3);
                    randomProperty3_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName3);

                    randomProperty3_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty3);
                    randomProperty3_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName3);

                    randomProperties_Slot1.Add(randomProperty3_Slot1);
                    randomProperties_Slot2.Add(randomProperty3_Slot2);
                    randomProperties_Slot3.Add(randomProperty3_Slot3);
                    randomProperties_Slot4.Add(randomProperty3_Slot4);
                    break;
                case 3:
                    //random property index 3 cua indexCharacter
                    ArrayList randomProperty4_Slot1 = new ArrayList();  //random equipment property 4 cua slot 1    
                    ArrayList randomProperty4_Slot2 = new ArrayList();  //random equipment property 4 cua slot 2
                    ArrayList randomProperty4_Slot3 = new ArrayList();  //random equipment property 4 cua slot 3
                    ArrayList randomProperty4_Slot4 = new ArrayList();  //random equipment property 4 cua slot 4


                    randomProperty4_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty4);
                    randomProperty4_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName4);

                    randomProperty4_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty4);
                    randomProperty4_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName4);

                    randomProperty4_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty4);
                    randomProperty4_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName4);

                    randomProperty4_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty4);
                    randomProperty4_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName4);

                    randomProperties_Slot1.Add(randomProperty4_Slot1);
                    randomProperties_Slot2.Add(randomProperty4_Slot2);
                    randomProperties_Slot3.Add(randomProperty4_Slot3);
                    randomProperties_Slot4.Add(randomProperty4_Slot4);
                    break;
                case 4:
                    //random property index 4 cua indexCharacter
                    ArrayList randomProperty5_Slot1 = new ArrayList();  //random equipment property 5 cua slot 1    
                    ArrayList randomProperty5_Slot2 = new ArrayList();  //random equipment property 5 cua slot 2
                    ArrayList randomProperty5_Slot3 = new ArrayList();  //random equipment property 5 cua slot 3
                    ArrayList randomProperty5_Slot4 = new ArrayList();  //random equipment property 5 cua slot 4


                    randomProperty5_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty5);
                    randomProperty5_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName5);

                    randomProperty5_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty5);
                    randomProperty5_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName5);

                    randomProperty5_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty5);
                    randomProperty5_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName5);

                    randomProperty5_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty5);
                    randomProperty5_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName5);

                    randomProperties_Slot1.Add(randomProperty5_Slot1);
                    randomProperties_Slot2.Add(randomProperty5_Slot2);
                    randomProperties_Slot3.Add(randomProperty5_Slot3);
                    randomProperties_Slot4.Add(randomProperty5_Slot4);
                    break;

                case 5:
                    //random property index 5 cua indexCharacter
                    ArrayList randomProperty6_Slot1 = new ArrayList();  //random equipment property 6 cua slot 1    
                    ArrayList randomProperty6_Slot2 = new ArrayList();  //random equipment property 6 cua slot 2
                    ArrayList randomProperty6_Slot3 = new ArrayList();  //random equipment property 6 cua slot 3
                    ArrayList randomProperty6_Slot4 = new ArrayList();  //random equipment property 6 cua slot 4


                    randomProperty6_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty6);
                    randomProperty6_Slot1.Add(_heroSlot.lstItemSlots[idHero].lstSlot[0].randomName6);

                    randomProperty6_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty6);
                    randomProperty6_Slot2.Add(_heroSlot.lstItemSlots[idHero].lstSlot[1].randomName6);

                    randomProperty6_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty6);
                    randomProperty6_Slot3.Add(_heroSlot.lstItemSlots[idHero].lstSlot[2].randomName6);

                    randomProperty6_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty6);
                    randomProperty6_Slot4.Add(_heroSlot.lstItemSlots[idHero].lstSlot[3].randomName6);

                    randomProperties_Slot1.Add(randomProperty6_Slot1);
                    randomProperties_Slot2.Add(randomProperty6_Slot2);
                    randomProperties_Slot3.Add(randomProperty6_Slot3);
                    randomProperties_Slot4.Add(randomProperty6_Slot4);
                    break;
            }
        }
        randomPropertyFormSlot1 = GetRandomPropertySlot1(randomProperties_Slot1);
        randomPropertyFormSlot2 = GetRandomPropertySlot2(randomProperties_Slot2);
        randomPropertyFormSlot3 = GetRandomPropertySlot3(randomProperties_Slot3);
        randomPropertyFormSlot4 = GetRandomPropertySlot4(randomProperties_Slot4);
        //gan gia tri ngau nhien
        for (int i = 0; i < randomPropertyIndexPlayer.Length; ++i)
        {
            // Example: name "3" with 40 in slot 1 and name "3" with 25 in slot 3 give index 2 =
            // 65, which GetData assigns to crit.
            randomPropertyIndexPlayer[i] = randomPropertyFormSlot1[i] + randomPropertyFormSlot2[i] + randomPropertyFormSlot3[i] + randomPropertyFormSlot4[i];
        }
        return randomPropertyIndexPlayer;
    }

    /// <summary>
    /// A name from "1" to "8" adds the value into index 0 to 7, and any other name is dropped.
    /// ToString lets the name compare as text, while the value is unboxed with (int), so it must be
    /// stored boxed as an int.
    /// </summary>
    int[] GetRandomPropertySlot1(List<ArrayList> lstRandomSlot1)
    {
        int[] value = new int[8];
        for (int i = 0; i < lstRandomSlot1.Count; ++i)
        {
            int valueGet = (int)lstRandomSlot1[i][0];
            switch (lstRandomSlot1[i][1].ToString())
            {
                case "1":
                    value[0] += valueGet;
                    break;
                case "2":
                    value[1] += valueGet;
                    break;
                case "3":
                    value[2] += valueGet;
                    break;
                case "4":
                    value[3] += valueGet;
                    break;
                case "5":
                    value[4] += valueGet;
                    break;
                case "6":
                    value[5] += valueGet;
                    break;
                case "7":
                    value[6] += valueGet;
                    break;
                case "8":
                    value[7] += valueGet;
                    break;
            }
        }
        return value;
    }

    /// <summary>
    /// Same bucketing as GetRandomPropertySlot1, applied to the second slot's pairs.
    /// </summary>
    int[] GetRandomPropertySlot2(List<ArrayList> lstRandomSlot2)
    {
        int[] value = new int[8];
        for (int i = 0; i < lstRandomSlot2.Count; ++i)
        {
            int valueGet = (int)lstRandomSlot2[i][0];
            switch (lstRandomSlot2[i][1].ToString())
            {
                case "1":
                    value[0] += valueGet;
                    break;
                case "2":
                    value[1] += valueGet;
                    break;
                case "3":
                    value[2] += valueGet;
                    break;
                case "4":
                    value[3] += valueGet;
                    break;
                case "5":
                    value[4] += valueGet;
                    break;
                case "6":
                    value[5] += valueGet;
                    break;
                case "7":
                    value[6] += valueGet;
                    break;
                case "8":
                    value[7] += valueGet;
                    break;
            }
        }
        return value;
    }
    /// <summary>
    /// Same bucketing as GetRandomPropertySlot1, applied to the third slot's pairs.
    /// </summary>
    int[] GetRandomPropertySlot3(List<ArrayList> lstRandomSlot3)
    {
        int[] value = new int[8];
        for (int i = 0; i < lstRandomSlot3.Count; ++i)
        {
            int valueGet = (int)lstRandomSlot3[i][0];
            switch (lstRandomSlot3[i][1].ToString())
            {
                case "1":
                    value[0] += valueGet;
                    break;
                case "2":
                    value[1] += valueGet;
                    break;
                case "3":
                    value[2] += valueGet;
                    break;
                case "4":
                    value[3] += valueGet;
                    break;
                case "5":
                    value[4] += valueGet;
                    break;
                case "6":
                    value[5] += valueGet;
                    break;
                case "7":
                    value[6] += valueGet;
                    break;
                case "8":
                    value[7] += valueGet;
                    break;
            }
        }
        return value;
    }
    /// <summary>
    /// Same bucketing as GetRandomPropertySlot1, applied to the fourth slot's pairs.
    /// </summary>
    int[] GetRandomPropertySlot4(List<ArrayList> lstRandomSlot4)
    {
        int[] value = new int[8];
        for (int i = 0; i < lstRandomSlot4.Count; ++i)
        {
            int valueGet = (int)lstRandomSlot4[i][0];
            switch (lstRandomSlot4[i][1].ToString())
            {
                case "1":
                    value[0] += valueGet;
                    break;
                case "2":
                    value[1] += valueGet;
                    break;
                case "3":
                    value[2] += valueGet;
                    break;
                case "4":
                    value[3] += valueGet;
                    break;
                case "5":
                    value[4] += valueGet;
                    break;
                case "6":
                    value[5] += valueGet;
                    break;
                case "7":
                    value[6] += valueGet;
                    break;
                case "8":
                    value[7] += valueGet;
                    break;
            }
        }
        return value;
    }
}
