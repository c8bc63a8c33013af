/*
 * Drives the battle HUD: Awake picks a tutorial, PvP or normal run, the input handlers pass
 * joystick and skill presses to the controlled PlayerControl, and Update counts down three skill
 * cooldowns for each of five heroes plus a hero-swap cooldown. The controlled hero is the
 * lstTrooper entry tagged "Player"; ChangeHero and PlayerDie move that tag and rebind the shared
 * health, exp, level, head and skill widgets. A run ends through DelayShowGameOver or
 * DelayShowWin, whose result panels may store rewards in ObscuredPrefs, post PvP results and show
 * a rating prompt or an ad. Tutorial steps advance through countTut1, countTut4 and countTut7.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;

public class UIGamePlayController : MonoBehaviour
{
    /// <summary>
    /// Shown on the win panel of a normal run only when a rewarded video is ready on either ad
    /// source; WatchVideoDoubleSuccess hides it again.
    /// </summary>
    public GameObject btnWatchVideo;
    public Font critFont;
    public GameObject flyHealth;
    public GameObject flyHealthCrit;
    public GameObject[] spawnEnemyEffect;
    public GameObject dieEnemyEffect;
    public GameObject missPrefab;
    public GameObject healingPrefab;
    public List<GameObject> lstEnemy;
    /// <summary>
    /// Heroes on the field. The one tagged "Player" is controlled, and when there are two the other
    /// is the trooper. Its count decides whether the second health panel and swap button appear and
    /// whether PlayerDie hands control to a survivor or ends the run.
    /// </summary>
    public List<GameObject> lstTrooper;
    public List<GameObject> lstEnemySetDamageScale;
    public List<GameObject> lstEnemySetEnemyBeHitType;
    public List<GameObject> lstPlayerSetEnemyBeHitType;
    public List<GameObject> lstEnemySetDamageScale_PvP;
    public List<GameObject> lstEnemySetEnemyBeHitType_PvP;
    /// <summary>
    /// Item ids picked up during the run, one-based: id n is drawn with
    /// SpriteControl.Instance.itemSprites[n - 1]. Each result panel empties the list after drawing
    /// it, so items are shown once.
    /// </summary>
    public List<int> lstItemRecived;

    /// <summary>
    /// Rebound by ChangeHero and PlayerDie. Its Index, 1 to 5, selects which hero's cooldown arrays
    /// drive the three shared skill buttons.
    /// </summary>
    public PlayerControl _Player;
    public CameraControl _Camera;
    public GameManager _Game;
    public PvPGameManager _PvPGame;
    /// <summary>
    /// 0 for a normal run; LoadPvP copies it from DataControl. Values 1 and 2 are reported to the
    /// server as mode 0 and mode 1, with rankMode1 or rankMode2 of the opponent.
    /// </summary>
    public int isPvP;

    [Header("ButtonSkill")]
    public GameObject btnAttackObject;
    /// <summary>
    /// Three skill slots shared by all heroes: slot i shows whichever hero is controlled, through
    /// btnSkillObject[i], the radial coolDownImage[i] and the seconds text timeText[i].
    /// </summary>
    public GameObject[] btnSkillObject;
    public Image[] coolDownImage;
    public Text[] timeText;

    /// <summary>
    /// Full cooldown in seconds for each of a hero's three slots, loaded by GetCoolDownData. It
    /// also divides the fill ratio; a zero entry leaves the counter at 0, so that slot never enters
    /// the countdown branch and the division never runs.
    /// </summary>
    [HideInInspector]public float[] maxCoolDownTimeHero1 = new float[3];
    [HideInInspector]public float[] maxCoolDownTimeHero2 = new float[3];
    [HideInInspector]public float[] maxCoolDownTimeHero3 = new float[3];
    [HideInInspector]public float[] maxCoolDownTimeHero4 = new float[3];
    [HideInInspector]public float[] maxCoolDownTimeHero5 = new float[3];

    /// <summary>
    /// Per slot, timeNowHeroN holds the Time.time of the last one-second tick and
    /// timeNowEffectHeroN the moment the cooldown began; the first paces the whole-second text, the
    /// second gives the smooth radial fill.
    /// </summary>
    private float[] timeNowHero1 = new float[3];
    private float[] timeNowEffectHero1 = new float[3];
    private float[] timeNowHero2 = new float[3];
    private float[] timeNowEffectHero2 = new float[3];
    private float[] timeNowHero3 = new float[3];
    private float[] timeNowEffectHero3 = new float[3];
    private float[] timeNowHero4 = new float[3];
    private float[] timeNowEffectHero4 = new float[3];
    private float[] timeNowHero5 = new float[3];
    private float[] timeNowEffectHero5 = new float[3];

    /// <summary>
    /// Seconds still left per slot; a slot is on cooldown while this is above zero. Each hero's
    /// counters keep ticking in Update while another hero is controlled, so a benched hero's skills
    /// still recover.
    /// </summary>
    private float[] coolDownTimeHero1 = new float[3];
    private float[] coolDownTimeHero2 = new float[3];
    private float[] coolDownTimeHero3 = new float[3];
    private float[] coolDownTimeHero4 = new float[3];
    private float[] coolDownTimeHero5 = new float[3];

    public Image coolDownChangeImage;
    public Text timeChangeText;
    /// <summary>
    /// The swap button's cooldown, on the same pattern as the skill slots but single; every
    /// ChangeHero restarts it at maxCoolDownTimeChange, 30 seconds.
    /// </summary>
    private float timeNowChange;
    private float timeNowEffectChange;
    private float coolDownTimeChange;
    private float maxCoolDownTimeChange = 30f;

    [Header("ButtonMove")]
    public GameObject[] btnMove;

    [Header("ChangeHero")]
    private bool isChange;
    public GameObject btnChange;
    /// <summary>
    /// Index 0 is the controlled hero's panel, index 1 the second hero's, which is shown only while
    /// DelayShowAI finds two heroes and hidden again when either dies.
    /// </summary>
    public GameObject[] healthHeroObject;
    /// <summary>
    /// headImage[0] shows the controlled hero and headImage[1] the other; both are filled with
    /// headSprite[Index - 1].
    /// </summary>
    public GameObject[] headImage;
    public GameObject[] skillImage;

    public Sprite[] headSprite;
    /// <summary>
    /// Three skill icons per hero in Index order: hero n uses entries 3(n-1) through 3(n-1)+2, so
    /// hero 4 uses 9, 10 and 11.
    /// </summary>
    public Sprite[] skillSprite;

    [Header("HealthBar")]
    public Image healBarPlayer;
    public Image healthBarTrooper;
    public Text[] nameHeroText;

    [Header("Pause")]
    public GameObject panelPause;

    [Header("GameOver")]
    public GameObject panelGameOver;
    public GameObject panelWin;
    /// <summary>
    /// Set by the first DelayShowWin call so that later win triggers return at once and the win
    /// panel opens only once.
    /// </summary>
    public bool isGame;
    public Text expGameOverText;
    public Text goldGameOverText;
    public Text diamondGameOverText;
    /// <summary>
    /// Turned on in the lose panel only when DataControl reports vip == 1.
    /// </summary>
    public GameObject[] loseX2VipObject;
    public RectTransform itemContentLose;
    public Image[] itemReceivedImageLose;

    [Header("Level")]
    public Text lvPlayerText;
    public Text lvTrooperText;
    public Image expBarPlayerImage;
    public Image expBarTrooperImage;

    [Header("Win")]
    public GameObject itemContent;
    public GameObject[] starWin;
    public GameObject recivedParent;
    public Image[] itemRecivedImage;
    /// <summary>
    /// Win panel buttons: index 0 ends with OK only, index 1 offers the next level. ShowPanelWin
    /// chooses between them by map and level, and ShowWinTut always offers the next level.
    /// </summary>
    public GameObject[] btnOkAndNextLevelObject;
    public GameObject btnRestartWinObject;
    /// <summary>
    /// Lose panel buttons: index 0 is always shown, index 1 only when LevelIndex is 60 or less.
    /// </summary>
    public GameObject[] btnOkAndRestartLoseObject;
    public Text expText;
    public Text goldText;
    public Text diamondText;
    public GameObject[] x2VipObject;

    [Header("Effect")]
    public Transform[] effectWin;
    public Transform[] effectLose;
    public Image panelRedLose;

    [Header("Tutorrial")]
    public GameObject pauseObject;
    public RectTransform[] posTut;
    public RectTransform arrowTut;
    public RectTransform[] posArrow;
    public TutorialGameManager _TutGame;
    public GameObject panelTut1;
    public GameObject bgChat;
    public Image[] heroImageTut1;
    public Image[] bgNameImageTut1;
    public Text[] nameTextTut1;
    public Text chatText;
    public GameObject bgTut;
    public Text tutText;
    public Canvas joystickCanvas;
    /// <summary>
    /// Tutorial steps drop all of these to sortingOrder 0 and raise the one to highlight, and
    /// sometimes the joystick, to 4, so the highlighted control draws above the canvases at 0.
    /// </summary>
    public Canvas[] shieldButtonCanvas;
    bool isButtonTutLeft = false;
    public Canvas btnCloseImage;

    [Header("Tut 4 + 6")]
    public int countTut4;
    public Transform closeWinTut;
    public int countTut7;
    public int countTut1 = 1;

    [Header("Sound")]
    public Image btnAudioImage;
    public Image btnMusicImage;
    public Sprite[] audioSprite;
    public Sprite[] musicSprite;

    public Text checkListEnemy;
    public GameObject loadingTemp;

    /// <summary>
    /// Runs before Start, so the right game manager is chosen before the cooldown data and the hero
    /// list are read.
    /// </summary>
    private void Awake()
    {
        // Copies the saved tutorial step into the shared TutorialIndex singleton;
        // ButtonTutClickOnScreen, OnMove and ButtonHome all read it from there.
        TutorialIndex.Instance.TutIndex = ObscuredPrefs.GetInt("Tut");
        // Steps 0, 3 and 6 each play a tutorial level. Any other step plays PvP if DataControl
        // flags it and otherwise leaves _Game and _TutGame enabled as the scene set them.
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            LoadTut1();
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            LoadTut4();
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            LoadTut7();
        }
        else
        {
            if (DataControl.Instance.isPvP != 0)
            {
                LoadPvP();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // DelayShowAI reads lstTrooper half a second later. GetCoolDownData must fill the maxima
        // before any skill is pressed, because the Check methods and GetCoolDoownTime copy them
        // into the counters.
        StartCoroutine(DelayShowAI());
        GetCoolDownData();
        AudioManager.Instance.PlayMusicGamePlay();
    }
    void OnEnable()
    {
        // Requests a rewarded video and an interstitial each time this component is enabled, so
        // ShowPanelWin can later test whether a rewarded video is loaded.
        AdsVideoController.RequestRewardBasedVideo();
        AdsVideoController.RequestInterstitial();
        // Subscribed here and removed in OnDisable, so the rating callback is only handled while
        // this controller is enabled.
        UniRate.Instance.OnUserAttemptToRate += UserRate;
    }
    void UserRate()
    {
        // Marks the player as having rated: isRate 1 keeps ShowADS away from the rating prompt,
        // and the "Rate" key stores the flag in ObscuredPrefs.
        PayManager.Instance.isRate = 1;
        ObscuredPrefs.SetInt("Rate", 1);
    }
    void OnDisable()
    {
        UniRate.Instance.OnUserAttemptToRate -= UserRate;
    }
    // Update is called once per frame
    void Update()
    {
        // All five heroes tick every frame, not only the controlled one. Because the counters
        // compare Time.time, they stand still while ButtonPause holds timeScale at 0.
        CoolDownSkillHero1();
        CoolDownSkillHero2();
        CoolDownSkillHero3();
        CoolDownSkillHero4();
        CoolDownSkillHero5();
        CountDownChange();
    }
    public void OpenFacebook()
    {
        // Opens a fixed app URL through Application.OpenURL.
        Application.OpenURL("fb://page/000000000000000");
    }
    /// <summary>
    /// Hero n reads skill-table entries 4(n-1)+1 to 4(n-1)+3 into its three slots, e.g. hero 3 gets
    /// Skill[9], Skill[10] and Skill[11]; entries 0, 4, 8, 12 and 16 are not read here.
    /// </summary>
    private void GetCoolDownData()
    {
        for (int i = 0; i < 3; i++)
        {
            // Only the CD value of each entry is kept; the skill table must have at least 20
            // entries for hero 5's last slot.
            maxCoolDownTimeHero1[i] = DataControl.Instance._dataSkill.Skill[i + 1].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero2[i] = DataControl.Instance._dataSkill.Skill[i + 5].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero3[i] = DataControl.Instance._dataSkill.Skill[i + 9].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero4[i] = DataControl.Instance._dataSkill.Skill[i + 13].CD;
        }
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeHero5[i] = DataControl.Instance._dataSkill.Skill[i + 17].CD;
        }
    }
    /// <summary>
    /// Starts one skill's cooldown from outside the button handlers. Index picks the hero (1 to 5)
    /// and skill the slot (1 to 3, stored at skill - 1); any other value does nothing. Unlike the
    /// Check methods it does not write the text at once, so the text changes on the first tick.
    /// </summary>
    public void GetCoolDoownTime(int Index, int skill)
    {
        switch (Index)
        {
            case 1:
                if (skill == 1)
                {
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    // Resetting both timestamps to now makes the first whole-second tick come a
                    // second from now and the fill start at full.
                    timeNowEffectHero1[0] = Time.time;
                    timeNowHero1[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    timeNowEffectHero1[1] = Time.time;
                    timeNowHero1[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    timeNowEffectHero1[2] = Time.time;
                    timeNowHero1[2] = Time.time;
                }
                break;
            case 2:
                if (skill == 1)
                {
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    timeNowEffectHero2[0] = Time.time;
                    timeNowHero2[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    timeNowEffectHero2[1] = Time.time;
                    timeNowHero2[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    timeNowEffectHero2[2] = Time.time;
                    timeNowHero2[2] = Time.time;
                }
                break;
            case 3:
                if (skill == 1)
                {
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    timeNowEffectHero3[0] = Time.time;
                    timeNowHero3[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    timeNowEffectHero3[1] = Time.time;
                    timeNowHero3[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    timeNowEffectHero3[2] = Time.time;
                    timeNowHero3[2] = Time.time;
                }
                break;
            case 4:
                if (skill == 1)
                {
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    timeNowEffectHero4[0] = Time.time;
                    timeNowHero4[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    timeNowEffectHero4[1] = Time.time;
                    timeNowHero4[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    timeNowEffectHero4[2] = Time.time;
                    timeNowHero4[2] = Time.time;
                }
                break;
            case 5:
                if (skill == 1)
                {
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    timeNowEffectHero5[0] = Time.time;
                    timeNowHero5[0] = Time.time;
                }
                else if (skill == 2)
                {
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    timeNowEffectHero5[1] = Time.time;
                    timeNowHero5[1] = Time.time;
                }
                else if (skill == 3)
                {
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    timeNowEffectHero5[2] = Time.time;
                    timeNowHero5[2] = Time.time;
                }
                break;
        }
    }
    /// <summary>
    /// Passes the joystick direction to the hero and shrinks the pressed arrow to 0.9 as feedback
    /// while the other returns to full size: btnMove[0] reacts to rightward input and btnMove[1],
    /// mirrored with x = -1, to leftward input. A zero x restores both.
    /// </summary>
    public void OnMove(Vector2 dir)
    {
        _Player.PlayerMove(dir);
        if (dir.x > 0)
        {
            btnMove[0].transform.localScale = new Vector2(0.9f, 0.9f);
            btnMove[1].transform.localScale = new Vector2(-1f, 1f);
            // First tutorial: a left move at step 4 advances to 5 and a right move at step 5 to 6,
            // so the player must move left before right; moves at other steps only move the hero.
            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 == 5)
                {
                    countTut1 = 6;
                    Tut1_2();
                }
            }
        }
        else if (dir.x < 0)
        {
            btnMove[1].transform.localScale = new Vector2(-0.9f, 0.9f);
            btnMove[0].transform.localScale = new Vector2(1f, 1f);
            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 == 4)
                {
                    countTut1 = 5;
                    Tut1_2();
                }
            }
        }
        else
        {
            btnMove[0].transform.localScale = new Vector2(1f, 1f);
            btnMove[1].transform.localScale = new Vector2(-1f, 1f);
        }
    }
    /// <summary>
    /// Stops the hero with a zero move and puts both arrows back to their resting scale, keeping
    /// btnMove[1] mirrored.
    /// </summary>
    public void End()
    {
        _Player.PlayerMove(Vector2.zero);
        btnMove[0].transform.localScale = new Vector2(1f, 1f);
        btnMove[1].transform.localScale = new Vector2(-1f, 1f);
    }
    /// <summary>
    /// For each of hero 1's slots: while seconds remain, one is removed whenever at least a second
    /// has passed since the last tick, and the button, text and fill are updated only when hero 1
    /// is controlled. At zero the button is re-enabled and the overlay hidden, again only for the
    /// controlled hero. CoolDownSkillHero2 to 5 repeat this with their own arrays and Index.
    /// </summary>
    private void CoolDownSkillHero1()
    {
        if (coolDownTimeHero1[0] > 0)
        {
            // Each tick restarts from the current frame's time, so ticks are at least one second
            // apart and the whole-second text can lag the smooth fill by a frame per tick.
            if (Time.time - timeNowHero1[0] >= 1f)
            {
                timeNowHero1[0] = Time.time;
                // With a fractional maximum such as 7.5 the count goes 6.5, 5.5, down to 0.5 and
                // then -0.5, so the slot frees on the eighth tick; the text shows the truncated
                // value, 0 for 0.5.
                coolDownTimeHero1[0]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                }
            }
            // The button is disabled again every frame of the cooldown, so it stays locked even if
            // it was enabled elsewhere during that time.
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                // The fill is the unelapsed share of the full cooldown, e.g. a 10 s maximum with
                // 2.5 s gone gives 7.5 / 10 = 0.75.
                float fillCoolDownTime = maxCoolDownTimeHero1[0] - (Time.time - timeNowEffectHero1[0]);
                coolDownImage[0].fillAmount = fillCoolDownTime / maxCoolDownTimeHero1[0];
            }
        }
        else
        {
            // This branch also runs every frame once the slot is free, keeping the button enabled
            // and the overlay hidden for the controlled hero.
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        // Slot 1 uses the same countdown as slot 0 with its own entries of the arrays.
        if (coolDownTimeHero1[1] > 0)
        {
            if (Time.time - timeNowHero1[1] >= 1f)
            {
                timeNowHero1[1] = Time.time;
                coolDownTimeHero1[1]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;
                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero1[1] - (Time.time - timeNowEffectHero1[1]);
                coolDownImage[1].fillAmount = fillCoolDownTime / maxCoolDownTimeHero1[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;
                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        // Slot 2 uses the same countdown with index 2 of each array and of the shared widgets.
        if (coolDownTimeHero1[2] > 0)
        {
            if (Time.time - timeNowHero1[2] >= 1f)
            {
                timeNowHero1[2] = Time.time;
                coolDownTimeHero1[2]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
                {
                    timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;
                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero1[2] - (Time.time - timeNowEffectHero1[2]);
                coolDownImage[2].fillAmount = fillCoolDownTime / maxCoolDownTimeHero1[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 1)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;
                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same per-slot countdown as CoolDownSkillHero1, driving the shared widgets only while the
    /// controlled hero has Index 2.
    /// </summary>
    private void CoolDownSkillHero2()
    {
        if (coolDownTimeHero2[0] > 0)
        {
            if (Time.time - timeNowHero2[0] >= 1f)
            {
                timeNowHero2[0] = Time.time;
                coolDownTimeHero2[0]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero2[0] - (Time.time - timeNowEffectHero2[0]);
                coolDownImage[0].fillAmount = fillCoolDownTime / maxCoolDownTimeHero2[0];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero2[1] > 0)
        {
            if (Time.time - timeNowHero2[1] >= 1f)
            {
                timeNowHero2[1] = Time.time;
                coolDownTimeHero2[1]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;
                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero2[1] - (Time.time - timeNowEffectHero2[1]);
                coolDownImage[1].fillAmount = fillCoolDownTime / maxCoolDownTimeHero2[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;
                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero2[2] > 0)
        {
            if (Time.time - timeNowHero2[2] >= 1f)
            {
                timeNowHero2[2] = Time.time;
                coolDownTimeHero2[2]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
                {
                    timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;
                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero2[2] - (Time.time - timeNowEffectHero2[2]);
                coolDownImage[2].fillAmount = fillCoolDownTime / maxCoolDownTimeHero2[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 2)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;
                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same countdown for hero 3's arrays, shown only while the controlled hero has Index 3.
    /// </summary>
    private void CoolDownSkillHero3()
    {
        if (coolDownTimeHero3[0] > 0)
        {
            if (Time.time - timeNowHero3[0] >= 1f)
            {
                timeNowHero3[0] = Time.time;
                coolDownTimeHero3[0]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero3[0] - (Time.time - timeNowEffectHero3[0]);
                coolDownImage[0].fillAmount = fillCoolDownTime / maxCoolDownTimeHero3[0];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero3[1] > 0)
        {
            if (Time.time - timeNowHero3[1] >= 1f)
            {
                timeNowHero3[1] = Time.time;
                coolDownTimeHero3[1]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;
                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero3[1] - (Time.time - timeNowEffectHero3[1]);
                coolDownImage[1].fillAmount = fillCoolDownTime / maxCoolDownTimeHero3[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;
                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero3[2] > 0)
        {
            if (Time.time - timeNowHero3[2] >= 1f)
            {
                timeNowHero3[2] = Time.time;
                coolDownTimeHero3[2]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
                {
                    timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;
                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero3[2] - (Time.time - timeNowEffectHero3[2]);
                coolDownImage[2].fillAmount = fillCoolDownTime / maxCoolDownTimeHero3[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 3)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;
                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same countdown for hero 4's arrays, shown only while the controlled hero has Index 4.
    /// </summary>
    private void CoolDownSkillHero4()
    {
        if (coolDownTimeHero4[0] > 0)
        {
            if (Time.time - timeNowHero4[0] >= 1f)
            {
                timeNowHero4[0] = Time.time;
                coolDownTimeHero4[0]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero4[0] - (Time.time - timeNowEffectHero4[0]);
                coolDownImage[0].fillAmount = fillCoolDownTime / maxCoolDownTimeHero4[0];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero4[1] > 0)
        {
            if (Time.time - timeNowHero4[1] >= 1f)
            {
                timeNowHero4[1] = Time.time;
                coolDownTimeHero4[1]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;
                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero4[1] - (Time.time - timeNowEffectHero4[1]);
                coolDownImage[1].fillAmount = fillCoolDownTime / maxCoolDownTimeHero4[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;
                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero4[2] > 0)
        {
            if (Time.time - timeNowHero4[2] >= 1f)
            {
                timeNowHero4[2] = Time.time;
                coolDownTimeHero4[2]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
                {
                    timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;
                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero4[2] - (Time.time - timeNowEffectHero4[2]);
                coolDownImage[2].fillAmount = fillCoolDownTime / maxCoolDownTimeHero4[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 4)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;
                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same countdown for hero 5's arrays, shown only while the controlled hero has Index 5.
    /// </summary>
    private void CoolDownSkillHero5()
    {
        if (coolDownTimeHero5[0] > 0)
        {
            if (Time.time - timeNowHero5[0] >= 1f)
            {
                timeNowHero5[0] = Time.time;
                coolDownTimeHero5[0]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = false;
                timeText[0].gameObject.SetActive(true);
                coolDownImage[0].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero5[0] - (Time.time - timeNowEffectHero5[0]);
                coolDownImage[0].fillAmount = fillCoolDownTime / maxCoolDownTimeHero5[0];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[0].GetComponent<Button>().enabled = true;
                timeText[0].gameObject.SetActive(false);
                coolDownImage[0].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero5[1] > 0)
        {
            if (Time.time - timeNowHero5[1] >= 1f)
            {
                timeNowHero5[1] = Time.time;
                coolDownTimeHero5[1]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = false;
                timeText[1].gameObject.SetActive(true);
                coolDownImage[1].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero5[1] - (Time.time - timeNowEffectHero5[1]);
                coolDownImage[1].fillAmount = fillCoolDownTime / maxCoolDownTimeHero5[1];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[1].GetComponent<Button>().enabled = true;
                timeText[1].gameObject.SetActive(false);
                coolDownImage[1].gameObject.SetActive(false);
            }
        }
        if (coolDownTimeHero5[2] > 0)
        {
            if (Time.time - timeNowHero5[2] >= 1f)
            {
                timeNowHero5[2] = Time.time;
                coolDownTimeHero5[2]--;
                if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
                {
                    timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                }
            }
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = false;
                timeText[2].gameObject.SetActive(true);
                coolDownImage[2].gameObject.SetActive(true);
                float fillCoolDownTime = maxCoolDownTimeHero5[2] - (Time.time - timeNowEffectHero5[2]);
                coolDownImage[2].fillAmount = fillCoolDownTime / maxCoolDownTimeHero5[2];
            }
        }
        else
        {
            if (_Player != null && _Player.GetComponent<PlayerControl>().Index == 5)
            {
                btnSkillObject[2].GetComponent<Button>().enabled = true;
                timeText[2].gameObject.SetActive(false);
                coolDownImage[2].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Acts only when the controlled hero is player-driven and not already casting, hurt or
    /// falling; otherwise the press is ignored and no cooldown starts. _Player must be set here,
    /// since this handler reads it without the null test the cooldown code uses.
    /// </summary>
    public void ButtonSkill1()
    {
        if (_Player.isPlayer == true && _Player.isSkill == false && _Player.isHurt == false && _Player.isFall == false)
        {
            _Player.PlayerSkill1();
            // Locks the button and shows the overlay at once instead of waiting for the next
            // Update.
            btnSkillObject[0].GetComponent<Button>().enabled = false;
            timeText[0].gameObject.SetActive(true);
            coolDownImage[0].gameObject.SetActive(true);
            CheckHeroCoolDownSkill1();
            // First tutorial: using the skill before step 8 jumps straight to step 8, whose Tut1_2
            // case hides the arrow, clears the dimming and starts the enemy spawn.
            if (TutorialIndex.Instance.TutIndex == 0)
            {
                if (countTut1 < 8)
                {
                    countTut1 = 8;
                    Tut1_2();
                }
            }
        }
    }
    /// <summary>
    /// Restarts slot 0 for whichever hero is controlled: both timestamps become now and the counter
    /// its full maximum. The text is written here because Update only rewrites it on a tick. An
    /// Index outside 1 to 5 starts no cooldown.
    /// </summary>
    private void CheckHeroCoolDownSkill1()
    {
        if (_Player != null)
        {
            switch (_Player.GetComponent<PlayerControl>().Index)
            {
                case 1:
                    timeNowHero1[0] = Time.time;
                    timeNowEffectHero1[0] = Time.time;
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                    coolDownTimeHero1[0] = maxCoolDownTimeHero1[0];
                    break;
                case 2:
                    timeNowHero2[0] = Time.time;
                    timeNowEffectHero2[0] = Time.time;
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                    coolDownTimeHero2[0] = maxCoolDownTimeHero2[0];
                    break;
                case 3:
                    timeNowHero3[0] = Time.time;
                    timeNowEffectHero3[0] = Time.time;
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                    coolDownTimeHero3[0] = maxCoolDownTimeHero3[0];
                    break;
                case 4:
                    timeNowHero4[0] = Time.time;
                    timeNowEffectHero4[0] = Time.time;
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                    coolDownTimeHero4[0] = maxCoolDownTimeHero4[0];
                    break;
                case 5:
                    timeNowHero5[0] = Time.time;
                    timeNowEffectHero5[0] = Time.time;
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                    coolDownTimeHero5[0] = maxCoolDownTimeHero5[0];
                    break;
            }
        }
    }
    /// <summary>
    /// Same guard and flow as ButtonSkill1 for the second skill, without a tutorial step.
    /// </summary>
    public void ButtonSkill2()
    {
        if (_Player.isPlayer == true && _Player.isSkill == false && _Player.isHurt == false && _Player.isFall == false)
        {
            _Player.PlayerSkill2();
            btnSkillObject[1].GetComponent<Button>().enabled = false;
            timeText[1].gameObject.SetActive(true);
            coolDownImage[1].gameObject.SetActive(true);
            CheckHeroCoolDownSkill2();
        }
    }
    /// <summary>
    /// Restarts slot 1 of the controlled hero in the same way as CheckHeroCoolDownSkill1.
    /// </summary>
    private void CheckHeroCoolDownSkill2()
    {
        if (_Player != null)
        {
            switch (_Player.GetComponent<PlayerControl>().Index)
            {
                case 1:
                    timeNowHero1[1] = Time.time;
                    timeNowEffectHero1[1] = Time.time;
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                    coolDownTimeHero1[1] = maxCoolDownTimeHero1[1];
                    break;
                case 2:
                    timeNowHero2[1] = Time.time;
                    timeNowEffectHero2[1] = Time.time;
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                    coolDownTimeHero2[1] = maxCoolDownTimeHero2[1];
                    break;
                case 3:
                    timeNowHero3[1] = Time.time;
                    timeNowEffectHero3[1] = Time.time;
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                    coolDownTimeHero3[1] = maxCoolDownTimeHero3[1];
                    break;
                case 4:
                    timeNowHero4[1] = Time.time;
                    timeNowEffectHero4[1] = Time.time;
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                    coolDownTimeHero4[1] = maxCoolDownTimeHero4[1];
                    break;
                case 5:
                    timeNowHero5[1] = Time.time;
                    timeNowEffectHero5[1] = Time.time;
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                    coolDownTimeHero5[1] = maxCoolDownTimeHero5[1];
                    break;
            }
        }
    }
    /// <summary>
    /// Same guard and flow as ButtonSkill1 for the third skill, without a tutorial step.
    /// </summary>
    public void ButtonSkill3()
    {
        if (_Player.isPlayer == true && _Player.isSkill == false && _Player.isHurt == false && _Player.isFall == false)
        {
            _Player.PlayerSkill3();
            btnSkillObject[2].GetComponent<Button>().enabled = false;
            timeText[2].gameObject.SetActive(true);
            coolDownImage[2].gameObject.SetActive(true);
            CheckHeroCoolDownSkill3();
        }
    }
    /// <summary>
    /// Restarts slot 2 of the controlled hero in the same way as CheckHeroCoolDownSkill1.
    /// </summary>
    private void CheckHeroCoolDownSkill3()
    {
        if (_Player != null)
        {
            switch (_Player.GetComponent<PlayerControl>().Index)
            {
                case 1:
                    timeNowHero1[2] = Time.time;
                    timeNowEffectHero1[2] = Time.time;
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                    coolDownTimeHero1[2] = maxCoolDownTimeHero1[2];
                    break;
                case 2:
                    timeNowHero2[2] = Time.time;
                    timeNowEffectHero2[2] = Time.time;
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                    coolDownTimeHero2[2] = maxCoolDownTimeHero2[2];
                    break;
                case 3:
                    timeNowHero3[2] = Time.time;
                    timeNowEffectHero3[2] = Time.time;
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                    coolDownTimeHero3[2] = maxCoolDownTimeHero3[2];
                    break;
                case 4:
                    timeNowHero4[2] = Time.time;
                    timeNowEffectHero4[2] = Time.time;
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                    coolDownTimeHero4[2] = maxCoolDownTimeHero4[2];
                    break;
                case 5:
                    timeNowHero5[2] = Time.time;
                    timeNowEffectHero5[2] = Time.time;
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                    coolDownTimeHero5[2] = maxCoolDownTimeHero5[2];
                    break;
            }
        }
    }
    /// <summary>
    /// Swap-button countdown. Unlike the skill slots it computes the fill before the tick, and the
    /// text is the float counter itself, so 30 shows as "29" after the first second.
    /// </summary>
    private void CountDownChange()
    {
        if (coolDownTimeChange > 0)
        {
            // E.g. 12 s after a swap the fill is (30 - 12) / 30 = 0.6.
            float fillCoolDownChangeTime = maxCoolDownTimeChange - (Time.time - timeNowEffectChange);
            coolDownChangeImage.fillAmount = fillCoolDownChangeTime / maxCoolDownTimeChange;
            if (Time.time - timeNowChange >= 1f)
            {
                timeNowChange = Time.time;
                coolDownTimeChange--;
                timeChangeText.text = coolDownTimeChange.ToString();
            }
        }
        else
        {
            // Testing enabled first means the button is re-enabled and the overlay hidden once per
            // cooldown, not every frame.
            if (btnChange.GetComponent<Button>().enabled == false)
            {
                btnChange.GetComponent<Button>().enabled = true;
                timeChangeText.gameObject.SetActive(false);
                coolDownChangeImage.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Half a second after it starts it reads lstTrooper as it stands. With two heroes it shows the
    /// second panel and swap button and sets both heads, putting the hero tagged "Player" on
    /// headImage[0]; with one it only sets the first name; with none nothing changes. The names
    /// follow list order, not the tag.
    /// </summary>
    public IEnumerator DelayShowAI()
    {
        yield return new WaitForSeconds(0.5f);
        if (lstTrooper.Count > 0)
        {
            if (lstTrooper.Count >= 2)
            {
                healthHeroObject[1].SetActive(true);
                btnChange.SetActive(true);
                if (lstTrooper[0].tag == "Player")
                {
                    // headSprite is indexed by Index - 1, so hero 1 uses headSprite[0].
                    headImage[0].GetComponent<Image>().sprite = headSprite[lstTrooper[0].GetComponent<PlayerControl>().Index - 1];
                    headImage[1].GetComponent<Image>().sprite = headSprite[lstTrooper[1].GetComponent<PlayerControl>().Index - 1];
                }
                else
                {
                    headImage[1].GetComponent<Image>().sprite = headSprite[lstTrooper[0].GetComponent<PlayerControl>().Index - 1];
                    headImage[0].GetComponent<Image>().sprite = headSprite[lstTrooper[1].GetComponent<PlayerControl>().Index - 1];
                }

                ShowName1(lstTrooper[0].GetComponent<PlayerControl>().Index);
                ShowName2(lstTrooper[1].GetComponent<PlayerControl>().Index);
            }
            else
            {
                ShowName1(lstTrooper[0].GetComponent<PlayerControl>().Index);
            }
        }
    }
    /// <summary>
    /// Writes the localized name of hero 1 to 5 into the first label; other values leave the label
    /// unchanged. ShowName2 does the same for the second label.
    /// </summary>
    private void ShowName1(int index)
    {
        switch (index)
        {
            case 1:
                nameHeroText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameLava");
                break;
            case 2:
                nameHeroText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                break;
            case 3:
                nameHeroText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                break;
            case 4:
                nameHeroText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                break;
            case 5:
                nameHeroText[0].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                break;
        }
    }
    private void ShowName2(int index)
    {
        switch (index)
        {
            case 1:
                nameHeroText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameLava");
                break;
            case 2:
                nameHeroText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                break;
            case 3:
                nameHeroText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                break;
            case 4:
                nameHeroText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                break;
            case 5:
                nameHeroText[1].text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                break;
        }
    }
    /// <summary>
    /// Swaps control between the two heroes and starts the 30 s swap cooldown. lstTrooper must hold
    /// at least two heroes.
    /// </summary>
    public void ChangeHero()
    {
        timeNowChange = Time.time;
        timeNowEffectChange = Time.time;
        // The button stays disabled until CountDownChange brings the counter to zero.
        btnChange.GetComponent<Button>().enabled = false;
        coolDownChangeImage.gameObject.SetActive(true);
        timeChangeText.gameObject.SetActive(true);
        timeChangeText.text = maxCoolDownTimeChange.ToString();
        coolDownTimeChange = maxCoolDownTimeChange;

        GameObject heroOne = null;
        GameObject heroTwo = null;

        // The hero currently tagged "Player" becomes the trooper and the other takes control,
        // whatever their order in the list.
        if (lstTrooper[0].tag == "Player")
        {
            heroOne = lstTrooper[0];
            heroTwo = lstTrooper[1];
        }
        else
        {
            heroOne = lstTrooper[1];
            heroTwo = lstTrooper[0];
        }

        // The outgoing hero is rebound to the trooper's health, exp and level widgets and becomes
        // GameManager's _trooper, so its later updates land on the second panel.
        heroOne.tag = "Trooper";
        heroOne.GetComponent<PlayerControl>().isPlayer = false;
        heroOne.GetComponent<PlayerControl>().healthBarImage = healthBarTrooper;
        // The fills are refreshed at once from the hero's own values, e.g. 300 of 500 health gives
        // 0.6, so the bars are right before the hero next changes them.
        healthBarTrooper.fillAmount = (heroOne.GetComponent<PlayerControl>().healthNow / heroOne.GetComponent<PlayerControl>().maxHealthPlayer);
        heroOne.GetComponent<PlayerControl>().expBarImage = expBarTrooperImage;
        expBarTrooperImage.fillAmount = heroOne.GetComponent<PlayerControl>().expNow / heroOne.GetComponent<PlayerControl>().maxExpLevelUp;
        heroOne.GetComponent<PlayerControl>().levelText = lvTrooperText;
        lvTrooperText.text = heroOne.GetComponent<PlayerControl>().lv.ToString();
        _Game._trooper = heroOne;
        ShowName2(heroOne.GetComponent<PlayerControl>().Index);

        // The incoming hero takes the player widgets and becomes GameManager's _player, the mirror
        // of the steps above.
        heroTwo.tag = "Player";
        heroTwo.GetComponent<PlayerControl>().isPlayer = true;
        heroTwo.GetComponent<PlayerControl>().healthBarImage = healBarPlayer;
        healBarPlayer.fillAmount = (heroTwo.GetComponent<PlayerControl>().healthNow / heroTwo.GetComponent<PlayerControl>().maxHealthPlayer);
        heroTwo.GetComponent<PlayerControl>().expBarImage = expBarPlayerImage;
        expBarPlayerImage.fillAmount = heroTwo.GetComponent<PlayerControl>().expNow / heroTwo.GetComponent<PlayerControl>().maxExpLevelUp;
        heroTwo.GetComponent<PlayerControl>().levelText = lvPlayerText;
        lvPlayerText.text = heroTwo.GetComponent<PlayerControl>().lv.ToString();
        _Game._player = heroTwo;
        ShowName1(heroTwo.GetComponent<PlayerControl>().Index);

        ChangeImageSkillAndHeadImagePlayer(heroTwo);

        // _Player, the camera target and the attack button's reference all move to the new hero,
        // so movement, skill presses and attacks act on it from now on.
        _Player = heroTwo.GetComponent<PlayerControl>();
        _Camera.ChangeCameraMoveTarget(_Player.gameObject);
        btnAttackObject.GetComponent<ButtonAttack>()._Player = _Player;

        ChangeImageHero1IntoHero2(heroOne, heroTwo);
        // A zero move stops the incoming hero, which otherwise might keep a direction it had as
        // the trooper.
        heroTwo.GetComponent<PlayerControl>().PlayerMove(Vector2.zero);

        // The benched counters kept running, but the shared texts change only on a tick, so they
        // are set here to the new hero's remaining seconds.
        switch (_Player.GetComponent<PlayerControl>().Index)
        {
            case 1:
                timeText[0].text = ((int)coolDownTimeHero1[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero1[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero1[2]).ToString();
                break;
            case 2:
                timeText[0].text = ((int)coolDownTimeHero2[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero2[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero2[2]).ToString();
                break;
            case 3:
                timeText[0].text = ((int)coolDownTimeHero3[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero3[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero3[2]).ToString();
                break;
            case 4:
                timeText[0].text = ((int)coolDownTimeHero4[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero4[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero4[2]).ToString();
                break;
            case 5:
                timeText[0].text = ((int)coolDownTimeHero5[0]).ToString();
                timeText[1].text = ((int)coolDownTimeHero5[1]).ToString();
                timeText[2].text = ((int)coolDownTimeHero5[2]).ToString();
                break;
        }
    }
    /// <summary>
    /// Puts hero1's head on the second slot and hero2's on the first, each with headSprite[Index -
    /// 1].
    /// </summary>
    private void ChangeImageHero1IntoHero2(GameObject hero1, GameObject hero2)
    {
        switch (hero1.GetComponent<PlayerControl>().Index)
        {
            case 1:
                headImage[1].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[1].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[1].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[1].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[1].GetComponent<Image>().sprite = headSprite[4];
                break;
        }

        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            case 1:
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    /// <summary>
    /// Sets the three skill icons and the main head for the controlled hero: hero n gets
    /// skillSprite 3(n-1) to 3(n-1)+2 and headSprite n - 1, e.g. hero 2 gets icons 3, 4, 5 and head
    /// 1.
    /// </summary>
    public void ChangeImageSkillAndHeadImagePlayer(GameObject hero2)
    {
        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            case 1:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[0];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[1];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[2];
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[3];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[4];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[5];
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[6];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[7];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[8];
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[9];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[10];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[11];
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                skillImage[0].GetComponent<Image>().sprite = skillSprite[12];
                skillImage[1].GetComponent<Image>().sprite = skillSprite[13];
                skillImage[2].GetComponent<Image>().sprite = skillSprite[14];
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    /// <summary>
    /// Writes the given hero's headSprite[Index - 1] into headImage[0].
    /// </summary>
    public void ChangeHeadImageTrooper(GameObject hero2)
    {
        switch (hero2.GetComponent<PlayerControl>().Index)
        {
            case 1:
                headImage[0].GetComponent<Image>().sprite = headSprite[0];
                break;
            case 2:
                headImage[0].GetComponent<Image>().sprite = headSprite[1];
                break;
            case 3:
                headImage[0].GetComponent<Image>().sprite = headSprite[2];
                break;
            case 4:
                headImage[0].GetComponent<Image>().sprite = headSprite[3];
                break;
            case 5:
                headImage[0].GetComponent<Image>().sprite = headSprite[4];
                break;
        }
    }
    /// <summary>
    /// Handles the controlled hero's death. If lstTrooper still has a hero, the first one takes
    /// control with the player widgets; otherwise the game-over sequence starts.
    /// </summary>
    public void PlayerDie()
    {
        if (lstTrooper.Count > 0)
        {
            // Only one hero can be shown now, so the second panel and the swap button are hidden.
            healthHeroObject[1].SetActive(false);
            btnChange.SetActive(false);
            GameObject hero1 = lstTrooper[0];
            // The new hero receives the camera, the attack button, a stop, the "Player" tag and
            // the player health bar, as in ChangeHero.
            _Player = hero1.GetComponent<PlayerControl>();
            _Camera.ChangeCameraMoveTarget(_Player.gameObject);
            btnAttackObject.GetComponent<ButtonAttack>()._Player = _Player;
            hero1.GetComponent<PlayerControl>().PlayerMove(Vector2.zero);
            hero1.tag = "Player";
            hero1.GetComponent<PlayerControl>().isPlayer = true;
            hero1.GetComponent<PlayerControl>().healthBarImage = healBarPlayer;
            // Kills any health-bar tween on the hero first, so a tween still running cannot
            // overwrite the fill set on the next line.
            hero1.GetComponent<PlayerControl>().healthBarTween.Kill();
            hero1.GetComponent<PlayerControl>().healthBarImage.fillAmount = (hero1.GetComponent<PlayerControl>().healthNow / hero1.GetComponent<PlayerControl>().maxHealthPlayer);
            ChangeImageSkillAndHeadImagePlayer(hero1);
            // Level and exp here come from DataControl's saved values for hero Index - 1, not from
            // the hero's component as in ChangeHero; the bar is exp / expMax, e.g. 150 of 600
            // gives 0.25.
            int lv = DataControl.Instance.GetLevel(hero1.GetComponent<PlayerControl>().Index - 1);
            float exp = DataControl.Instance.GetExp(hero1.GetComponent<PlayerControl>().Index - 1);
            float expMax = HeroRecipe.Instance.getMaxExpValue(hero1.GetComponent<PlayerControl>().Index - 1, lv);
            lvPlayerText.text = lv.ToString();
            expBarPlayerImage.fillAmount = exp / expMax;
            hero1.GetComponent<PlayerControl>().expBarImage = expBarPlayerImage;
            hero1.GetComponent<PlayerControl>().levelText = lvPlayerText;
            _Game._player = hero1;
            ShowName1(hero1.GetComponent<PlayerControl>().Index);
            switch (hero1.GetComponent<PlayerControl>().Index)
            {
                case 1:
                    headImage[0].GetComponent<Image>().sprite = headSprite[0];
                    break;
                case 2:
                    headImage[0].GetComponent<Image>().sprite = headSprite[1];
                    break;
                case 3:
                    headImage[0].GetComponent<Image>().sprite = headSprite[2];
                    break;
                case 4:
                    headImage[0].GetComponent<Image>().sprite = headSprite[3];
                    break;
                case 5:
                    headImage[0].GetComponent<Image>().sprite = headSprite[4];
                    break;
            }
        }
        else
        {
            // No hero is left: the main panel is hidden and the panel opens two seconds later,
            // after the red fade.
            healthHeroObject[0].SetActive(false);
            StartCoroutine(DelayShowGameOver());
            if (isPvP != 0)
            {
                // In PvP the PvP manager is also told about the loss.
                _PvPGame.ShowLose();
            }
        }
    }
    /// <summary>
    /// Hides the second hero's panel and the swap button; the controlled hero and its widgets are
    /// left as they are.
    /// </summary>
    public void TrooperDie()
    {
        healthHeroObject[1].SetActive(false);
        btnChange.SetActive(false);
    }
    public void ButtonPause()
    {
        // timeScale 0 also freezes Time.time and WaitForSeconds, so cooldowns and delayed
        // coroutines wait until ButtonClose sets it back to 1.
        Time.timeScale = 0f;
        panelPause.SetActive(true);
        SetSpriteSound();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonClose()
    {
        Time.timeScale = 1f;
        panelPause.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Leaving during tutorial step 0, 3 or 6 saves the following step, 1, 4 or 7, so the next game
    /// scene does not play that tutorial again.
    /// </summary>
    public void ButtonHome()//thoat game sau khi thua
    {
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            ObscuredPrefs.SetInt("Tut", 1);
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            ObscuredPrefs.SetInt("Tut", 4);
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            ObscuredPrefs.SetInt("Tut", 7);
        }
        // Clears NextLevel and restores timeScale, which the pause panel may have left at 0,
        // before loading the Loading scene with typeLoading 0.
        ObscuredPrefs.SetInt("NextLevel", 0);
        Time.timeScale = 1f;
        LoadingController.typeLoading = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Reloads through the Loading scene with typeLoading 1 and NextLevel 0, leaving the tutorial
    /// step unchanged.
    /// </summary>
    public void ButtonRestart()//choi lai sau khi thua. choi lai level
    {
        ObscuredPrefs.SetInt("NextLevel", 0);
        LoadingController.typeLoading = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Stores the finished LevelIndex under NextLevel and opens the Map scene.
    /// </summary>
    public void ButtonNextLevel()//sang level moi
    {
        ObscuredPrefs.SetInt("NextLevel", _Game.LevelIndex);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Fades the red overlay toward white at alpha 200 over two seconds and waits the same two
    /// seconds, so the panel opens as the fade ends.
    /// </summary>
    private IEnumerator DelayShowGameOver()
    {
        panelRedLose.gameObject.SetActive(true);
        panelRedLose.DOColor(new Color32(255, 255, 255, 200), 2f);
        yield return new WaitForSeconds(2f);
        ShowPanelGameOver();
    }

    /// <summary>
    /// A loss in PvP is reported with victory 0: isPvP 1 as mode 0, isPvP 2 as mode 1.
    /// </summary>
    public void ShowPanelGameOver()
    {
        if (isPvP == 1)
        {
            SendResultPvP(0, 0);
        }
        else if (isPvP == 2)
        {
            SendResultPvP(1, 0);
        }
        panelGameOver.SetActive(true);
        expGameOverText.text = _Game.countExp.ToString();
        // Other levels only show the run's counters. For level indexes 66 and 67 the reward comes
        // from the summed hero levels and the enemy's maximum and current health, so partial
        // damage still pays, and it is added to the saved Gold and Diamond right here.
        if (_Game.LevelIndex != 66 && _Game.LevelIndex != 67)
        {
            goldGameOverText.text = _Game.countGold.ToString();
            diamondGameOverText.text = _Game.countDiamond.ToString();
        }
        else
        {
            int tempGold = HeroRecipe.Instance.getGoldDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            int tempDiamond = HeroRecipe.Instance.getDiamondDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            goldGameOverText.text = tempGold.ToString();
            diamondGameOverText.text = tempDiamond.ToString();
            int getGold = ObscuredPrefs.GetInt("Gold");
            getGold += tempGold;
            ObscuredPrefs.SetInt("Gold", getGold);
            int getDiamond = ObscuredPrefs.GetInt("Diamond");
            getDiamond += tempDiamond;
            ObscuredPrefs.SetInt("Diamond", getDiamond);
        }
        // The item strip is 105 units per item, e.g. three items make it 315 by 100; there must be
        // at least as many images as items.
        itemContentLose.sizeDelta = new Vector2(0, 100);
        int itemCount = 0;
        for (int i = 0; i < itemReceivedImageLose.Length; i++)
        {
            itemReceivedImageLose[i].gameObject.SetActive(false);
        }
        // Levels up to 60 offer a restart beside OK; higher levels show only OK.
        if (_Game.LevelIndex <= 60)
        {
            btnOkAndRestartLoseObject[0].SetActive(true);
            btnOkAndRestartLoseObject[1].SetActive(true);
        }
        else
        {
            btnOkAndRestartLoseObject[0].SetActive(true);
            btnOkAndRestartLoseObject[1].SetActive(false);
        }
        if (lstItemRecived.Count > 0)
        {
            for (int i = 0; i < lstItemRecived.Count; i++)
            {
                itemCount++;
                itemContentLose.sizeDelta = new Vector2(itemCount * 105, 100);
                itemReceivedImageLose[i].gameObject.SetActive(true);
                itemReceivedImageLose[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
            }
            lstItemRecived.Clear();
        }
        if (DataControl.Instance.vip == 1)
        {
            for (int i = 0; i < loseX2VipObject.Length; i++)
            {
                loseX2VipObject[i].SetActive(true);
            }
        }
        AudioManager.Instance.PlayAudioLose();

        // Normal levels up to 60 go through ShowADS and its rate-or-ad counter; PvP and higher
        // levels show a full-screen ad to every non-VIP player.
        if (isPvP == 0 && _Game.LevelIndex <= 60)
        {
            ShowADS(true);
        }
        else
        {
            if (DataControl.Instance.vip == 0)
            {
                AdsVideoController.ShowAdFull();
            }
        }
    }
    /// <summary>
    /// isGame lets only the first call through; later calls end at once. The camera zoom plays for
    /// three seconds before the win panel opens.
    /// </summary>
    public IEnumerator DelayShowWin()
    {
        if (isGame == false)
        {
            isGame = true;
            _Camera.ZoomInWin();
            yield return new WaitForSeconds(3f);
            ShowPanelWin();
        }
    }
    public void ShowPanelWin()
    {
        // A PvP win is reported with victory 1, in the same modes as a loss.
        if (isPvP == 1)
        {
            SendResultPvP(0, 1);
        }
        else if (isPvP == 2)
        {
            SendResultPvP(1, 1);
        }
        panelWin.SetActive(true);
        if (isPvP == 0)
        {
            // The double-reward button appears only in normal runs, and only when
            // AdsVideoController's rewarded video is loaded or the Unity Ads "rewardedVideo"
            // placement is ready.
            if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || Advertisement.IsReady("rewardedVideo"))
            {
                btnWatchVideo.SetActive(true);
            }
            else
            {
                btnWatchVideo.SetActive(false);
            }
        }
        // Unlocks the next level only when this is the furthest saved level and it is below 60:
        // saved 12 and level 12 gives 13, replaying level 11 changes nothing, and 60 stays 60.
        int tempLevelGamePlay = ObscuredPrefs.GetInt("LevelGamePlay");
        if (tempLevelGamePlay == _Game.LevelIndex)
        {
            if (tempLevelGamePlay < 60)
            {
                tempLevelGamePlay++;
                ObscuredPrefs.SetInt("LevelGamePlay", tempLevelGamePlay);
            }
        }
        // curHpPlayer gathers the survivors' health for the star rating: one hero's health is
        // assigned, two heroes' values are added to it.
        if (lstTrooper.Count == 1)
        {
            _Game.curHpPlayer = lstTrooper[0].GetComponent<PlayerControl>().healthNow;
        }
        else if (lstTrooper.Count == 2)
        {
            for (int i = 0; i < 2; i++)
            {
                _Game.curHpPlayer += lstTrooper[i].GetComponent<PlayerControl>().healthNow;
            }
        }
        expText.text = _Game.countExp.ToString();
        if (_Game.LevelIndex != 66 && _Game.LevelIndex != 67)
        {
            goldText.text = _Game.countGold.ToString();
            diamondText.text = _Game.countDiamond.ToString();
        }
        else
        {
            // Setting the enemy's current health to 0 makes the 66 and 67 reward the one for a
            // full kill, unlike the partial reward on the lose panel.
            _Game.curHpEnemy = 0;
            int tempGold = HeroRecipe.Instance.getGoldDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            int tempDiamond = HeroRecipe.Instance.getDiamondDrop(_Game.sumLevelPlayer, _Game.maxHpEnemy, _Game.curHpEnemy);
            goldText.text = tempGold.ToString();
            diamondText.text = tempDiamond.ToString();
            int getGold = ObscuredPrefs.GetInt("Gold");
            getGold += tempGold;
            ObscuredPrefs.SetInt("Gold", getGold);
            int getDiamond = ObscuredPrefs.GetInt("Diamond");
            getDiamond += tempDiamond;
            ObscuredPrefs.SetInt("Diamond", getDiamond);
        }
        // Same item strip as on the lose panel, 105 units per item, with the holder shown only
        // when there are items.
        itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
        int itemCount = 0;
        for (int i = 0; i < itemRecivedImage.Length; i++)
        {
            itemRecivedImage[i].gameObject.SetActive(false);
        }
        if (lstItemRecived.Count > 0)
        {
            recivedParent.SetActive(true);
            for (int i = 0; i < lstItemRecived.Count; i++)
            {
                itemCount++;
                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(itemCount * 105, 100);
                itemRecivedImage[i].gameObject.SetActive(true);
                itemRecivedImage[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
            }
            lstItemRecived.Clear();
        }
        // On map 0 the stars come from HeroRecipe.getStarLevel on remaining health. PvP rates
        // level 1 at 10000 of 10000, and only normal runs save the star. Any mapIndex other than 0
        // and 1 shows no stars.
        if (RightFrameControl.Instance.mapIndex == 0)
        {
            int idLevel = 1;
            float maxHp = 10000;
            float curHp = 10000;
            if (isPvP == 0)
            {
                idLevel = _Game.LevelIndex;
                maxHp = _Game.maxHpPlayer;
                curHp = _Game.curHpPlayer;
            }
            int star = HeroRecipe.Instance.getStarLevel(idLevel, maxHp, curHp);
            if (isPvP == 0)
            {
                DataControl.Instance.SetStarGamePlay(_Game.LevelIndex, star);
            }
            if (star > 0)
            {
                // Lights starWin[0] to starWin[star - 1], e.g. 2 turns on the first two; star must
                // not exceed starWin's length.
                for (int i = 0; i < star; i++)
                {
                    starWin[i].SetActive(true);
                }
            }

            // Each star's sound is its own coroutine with a rising delay, 0.35, 0.55 and 0.7 s, so
            // they play in order as the stars appear.
            switch (star)
            {
                case 1:
                    StartCoroutine(DelayAudioStar1());
                    break;
                case 2:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    break;
                case 3:
                    StartCoroutine(DelayAudioStar1());
                    StartCoroutine(DelayAudioStar2());
                    StartCoroutine(DelayAudioStar3());
                    break;
            }
            DataControl.Instance.SetMission(2, 1);
            // Normal runs on map 0 always offer the next level; in PvP neither win button is
            // changed here.
            if (isPvP == 0)
            {
                btnOkAndNextLevelObject[1].SetActive(true);
                btnOkAndNextLevelObject[0].SetActive(false);
            }
        }
        else
        {
            if (RightFrameControl.Instance.mapIndex == 1)
            {
                //neu boss thi khong next level
                if (_Game.LevelIndex != 65 && _Game.LevelIndex != 66 && _Game.LevelIndex != 67 && _Game.LevelIndex != 72)
                {
                    btnOkAndNextLevelObject[1].SetActive(true);
                    btnOkAndNextLevelObject[0].SetActive(false);
                }
                else
                {
                    btnOkAndNextLevelObject[0].SetActive(true);
                    btnOkAndNextLevelObject[1].SetActive(false);
                }
                // Map 1 always shows three stars, with the same staggered sounds as map 0.
                int star = 3;
                if (star > 0)
                {
                    for (int i = 0; i < star; i++)
                    {
                        starWin[i].SetActive(true);
                    }
                }
                switch (star)
                {
                    case 1:
                        StartCoroutine(DelayAudioStar1());
                        break;
                    case 2:
                        StartCoroutine(DelayAudioStar1());
                        StartCoroutine(DelayAudioStar2());
                        break;
                    case 3:
                        StartCoroutine(DelayAudioStar1());
                        StartCoroutine(DelayAudioStar2());
                        StartCoroutine(DelayAudioStar3());
                        break;
                }
            }
        }
        // VIP players see the x2 markers on the win panel as on the lose panel.
        if (DataControl.Instance.vip == 1)
        {
            for (int i = 0; i < x2VipObject.Length; i++)
            {
                x2VipObject[i].SetActive(true);
            }
        }
        StartCoroutine(DelayAudioWin());
        // Normal levels up to 60 also get the restart button and the ShowADS counter; the rest
        // show a full-screen ad to non-VIP players.
        if (isPvP == 0 && _Game.LevelIndex <= 60)
        {
            btnRestartWinObject.SetActive(true);
            ShowADS(true);
        }
        else
        {
            if (DataControl.Instance.vip == 0)
            {
                AdsVideoController.ShowAdFull();
            }
        }
    }

    /// <summary>
    /// Shows loadingTemp and reports against the first opponent in DataControl.lstPvP, using that
    /// opponent's rankMode1 for mode 0 and rankMode2 otherwise.
    /// </summary>
    private void SendResultPvP(int typeMode, int victory)
    {
        loadingTemp.SetActive(true);
        string userID = SaveGameController.userId;
        int compareRank = typeMode == 0 ? DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].rankMode1 : DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].rankMode2;
        StartCoroutine(SendResult(typeMode, userID, compareRank, victory));
    }

    /// <summary>
    /// Posts mode, user id, opponent rank and victory as form fields and waits for the reply.
    /// </summary>
    private IEnumerator SendResult(int typeMode, string userID, int comperitRank, int victory)
    {
        WWWForm form = new WWWForm();
        form.AddField("ChangeRank", typeMode);
        form.AddField("userID", userID);
        form.AddField("comperitRank", comperitRank);
        form.AddField("victory", victory);

        string uploadUrl = "http://game-server.example/PVPMode.php";

        WWW w = new WWW(uploadUrl, form);
        yield return w;
        // Either outcome only logs the reply and destroys loadingTemp; the reply changes nothing
        // else in the HUD.
        if (w.error != null)
        {
            Debug.Log(w.error);
            Destroy(loadingTemp);
        }
        else
        {
            Debug.Log(w.text);
            Destroy(loadingTemp);
        }
    }

    /// <summary>
    /// The star delays are measured from when ShowPanelWin starts the coroutines, not from the
    /// previous star.
    /// </summary>
    IEnumerator DelayAudioStar1()
    {
        yield return new WaitForSeconds(0.35f);
        AudioManager.Instance.PlayAudioStar1();
    }
    IEnumerator DelayAudioStar2()
    {
        yield return new WaitForSeconds(0.55f);
        AudioManager.Instance.PlayAudioStar2();
    }
    IEnumerator DelayAudioStar3()
    {
        yield return new WaitForSeconds(0.7f);
        AudioManager.Instance.PlayAudioStar3();
    }
    /// <summary>
    /// The win jingle starts half a second after the panel opens.
    /// </summary>
    IEnumerator DelayAudioWin()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlayAudioWin();
    }
    /// <summary>
    /// Sets AdsVideoController.typeAds to 1, then asks it to show a rewarded video.
    /// </summary>
    public void WatchVideoDouble()
    {
        AdsVideoController.typeAds = 1;
        AdsVideoController.ShowRewardedVideo();
    }
    /// <summary>
    /// Adds the run's gold and diamonds to the saved totals a second time, then counts the shown
    /// numbers from the run value to double over one second, e.g. 50 gold counts up to 100. The
    /// button is hidden first so it cannot be pressed again.
    /// </summary>
    public void WatchVideoDoubleSuccess()
    {
        btnWatchVideo.SetActive(false);
        int getGold = ObscuredPrefs.GetInt("Gold");
        getGold += _Game.countGold;
        ObscuredPrefs.SetInt("Gold", getGold);
        int getDiamond = ObscuredPrefs.GetInt("Diamond");
        getDiamond += _Game.countDiamond;
        ObscuredPrefs.SetInt("Diamond", getDiamond);

        DOTween.To(() => SetValueTextGold, x => SetValueTextGold = x, _Game.countGold * 2, 1f);
        DOTween.To(() => SetValueTextDiamond, x => SetValueTextDiamond = x, _Game.countDiamond * 2, 1f);
    }
    /// <summary>
    /// Adapter for the DOTween count-up: the getter gives the tween its start value, the run's
    /// gold, and the setter only writes the text, so no game value changes.
    /// </summary>
    private int SetValueTextGold
    {
        get { return _Game.countGold; }
        set { goldText.text = value + ""; }
    }
    private int SetValueTextDiamond
    {
        get { return _Game.countDiamond; }
        set { diamondText.text = value + ""; }
    }

    /// <summary>
    /// The ad counter advances on every call. Both callers in this class pass isWin true.
    /// </summary>
    private void ShowADS(bool isWin)
    {
        if (PayManager.Instance.isRate == 0)
        {
            // While the player has not rated, every fifth count above 0 opens the rating prompt
            // instead of an ad, e.g. count 15 gives the prompt.
            if (PayManager.Instance.countADS > 0 && PayManager.Instance.countADS % 5 == 0 && isWin == true)
            {
                PayManager.Instance.ShowRate();
                PayManager.Instance.SetCountADS();
            }
            else
            {
                // Otherwise a full-screen ad shows on every third count for non-VIP players past
                // level 4: count 6 or 0 shows one, 7 shows nothing.
                if (PayManager.Instance.countADS % 3 == 0 && DataControl.Instance.vip == 0 && _Game.LevelIndex > 4)
                {
                    AdsVideoController.ShowAdFull();
                }
                PayManager.Instance.SetCountADS();
            }
        }
        else
        {
            // After rating, only the every-third-count ad rule remains, so count 15 shows an ad.
            if (PayManager.Instance.countADS % 3 == 0 && DataControl.Instance.vip == 0 && _Game.LevelIndex > 4)
            {
                AdsVideoController.ShowAdFull();
            }
            PayManager.Instance.SetCountADS();
        }
    }
    ///tut

    public void ButtonTutClickOnScreen()
    {
        // First tutorial: at counts 1 to 3 a tap shows strTut1_1 at the current count and then
        // advances it, at 4 it repeats the step-4 prompt, and at 10 to 12 it advances first and
        // then shows that chat step, so 12 leads to 13 and the win. Taps at 5 to 9 do nothing,
        // since moving and the skill drive those steps.
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            if (countTut1 < 4)
            {
                Tut1_1();
                countTut1++;
            }
            else if (countTut1 == 4)
            {
                Tut1_2();
            }
            else if (countTut1 > 9 && countTut1 < 13)
            {
                countTut1++;
                Tut1_4();
            }
        }
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            // The second and third tutorials ignore taps at step 4, where the battle is running.
            if (countTut4 <= 3 || countTut4 >= 5)
            {
                ShowChatTut4();
            }
        }
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            if (countTut7 <= 3 || countTut7 >= 5)
            {
                ShowChatTut7();
            }
        }
    }

    /// <summary>
    /// Win panel for a tutorial run: saves the level after the tutorial's as LevelGamePlay and
    /// shows the tutorial manager's counters.
    /// </summary>
    private void ShowWinTut()
    {
        panelWin.SetActive(true);
        int tempLevelGamePlay = _TutGame.LevelIndex + 1;
        ObscuredPrefs.SetInt("LevelGamePlay", tempLevelGamePlay);
        expText.text = _TutGame.countExp.ToString();
        goldText.text = _TutGame.countGold.ToString();
        diamondText.text = _TutGame.countDiamond.ToString();
        itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
        int itemCount = 0;
        // On level 1 with no items, item id 92 is added so the strip is not empty there.
        if (_TutGame.LevelIndex == 1 && lstItemRecived.Count == 0)
        {
            lstItemRecived.Add(92);
        }
        for (int i = 0; i < itemRecivedImage.Length; i++)
        {
            itemRecivedImage[i].gameObject.SetActive(false);
        }
        if (lstItemRecived.Count > 0)
        {
            recivedParent.SetActive(true);
            for (int i = 0; i < lstItemRecived.Count; i++)
            {
                itemCount++;
                // Items are spaced 100 units here, not 105 as on the normal panels.
                itemContent.GetComponent<RectTransform>().sizeDelta = new Vector2(itemCount * 100, 100);
                itemRecivedImage[i].gameObject.SetActive(true);
                itemRecivedImage[i].sprite = SpriteControl.Instance.itemSprites[lstItemRecived[i] - 1];
            }
            lstItemRecived.Clear();
        }
        // Rated at full 10000 of 10000 health and saved; if any star is earned, all three star
        // sounds play regardless of the count.
        int star = HeroRecipe.Instance.getStarLevel(_TutGame.LevelIndex, 10000, 10000);
        DataControl.Instance.SetStarGamePlay(_TutGame.LevelIndex, star);
        if (star > 0)
        {
            for (int i = 0; i < star; i++)
            {
                starWin[i].SetActive(true);
            }
            StartCoroutine(DelayAudioStar1());
            StartCoroutine(DelayAudioStar2());
            StartCoroutine(DelayAudioStar3());
        }
        StartCoroutine(DelayAudioWin());
        DataControl.Instance.SetMission(2, 1);
        btnOkAndNextLevelObject[1].SetActive(true);
        btnOkAndNextLevelObject[0].SetActive(false);
    }
    /// <summary>
    /// Two seconds after a tutorial win panel opens, points the arrow at posArrow[4].
    /// </summary>
    IEnumerator DelayArrow()
    {
        yield return new WaitForSeconds(2f);
        arrowTut.gameObject.SetActive(true);
        arrowTut.position = posArrow[4].position;
    }
    /// <summary>
    /// Switches from GameManager to TutorialGameManager and builds the first tutorial: map, hero,
    /// opening chat and level 1. The pause button and the hero's health panel stay hidden until the
    /// tutorial reveals them.
    /// </summary>
    private void LoadTut1()
    {
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.TutorialSpawnMap();
            _TutGame.SpawnHero();
            ShowChatTut1();
            _TutGame.LevelIndex = 1;
            healthHeroObject[0].SetActive(false);
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }
    /// <summary>
    /// Fills both chat portraits and names from TutorialIndex entries 0 and 1, lights the left name
    /// tag, then shows the first line.
    /// </summary>
    private void ShowChatTut1()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[1];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[1];
        bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
        Tut1_1();
    }
    private void Tut1_1()
    {
        chatText.text = TutorialIndex.Instance.strTut1_1[countTut1];
        if (countTut1 % 2 == 0)
        {
            bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
            bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
        }
        else
        {
            bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
            bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
        }
    }
    /// <summary>
    /// Guided controls, one case per countTut1 step. Step 4 lights the joystick and the first
    /// shield canvas and is completed by a left move, step 5 by a right move; 6 and 7 point at
    /// further buttons. Each case drops all shield canvases to 0 before raising its own, so only
    /// one stands out.
    /// </summary>
    public void Tut1_2()
    {
        bgChat.SetActive(false);
        bgTut.SetActive(true);
        switch (countTut1)
        {
            case 4:
                bgTut.GetComponent<RectTransform>().localPosition = posTut[1].localPosition;
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[0].sortingOrder = 4;
                joystickCanvas.sortingOrder = 4;
                tutText.text = TutorialIndex.Instance.strTut1_2[0];
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posArrow[0].position;
                break;
            case 5:
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[1].sortingOrder = 4;
                tutText.text = TutorialIndex.Instance.strTut1_2[1];
                arrowTut.position = posArrow[1].position;
                break;
            case 6:
                bgTut.GetComponent<RectTransform>().localPosition = posTut[0].localPosition;
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[2].sortingOrder = 4;
                // From step 6 on the joystick returns to order 0, so only the pointed-at button is
                // lifted.
                joystickCanvas.sortingOrder = 0;
                tutText.text = TutorialIndex.Instance.strTut1_2[2];
                arrowTut.position = posArrow[2].position;
                break;
            case 7:
                for (int i = 0; i < shieldButtonCanvas.Length; i++)
                {
                    shieldButtonCanvas[i].sortingOrder = 0;
                }
                shieldButtonCanvas[3].sortingOrder = 4;
                joystickCanvas.sortingOrder = 0;
                tutText.text = TutorialIndex.Instance.strTut1_2[3];
                arrowTut.position = posArrow[3].position;
                break;
            case 8:
                arrowTut.gameObject.SetActive(false);
                StartCoroutine(Tut1_3());
                // Step 8 clears the dimming and sets the count to 9, where taps do nothing.
                panelTut1.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                countTut1 = 9;
                break;
        }
    }

    /// <summary>
    /// Two seconds after the skill step, drops every shield canvas to 0, schedules the overlay to
    /// close a second later and spawns the first tutorial enemy.
    /// </summary>
    private IEnumerator Tut1_3()
    {
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < shieldButtonCanvas.Length; i++)
        {
            shieldButtonCanvas[i].sortingOrder = 0;
        }
        StartCoroutine(HideBGTutText());
        _TutGame.TutorialSpawnEnemy1();
    }
    /// <summary>
    /// Closes the tutorial panel and shows the hero's health panel with a fixed, untranslated name.
    /// </summary>
    private IEnumerator HideBGTutText()
    {
        yield return new WaitForSeconds(1f);
        panelTut1.SetActive(false);
        healthHeroObject[0].SetActive(true);
        nameHeroText[0].text = "Lava";
    }
    public void Tut1_4()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        bgTut.SetActive(false);
        switch (countTut1)
        {
            case 10:
                // Step 10 also dims the panel again, which step 8 had cleared.
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                chatText.text = TutorialIndex.Instance.strTut1_2[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                break;
            case 11:
                chatText.text = TutorialIndex.Instance.strTut1_2[6];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut1 = 11;
                break;
            case 12:
                chatText.text = TutorialIndex.Instance.strTut1_2[7];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                break;
            case 13:
                Tut1_5();
                break;
        }
    }

    /// <summary>
    /// Raises the close button to order 4 above the overlay, opens the tutorial win panel, hides
    /// the chat and shows the arrow two seconds later.
    /// </summary>
    private void Tut1_5()
    {
        btnCloseImage.sortingOrder = 4;
        ShowWinTut();
        bgChat.SetActive(false);
        StartCoroutine(DelayArrow());
    }
    /// <summary>
    /// Second tutorial: switches to TutorialGameManager and sets level 2 before building the map,
    /// then opens the chat.
    /// </summary>
    private void LoadTut4()
    {
        if (TutorialIndex.Instance.TutIndex == 3)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.LevelIndex = 2;
            _TutGame.TutorialSpawnMap();
            ShowBGChatTut4();
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }
    /// <summary>
    /// Uses portraits and names 0 and 2 from TutorialIndex, then shows the first chat step.
    /// </summary>
    private void ShowBGChatTut4()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[2];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[2];
        ShowChatTut4();
    }

    public void ShowChatTut4()
    {
        switch (countTut4)
        {
            case 0:
                healthHeroObject[0].SetActive(false);
                chatText.text = TutorialIndex.Instance.strTut4[0];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut4 = 1;
                break;
            case 1:
                chatText.text = TutorialIndex.Instance.strTut4[1];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 2;
                break;
            case 2:
                chatText.text = TutorialIndex.Instance.strTut4[2];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 3;
                break;
            case 3:
                bgChat.SetActive(false);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                bgTut.SetActive(false);
                // Step 3 sets the count to 4 without calling again, so the battle does not start
                // on the same tap.
                _TutGame.SpawnHero3Tut4();
                countTut4 = 4;
                break;
            case 4:
                panelTut1.SetActive(false);
                bgChat.SetActive(false);
                _TutGame.SpawnEnemyTut4Wave1();
                nameHeroText[0].text = "Tornado";
                lvPlayerText.gameObject.SetActive(false);
                // DelayShowAI runs again so the name and head match the hero spawned for this
                // tutorial half a second later.
                StartCoroutine(DelayShowAI());
                healthHeroObject[0].SetActive(true);
                break;
            case 5:
                bgTut.SetActive(false);
                // Returns the fourth shield canvas to order 0 before the closing chat.
                shieldButtonCanvas[3].GetComponent<Canvas>().sortingOrder = 0;
                panelTut1.SetActive(true);
                bgChat.SetActive(true);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                chatText.text = TutorialIndex.Instance.strTut4[3];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 6;
                break;
            case 6:
                chatText.text = TutorialIndex.Instance.strTut4[4];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut4 = 7;
                break;
            case 7:
                chatText.text = TutorialIndex.Instance.strTut4[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut4 = 8;
                break;
            case 8:
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                bgChat.SetActive(false);
                ShowWinTut();
                // Moving the close button under the tutorial panel and raising its canvas keeps it
                // clickable above the dimmed overlay.
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.GetComponent<Canvas>().sortingOrder = 4;
                StartCoroutine(DelayArrow());
                countTut4 = 9;
                break;
        }
    }
    /// <summary>
    /// Third tutorial: same start as LoadTut4 with level 3.
    /// </summary>
    private void LoadTut7()
    {
        if (TutorialIndex.Instance.TutIndex == 6)
        {
            pauseObject.SetActive(false);
            _Game.enabled = false;
            _TutGame.enabled = true;
            _TutGame.LevelIndex = 3;
            _TutGame.TutorialSpawnMap();
            ShowBGChatTut7();
        }
        else
        {
            _Game.enabled = true;
            _TutGame.enabled = false;
        }
    }
    /// <summary>
    /// Uses portraits and names 0 and 4 from TutorialIndex, then shows the first chat step.
    /// </summary>
    private void ShowBGChatTut7()
    {
        panelTut1.SetActive(true);
        bgChat.SetActive(true);
        heroImageTut1[0].sprite = TutorialIndex.Instance.heroSprite[0];
        heroImageTut1[0].SetNativeSize();
        heroImageTut1[1].sprite = TutorialIndex.Instance.heroSprite[4];
        heroImageTut1[1].SetNativeSize();
        nameTextTut1[0].text = TutorialIndex.Instance.strNameHero[0];
        nameTextTut1[1].text = TutorialIndex.Instance.strNameHero[4];
        ShowChatTut7();
    }
    public void ShowChatTut7()
    {
        switch (countTut7)
        {
            case 0:
                healthHeroObject[0].SetActive(false);
                chatText.text = TutorialIndex.Instance.strTut7[0];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut7 = 1;
                break;
            case 1:
                chatText.text = TutorialIndex.Instance.strTut7[1];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 2;
                break;
            case 2:
                chatText.text = TutorialIndex.Instance.strTut7[2];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 3;
                break;
            case 3:
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                bgChat.SetActive(false);
                lvPlayerText.gameObject.SetActive(false);
                nameHeroText[0].text = "Atlas";
                _TutGame.SpawnHero5Tut7();
                countTut7 = 4;
                break;
            case 5:
                _TutGame.SpawnEnemyTut7Wave1();
                break;
            case 6:
                panelTut1.SetActive(true);
                panelTut1.GetComponent<Image>().color = new Color32(0, 0, 0, 150);
                bgChat.SetActive(true);
                chatText.text = TutorialIndex.Instance.strTut7[3];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 7;
                break;
            case 7:
                chatText.text = TutorialIndex.Instance.strTut7[4];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 255);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 0);
                countTut7 = 8;
                break;
            case 8:
                chatText.text = TutorialIndex.Instance.strTut7[5];
                bgNameImageTut1[0].color = new Color32(255, 255, 255, 0);
                bgNameImageTut1[1].color = new Color32(255, 255, 255, 255);
                countTut7 = 9;
                break;
            case 9:
                // Disables the tutorial panel's own button so taps on it no longer reach this
                // method after the win panel opens.
                panelTut1.GetComponent<Button>().enabled = false;
                bgChat.SetActive(false);
                ShowWinTut();
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.SetParent(panelTut1.transform);
                closeWinTut.GetComponent<Canvas>().sortingOrder = 4;
                StartCoroutine(DelayArrow());
                countTut7 = 10;
                break;
        }
    }
    ///pvp

    private void LoadPvP()
    {
        // Runs the PvP manager instead of GameManager. The mode is copied into isPvP and the
        // shared flag reset to 0, so the next load of this scene plays a normal run unless it is
        // set again.
        _PvPGame.enabled = true;
        _Game.enabled = false;
        isPvP = DataControl.Instance.isPvP;
        DataControl.Instance.isPvP = 0;
    }

    /// <summary>
    /// Brings the pause panel's toggles in line with AudioManager: sprite 0 when on, sprite 1 when
    /// off.
    /// </summary>
    private void SetSpriteSound()
    {
        if (AudioManager.Instance.isAudio == true)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }
        if (AudioManager.Instance.isMusic == true)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
    }
    /// <summary>
    /// Toggles sound effects, shows the new state with the same sprite rule as SetSpriteSound, then
    /// plays the click after the change.
    /// </summary>
    public void ButtonAudio()
    {
        AudioManager.Instance.SetAudio();
        if (AudioManager.Instance.isAudio == true)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Toggles music through AudioManager and shows the new state the same way.
    /// </summary>
    public void ButtonMusic()
    {
        AudioManager.Instance.SetMusic(2);
        if (AudioManager.Instance.isMusic == true)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }
}
