/*
 * Runs the main menu screen. Awake resets and reads the free-reward claim counters and hides any
 * claim button whose counter has reached its limit. Start refreshes the currency labels, the
 * red-point indicators, the music and the package and buy-all-hero buttons. Update turns a mouse
 * press and release into a left or right swipe over the hero carousel, and each frame advances
 * whichever cooldown timers of this class, ShopControl and LeftFrameControl have their flags set.
 * The hero panel methods lay out five cards at fixed offsets, then refresh the panel from
 * DataControl's unlock data, keyed by the heroIndex field.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using DG.Tweening;
using I2.Loc;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// ArrowPlayGame is the arrow toggled by CoolDownArrowPlayGame once timeShowArrow runs out.
    /// </summary>
    public GameObject btnBattle,ArrowPlayGame;
    /// <summary>
    /// When true, CoolDownArrowPlayGame hides the arrow and stops counting down, whatever time is
    /// left.
    /// </summary>
    public bool isStopArrow;

    public ShopControl _Shop;
    public TopControl _Top;
    public LeftFrameControl _Left;
    /// <summary>
    /// _Hero and _Enemy are assigned in the inspector.
    /// </summary>
    public GameObject[] _Hero, _Enemy;

    public DataControl _Data;
    public ItemShopControl _ItemShop;
    public SelectHero _SelectHero;
    public ItemShopControl _itemShop;
    public SpawnItemControl _Spawn;

    public SkeletonDataAsset[] HeroAsset;
    /// <summary>
    /// Index of the hero being shown. ShowUnlock uses it to read the unlock array and to choose the
    /// price object and localized names, and ButtonOpenPanelHero passes it to the audio manager.
    /// </summary>
    int heroIndex;

    /// <summary>
    /// Seconds left before the play arrow appears. SetCoolDownArrowPlayGame sets it to 15, and
    /// CoolDownArrowPlayGame subtracts frame time from it.
    /// </summary>
    public float timeShowArrow;

    /// <summary>
    /// Fixed integer tables defined in code. HeroFragment has five entries and starStone has two.
    /// </summary>
    int[] HeroFragment = new int[] { 109, 110, 111, 112, 113 };
    int[] starStone = new int[] { 114, 115 };
    /// <summary>
    /// idFragment, idNewItem and numberFragment each hold 24 entries.
    /// </summary>
    int[] idFragment = new int[] { 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31};
    int[] idNewItem = new int[] { 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 60, 61, 62, 63};
    int[] numberFragment = new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 };

    /// <summary>
    /// Ten rows of two values each. diamondData also has ten rows.
    /// </summary>
    int[,] goldData = new int[,] 
    {
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000},
        {5000,5000}
    };
    
    int[,] diamondData = new int[,]
    {
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
        {15,20},
    };

    /// <summary>
    /// Ten rows of two values. The first row, (-1, 0), equals the starting values of
    /// minutesFreeDiamond and secondsFreeDiamond. The row count of 10 also equals the limit Awake
    /// checks against freeData[0].
    /// </summary>
    int[,] timeData = new int[,]
    {
        {-1,0},
        {1,59},
        {4,59},
        {9,59},
        {14,59},
        {19,59},
        {19,59},
        {19,59},
        {19,59},
        {19,59}
    };

    /// <summary>
    /// Five rows whose first row is (-1, 0), matching the starting values of minutesFreeRune and
    /// secondsFreeRune. Five is also the limit Awake checks against freeData[2].
    /// </summary>
    int[,] timeRune = new int[,]
    {
        {-1,0},
        {7,59},
        {19,59},
        {19,59},
        {19,59}
    };

    /// <summary>
    /// ShowTurnOffPackage shows or hides these objects by index from the saved TurnOffPackage
    /// flags.
    /// </summary>
    [Header("TurnOffPackage")]
    public GameObject[] packageObject;


    #region A.MAIN

    /// <summary>
    /// ShowTurnOffBuyAllHero shows this button only while at least one hero is still locked.
    /// </summary>
    public GameObject buttonBuyAllHeroObject;

    [Header("Main")]
    public Text goldText;
    public Text diamondText;

    #endregion


    #region B.Hero

    [Header("Hero")]
    public Text heroDescriptionText;
    public GameObject panelHero;
    public Image[] heroTopImage;
    public Sprite[] heroSprite;
    public GameObject[] midHero;
    /// <summary>
    /// Starts as five null slots, so the cards must be assigned before ButtonOpenPanelHero
    /// positions them. ShowPositionHero is called there first.
    /// </summary>
    Image[] heroCards = new Image[5];
    /// <summary>
    /// Five null slots at start. ButtonOpenPanelHero activates slot 0, and ButtonClosePanelHero
    /// deactivates every slot, so all five must be filled by then.
    /// </summary>
    GameObject[] animHeroObject = new GameObject[5];
    /// <summary>
    /// World-space pointer positions at press and at release. Update compares their x values to
    /// detect a swipe.
    /// </summary>
    private Vector2 prePos,curPos;
    /// <summary>
    /// Set while the hero panel is open and cleared when it closes.
    /// </summary>
    public bool isInPanelHero;
    /// <summary>
    /// Starts true. It is cleared while the hero panel is open and set again when the panel closes.
    /// </summary>
    public bool isScrollHero = true;
    public float durationScrollHero;

    public Image[] lstImageScroll;
    public GameObject[] animHeroScroll;
    public GameObject[] lockObject;

    public GameObject panelCheckHeroSkill;
    public SkeletonAnimation checkHeroSkillAnim;
    Coroutine checkSkill;

    public GameObject[] chooseHeroBgObj;
    public GameObject[] btnHeroSkill;
    public Text[] nameSkillText;
    public Text[] nameSkillNotUnlockText;
    bool isRight;

    public GameObject starFlyPrefabs;
    public Transform starPoint, starParent;

    public Button btnUpgrateStar;
    public GameObject btnUpgrateAndPriceStarObject;
    public Text priceUpgrateStarText;

    public Image[] smallStarHero;
    public Image[] bigStarHero;

    public Image itemUprateStar1;
    public Text[] nameAndNumberItemUpgrateStar1;

    public Image itemUprateStar2;
    public Text[] nameAndNumberItemUpgrateStar2;

    /// <summary>
    /// While true, Update ignores swipe releases, so the carousel cannot change hero during a star
    /// upgrade.
    /// </summary>
    bool isUpgratingStar;

    public Text[] preIndexUpgrateStarText;
    public Text[] curIndexUpgrateStarText;
    public GameObject panelIndexUpgrateStar;

    public GameObject panelMissingItem;
    public Image missingItemImage;
    public Text nameMissingText, numberMissingItemText;

    /// <summary>
    /// Holds the same five values as HeroFragment.
    /// </summary>
    [Header("Free Hero Fragment")]
    int[] idHeroFragment = new int[] { 109, 110, 111, 112, 113 };

    #endregion


    #region C.Bag

    [Header("Bag")]
    public bool isInItemBags;
    public GameObject panelBag;
    public SkeletonAnimation bagHeroAnim;
    public Text levelText;
    public Image expBarBagImage;

    public Text[] infoIndexBagText;
    public Text powerBagText;
    public Image[] starBagImage;
    public GameObject[] redPoint;
    public Sprite baseStarSprite, starSprite;
    public GameObject contentBag;
    public GameObject[] selectBagHeroImage;
    public GameObject panelDialogSell;
    public Text priceSellDialogText;
    public Text nameBagHeroText;
    public GameObject ItemIndexObject;

    public GameObject panelInfoItem;
    public Text itemBagName, itemBagSellText, itemLevelText;
    public Image itemBagImage;
    public Text[] itemBagInfoText;
    public Text[] itemRDPropertyText;
    public Text[] itemBagCompareText;
    public Image[] itemBagCompareImage;
    public GameObject[] compareObject;
    public Sprite upArrow, downArrow, noneSprite;

    public GameObject panelItem2;
    public Text itemBagSellText2;
    public Text itemBagNameText2;
    public Text itemBagNumberText2;
    public Image itemBagImage2;

    public GameObject panelItem3;
    public Text itemBagSellText3;
    public Text itemBagNameText3;
    public Text itemBagNumberText3;
    public Image itemBagImage3;

    public Image newItemImage;
    public Text nameNewItemText, levelNewItemText;
    public Text propertyNewItemText1;
    public Text propertyNewItemText2;

    public GameObject panelDialogMissingFragment;

    #endregion


    #region D.SlotItemBag

    public Text itemSlotBagName;
    public GameObject[] slotBagObject;
    public Sprite slotBaseSprite;

    public GameObject panelInfoSlotItem;
    public Text[] itemSlotInfoText;
    public Text levelSlotItemText;
    public Image itemSlotImage;
    public Text itemSlotSellText;
    public Text[] itemRdPropertySlotText;
    public GameObject[] effectSlotItem;

    public GameObject panelUpgrateItem;
    public GameObject property2Obj, btnUpgrateObject, priceUpgrateObject, btnOpenPanelHero;
    public Image itemUpgrateImage;
    public Text itemUpgrateNameText;
    public Text levelItemUpgrateText;
    public Text[] property1Text;
    public Text[] property2Text;
    public Text priceUpgrateText;

    public GameObject panelUpgrateSlotItem;
    public GameObject property2SlotObj, btnUpgrateSlotObject, priceUpgrateSlotObject, btnOpenPanelHeroSlot;
    public Image itemUpgrateSlotImage;
    public Text itemUpgrateSlotNameText;
    public Text levelItemUpgrateSlotText;
    public Text[] property1SlotText;
    public Text[] property2SlotText;
    public Text priceUpgrateSlotText;

    public GameObject panelShowPowerUpgrateSlot;
    public Image heroImageUpgrateSlotImage;
    public Text powerUpgrateSlotText;
    public Sprite[] heroUpgrateSlotSprite;
    public Image powerArrowImage;
    IEnumerator hidePowerUpgrateSlot;

    public GameObject panelSellItem;
    public Toggle[] toggleItemColor;
    public Toggle[] toggleItemLevel;
    public Text priceSellItemSelectedText;
    /// <summary>
    /// Running total for the items chosen in the sell panel. Its displayed form goes to
    /// priceSellItemSelectedText.
    /// </summary>
    int priceSellItemSelected;
    public List<Item> lstSellItemSelected;

    #endregion


    #region E.SkillInfo

    [Header("InfoSkill")]
    public GameObject panelInfoSkill;
    public SkeletonAnimation infoSkillHeroAnim;
    public Image expBarInfoSkillImage;
    public Image[] starInfoSkillImage;
    public Text[] infoInfoSkillText;
    public Text powerInfoSkillText;
    public Text levelInfoSkillText;
    public GameObject[] selectInfoSkillHeroImage;
    public GameObject panelDialogMaxLevelSkill;
    IEnumerator checkMaxLevelSkill;
    public Text[] nameSkillInfoText;
    public Text nameInfoHeroText;
    public Image[] slotInfoSkillImage;

    public GameObject panelCheckSkill;

    public SkeletonAnimation checkSkillAnim;
    public Sprite[] sprSkill;
    public GameObject[] btnSkill;
    public Text[] infoSkill1text, infoSkill2text, infoSkill3text;
    public GameObject[] btnUpgrateSkillObject;
    public GameObject[] priceUpgrateSkillobject;

    #endregion


    #region F.Rune

    [Header("Rune")]
    public GameObject runeIndexObject;
    public GameObject[] runeObject;
    public GameObject panelRune;
    public Text[] runeIndexText;
    public Text runeLevelText, runeNameText;
    public Image runeTopImage;
    public Text indexPlusText, nameIndexText;
    public Sprite[] runeSprite;
    public Image runeBotImage;
    public Text preRuneNumber, curRuneNumber;
    public GameObject frameUpgrateRune;

    public GameObject panelRunePower;
    public Text runePowerText;
    public GameObject[] runeHeroPowerGameObject;
    public GameObject[] effectRune;

    public GameObject runeUpgrateEffect;

    public Button btnUpgrateRune;

    #endregion


    #region G.UnlockHero

    public Sprite unlockSprite;

    public Image[] buttonBagHeroImage;
    public Image[] buttonInfoSkillHeroImage;

    public GameObject[] frameHeroUnlocked;
    public GameObject[] frameHeroNotUnlock;

    public Image[] frameSkillNotUnlock;

    public Sprite[] headHeroButtonSprite;

    public Text nameHeroText;
    public Text nameHeroFrameNotUnlockText;
    public Text nameHeroFrameUnlockedText;

    public GameObject[] priceHeroObject;

    private bool isCompleteRightFrame;
    #endregion


    #region H.Effect

    [Header("Effect")]
    public Transform leftBagObject;
    public Transform rightBagObject;
    public Transform leftInfoSkillObject;
    public Transform rightInfoSkillObject;
    public Transform heroObject;

    public Transform runeEffectObject;
    public Transform shopEffectObject;
    public Transform itemShopEffectObject;
    public Transform dialEffectObject;

    public Button btnSetting;
    public Image missionEffectImage;
    
    #endregion


    #region J.NetSetting

    /// <summary>
    /// Cooldown for the free diamond claim, kept as minutes and seconds. -1 minutes with 0 seconds
    /// matches the first row of timeData.
    /// </summary>
    [Header("Free Gold + Diamond")]
    private double minutesFreeDiamond = -1, secondsFreeDiamond = 0;
    public Button btnFreeDiamond;
    public Text timeText;
    public GameObject _dialogGoldFree;
    /// <summary>
    /// When true, Update calls CoolDownTimeFreeDiamond once per frame.
    /// </summary>
    bool isCoolDown;

    #endregion


    #region K.NetSetting2

    [Header("Free Rune")]
    private double minutesFreeRune = -1, secondsFreeRune = 0;
    public Text timeRuneText;
    public Button btnFreeRune;
    /// <summary>
    /// When true, Update calls CoolDownTimeFreeRune once per frame, in the same way as isCoolDown.
    /// </summary>
    bool isCoolDownRune;
    public Button btnFreeHeroFragment;

    /// <summary>
    /// Starts at (-1, 0), the same as the first row of timeHeroFragment.
    /// </summary>
    private double minutesFreeHeroFragment = -1, secondsFreeHeroFragment = 0;
    public Text timeHeroFragmentText;
    bool isCoolDownHeroFragment;

    [Header("Dialog Free")]
    public GameObject panelDialogFree;
    public Image[] itemFreeImage;
    public Text[] nameFreeText, numberFreeText;

    /// <summary>
    /// Five rows of two values. Five equals the limit Awake checks against freeData[4].
    /// </summary>
    int[,] timeHeroFragment = new int[,]
    {
        {-1,0},
        {9,59},
        {11,59},
        {14,59},
        {19,59}
    };

    #endregion

    #region L.RedPoint

    [Header("RedPoint")]
    public GameObject[] redPointMain, effectFree;
    #endregion

    /// <summary>
    /// Awake runs before Start on the same object, so the claim buttons are already hidden by the
    /// time Start updates the red points.
    /// </summary>
    void Awake()
    {
        // Runs before GetFreeGift so that the thresholds below compare against counters that have
        // already been reset.
        CheckResetFree();

        // Each freeData slot is a claim count checked against its own limit. For example, if
        // freeData[1] is 5, the shop's free gold button is hidden, while a count of 4 leaves it as
        // it is. Buttons are only ever hidden here, never shown again.
        SaveFreeGift tempFree = _Data.GetFreeGift();

        // Slot 0 has a limit of 10. Slots 1 to 4 each have a limit of 5.
        if (tempFree.freeData[0] >= 10)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }

        if (tempFree.freeData[1] >= 5)
        {
            _Shop.receiveFreeGoldButton.gameObject.SetActive(false);
        }

        if (tempFree.freeData[2] >= 5)
        {
            btnFreeRune.gameObject.SetActive(false);
        }

        if (tempFree.freeData[3] >= 5)
        {
            _ItemShop.btnFreeFragment.gameObject.SetActive(false);
        }

        if (tempFree.freeData[4] >= 5)
        {
            btnFreeHeroFragment.gameObject.SetActive(false);
        }

        string nameLava = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameLava");
    }
    
    /// <summary>
    /// Clears the "NextLevel" value in ObscuredPrefs by writing 0 before the screen is set up.
    /// </summary>
    void Start()
    {
        ObscuredPrefs.SetInt("NextLevel", 0);
        // Each call passes an amount of 0 together with its on-screen label.
        _Data.AddGold(0, goldText);
        _Data.AddDiamond(0, diamondText);

        // The red-point refresh calls follow, one for each indicator on the main screen.
        ShowTimeFreeDiamond();
        ShowRedPointMission();
        ShowRedPointHeroFragment();
        ShowRedPointBag();
        ShowRedPointInfoSkill();
        ShowRedPointFreeGold();
        ShowRedPointFreeFragment();
        ShowRedPointRune();

        AudioManager.Instance.PlayMusicMain();
        ShowTurnOffPackage();
        ShowTurnOffBuyAllHero();

    }

    /// <summary>
    /// Each frame, Update first handles swipes on the hero carousel, then advances every cooldown
    /// whose flag is set. The timer methods are polled from here rather than run as coroutines.
    /// </summary>
    void Update()
    {
        // The press position is converted to world units, so the swipe threshold below does not
        // depend on screen resolution.
        if (Input.GetMouseButtonDown(0))
        {
            prePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        // A release with no matching press in this component compares against the last stored
        // prePos, or against the zero vector if no press was ever stored.
        if (Input.GetMouseButtonUp(0))
        {
            // Swipes are ignored during a star upgrade.
            if (!isUpgratingStar)
            {
                curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // A horizontal distance of at least 1 world unit is a swipe, and anything shorter
                // is treated as a tap. For example, a press at x = 2.0 and a release at x = 3.4
                // give +1.4, which calls the left-arrow handler. A release at x = 1.5 gives -0.5
                // and does nothing.
                if (curPos.x - prePos.x >= 1)
                {
                    ButtonHeroLeftArrow();
                }
                else if (curPos.x - prePos.x <= -1)
                {
                    ButtonHeroRightArrow();
                }
            }
        }

        // ShopControl's and LeftFrameControl's timers are advanced here as well, gated by their
        // own public flags.
        if (_Shop.isCoolDown)
        {
            _Shop.CoolDownTimeShop();
        }

        if (isCoolDown)
        {
            CoolDownTimeFreeDiamond();
        }

        if (isCoolDownRune)
        {
            CoolDownTimeFreeRune();
        }

        if (isCoolDownHeroFragment)
        {
            CoolDownTimeFreeHeroFragment();
        }

        if (_Left.isCoolDownDialGold)
        {
            _Left.CoolDownTimeFreeDialGold();
        }

        if (_Left.isCoolDownDialDiamond)
        {
            _Left.CoolDownTimeFreeDialDiamond();
        }
    }

    /// <summary>
    /// Each call subtracts one frame's Time.deltaTime, so the countdown tracks real seconds only if
    /// it is called once per frame. The arrow stays hidden whenever isStopArrow is true. Otherwise
    /// it appears once timeShowArrow reaches 0 or below.
    /// </summary>
    void CoolDownArrowPlayGame()
    {
        // While time remains and the arrow is not stopped, only the timer changes. The arrow's
        // current visibility is left as it is.
        if (timeShowArrow > 0)
        {
            if (!isStopArrow)
            {
                timeShowArrow -= Time.deltaTime;
            }
            else
            {
                ArrowPlayGame.SetActive(false);
            }
        }
        else
        {
            // With the timer expired, isStopArrow alone decides the arrow's visibility, and the
            // arrow is set again on every call.
            if (isStopArrow)
            {
                ArrowPlayGame.SetActive(false);
            }
            else
                ArrowPlayGame.SetActive(true);
        }
    }

    /// <summary>
    /// Restarts the 15-second wait and clears the stop flag, so the arrow hides only on the next
    /// call to CoolDownArrowPlayGame, and only if isStopArrow has been set again.
    /// </summary>
    public void SetCoolDownArrowPlayGame()
    {
        timeShowArrow = 15;
        isStopArrow = false;
    }
    
    #region LEFT MAIN

    public void ButtonLoadBoss()
    {
        SceneManager.LoadScene("LoadBoss");
    }

    /// <summary>
    /// Resets the map index before leaving for the Map scene, then advances the saved tutorial step
    /// when it is at 1 or 4.
    /// </summary>
    public void ButtonOpenMap()
    {
        // Written to the RightFrameControl singleton, which the Map scene reads through its
        // Instance.
        RightFrameControl.Instance.mapIndex = 0;
        SceneManager.LoadScene("Map");
        // SceneManager.LoadScene finishes at the end of the frame, so the tutorial and audio lines
        // below still run in this scene. Tutorial step 1 moves to 2 and step 4 moves to 5. Any
        // other step is left unchanged.
        if(TutorialIndex.Instance.TutIndex==1)
        {
            ObscuredPrefs.SetInt("Tut", 2);
        }
        else if (TutorialIndex.Instance.TutIndex == 4)
        {
            ObscuredPrefs.SetInt("Tut", 5);
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Syncs each package object with its saved turn-off flag.
    /// </summary>
    public void ShowTurnOffPackage()
    {
        TurnOffPackage tempPackage = _Data.GetTurnOffPackage();

        // The loop stops one short of the array length, so the last element of packageObject keeps
        // whatever active state it already had. turnOff needs at least Length - 1 entries.
        for (int i = 0; i < packageObject.Length - 1; i++)
        {
            // A flag of 0 shows the package. Any other value hides it.
            if (tempPackage.turnOff[i] == 0)
            {
                packageObject[i].SetActive(true);
            }
            else
            {
                packageObject[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Recomputed from the saved unlock data each time it is called, so it reflects purchases made
    /// since the last call.
    /// </summary>
    public void ShowTurnOffBuyAllHero()
    {
        if (CheckShowButtonBuyAllHero())
        {
            buttonBuyAllHeroObject.SetActive(true);
        }
        else
        {
            buttonBuyAllHeroObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true as soon as it finds a hero whose unlock value is 0. For example, {1, 0, 1, 1,
    /// 1} returns true at index 1. An all-nonzero array, or an empty one, returns false. It reads
    /// DataControl.Instance rather than the _Data field.
    /// </summary>
    private bool CheckShowButtonBuyAllHero()
    {
        UnlockHero temp = DataControl.Instance.GetUnlockHero();

        for (int i = 0; i < temp.hero.Length; i++)
        {
            if (temp.hero[i] == 0)
            {
                return true;
            }
        }

        return false;
    }


    #region LEFT HERO
    /// <summary>
    /// Opens the hero panel with heroIndex placed at the centre. The settings button is disabled
    /// and swipe-scroll state is set, five cards are placed at fixed positions, each card is
    /// recoloured by its unlock state, and the panel sections are refreshed.
    /// </summary>
    public void ButtonOpenPanelHero()
    {
        // Re-enabled in ButtonClosePanelHero. The two methods must be used as a pair.
        btnSetting.enabled = false;
        isInPanelHero = true;
        isScrollHero = false;
        
        ShowPositionHero();
        // Tween durations of 0 apply the position and scale immediately. Card 0 is the centre slot
        // at x = 0 and scale 1. It is hidden so that the animated hero in animHeroObject[0] shows
        // in its place, and it gets the highest sorting order, 23.
        heroCards[0].transform.DOLocalMoveX(0, 0);
        heroCards[0].transform.DOScale(1, 0);
        heroCards[0].gameObject.SetActive(false);
        heroCards[0].GetComponent<Canvas>().sortingOrder = 23;
        heroCards[0].color = new Color(255, 255, 255, 255);
        animHeroObject[0].SetActive(true);

        // Cards 1 and 4 sit at +200 and -200, at scale 0.75 and sorting order 22. They are the
        // visible neighbours.
        heroCards[1].transform.DOLocalMoveX(200, 0);
        heroCards[1].transform.DOScale(0.75f, 0);
        heroCards[1].gameObject.SetActive(true);
        heroCards[1].GetComponent<Canvas>().sortingOrder = 22;
        heroCards[1].color = new Color(255, 255, 255, 255);

        // Cards 2 and 3 sit at the outer positions, +300 and -300, at scale 0.5 and sorting order
        // 21. They are hidden until the carousel moves them inward.
        heroCards[2].transform.DOLocalMoveX(300, 0);
        heroCards[2].transform.DOScale(0.5f, 0);
        heroCards[2].gameObject.SetActive(false);
        heroCards[2].GetComponent<Canvas>().sortingOrder = 21;
        heroCards[2].color = new Color(255, 255, 255, 255);

        heroCards[3].transform.DOLocalMoveX(-300, 0);
        heroCards[3].transform.DOScale(0.5f, 0);
        heroCards[3].gameObject.SetActive(false);
        heroCards[3].GetComponent<Canvas>().sortingOrder = 21;
        heroCards[3].color = new Color(255, 255, 255, 255);

        heroCards[4].transform.DOLocalMoveX(-200, 0);
        heroCards[4].transform.DOScale(0.75f, 0);
        heroCards[4].gameObject.SetActive(true);
        heroCards[4].GetComponent<Canvas>().sortingOrder = 22;
        heroCards[4].color = new Color(255, 255, 255, 255);

        // Runs after every tint is reset to white, so ChangeColorUnlock's colouring takes effect.
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(heroCards[i]);
        }

        // The panel is activated before its contents are refreshed, and every refresh below reads
        // heroIndex.
        panelHero.SetActive(true);
        ShowItemInUpgrade();
        ChangeTopHeroImage();
        ShowStar();
        ShowUnlock();
        HeroEffect();
        ChangeLockTop();
        ShowFreeHeroFragment();
        AudioManager.Instance.PlayAudioButton();
        // Plays a sound chosen by the current heroIndex.
        AudioManager.Instance.PlayAudioPlayer(heroIndex);
    }

    /// <summary>
    /// Undoes the state set in ButtonOpenPanelHero and deactivates every animated hero object, so
    /// none is left active when the panel reopens.
    /// </summary>
    public void ButtonClosePanelHero()
    {
        btnSetting.enabled = true;
        isInPanelHero = false;
        isScrollHero = true;
        panelHero.SetActive(false);
        // Refreshed on close because changes made inside the hero panel can change this indicator.
        ShowRedPointInfoSkill();

        for (int i = 0; i < animHeroObject.Length; i++)
        {
            animHeroObject[i].SetActive(false);
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Reads the unlock value for heroIndex. It starts the closing animation on whichever frame set
    /// matches, then shows the matching frames and fills in the skill icons, names and price.
    /// </summary>
    public void ShowUnlock()
    {
        UnlockHero tempUnlock = _Data.GetUnlockHero();

        // The frames of the current state are reset to full scale and then shrink to zero width
        // over 0.15 seconds.
        if (tempUnlock.hero[heroIndex] == 0)
        {
            for (int i = 0; i < frameHeroNotUnlock.Length; i++)
            {
                frameHeroNotUnlock[i].transform.localScale = new Vector3(1, 1, 1);
                // OnComplete is registered once per frame object, so RightFrameComplete runs once
                // for each element of the array.
                frameHeroNotUnlock[i].transform.DOScaleX(0f, 0.15f).OnComplete(RightFrameComplete);
            }
        }
        else
        {
            for (int i = 0; i < frameHeroUnlocked.Length; i++)
            {
                frameHeroUnlocked[i].transform.localScale = new Vector3(1, 1, 1);
                frameHeroUnlocked[i].transform.DOScaleX(0f, 0.15f).OnComplete(RightFrameComplete);
            }
        }

        // The locked branch activates frameHeroNotUnlock and fills it in. The unlocked branch
        // activates frameHeroUnlocked and sets only its name. Both loops touch only the first two
        // elements.
        if (tempUnlock.hero[heroIndex] == 0)
        {
            // The price and skill setup is inside this two-pass loop, so it runs twice with the
            // same result.
            for (int i = 0; i < 2; i++)
            {
                frameHeroUnlocked[i].SetActive(false);
                frameHeroNotUnlock[i].SetActive(true);
                for (int j = 0; j < priceHeroObject.Length; j++)
                {
                    priceHeroObject[j].SetActive(false);
                }
                // All price objects are hidden first, then only the one for this hero is shown.
                // The lookup uses heroIndex - 1, so this branch requires heroIndex to be at least
                // 1.
                priceHeroObject[heroIndex - 1].SetActive(true);

                // Hero n uses skill sprites 3(n-1) to 3(n-1)+2. For example, hero 3 uses
                // skillSprite[6], [7] and [8]. There is no case 0, and an index outside 1 to 4
                // leaves the sprites and names as they were.
                switch(heroIndex)
                {
                    // Each case sets three skill sprites, three skill names, and the hero name in
                    // both the panel header and the locked frame.
                    case 1:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[0];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[1];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[2];
                        nameSkillNotUnlockText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_1");
                        nameSkillNotUnlockText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_2");
                        nameSkillNotUnlockText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tsunami_3");
                        nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                        nameHeroFrameNotUnlockText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                        break;
                    case 2:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[3];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[4];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[5];
                        nameSkillNotUnlockText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_1");
                        nameSkillNotUnlockText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_2");
                        nameSkillNotUnlockText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Tornado_3");
                        nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                        nameHeroFrameNotUnlockText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                        break;
                    case 3:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[6];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[7];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[8];
                        nameSkillNotUnlockText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_1");
                        nameSkillNotUnlockText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_2");
                        nameSkillNotUnlockText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Cliff_3");
                        nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                        nameHeroFrameNotUnlockText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                        break;
                    case 4:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[9];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[10];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[11];
                        nameSkillNotUnlockText[0].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_1");
                        nameSkillNotUnlockText[1].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_2");
                        nameSkillNotUnlockText[2].text = I2.Loc.LocalizationManager.GetTranslation("skill_Atlas_3");
                        nameHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                        nameHeroFrameNotUnlockText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                        break;
                }
            }
        }
        else
        {
            // The unlocked frames are shown and the locked frames hidden, for the first two
            // elements of each array.
            for (int i = 0; i < 2; i++)
            {
                frameHeroUnlocked[i].SetActive(true);
                frameHeroNotUnlock[i].SetActive(false);
            }

            // Only the unlocked frame's name label is set here. Cases cover heroIndex 0 to 4, and
            // any other value leaves the label unchanged.
            switch(heroIndex)
            {
                case 0:
                    nameHeroFrameUnlockedText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameLava");
                    break;
                case 1:
                    nameHeroFrameUnlockedText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                    break;
                case 2:
                    nameHeroFrameUnlockedText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                    break;
                case 3:
                    nameHeroFrameUnlockedText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                    break;
                case 4:
                    nameHeroFrameUnlockedText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                    break;
            }
        }
    }
    #endregion

    #endregion
}
