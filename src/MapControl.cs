/*
 * Runs the level-select map scene. RightFrameControl.mapIndex picks the mode: a paged map of
 * twelve five-level stages, or a daily "counter part" map with three entries plus a timed
 * free-diamond claim. Start reads the highest reached level from ObscuredPrefs and picks the stage
 * page. It then either reopens the hero panel for a stored next level or draws the current stage's
 * buttons, stars, gift and connecting lines. Opening a level loads its StageData JSON into
 * DataControl and rolls drops into the shared ListItem list, and the sweep code later reads both
 * to grant rewards. Hero picks live in the SelectHero list, at most two ids, and locked heroes
 * lead to buy flows paid in gold, diamonds or PayManager packages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.SceneManagement;
using I2.Loc;

/// <summary>
/// Singleton MonoBehaviour reached through Instance. Most methods are public button handlers, and
/// isScroll is the shared flag that blocks swiping while a panel, tween or tutorial step is active.
/// </summary>
public class MapControl : MonoBehaviour {
    public static MapControl Instance { get; set; }
    /// <summary>
    /// Highest level reached, stored under "LevelGamePlay" and raised to 1 in Start when nothing is
    /// stored. It gates level buttons, stage gifts and the counter-part locks.
    /// </summary>
    private int MaxLevel;
    /// <summary>
    /// The level most recently passed to ButtonOpenpanelSelectHero. It is public so other scripts
    /// can read it, but hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public int LevelIndex;

    public GameObject[] btnLevelObject;
    /// <summary>
    /// Its lstSelectHero holds the chosen hero ids (1 to 5). The ButtonSelectHero handlers keep it
    /// to at most two entries, oldest first.
    /// </summary>
    public SelectHero _SelectHero;
    public GameObject panelSelectHero;

    public Sprite selectHeroSprite, notSelectHero;
    /// <summary>
    /// Sprite put on a hero button's Image when that hero is chosen; RemoveImageSelected puts
    /// notSelectHero back.
    /// </summary>
    public Sprite bgSelectHeroSprite;
    /// <summary>
    /// imgSelectHero, btnSelectHero and anim are all indexed by hero id minus one, so they need
    /// five entries each.
    /// </summary>
    public GameObject[] imgSelectHero;
    public GameObject[] btnSelectHero;
    public SkeletonAnimation[] anim;

    public Text goldText;
    public Text diamondText;
    /// <summary>
    /// Drop preview row for the open level. SetImageDropItem fills one image and name per shown
    /// item id and sizes dropContent to fit.
    /// </summary>
    public Image[] dropItemImage;
    public Text[] dropIteNameText;
    public GameObject[] dropItemObj;
    public GameObject dropContent;

    /// <summary>
    /// World-space positions at mouse press and release, compared in Update to detect a horizontal
    /// swipe.
    /// </summary>
    private Vector2 prePos;
    private Vector2 curPos;
    /// <summary>
    /// Page turns only happen while this is true. It is cleared while the hero panel, gift dialog,
    /// tutorial or page tween is active.
    /// </summary>
    private bool isScroll;
    /// <summary>
    /// Container that ButtonLeft and ButtonRight slide by 1280 units along local x to change the
    /// stage page.
    /// </summary>
    public GameObject stageLevelObject;
    public Button[] levelButton;
    public GameObject[] btnArrowObject;
    public Text[] numberLevelText;
    public GameObject[] starLevelObject;
    /// <summary>
    /// 1-based stage page, kept between 1 and 12 by the arrow handlers. The five levels on page s
    /// are numbered (s-1)*5+1 to (s-1)*5+5.
    /// </summary>
    private int stageIndex = 1;
    public Text stageText;
    public GameObject[] buttonObject;
    /// <summary>
    /// buttonPoint and stagePoint each hold four layouts of five anchors, read at layout*5+slot, so
    /// each needs at least 20 entries. levelPoint has one anchor per level button.
    /// </summary>
    public GameObject[] buttonPoint;
    public GameObject[] levelPoint;
    public GameObject[] stagePoint;
    public LineRenderer[] line;
    /// <summary>
    /// Layout picked from 0 to 3 for the current page. ShowStageLevel picks a new one on each call,
    /// and ShowLine reads it to place the line ends.
    /// </summary>
    private int rdStagePoint;

    public Button giftButton;
    public Image giftImage;
    /// <summary>
    /// Per-stage gift tables, indexed stageIndex-1. giftNumber is the diamond amount added on claim
    /// and giftIDItem is the icon's item id. giftIDItem2 is an extra item granted once, with 0
    /// meaning none; for example stage 2 gives 15 diamonds plus one of item 74.
    /// </summary>
    private int[] giftNumber = new int[12] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 70 };
    private int[] giftIDItem = new int[12] { 97, 120, 97, 120, 97, 120, 97, 120, 97, 120, 97, 97 };
    private int[] giftIDItem2 = new int[12] { 0, 74, 0, 88, 0, 55, 0, 25, 0, 20, 0, 0 };
    public Text giftNumberText;
    public GameObject panelGiftDialog;
    public Image[] itemGiftDialogImage;
    public Text[] itemGiftDialogNumberText;
    public Text[] itemGiftDialogNameText;

    /// <summary>
    /// unlockHeroImage, priceHeroObject and powerHeroText are indexed by hero id minus one. They
    /// switch between a lock overlay with a price and a power readout.
    /// </summary>
    [Header("Unlock hero")]
    public GameObject[] unlockHeroImage;
    public GameObject panelBuyHero;
    public Image[] skillImage;
    public Text[] nameSkillText;
    /// <summary>
    /// Target of the buy flow, 1 to 4, matching hero ids 2 to 5. The same value indexes
    /// UnlockHero.hero, heroAsset[idRole-1] and the skill sprite block.
    /// </summary>
    private int idRole = 1;
    public Image bigImage;
    public Image bigImageEffect;
    public SkeletonAnimation animBuyHero;
    /// <summary>
    /// heroAsset, bigSprite and sprPrice are read at idRole-1. skillSprite holds three sprites per
    /// buyable hero, starting at (idRole-1)*3.
    /// </summary>
    public SkeletonDataAsset[] heroAsset;
    public Sprite[] skillSprite;
    public Sprite[] bigSprite;
    public GameObject effectGiftObject;

    public GameObject[] priceHeroObject;
    public Text[] powerHeroText;
    public Text nameHeroText;
    public Text nameHeroDesText;
    public Text desText;
    public Text[] titleText;
    public Image priceImage;
    public Sprite[] sprPrice;

    public GameObject panelDialogUnlockHero;
    public SkeletonAnimation animDialogUnlockHero;
    public Text nameDialogUnlockHeroText;

    public GameObject panelMap;

    /// <summary>
    /// Counter-part map: lockObject and numberCounterPartText hold three entries, one per daily
    /// map, shown only when mapIndex is 1.
    /// </summary>
    [Header("counter part")]
    public GameObject panelMapCounterPart;
    public GameObject[] lockObject;
    public Text[] numberCounterPartText;
    /// <summary>
    /// Handle of the running hide timer for dialogNeedLevel. It is kept so a new message can stop
    /// the old timer before starting a fresh one.
    /// </summary>
    private IEnumerator checkDialogNeedLevel;
    public GameObject dialogNeedLevel;
    public Text levelDialogNeedLevelText;

    [Header("Sweep")]
    private int levelNow;
    public Text numberTimesText;
    public GameObject panelSweep;
    public GameObject panelDialogNotSweep;
    private IEnumerator checkDialogNotSweep;
    public GameObject[] sweepObject;
    public GameObject sweepContent;
    /// <summary>
    /// Sweep result rows. Row j uses itemSweepContent[j], the j-th exp/gold/diamond texts and
    /// lstImageSweep(j+1), for up to five rows.
    /// </summary>
    public GameObject[] itemSweepContent;
    public Text[] expSweepText;
    public Text[] goldSweepText;
    public Text[] diamondSweepText;
    public Image[] lstImageSweep1;
    public Image[] lstImageSweep2;
    public Image[] lstImageSweep3;
    public Image[] lstImageSweep4;
    public Image[] lstImageSweep5;
    public GameObject[] buttonSweepObject;
    public GameObject[] lockSweepObject;
    public Text levelShowText;
    public GameObject[] starShow;
    public Text numberHeroText;

    /// <summary>
    /// Highlight objects, one per level slot on a page. A single one is switched on for the current
    /// or chosen level.
    /// </summary>
    [Header("Selected Effect")]
    public GameObject[] selectedEffectObject;

    [Header("Tut 3 + 6")]
    private Transform tempObject;
    /// <summary>
    /// Tutorial highlight step shared by ShowTut3 and ShowTut6. It goes 0 to 1 to 2, and calls at
    /// step 2 only show the panel.
    /// </summary>
    public int countTut;
    public GameObject panelTut3;
    public Transform[] showObjectTut3;
    public Transform[] showObjectTut6;
    public Transform parentTut;
    public RectTransform arrowTut;
    public RectTransform posGoTut;

    public GameObject panelShopGold;
    public GameObject panelShopDiamond;

    [Header("Free Diamond")]
    private double minutesFreeDiamond;
    private double secondsFreeDiamond;
    /// <summary>
    /// Diamonds granted per claim, indexed by the number of claims already made: the first claim
    /// gives 1 and the fifth gives 5.
    /// </summary>
    private int[] diamondData = new int[5] { 1, 2, 3, 4, 5 };
    public Button btnFreeDiamond;
    public Text timeText;
    /// <summary>
    /// When true, Update calls CoolDownFreeDiamond every frame to refresh the countdown text.
    /// </summary>
    private bool isCoolDown;
    public GameObject panelDialogFreeDiamond;
    public Text nameDialogFreeDiamondText;
    public Text numberDialogFreeDiamondText;
    public GameObject redPointFreeDiamond;
    public GameObject effectFree;
    /// <summary>
    /// Wait per claim index as {minutes, seconds}. A claim opens once elapsed minutes reach
    /// minutes+1, so row 0's -1 makes the first claim open at once. Row 1 {7,59} needs 8 minutes
    /// after the previous claim.
    /// </summary>
    private int[,] timeData = new int[5, 2] { { -1, 0 }, { 7, 59 }, { 7, 59 }, { 9, 59 }, { 14, 59 } };

    /// <summary>
    /// Keeps the first instance as the singleton and destroys the GameObject of later ones. Destroy
    /// is deferred to the end of the frame, so a duplicate still runs the rest of Awake.
    /// </summary>
    private void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }

        // Copies the stored tutorial step into TutorialIndex before Start, where it decides
        // whether a tutorial highlight appears.
        TutorialIndex.Instance.TutIndex = ObscuredPrefs.GetInt("Tut");
        SaveFreeGift saveFreeGift = DataControl.Instance.GetFreeGift();
        // freeData[5] counts free-diamond claims. After five the button is hidden for good,
        // matching the five entries of diamondData and timeData.
        if (saveFreeGift.freeData[5] >= 5) {
            btnFreeDiamond.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Order matters here. MaxLevel must be loaded before the counter-part locks and NextLevel use
    /// it. NextLevel calls ShowStageLevel, which picks rdStagePoint, before ShowLine reads it.
    /// </summary>
    void Start() {
        MaxLevel = ObscuredPrefs.GetInt("LevelGamePlay");
        // 0 is what GetInt gives when nothing is stored, so it is written back as 1 to make level
        // 1 playable on a first run.
        if (MaxLevel == 0) {
            MaxLevel = 1;
            ObscuredPrefs.SetInt("LevelGamePlay", MaxLevel);
        }
        if (RightFrameControl.Instance.mapIndex == 0) {
            isScroll = true;
            panelMap.SetActive(true);
            // Tutorial steps 2 and 5 start their highlight here. ButtonLevel2 or ButtonLevel3 then
            // advances it to the second step.
            if (TutorialIndex.Instance.TutIndex == 2) {
                ShowTut3();
            } else if (TutorialIndex.Instance.TutIndex == 5) {
                ShowTut6();
            }
        } else if (RightFrameControl.Instance.mapIndex == 1) {
            isScroll = false;
            panelMapCounterPart.SetActive(true);

            // The daily reset runs before the counts are read, so a new day shows refreshed
            // counts.
            SaveCounterPartDay();

            ShowButtonCounterPart();
            ShowNumberCounterPart();

            ShowFreeDiamond();
        }
        NextLevel();
        ShowLine();

        // Adding 0 only refreshes the currency labels with the stored totals.
        DataControl.Instance.AddGold(0, goldText);
        DataControl.Instance.AddDiamond(0, diamondText);
    }

    /// <summary>
    /// Puts a level into its five-level stage: 23 gives 5 and 26 gives 6 once MaxLevel is above 5.
    /// The first test reads the MaxLevel field, so while MaxLevel is 5 or less the result is 1.
    /// Values above 60 match no branch and leave stageIndex as it was.
    /// </summary>
    private void ReturnStageIndex(int _MaxLevel) {
        if (MaxLevel <= 5) {
            stageIndex = 1;
        } else if (_MaxLevel > 5 && _MaxLevel <= 10) {
            stageIndex = 2;
        } else if (_MaxLevel > 10 && _MaxLevel <= 15) {
            stageIndex = 3;
        } else if (_MaxLevel > 15 && _MaxLevel <= 20) {
            stageIndex = 4;
        } else if (_MaxLevel > 20 && _MaxLevel <= 25) {
            stageIndex = 5;
        } else if (_MaxLevel > 25 && _MaxLevel <= 30) {
            stageIndex = 6;
        } else if (_MaxLevel > 30 && _MaxLevel <= 35) {
            stageIndex = 7;
        } else if (_MaxLevel > 35 && _MaxLevel <= 40) {
            stageIndex = 8;
        } else if (_MaxLevel > 40 && _MaxLevel <= 45) {
            stageIndex = 9;
        } else if (_MaxLevel > 45 && _MaxLevel <= 50) {
            stageIndex = 10;
        } else if (_MaxLevel > 50 && _MaxLevel <= 55) {
            stageIndex = 11;
        } else if (_MaxLevel > 55 && _MaxLevel <= 60) {
            stageIndex = 12;
        }
    }

    /// <summary>
    /// A nonzero "NextLevel" pref names a finished level, and the level after it is opened. On the
    /// stage map its panel and page are shown. On the counter-part map the panel is opened, which
    /// loads stage data and sets LevelIndex, and the Loading scene follows at once with typeLoading
    /// 1.
    /// </summary>
    private void NextLevel() {
        int nextLevel = ObscuredPrefs.GetInt("NextLevel");
        if (nextLevel != 0 && RightFrameControl.Instance.mapIndex == 0) {
            // The page shown is the one holding nextLevel+1. ShowStageLevel receives a value that
            // normally differs from MaxLevel, which enables all five buttons on that page.
            int nextMaxLevel = nextLevel + 1;
            ButtonOpenpanelSelectHero(nextLevel + 1);
            ReturnStageIndex(nextMaxLevel);
            ShowStageLevel(nextMaxLevel);
        } else if (nextLevel != 0 && RightFrameControl.Instance.mapIndex == 1) {
            ButtonOpenpanelSelectHero(nextLevel + 1);
            LoadingController.typeLoading = 1;
            SceneManager.LoadScene("Loading");
        } else {
            ReturnStageIndex(MaxLevel);
            ShowStageLevel(MaxLevel);
        }
    }

    /// <summary>
    /// Swipe handling works in world units. A drag of more than 1.5 to the right goes back a page
    /// (ButtonLeft) and more than 1.5 to the left goes forward (ButtonRight). Shorter drags count
    /// as taps and do nothing here.
    /// </summary>
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            prePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0)) {
            curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (curPos.x - prePos.x > 1.5f) {
                ButtonLeft();
            } else if (curPos.x - prePos.x < -1.5f) {
                ButtonRight();
            }
        }

        if (isCoolDown) {
            CoolDownFreeDiamond();
        }
    }

    /// <summary>
    /// LoadScene takes effect after the current frame, so the tutorial step written below still
    /// happens before the scene changes. Step 2 moves to 3 and step 5 to 6.
    /// </summary>
    public void ButtonOpenGamePlay() {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");
        if (TutorialIndex.Instance.TutIndex == 2) {
            ObscuredPrefs.SetInt("Tut", 3);
        } else if (TutorialIndex.Instance.TutIndex == 5) {
            ObscuredPrefs.SetInt("Tut", 6);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same scene load as ButtonOpenGamePlay, but with typeLoading 0 passed to LoadingController.
    /// </summary>
    public void ButtonBack() {
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Clears the highlight visuals for all five heroes but leaves lstSelectHero as it is.
    /// Reopening the panel re-highlights the same picks.
    /// </summary>
    public void ButtonClosePanelSelectHero() {
        isScroll = true;
        panelSelectHero.SetActive(false);
        for (int i = 1; i < 6; i++) {
            RemoveImageSelected(i);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Fills the hero panel for one level. It loads the level's stage JSON (level 1 is element 0)
    /// and shows hero picks and lock states. It then rolls drops and shows sweep access, stars and
    /// the slot highlight. Counter-part levels 61 and above take their drop row from the stage data
    /// instead.
    /// </summary>
    public void ButtonOpenpanelSelectHero(int _level) {
        levelNow = _level;
        DataControl.Instance._dataStage = JsonUtility.FromJson<StageData>(DataControl.Instance.dataStageJson[_level - 1].text);
        isScroll = false;
        panelSelectHero.SetActive(true);
        LevelIndex = _level;

        // An empty list means no prior pick, so hero 1, which needs no unlock, is picked by
        // default.
        if (_SelectHero.lstSelectHero.Count == 0) {
            ButtonSelectHero1();
        } else {
            for (int i = 0; i < _SelectHero.lstSelectHero.Count; i++) {
                AddImageSelected(_SelectHero.lstSelectHero[i]);
            }
        }

        for (int i = 0; i < 5; i++) {
            ShowUnlock(i);
        }

        // Stage-map levels index the drop table by level number and allow sweeping. Higher levels
        // use EnemyDrop from the stage JSON as the drop row and hide the sweep buttons.
        if (_level <= 60) {
            SetImageDropItem(_level);
            RandomDropItem(_level);
            SaveSweep saveSweep = DataControl.Instance.GetSweep();

            // The sweep counter shows remaining uses out of five, e.g. 2 used gives 3 / 5.
            numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " + (5 - saveSweep.sweep[levelNow - 1]) + " / 5";

            // Turns a level number into "stage - slot". 12 gives 12/5+1 = 3 and 12%5 = 2, so "3 -
            // 2". 10 gives 3 and 0, which becomes "2 - 5".
            int stageNumber = _level / 5 + 1;
            int levelInStage = _level % 5;
            if (levelInStage == 0) {
                stageNumber--;
                levelInStage = 5;
            }
            levelShowText.text = stageNumber + " - " + levelInStage;

            for (int i = 0; i < buttonSweepObject.Length; i++) {
                buttonSweepObject[i].SetActive(true);
            }

            // Sweep buttons are only clickable for VIP 1. For other values the lock overlays show,
            // the counter hides and the Button components are disabled.
            if (DataControl.Instance.vip == 1) {
                for (int i = 0; i < lockSweepObject.Length; i++) {
                    lockSweepObject[i].SetActive(false);
                    numberTimesText.gameObject.SetActive(true);
                    buttonSweepObject[i].GetComponent<Button>().enabled = true;
                }
            } else {
                for (int i = 0; i < lockSweepObject.Length; i++) {
                    lockSweepObject[i].SetActive(true);
                    numberTimesText.gameObject.SetActive(false);
                    buttonSweepObject[i].GetComponent<Button>().enabled = false;
                }
            }
        } else {
            int enemyDrop = DataControl.Instance._dataStage.EnemyDrop;
            SetImageDropItem(enemyDrop);
            RandomDropItem(enemyDrop);
            for (int i = 0; i < buttonSweepObject.Length; i++) {
                buttonSweepObject[i].SetActive(false);
            }
        }

        StarGamePlay saveStar = DataControl.Instance.GetStarGamePlay();

        for (int i = 0; i < starShow.Length; i++) {
            starShow[i].SetActive(false);
        }
        // Shows the first N star objects for the level's stored star count, so starShow needs as
        // many entries as the highest stored count.
        if (saveStar.starNumber[_level - 1] > 0) {
            for (int i = 0; i < saveStar.starNumber[_level - 1]; i++) {
                starShow[i].SetActive(true);
            }
        }

        for (int i = 0; i < selectedEffectObject.Length; i++) {
            selectedEffectObject[i].SetActive(false);
        }
        // Highlight slot in the page is the level's position 1 to 5: level 7 gives slot 2 and
        // level 61 gives slot 1.
        int selectedSlot = _level % 5;
        if (selectedSlot == 0) {
            selectedSlot = 5;
        }
        selectedEffectObject[selectedSlot - 1].SetActive(true);
    }

    /// <summary>
    /// A hero[] value of 0 means locked, which shows the lock image and price. Otherwise it shows a
    /// power figure. That figure comes from getFightValue, given the stat sums in the order 1, 2,
    /// 0, 3 plus the three skill levels added, and is cut to an int.
    /// </summary>
    private void ShowUnlock(int heroIndex) {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if (unlockHero.hero[heroIndex] == 0) {
            unlockHeroImage[heroIndex].SetActive(true);
            priceHeroObject[heroIndex].SetActive(true);
            powerHeroText[heroIndex].gameObject.SetActive(false);
        } else {
            unlockHeroImage[heroIndex].SetActive(false);
            priceHeroObject[heroIndex].SetActive(false);
            powerHeroText[heroIndex].gameObject.SetActive(true);

            int skill = DataControl.Instance.GetLevelSkill(heroIndex, 1) + DataControl.Instance.GetLevelSkill(heroIndex, 2) + DataControl.Instance.GetLevelSkill(heroIndex, 3);

            int[] valueIndexHero = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

            powerHeroText[heroIndex].text = LocalizationManager.GetTranslation("main_ui_bag_power") + " " + ((int)(HeroRecipe.Instance.getFightValue(valueIndexHero[1], valueIndexHero[2], valueIndexHero[0], valueIndexHero[3], skill)));
        }
    }

    /// <summary>
    /// Selection rules shared by all five hero handlers. An unpicked hero is added while fewer than
    /// two are picked. Otherwise it replaces the oldest pick, so [1,3] then tapping 4 gives [3,4].
    /// Tapping a picked hero removes it only when two are picked, so at least one stays. Hero 1 has
    /// no unlock check.
    /// </summary>
    public void ButtonSelectHero1() {
        if (!_SelectHero.lstSelectHero.Contains(1)) {
            if (_SelectHero.lstSelectHero.Count < 2) {
                _SelectHero.lstSelectHero.Add(1);
                AddImageSelected(1);
            } else {
                // The evicted hero's visuals are cleared before the list changes. The count label
                // written by AddImageSelected still reads 2, which is right because the count ends
                // at 2.
                RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                AddImageSelected(1);
                _SelectHero.lstSelectHero.RemoveAt(0);
                _SelectHero.lstSelectHero.Add(1);
            }
        } else if (_SelectHero.lstSelectHero.Count == 2) {
            _SelectHero.lstSelectHero.Remove(1);
            RemoveImageSelected(1);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 2 is hero[1]. When locked, having 150000 gold buys it straight away through
    /// ButtonBuyHero with idRole 1 without showing the panel; with less gold the buy panel opens.
    /// </summary>
    public void ButtonSelectHero2() {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if (unlockHero.hero[1] == 1) {
            if (!_SelectHero.lstSelectHero.Contains(2)) {
                if (_SelectHero.lstSelectHero.Count < 2) {
                    _SelectHero.lstSelectHero.Add(2);
                    AddImageSelected(2);
                } else {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(2);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(2);
                }
            } else if (_SelectHero.lstSelectHero.Count == 2) {
                _SelectHero.lstSelectHero.Remove(2);
                RemoveImageSelected(2);
            }
        } else {
            int gold = DataControl.Instance.GetGold();
            if (gold >= 150000) {
                idRole = 1;
                ButtonBuyHero();
            } else {
                ButtonOpenPanelHero2();
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 3 is hero[2]. When locked, 400 diamonds buy it straight away (idRole 2); with fewer the
    /// buy panel opens.
    /// </summary>
    public void ButtonSelectHero3() {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if (unlockHero.hero[2] == 1) {
            if (!_SelectHero.lstSelectHero.Contains(3)) {
                if (_SelectHero.lstSelectHero.Count < 2) {
                    _SelectHero.lstSelectHero.Add(3);
                    AddImageSelected(3);
                } else {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(3);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(3);
                }
            } else if (_SelectHero.lstSelectHero.Count == 2) {
                _SelectHero.lstSelectHero.Remove(3);
                RemoveImageSelected(3);
            }
        } else {
            int diamond = DataControl.Instance.GetDiamond();
            if (diamond >= 400) {
                idRole = 2;
                ButtonBuyHero();
            } else {
                ButtonOpenPanelHero3();
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 4 is hero[3]. When locked, it always opens the buy panel, since UnlockHero4 only starts
    /// a PayManager purchase.
    /// </summary>
    public void ButtonSelectHero4() {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if (unlockHero.hero[3] == 1) {
            if (!_SelectHero.lstSelectHero.Contains(4)) {
                if (_SelectHero.lstSelectHero.Count < 2) {
                    _SelectHero.lstSelectHero.Add(4);
                    AddImageSelected(4);
                } else {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(4);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(4);
                }
            } else if (_SelectHero.lstSelectHero.Count == 2) {
                _SelectHero.lstSelectHero.Remove(4);
                RemoveImageSelected(4);
            }
        } else {
            ButtonOpenPanelHero4();
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hero 5 is hero[4]. When locked, 1000 diamonds buy it straight away (idRole 4); with fewer
    /// the buy panel opens.
    /// </summary>
    public void ButtonSelectHero5() {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if (unlockHero.hero[4] == 1) {
            if (!_SelectHero.lstSelectHero.Contains(5)) {
                if (_SelectHero.lstSelectHero.Count < 2) {
                    _SelectHero.lstSelectHero.Add(5);
                    AddImageSelected(5);
                } else {
                    RemoveImageSelected(_SelectHero.lstSelectHero[0]);
                    AddImageSelected(5);
                    _SelectHero.lstSelectHero.RemoveAt(0);
                    _SelectHero.lstSelectHero.Add(5);
                }
            } else if (_SelectHero.lstSelectHero.Count == 2) {
                _SelectHero.lstSelectHero.Remove(5);
                RemoveImageSelected(5);
            }
        } else {
            int diamond = DataControl.Instance.GetDiamond();
            if (diamond >= 1000) {
                idRole = 4;
                ButtonBuyHero();
            } else {
                ButtonOpenPanelHero5();
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Sets hero id's button background, shows its marker and starts its looping selected
    /// animation. Ids outside 1 to 5 only refresh the label. It stores 1 under "SaveSelectHero" on
    /// every call.
    /// </summary>
    private void AddImageSelected(int id) {
        switch (id) {
            case 1:
                btnSelectHero[0].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[0].SetActive(true);
                anim[0].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 2:
                btnSelectHero[1].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[1].SetActive(true);
                anim[1].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 3:
                btnSelectHero[2].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[2].SetActive(true);
                anim[2].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 4:
                btnSelectHero[3].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[3].SetActive(true);
                anim[3].state.SetAnimation(0, "zhandoudaiji", true);
                break;
            case 5:
                btnSelectHero[4].GetComponent<Image>().sprite = bgSelectHeroSprite;
                imgSelectHero[4].SetActive(true);
                anim[4].state.SetAnimation(0, "zhandoudaiji", true);
                break;
        }

        numberHeroText.text = LocalizationManager.GetTranslation("map_numberHero") + ": " + _SelectHero.lstSelectHero.Count + " / 2";
        ObscuredPrefs.SetInt("SaveSelectHero", 1);
    }

    /// <summary>
    /// Reverses AddImageSelected for one hero id. The label reads the list count at call time, so
    /// callers that remove from the list first show the new count.
    /// </summary>
    private void RemoveImageSelected(int id) {
        switch (id) {
            case 1:
                btnSelectHero[0].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[0].SetActive(false);
                anim[0].state.SetAnimation(0, "daiji", true);
                break;
            case 2:
                btnSelectHero[1].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[1].SetActive(false);
                anim[1].state.SetAnimation(0, "daiji", true);
                break;
            case 3:
                btnSelectHero[2].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[2].SetActive(false);
                anim[2].state.SetAnimation(0, "daiji", true);
                break;
            case 4:
                btnSelectHero[3].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[3].SetActive(false);
                anim[3].state.SetAnimation(0, "daiji", true);
                break;
            case 5:
                btnSelectHero[4].GetComponent<Image>().sprite = notSelectHero;
                imgSelectHero[4].SetActive(false);
                anim[4].state.SetAnimation(0, "daiji", true);
                break;
        }

        numberHeroText.text = LocalizationManager.GetTranslation("map_numberHero") + ": " + _SelectHero.lstSelectHero.Count + " / 2";
    }

    /// <summary>
    /// Resets the row to zero width and hides every slot. It then shows one slot per UIShow item
    /// id, with the sprite at id-1 and the localized name. Content grows by 130 per item at height
    /// 140, so three items give 390 by 140. dropItemImage and dropIteNameText need at least as many
    /// entries as UIShow.
    /// </summary>
    private void SetImageDropItem(int _level) {
        dropContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        int sizeItem = 130;
        int count = 0;
        for (int i = 0; i < dropItemObj.Length; i++) {
            dropItemObj[i].SetActive(false);
        }

        for (int i = 0; i < DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow.Length; i++) {
            dropItemImage[i].sprite = SpriteControl.Instance.itemSprites[DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow[i] - 1];
            dropIteNameText[i].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + DataControl.Instance._dataStageDrop.Drop[_level - 1].UIShow[i]);
            if (i < dropItemObj.Length) {
                count++;
                dropItemObj[i].SetActive(true);
                dropContent.GetComponent<RectTransform>().sizeDelta = new Vector2(count * sizeItem, 140);
            }
        }
    }

    /// <summary>
    /// Rebuilds ListItem.lstItem, the list sweeps grant. Only library entries with Min equal to Max
    /// and nonzero roll, each Max times. Random.Range(0,100) returns 0 to 99 and a roll passes when
    /// it is at most Chance, so Chance 30 passes on 31 of 100 values. Entries with differing Min
    /// and Max add nothing.
    /// </summary>
    private void RandomDropItem(int _level) {
        ListItem.Instance.lstItem.Clear();
        if (DataControl.Instance._dataStageDrop.Drop[_level - 1].Library.Length > 0) {
            for (int i = 0; i < DataControl.Instance._dataStageDrop.Drop[_level - 1].Library.Length; i++) {
                if (DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Min == DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max && DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max != 0) {
                    for (int j = 0; j < DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Max; j++) {
                        int random = UnityEngine.Random.Range(0, 100);
                        if (random <= DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].Chance) {
                            ListItem.Instance.lstItem.Add(DataControl.Instance._dataStageDrop.Drop[_level - 1].Library[i].ID);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Level = (stageIndex-1)*5 + button slot, e.g. page 3 slot 1 gives 11. ButtonLevel2 to
    /// ButtonLevel5 use slots 2 to 5.
    /// </summary>
    public void ButtonLevel1() {
        int level = ((stageIndex - 1) * 5) + 1;
        ButtonOpenpanelSelectHero(level);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonLevel2() {
        int level = ((stageIndex - 1) * 5) + 2;
        ButtonOpenpanelSelectHero(level);
        AudioManager.Instance.PlayAudioButton();
        // Second step of the step-2 tutorial, after Start showed step 0.
        if (TutorialIndex.Instance.TutIndex == 2) {
            ShowTut3();
        }
    }

    public void ButtonLevel3() {
        int level = ((stageIndex - 1) * 5) + 3;
        ButtonOpenpanelSelectHero(level);
        AudioManager.Instance.PlayAudioButton();
        // Second step of the step-5 tutorial, paired with ShowTut6 in Start.
        if (TutorialIndex.Instance.TutIndex == 5) {
            ShowTut6();
        }
    }

    public void ButtonLevel4() {
        int level = ((stageIndex - 1) * 5) + 4;
        ButtonOpenpanelSelectHero(level);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonLevel5() {
        int level = ((stageIndex - 1) * 5) + 5;
        ButtonOpenpanelSelectHero(level);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Redraws the current page from stageIndex, so stageIndex must already be set. It refreshes
    /// gift and stars, picks a new button layout, labels and enables buttons, moves them to the
    /// layout anchors and, on the stage map, lights the slot of the reached level.
    /// </summary>
    private void ShowStageLevel(int _MaxLevel) {
        ShowGift();
        ShowStar();
        // Range with int bounds returns 0 to 3. A repeat of the last layout is moved to a
        // neighbour (0 to 1, 1 to 2, 2 to 1, 3 to 2), so consecutive pages differ.
        int random = UnityEngine.Random.Range(0, 4);
        if (rdStagePoint == random) {
            if (random < 2) {
                rdStagePoint = random + 1;
            } else {
                rdStagePoint = random - 1;
            }
        } else {
            rdStagePoint = random;
        }
        stageText.text = LocalizationManager.GetTranslation("map_ui_stage") + ": " + stageIndex;
        // With the real MaxLevel, buttons start grey and disabled, then only levels up to MaxLevel
        // are enabled: MaxLevel 12 on page 3 enables slots 1 and 2.
        if (_MaxLevel == MaxLevel) {
            for (int i = 0; i < numberLevelText.Length; i++) {
                numberLevelText[i].text = stageIndex + " - " + (i + 1);
                levelButton[i].enabled = false;
                levelButton[i].GetComponent<Image>().color = new Color32(180, 180, 180, 255);
            }
            for (int i = 0; i < levelButton.Length; i++) {
                if (_MaxLevel >= ((stageIndex - 1) * 5) + (i + 1)) {
                    levelButton[i].enabled = true;
                    levelButton[i].GetComponent<Image>().color = Color.white;
                }
            }
        } else {
            // Any other value, as passed by NextLevel, ends with all five buttons enabled and
            // white; the first loop only sets the labels.
            for (int i = 0; i < numberLevelText.Length; i++) {
                numberLevelText[i].text = stageIndex + " - " + (i + 1);
                levelButton[i].enabled = false;
                levelButton[i].GetComponent<Image>().color = new Color32(180, 180, 180, 255);
            }
            for (int i = 0; i < levelButton.Length; i++) {
                levelButton[i].enabled = true;
                levelButton[i].GetComponent<Image>().color = Color.white;
            }
        }

        // Layout k moves button i to buttonPoint[k*5+i], e.g. layout 2 puts button 0 at anchor 10.
        for (int i = 0; i < buttonObject.Length; i++) {
            switch (rdStagePoint) {
                case 0:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition = buttonPoint[i].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 1:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition = buttonPoint[i + 5].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 2:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition = buttonPoint[i + 10].transform.GetComponent<RectTransform>().localPosition;
                    break;
                case 3:
                    buttonObject[i].transform.GetComponent<RectTransform>().localPosition = buttonPoint[i + 15].transform.GetComponent<RectTransform>().localPosition;
                    break;
            }
        }

        if (RightFrameControl.Instance.mapIndex == 0) {
            int selectedSlot = _MaxLevel % 5;
            if (selectedSlot == 0) {
                selectedSlot = 5;
            }

            // The highlight is only drawn when the level falls on the shown page. Level 12 lights
            // slot 2 on page 3 and nothing on other pages.
            if (_MaxLevel <= stageIndex * 5 && _MaxLevel > (stageIndex - 1) * 5) {
                for (int i = 0; i < selectedEffectObject.Length; i++) {
                    selectedEffectObject[i].SetActive(false);
                }
                selectedEffectObject[selectedSlot - 1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// For each level slot on the page, hides all star children and then shows the first N, where N
    /// is that level's stored star count at (stageIndex-1)*5+i. Each slot needs at least N
    /// children.
    /// </summary>
    private void ShowStar() {
        StarGamePlay saveStar = DataControl.Instance.GetStarGamePlay();

        for (int i = 0; i < starLevelObject.Length; i++) {
            for (int j = 0; j < starLevelObject[i].transform.childCount; j++) {
                starLevelObject[i].transform.GetChild(j).gameObject.SetActive(false);
            }
            int stage = (stageIndex - 1) * 5;
            int numberStar = saveStar.starNumber[stage + i];
            if (numberStar > 0) {
                for (int j = 0; j < numberStar; j++) {
                    starLevelObject[i].transform.GetChild(j).gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Goes forward unless on page 12 or a move is already running. stageIndex changes before the
    /// tween so RightComplete draws the new page. The page slides out to the left, and lines are
    /// hidden because their ends follow moving world positions.
    /// </summary>
    public void ButtonRight() {
        if (stageIndex < 12 && isScroll) {
            isScroll = false;
            stageIndex++;
            stageLevelObject.transform.DOLocalMoveX(-1280, 0.2f).SetEase(Ease.Linear).OnComplete(RightComplete);
            HideLine();

            for (int i = 0; i < selectedEffectObject.Length; i++) {
                selectedEffectObject[i].SetActive(false);
            }

            AudioManager.Instance.PlayAudioButton();
        }
    }

    /// <summary>
    /// Mirror of ButtonRight: steps back unless on page 1, sliding the page out to the right.
    /// </summary>
    public void ButtonLeft() {
        if (stageIndex > 1 && isScroll) {
            isScroll = false;
            stageIndex--;
            stageLevelObject.transform.DOLocalMoveX(1280, 0.2f).SetEase(Ease.Linear).OnComplete(LeftComplete);
            HideLine();

            for (int i = 0; i < selectedEffectObject.Length; i++) {
                selectedEffectObject[i].SetActive(false);
            }

            AudioManager.Instance.PlayAudioButton();
        }
    }

    /// <summary>
    /// At the midpoint the container jumps to -1280 and slides in to 0, so the previous page enters
    /// from the left. The page is redrawn while off screen.
    /// </summary>
    private void LeftComplete() {
        stageLevelObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(-1280, 0);
        stageLevelObject.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear).OnComplete(Left);

        ShowStageLevel(MaxLevel);
    }

    /// <summary>
    /// Jumps to +1280 and slides in to 0, so the next page enters from the right, redrawn while off
    /// screen.
    /// </summary>
    private void RightComplete() {
        stageLevelObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(1280, 0);
        stageLevelObject.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear).OnComplete(Right);

        ShowStageLevel(MaxLevel);
    }

    /// <summary>
    /// Runs once the slide ends. Lines are drawn only now, when the anchors sit at their final
    /// world positions, and swiping is allowed again.
    /// </summary>
    private void Left() {
        ShowLine();
        isScroll = true;
    }

    private void Right() {
        ShowLine();
        isScroll = true;
    }

    /// <summary>
    /// Links each level anchor i to stagePoint[layout*5+i] in world space and shows only that
    /// layout's stage points. HideLine turns all of them off first. line needs as many entries as
    /// levelPoint.
    /// </summary>
    private void ShowLine() {
        for (int i = 0; i < levelPoint.Length; i++) {
            levelPoint[i].SetActive(true);
            line[i].enabled = true;
            switch (rdStagePoint) {
                case 0:
                    stagePoint[i].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i].transform.position);
                    break;
                case 1:
                    stagePoint[i + 5].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 5].transform.position);
                    break;
                case 2:
                    stagePoint[i + 10].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 10].transform.position);
                    break;
                case 3:
                    stagePoint[i + 15].SetActive(true);
                    line[i].SetPosition(0, levelPoint[i].transform.position);
                    line[i].SetPosition(1, stagePoint[i + 15].transform.position);
                    break;
            }
        }
    }

    private void HideLine() {
        for (int i = 0; i < levelPoint.Length; i++) {
            levelPoint[i].SetActive(false);
            line[i].enabled = false;
        }
        for (int i = 0; i < stagePoint.Length; i++) {
            stagePoint[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the current page's gift icon and amount. It allows a claim only when MaxLevel reaches
    /// the page's last level, the gift is unclaimed and the five levels total at least 15 stars.
    /// Page 2, for example, needs MaxLevel of at least 10 and sums starNumber[5] to [9].
    /// </summary>
    private void ShowGift() {
        giftImage.sprite = SpriteControl.Instance.itemSprites[giftIDItem[stageIndex - 1] - 1];
        int number = giftNumber[stageIndex - 1];
        if (number != 0) {
            giftNumberText.text = number.ToString();
        } else {
            giftNumberText.text = string.Empty;
        }

        SaveGiftMap saveGiftMap = DataControl.Instance.GetGiftMap();

        StarGamePlay saveStar = DataControl.Instance.GetStarGamePlay();
        int stageStart = (stageIndex - 1) * 5 + 1;
        int stageEnd = (stageIndex - 1) * 5 + 5;
        int star = 0;
        for (int i = stageStart; i <= stageEnd; i++) {
            star += saveStar.starNumber[i - 1];
        }
        if (MaxLevel >= stageIndex * 5) {
            if (saveGiftMap.gift[stageIndex - 1] == 0) {
                if (star >= 15) {
                    giftButton.enabled = true;
                    effectGiftObject.SetActive(true);
                } else {
                    giftButton.enabled = false;
                    effectGiftObject.SetActive(false);
                }
            } else {
                giftButton.enabled = false;
                effectGiftObject.SetActive(false);
            }
        } else {
            giftButton.enabled = false;
            effectGiftObject.SetActive(false);
        }

    }

    /// <summary>
    /// The button is disabled and the claim recorded with the 1-based stage before rewards are
    /// added, so a second tap finds it closed. giftNumber diamonds are added, and item 97 is used
    /// only for the dialog display. A nonzero giftIDItem2 also grants one of that item.
    /// </summary>
    public void ButtonReceiveGift() {
        int number = giftNumber[stageIndex - 1];
        int id1 = 97;
        int id2 = giftIDItem2[stageIndex - 1];
        giftButton.enabled = false;
        effectGiftObject.SetActive(false);
        DataControl.Instance.SetGiftMap(stageIndex);
        DataControl.Instance.AddDiamond(number, diamondText);
        if (giftIDItem2[stageIndex - 1] == 0) {
            OpenPanelDialogGift(id1, 0, number);
        } else {
            OpenPanelDialogGift(id1, id2, number);
            DataControl.Instance.SetItem(id2, 1, 0, 0);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// With no second item, one slot shows the plain amount; with one, both slots show "xN" and
    /// "x1". Swiping stays blocked until ButtonClosePanelGiftDialog.
    /// </summary>
    private void OpenPanelDialogGift(int idItem, int idItem2, int number) {
        panelGiftDialog.SetActive(true);
        isScroll = false;
        for (int i = 0; i < itemGiftDialogImage.Length; i++) {
            itemGiftDialogImage[i].gameObject.SetActive(false);
        }
        if (idItem2 == 0) {
            itemGiftDialogImage[0].gameObject.SetActive(true);
            itemGiftDialogImage[0].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            itemGiftDialogNumberText[0].text = number.ToString();
            itemGiftDialogNameText[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        } else {
            for (int i = 0; i < itemGiftDialogImage.Length; i++) {
                itemGiftDialogImage[i].gameObject.SetActive(true);
            }

            itemGiftDialogImage[0].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            itemGiftDialogNumberText[0].text = "x" + number.ToString();
            itemGiftDialogNameText[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);

            itemGiftDialogImage[1].sprite = SpriteControl.Instance.itemSprites[idItem2 - 1];
            itemGiftDialogNumberText[1].text = "x1";
            itemGiftDialogNameText[1].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem2);
        }
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelGiftDialog() {
        panelGiftDialog.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        isScroll = true;
    }
    /// <summary>
    /// Helpers setting idRole 1 to 4 for heroes 2 to 5 before opening the shared buy panel.
    /// </summary>
    private void ButtonOpenPanelHero2() {
        idRole = 1;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    private void ButtonOpenPanelHero3() {
        idRole = 2;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    private void ButtonOpenPanelHero4() {
        idRole = 3;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    private void ButtonOpenPanelHero5() {
        idRole = 4;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Fills the buy panel for idRole: skill icons from skillSprite offset (idRole-1)*3 (idRole 3
    /// uses 6 to 8), localized texts, price and portrait sized to the sprites, and the preview
    /// skeleton. skillImage and nameSkillText need three entries. Roles outside 1 to 4 open the
    /// panel with stale content.
    /// </summary>
    private void ButtonOpenPanelBuyHero() {
        panelBuyHero.SetActive(true);
        switch (idRole) {
            case 1:
                for (int i = 0; i < skillImage.Length; i++) {
                    skillImage[i].sprite = skillSprite[i + 0];
                }

                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
                desText.text = LocalizationManager.GetTranslation("des_Tsunami");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");

                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTsunami");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTsunami");

                priceImage.sprite = sprPrice[0];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[0];
                bigImageEffect.sprite = bigSprite[0];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                // After skeletonDataAsset is swapped, Initialize(true) rebuilds the skeleton so
                // the new asset is used before an animation is set on its state. idRole 1 uses a
                // different animation name from the others.
                animBuyHero.skeletonDataAsset = heroAsset[0];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendaiji", true);
                break;

            case 2:
                for (int i = 0; i < skillImage.Length; i++) {
                    skillImage[i].sprite = skillSprite[i + 3];
                }

                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
                desText.text = LocalizationManager.GetTranslation("des_Tornado");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");

                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTornado");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTornado");

                priceImage.sprite = sprPrice[1];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[1];
                bigImageEffect.sprite = bigSprite[1];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[1];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 3:
                for (int i = 0; i < skillImage.Length; i++) {
                    skillImage[i].sprite = skillSprite[i + 6];
                }

                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
                desText.text = LocalizationManager.GetTranslation("des_Cliff");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");

                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameCliff");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleCliff");

                priceImage.sprite = sprPrice[2];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[2];
                bigImageEffect.sprite = bigSprite[2];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[2];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
            case 4:
                for (int i = 0; i < skillImage.Length; i++) {
                    skillImage[i].sprite = skillSprite[i + 9];
                }

                nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
                desText.text = LocalizationManager.GetTranslation("des_Atlas");
                nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");

                titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameAtlas");
                titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleAtlas");

                priceImage.sprite = sprPrice[3];
                priceImage.SetNativeSize();
                bigImage.sprite = bigSprite[3];
                bigImageEffect.sprite = bigSprite[3];
                bigImage.SetNativeSize();
                bigImageEffect.SetNativeSize();
                animBuyHero.skeletonDataAsset = heroAsset[3];
                animBuyHero.Initialize(true);
                animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
                break;
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Hiding the panel also re-runs ShowUnlock for all five heroes. After a purchase this swaps
    /// the lock and price for the power figure.
    /// </summary>
    public void ButtonClosePanelBuyHero() {
        panelBuyHero.SetActive(false);
        for (int i = 0; i < 5; i++) {
            ShowUnlock(i);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Runs the purchase for the current idRole. It is reached from the buy panel and directly from
    /// ButtonSelectHero2, 3 and 5 when the player already has enough currency.
    /// </summary>
    public void ButtonBuyHero() {
        switch (idRole) {
            case 1:
                UnlockHero2();
                break;

            case 2:
                UnlockHero3();
                break;

            case 3:
                UnlockHero4();
                break;

            case 4:
                UnlockHero5();
                break;
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Gold path for hero 2: with 150000 or more it deducts, unlocks, shows the unlock dialog and
    /// closes the buy panel. Otherwise it starts the hero2 package purchase.
    /// </summary>
    private void UnlockHero2() {
        int price = 150000;
        int gold = DataControl.Instance.GetGold();
        if (gold >= price) {
            DataControl.Instance.SubGold(price, goldText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlockHero();
            ButtonClosePanelBuyHero();
        } else {
            PayManager.Buy(PayManager.hero2Package);
        }
    }

    /// <summary>
    /// Completes the hero 2 unlock with no currency deducted. It unlocks whatever idRole holds when
    /// called, so idRole must still name the hero the purchase began for. BuySuccessHero3, 4 and 5
    /// follow the same pattern.
    /// </summary>
    public void BuySuccessHero2() {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlockHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Diamond path for hero 3 at 400; otherwise it starts the hero3 package purchase.
    /// </summary>
    private void UnlockHero3() {
        int price = 400;
        int diamond = DataControl.Instance.GetDiamond();
        if (diamond >= price) {
            DataControl.Instance.SubDiamond(price, diamondText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlockHero();
            ButtonClosePanelBuyHero();
        } else {
            PayManager.Buy(PayManager.hero3Package);
        }
    }

    public void BuySuccessHero3() {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlockHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Hero 4 has no in-game price here; the unlock only comes through BuySuccessHero4.
    /// </summary>
    private void UnlockHero4() {
        PayManager.Buy(PayManager.hero4Package);
    }

    public void BuySuccessHero4() {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlockHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Diamond path for hero 5 at 1000; otherwise it starts the hero5 package purchase.
    /// </summary>
    private void UnlockHero5() {
        int price = 1000;
        int diamond = DataControl.Instance.GetDiamond();
        if (diamond >= price) {
            DataControl.Instance.SubDiamond(price, diamondText);
            DataControl.Instance.SetUnlockHero(idRole);
            OpenPanelDialogUnlockHero();
            ButtonClosePanelBuyHero();
        } else {
            PayManager.Buy(PayManager.hero5Package);
        }
    }

    public void BuySuccessHero5() {
        DataControl.Instance.SetUnlockHero(idRole);
        OpenPanelDialogUnlockHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Shows the unlock dialog with the new hero's skeleton and localized name. In every case it
    /// calls ResetExp for the same idRole, so the unlocked hero's stored experience is reset on
    /// unlock.
    /// </summary>
    private void OpenPanelDialogUnlockHero() {
        panelDialogUnlockHero.SetActive(true);
        switch (idRole) {
            case 1:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[0];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendaiji", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 2:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[1];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 3:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[2];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                DataControl.Instance.ResetExp(idRole);
                break;
            case 4:
                animDialogUnlockHero.skeletonDataAsset = heroAsset[3];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                DataControl.Instance.ResetExp(idRole);
                break;
        }
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelDialogUnlockHero() {
        panelDialogUnlockHero.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Daily reset for counter-part entries. A first run stores yesterday's time and resets the
    /// counts. Later runs reset and restamp when the stored date is on an earlier day of the same
    /// month, or in any other month or year. A stamp from the 14th read on the 15th resets; a
    /// second visit on the 15th does not.
    /// </summary>
    private void SaveCounterPartDay() {
        if (ObscuredPrefs.GetString("CounterPartDay") == string.Empty) {
            DateTime dateTime = DateTime.Now;
            DateTime yesterday = dateTime.AddDays(-1);
            // The DateTime is stored as the string form of ToBinary and read back with
            // Convert.ToInt64 and FromBinary.
            ObscuredPrefs.SetString("CounterPartDay", yesterday.ToBinary().ToString());
            DataControl.Instance.ResetCounterPart();
        }

        long getDayBinary = Convert.ToInt64(ObscuredPrefs.GetString("CounterPartDay"));
        DateTime StoredDate = DateTime.FromBinary(getDayBinary);
        DateTime CurrentDateTime = DateTime.Now;

        if (CurrentDateTime.Year == StoredDate.Year) {
            if (CurrentDateTime.Month == StoredDate.Month) {
                if (CurrentDateTime.Day - StoredDate.Day > 0) {
                    DataControl.Instance.ResetCounterPart();
                    ObscuredPrefs.SetString("CounterPartDay", DateTime.Now.ToBinary().ToString());
                }
            } else {
                DataControl.Instance.ResetCounterPart();
                ObscuredPrefs.SetString("CounterPartDay", DateTime.Now.ToBinary().ToString());
            }

        } else {
            DataControl.Instance.ResetCounterPart();
            ObscuredPrefs.SetString("CounterPartDay", DateTime.Now.ToBinary().ToString());
        }
    }

    /// <summary>
    /// Same exit as ButtonBack: Loading scene with typeLoading 0.
    /// </summary>
    public void ButtonClosePanelCounterPart() {
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Each daily map unlocks once MaxLevel passes 7, 8 or 10. Those are the levels labelled "2 -
    /// 2", "2 - 3" and "2 - 5", which the buttons below name in their message.
    /// </summary>
    private void ShowButtonCounterPart() {
        if (MaxLevel <= 7) {
            lockObject[0].SetActive(true);
        } else {
            lockObject[0].SetActive(false);
        }

        if (MaxLevel <= 8) {
            lockObject[1].SetActive(true);
        } else {
            lockObject[1].SetActive(false);
        }

        if (MaxLevel <= 10) {
            lockObject[2].SetActive(true);
        } else {
            lockObject[2].SetActive(false);
        }
    }

    /// <summary>
    /// Shows each map's count out of 2. The buttons treat a value of 0 as no entries left today.
    /// </summary>
    private void ShowNumberCounterPart() {
        CounterPart counterPart = DataControl.Instance.GetCounterPart();

        numberCounterPartText[0].text = counterPart.map1 + " / 2";
        numberCounterPartText[1].text = counterPart.map2 + " / 2";
        numberCounterPartText[2].text = counterPart.map3 + " / 2";
    }

    /// <summary>
    /// Locked map shows the needed level; map1 of 1 or more opens level 61; otherwise the come-back
    /// message shows.
    /// </summary>
    public void ButtonCounterPart1() {
        CounterPart counterPart = DataControl.Instance.GetCounterPart();
        int map1 = counterPart.map1;

        if (MaxLevel <= 7) {
            OpenDialogNeedLevel("2 - 2");
        } else if (map1 >= 1) {
            ButtonOpenpanelSelectHero(61);
        } else {
            OpenDialogNotTurn();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// map2 of 2 or more opens level 66, and exactly 1 opens level 67, so the two daily entries
    /// lead to different levels.
    /// </summary>
    public void ButtonCounterPart2() {
        CounterPart counterPart = DataControl.Instance.GetCounterPart();
        int map2 = counterPart.map2;

        if (MaxLevel <= 8) {
            OpenDialogNeedLevel("2 - 3");
        } else if (map2 >= 2) {
            ButtonOpenpanelSelectHero(66);
        } else if (map2 == 1) {
            ButtonOpenpanelSelectHero(67);
        } else {
            OpenDialogNotTurn();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// map3 of 1 or more opens level 68.
    /// </summary>
    public void ButtonCounterPart3() {
        CounterPart counterPart = DataControl.Instance.GetCounterPart();
        int map3 = counterPart.map3;

        if (MaxLevel <= 10) {
            OpenDialogNeedLevel("2 - 5");
        } else if (map3 >= 1) {
            ButtonOpenpanelSelectHero(68);
        } else {
            OpenDialogNotTurn();
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the localized message plus the level label for 0.5 s. A running hide timer is stopped
    /// first, so repeated taps restart the full delay and an older timer cannot hide the new
    /// message early.
    /// </summary>
    private void OpenDialogNeedLevel(string needLevel) {
        dialogNeedLevel.SetActive(true);
        levelDialogNeedLevelText.text = LocalizationManager.GetTranslation("Notifi/map_dialog_counterPart") + " " + needLevel;

        if (checkDialogNeedLevel != null) {
            StopCoroutine(checkDialogNeedLevel);
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        } else {
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
    }

    /// <summary>
    /// Uses the same dialog and timer as OpenDialogNeedLevel but with a fixed, unlocalized text.
    /// </summary>
    private void OpenDialogNotTurn() {
        dialogNeedLevel.SetActive(true);
        levelDialogNeedLevelText.text = "Comeback on Tomorrow !";

        if (checkDialogNeedLevel != null) {
            StopCoroutine(checkDialogNeedLevel);
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        } else {
            checkDialogNeedLevel = DelayHideDialogNeedLevel();
            StartCoroutine(checkDialogNeedLevel);
        }
    }

    private IEnumerator DelayHideDialogNeedLevel() {
        yield return new WaitForSeconds(0.5f);
        dialogNeedLevel.SetActive(false);
    }

    public void ButtonClosePanelSweep() {
        panelSweep.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// A sweep needs 3 or more stars on the open level. With the stars but all five uses spent,
    /// only the button sound plays.
    /// </summary>
    public void ButtonSweepX1() {
        StarGamePlay saveStar = DataControl.Instance.GetStarGamePlay();
        SaveSweep saveSweep = DataControl.Instance.GetSweep();

        if (saveStar.starNumber[levelNow - 1] < 3) {
            OpenDialogNotSweep();
        } else if (saveSweep.sweep[levelNow - 1] < 5) {
            SweepX1();
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Same checks as ButtonSweepX1, then SweepX5 runs every remaining use at once.
    /// </summary>
    public void ButtonSweepX5() {
        StarGamePlay saveStar = DataControl.Instance.GetStarGamePlay();
        SaveSweep saveSweep = DataControl.Instance.GetSweep();

        if (saveStar.starNumber[levelNow - 1] < 3) {
            OpenDialogNotSweep();
        } else if (saveSweep.sweep[levelNow - 1] < 5) {
            SweepX5();
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// One sweep: counts mission 4 once, shows result row 0 and grants every item already rolled
    /// into ListItem. It totals enemy rewards, adds currency and exp, records the use and rolls new
    /// drops for the next sweep.
    /// </summary>
    private void SweepX1() {
        DataControl.Instance.SetMission(4, 1);
        panelSweep.SetActive(true);
        sweepObject[0].SetActive(true);
        sweepObject[1].SetActive(false);
        sweepObject[2].SetActive(false);
        sweepObject[3].SetActive(false);
        sweepObject[4].SetActive(false);
        sweepContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sweepContent.GetComponent<RectTransform>().sizeDelta.x, 300);

        for (int i = 0; i < lstImageSweep1.Length; i++) {
            lstImageSweep1[i].gameObject.SetActive(false);
        }

        // Row width starts at 650. When more than 8 items were rolled, each item adds 90 and
        // shifts the row left by its full width: 10 items give 650 + 10*90 = 1550 at x = -1550.
        // lstImageSweep1 needs an entry per item.
        itemSweepContent[0].GetComponent<RectTransform>().sizeDelta = new Vector2(650, itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.y);
        if (ListItem.Instance.lstItem.Count > 0) {
            for (int i = 0; i < ListItem.Instance.lstItem.Count; i++) {
                int randomItem = ListItem.Instance.lstItem[i];
                DataControl.Instance.SetItem(randomItem, 1, 0, 0);

                int itemCount = ListItem.Instance.lstItem.Count;

                lstImageSweep1[i].gameObject.SetActive(true);
                lstImageSweep1[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];

                if (itemCount > 8) {
                    itemSweepContent[0].GetComponent<RectTransform>().sizeDelta = new Vector2(itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.x + 90, itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.y);
                    itemSweepContent[0].GetComponent<RectTransform>().localPosition = new Vector2(-itemSweepContent[0].GetComponent<RectTransform>().sizeDelta.x, itemSweepContent[0].GetComponent<RectTransform>().localPosition.y);
                }
            }
        }

        int gold = 0;
        int diamond = 0;
        int exp = 0;
        // Rewards come from the stage JSON loaded when the panel opened. Every enemy id in every
        // wave is counted at EnemyLevel: gold is drop count times gold per drop, diamonds add
        // directly and exp is cut to int.
        int lv = DataControl.Instance._dataStage.EnemyLevel;
        for (int i = 0; i < DataControl.Instance._dataStage.Stage.Length; i++) {
            for (int j = 0; j < DataControl.Instance._dataStage.Stage[i].EnemyCollection.Length; j++) {
                int id = DataControl.Instance._dataStage.Stage[i].EnemyCollection[j] - 1;
                gold += EnemyRecipe.Instance.getNpcDropGoldNum(id, lv) * EnemyRecipe.Instance.getNpcDropGold(id, lv);
                diamond += EnemyRecipe.Instance.getNpcDropDiamond(id, lv);
                exp += (int)EnemyRecipe.Instance.getNpcDropExp(id, lv);
            }
        }

        expSweepText[0].text = exp.ToString();
        goldSweepText[0].text = gold.ToString();
        diamondSweepText[0].text = diamond.ToString();

        DataControl.Instance.AddGold(gold, goldText);
        DataControl.Instance.AddDiamond(diamond, diamondText);

        SetExpSweep(exp);

        DataControl.Instance.SetSweep(levelNow);

        SaveSweep saveSweep = DataControl.Instance.GetSweep();

        numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " + (5 - saveSweep.sweep[levelNow - 1]) + " / 5";
        RandomDropItem(levelNow);
    }

    /// <summary>
    /// Sweeps every remaining use in one go. Row count and scroll height come from the uses
    /// recorded at entry: 2 used gives 3 rows and height 900. All five image lists are hidden
    /// first, so they must match lstImageSweep1 in length.
    /// </summary>
    private void SweepX5() {
        SaveSweep saveSweep = DataControl.Instance.GetSweep();

        panelSweep.SetActive(true);
        for (int i = 0; i < sweepObject.Length; i++) {
            sweepObject[i].SetActive(false);
        }
        sweepContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sweepContent.GetComponent<RectTransform>().sizeDelta.x, (5 - saveSweep.sweep[levelNow - 1]) * 300);

        for (int i = 0; i < lstImageSweep1.Length; i++) {
            lstImageSweep1[i].gameObject.SetActive(false);
            lstImageSweep2[i].gameObject.SetActive(false);
            lstImageSweep3[i].gameObject.SetActive(false);
            lstImageSweep4[i].gameObject.SetActive(false);
            lstImageSweep5[i].gameObject.SetActive(false);
        }

        // Pass j fills row j and lstImageSweep(j+1) and grants that pass's rolled items. It adds
        // that pass's enemy rewards and exp, records one use and rolls new drops, so each row
        // shows a fresh roll.
        for (int j = 0; j < 5 - saveSweep.sweep[levelNow - 1]; j++) {
            DataControl.Instance.SetMission(4, 1);
            sweepObject[j].gameObject.SetActive(true);
            itemSweepContent[j].GetComponent<RectTransform>().sizeDelta = new Vector2(650, itemSweepContent[j].GetComponent<RectTransform>().sizeDelta.y);

            for (int i = 0; i < ListItem.Instance.lstItem.Count; i++) {
                int randomItem = ListItem.Instance.lstItem[i];
                DataControl.Instance.SetItem(randomItem, 1, 0, 0);

                int itemCount = ListItem.Instance.lstItem.Count;
                switch (j) {
                    case 0:
                        lstImageSweep1[i].gameObject.SetActive(true);
                        lstImageSweep1[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];
                        break;
                    case 1:
                        lstImageSweep2[i].gameObject.SetActive(true);
                        lstImageSweep2[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];
                        break;
                    case 2:
                        lstImageSweep3[i].gameObject.SetActive(true);
                        lstImageSweep3[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];
                        break;
                    case 3:
                        lstImageSweep4[i].gameObject.SetActive(true);
                        lstImageSweep4[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];
                        break;
                    case 4:
                        lstImageSweep5[i].gameObject.SetActive(true);
                        lstImageSweep5[i].sprite = SpriteControl.Instance.itemSprites[randomItem - 1];
                        break;
                }

                if (itemCount > 8) {
                    itemSweepContent[j].GetComponent<RectTransform>().sizeDelta = new Vector2(itemSweepContent[j].GetComponent<RectTransform>().sizeDelta.x + 90, itemSweepContent[j].GetComponent<RectTransform>().sizeDelta.y);
                    itemSweepContent[j].GetComponent<RectTransform>().localPosition = new Vector2(-itemSweepContent[j].GetComponent<RectTransform>().sizeDelta.x, itemSweepContent[0].GetComponent<RectTransform>().localPosition.y);
                }
            }

            int gold = 0;
            int diamond = 0;
            int exp = 0;

            int lv = DataControl.Instance._dataStage.EnemyLevel;
            for (int i = 0; i < DataControl.Instance._dataStage.Stage.Length; i++) {
                for (int k = 0; k < DataControl.Instance._dataStage.Stage[i].EnemyCollection.Length; k++) {
                    int id = DataControl.Instance._dataStage.Stage[i].EnemyCollection[k] - 1;
                    gold += EnemyRecipe.Instance.getNpcDropGoldNum(id, lv) * EnemyRecipe.Instance.getNpcDropGold(id, lv);
                    diamond += EnemyRecipe.Instance.getNpcDropDiamond(id, lv);
                    exp += (int)EnemyRecipe.Instance.getNpcDropExp(id, lv);
                }
            }

            expSweepText[j].text = exp.ToString();
            goldSweepText[j].text = gold.ToString();
            diamondSweepText[j].text = diamond.ToString();

            DataControl.Instance.AddGold(gold, goldText);
            DataControl.Instance.AddDiamond(diamond, diamondText);

            SetExpSweep(exp);

            DataControl.Instance.SetSweep(levelNow);

            SaveSweep saveSweep2 = DataControl.Instance.GetSweep();

            numberTimesText.text = LocalizationManager.GetTranslation("map_numberSweep") + ": " + (5 - saveSweep2.sweep[levelNow - 1]) + " / 5";

            ListItem.Instance.lstItem.Clear();
            RandomDropItem(levelNow);
            AudioManager.Instance.PlayAudioWow();
        }
    }

    /// <summary>
    /// One picked hero gets all the exp, and two picked heroes each get half by integer division,
    /// so 101 gives 50 each. An empty list applies none. The gain is added to stored exp and levels
    /// are taken off against getMaxExpValue, which is re-read after each level.
    /// </summary>
    private void SetExpSweep(int numberExp) {
        if (_SelectHero.lstSelectHero.Count == 1) {
            int hero = _SelectHero.lstSelectHero[0] - 1;
            int heroLvl = DataControl.Instance.GetLevel(hero);
            int heroExp = DataControl.Instance.GetExp(hero);
            numberExp += heroExp;

            long maxExp = (long)HeroRecipe.Instance.getMaxExpValue(hero, heroLvl);
            // levelUps uses only the first threshold to bound the loop. Example: threshold 100,
            // stored 30, gain 250 gives 280 and 3 passes. 280 becomes 180 at +1 level, say with a
            // new threshold of 120. 180 becomes 60 at +1 level. 60 is then stored.
            int levelUps = numberExp / (int)maxExp;
            if (levelUps > 0) {
                for (int k = 0; k < levelUps + 1; k++) {
                    // The test is strictly greater, so a total equal to the threshold is stored as
                    // exp without a level-up.
                    if (numberExp > maxExp) {
                        numberExp -= (int)maxExp;
                        DataControl.Instance.SetLevel(hero);
                        heroLvl++;
                        maxExp = (long)HeroRecipe.Instance.getMaxExpValue(hero, heroLvl);
                    } else {
                        DataControl.Instance.SetExp(hero, numberExp);
                    }
                }
            } else {
                DataControl.Instance.SetExp(hero, numberExp);
            }
        } else if (_SelectHero.lstSelectHero.Count == 2) {
            // Integer half of the gain, given to each of the two heroes, whose level and exp are
            // read separately.
            numberExp = numberExp / 2;

            for (int i = 0; i < 2; i++) {
                int numberExp2 = numberExp;

                int hero = _SelectHero.lstSelectHero[i] - 1;
                int heroLvl = DataControl.Instance.GetLevel(hero);
                int heroExp = DataControl.Instance.GetExp(hero);
                numberExp2 += heroExp;

                long maxExp = (long)HeroRecipe.Instance.getMaxExpValue(hero, heroLvl);
                int levelUps = numberExp2 / (int)maxExp;
                if (levelUps > 0) {
                    for (int k = 0; k < levelUps + 1; k++) {
                        if (numberExp2 > maxExp) {
                            numberExp2 -= (int)maxExp;
                            DataControl.Instance.SetLevel(hero);
                            heroLvl++;
                            maxExp = (long)HeroRecipe.Instance.getMaxExpValue(hero, heroLvl);
                        } else {
                            DataControl.Instance.SetExp(hero, numberExp2);
                        }
                    }
                } else {
                    DataControl.Instance.SetExp(hero, numberExp2);
                }
            }

        }
    }

    /// <summary>
    /// Flashes the not-enough-stars panel for 0.5 s, restarting the timer when tapped again.
    /// </summary>
    private void OpenDialogNotSweep() {
        panelDialogNotSweep.SetActive(true);
        if (checkDialogNotSweep != null) {
            StopCoroutine(checkDialogNotSweep);
        }
        checkDialogNotSweep = HidePanelNotSweep();
        StartCoroutine(checkDialogNotSweep);
    }

    private IEnumerator HidePanelNotSweep() {
        yield return new WaitForSeconds(0.5f);
        panelDialogNotSweep.SetActive(false);
    }

    /// <summary>
    /// Step 0 moves the first highlight under the tutorial panel, so it is last among the panel's
    /// children and drawn above the overlay, and remembers it. Step 1 returns it to parentTut,
    /// places the arrow at posGoTut and lifts the second highlight. Swiping stays off throughout.
    /// </summary>
    private void ShowTut3() {
        isScroll = false;
        panelTut3.SetActive(true);
        switch (countTut) {
            case 0:
                showObjectTut3[0].SetParent(panelTut3.transform);
                tempObject = showObjectTut3[0];
                countTut = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.localPosition = posGoTut.localPosition;
                tempObject.SetParent(parentTut);
                showObjectTut3[1].SetParent(panelTut3.transform);
                countTut = 2;
                break;
        }
    }

    /// <summary>
    /// Same two steps as ShowTut3 for the step-5 tutorial, using showObjectTut6 but the same panel,
    /// arrow, parentTut and countTut.
    /// </summary>
    private void ShowTut6() {
        isScroll = false;
        panelTut3.SetActive(true);
        switch (countTut) {
            case 0:
                showObjectTut6[0].SetParent(panelTut3.transform);
                tempObject = showObjectTut6[0];
                countTut = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.localPosition = posGoTut.localPosition;
                tempObject.SetParent(parentTut);
                showObjectTut6[1].SetParent(panelTut3.transform);
                countTut = 2;
                break;
        }
    }

    public void ButtonOpenShopGold() {
        panelShopGold.SetActive(true);
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonClosePanelShopGold() {
        panelShopGold.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Adds a fixed 150000 gold to the stored total and closes the shop.
    /// </summary>
    public void ButtonBuyGold() {
        int number = 150000;
        DataControl.Instance.AddGold(number, goldText);
        panelShopGold.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        AudioManager.Instance.PlayAudioWow();
    }
    public void ButtonOpenShopDiamond() {
        panelShopDiamond.SetActive(true);
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonCloseShopDiamond() {
        panelShopDiamond.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Adds a fixed 800 diamonds and closes the shop.
    /// </summary>
    public void ButtonBuyDiamond() {
        int number = 800;
        DataControl.Instance.AddDiamond(number, diamondText);
        panelShopDiamond.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Called only on the counter-part map. A first run stamps the claim time 59 minutes in the
    /// past. After five claims it returns early. Otherwise it loads the wait for the next claim:
    /// ready once elapsed minutes reach minutes+1, else the per-frame countdown starts.
    /// </summary>
    private void ShowFreeDiamond() {
        if (ObscuredPrefs.GetString("FreeDiamond2") == string.Empty) {
            ObscuredPrefs.SetString("FreeDiamond2", (DateTime.Now.AddMinutes(-59f).ToBinary().ToString()));
        }

        long getDayBinary = Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond2"));
        DateTime StoredDate = DateTime.FromBinary(getDayBinary);
        DateTime CurrentDateTime = DateTime.Now;
        TimeSpan TimeDifference = CurrentDateTime - StoredDate;

        SaveFreeGift saveFreeGift = DataControl.Instance.GetFreeGift();
        if (saveFreeGift.freeData[5] >= 5) return;
        minutesFreeDiamond = timeData[saveFreeGift.freeData[5], 0];
        secondsFreeDiamond = timeData[saveFreeGift.freeData[5], 1];

        // Example: claim index 1 ({7,59}) is ready when 8 or more minutes have passed since the
        // last claim.
        if (TimeDifference.TotalMinutes >= minutesFreeDiamond + 1) {
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            redPointFreeDiamond.SetActive(true);
            effectFree.SetActive(true);
        } else {
            btnFreeDiamond.enabled = false;
            isCoolDown = true;
            redPointFreeDiamond.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while cooling down and re-reads the stamp each time. Minutes left are
    /// minutes minus whole elapsed minutes, and seconds left are seconds minus the elapsed seconds
    /// field (0 to 59). At index 1, 3:20 elapsed shows "4 : 39" and 7:59 shows "0 : 0", which opens
    /// the claim.
    /// </summary>
    private void CoolDownFreeDiamond() {
        long getDayBinary = Convert.ToInt64(ObscuredPrefs.GetString("FreeDiamond2"));
        DateTime StoredDate = DateTime.FromBinary(getDayBinary);

        DateTime CurrentDateTime = DateTime.Now;
        TimeSpan TimeDifference = CurrentDateTime - StoredDate;
        double minutes = minutesFreeDiamond - Math.Floor(TimeDifference.TotalMinutes);
        double seconds = secondsFreeDiamond - TimeDifference.Seconds;
        // Once the whole minutes pass the limit, both parts are clamped to 0 and the claim opens.
        // A negative seconds value alone is clamped so the label never shows it.
        if (minutes < 0) {
            minutes = 0;
            seconds = 0;
        } else if (seconds < 0) {
            seconds = 0;
        }
        // Numbers are not zero-padded, so nine seconds shows as "4 : 9".
        timeText.text = minutes + " : " + seconds;

        if (minutes <= 0 && seconds <= 0) {
            btnFreeDiamond.enabled = true;
            btnFreeDiamond.GetComponent<Image>().color = Color.white;
            timeText.text = LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            redPointFreeDiamond.SetActive(true);
            effectFree.SetActive(true);
        }
    }

    /// <summary>
    /// Stamps now as the new start, grants diamondData at the current claim count and calls
    /// SetFreeGift(5). It re-reads the count after that: at 5 the button is hidden, otherwise the
    /// next wait is loaded. isCoolDown restarts the countdown in Update.
    /// </summary>
    public void ButtonReceiveFreeDiamond() {
        isCoolDown = true;
        ObscuredPrefs.SetString("FreeDiamond2", DateTime.Now.ToBinary().ToString());
        btnFreeDiamond.enabled = false;
        SaveFreeGift saveFree = DataControl.Instance.GetFreeGift();
        int number = saveFree.freeData[5];

        int diamond = diamondData[number];
        // Item 101 is used only to look up the dialog's localized name; the reward itself goes
        // through AddDiamond.
        int idItem = 101;
        DataControl.Instance.AddDiamond(diamond, diamondText);

        OpenPanelDialogFreeDiamond(diamond, idItem);
        DataControl.Instance.SetFreeGift(5);

        SaveFreeGift saveFree2 = DataControl.Instance.GetFreeGift();
        if (saveFree2.freeData[5] >= 5) {
            btnFreeDiamond.gameObject.SetActive(false);
        } else {
            minutesFreeDiamond = timeData[saveFree2.freeData[5], 0];
            secondsFreeDiamond = timeData[saveFree2.freeData[5], 1];
        }
        redPointFreeDiamond.SetActive(false);
        effectFree.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the amount as "+ N" under the localized name of idItem.
    /// </summary>
    private void OpenPanelDialogFreeDiamond(int number, int idItem) {
        panelDialogFreeDiamond.SetActive(true);
        nameDialogFreeDiamondText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        numberDialogFreeDiamondText.text = "+ " + number;
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelDialogFreeDiamond() {
        panelDialogFreeDiamond.SetActive(false);
    }
}
