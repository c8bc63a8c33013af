/*
 * Drives a staged tutorial from one scene-wide instance. At Start, the stage saved under the "Tut"
 * key picks either a scene load (Loading with a type flag, or Map) or an in-scene sequence. Each
 * in-scene sequence is a counter-based state machine: every call to ShowTut2, ShowTut5 or ShowTut8
 * runs the current step and sets the counter to the next one. Steps highlight a UI element by
 * moving it under panelTut2 and remembering it in a temp field, then return it to its home parent
 * on the following step. Localized texts load in Awake, before any step uses them.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class TutorialIndex : MonoBehaviour
{
    public SpawnItemControl _SpawnItem;
    /// <summary>
    /// Set by the first instance to wake, and used by ButtonClickOnScreen to read the stage.
    /// </summary>
    public static TutorialIndex Instance { get; set; }
    public ShopControl _Shop;
    public MainControl _Main;
    /// <summary>
    /// Set true whenever the saved stage is 0 to 7; for any other stage it is left unchanged.
    /// </summary>
    public bool isTut = false;

    /// <summary>
    /// Stage read from the ObscuredPrefs key "Tut" at Start, which selects the branch in
    /// CheckLoadTut.
    /// </summary>
    public int TutIndex;

    /// <summary>
    /// Pointer moved to the posTut2, posTut5 or posTut8 marker of the current step.
    /// </summary>
    public RectTransform arrowTut;
    public RectTransform[] posTut2;
    public RectTransform[] posTut5;

    public RectTransform[] posTut8;

    public Sprite[] heroSprite;
    public string[] strNameHero;

    [Header("Tutorial 1")]

    [HideInInspector]
    public string[] strTut1_1;

    [HideInInspector]
    public string[] strTut1_2;

    [Header("Tutorial 2")]

    public int countTut2;

    [HideInInspector]
    public string[] strTut2;

    public GameObject panelTut2;

    /// <summary>
    /// Home parents: showObject[i], once lifted, is put back under parentObject[i] on a later step.
    /// </summary>
    public Transform[] parentObject;

    public Transform[] showObject;

    /// <summary>
    /// The element currently lifted or raised, which the next step puts back. The Tut2 and Tut8
    /// sequences both use it, but they run at different stages.
    /// </summary>
    public Transform tempObject;

    public GameObject bgTut;

    public Text tutText;

    [Header("Tutorial 4")]

    [HideInInspector]
    public string[] strTut4;

    [Header("Tutorial 5")]

    [HideInInspector]
    private string[] strTut5;

    /// <summary>
    /// Step counter for ShowTut5; it runs 0, 1, 2, 10, 3, 4, 5, 6, 7, 8 and then stops at 9.
    /// </summary>
    public int countTut5;

    public Transform[] showObjectTut5;

    public Transform[] parentObjectTut5;

    public Transform tempObjectTut5;

    [Header("Tut7")]

    [HideInInspector]
    public string[] strTut7;

    [Header("Tut8")]

    [HideInInspector]
    public string[] strTut8;

    /// <summary>
    /// Step counter for ShowTut8; reaching 7 lets ButtonClickOnScreen finish the tutorial.
    /// </summary>
    public int countTut8;

    public Transform[] showObjectTut8;

    public Transform[] parentObjectTut8;

    /// <summary>
    /// Rune dialog opened by step 0 of ShowTut8; its close handler advances the sequence to step 1.
    /// </summary>
    public GameObject diamlogReceiveRune;

    public Transform runeTutObject;


    /// <summary>
    /// Keeps the first instance as the singleton and destroys the game object of any later one.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Texts are built here so that every ShowTut step, including one run from Start, finds
        // them ready.
        GetData();
    }

    // Use this for initialization
    void Start()
    {
        // The stored stage decides which tutorial part runs; values outside 0 to 7 run nothing.
        TutIndex = ObscuredPrefs.GetInt("Tut");
        CheckLoadTut();
    }

    void GetData()
    {
        // The steps index each array directly, so its order must match the order they read it. For
        // example, ShowTut2 reads strTut2 indices 0, 1 and 2 in steps 0, 1 and 4.
        strNameHero = new string[]
        {
            LocalizationManager.GetTranslation("main_ui_nameLava"),
            LocalizationManager.GetTranslation("main_ui_nameTsunami"),
            LocalizationManager.GetTranslation("main_ui_nameTornado"),
            LocalizationManager.GetTranslation("main_ui_nameCliff"),
            LocalizationManager.GetTranslation("main_ui_nameAtlas")
        };

        //Tut 1
        strTut1_1 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_chat_1"),
            LocalizationManager.GetTranslation("tutorial_chat_2"),
            LocalizationManager.GetTranslation("tutorial_chat_3"),
            LocalizationManager.GetTranslation("tutorial_chat_4")
        };

        strTut1_2 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_log_1"),
            LocalizationManager.GetTranslation("tutorial_log_2"),
            LocalizationManager.GetTranslation("tutorial_log_3"),
            LocalizationManager.GetTranslation("tutorial_log_4"),
            LocalizationManager.GetTranslation("tutorial_log_5"),
            LocalizationManager.GetTranslation("tutorial_chat_5"),
            LocalizationManager.GetTranslation("tutorial_chat_6"),
            LocalizationManager.GetTranslation("tutorial_chat_7")
        };

        strTut2 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_log_6"),
            LocalizationManager.GetTranslation("tutorial_log_7"),
            LocalizationManager.GetTranslation("tutorial_log_8")
        };

        //Tut 4
        strTut4 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_chat_8"),
            LocalizationManager.GetTranslation("tutorial_chat_9"),
            LocalizationManager.GetTranslation("tutorial_chat_10"),
            LocalizationManager.GetTranslation("tutorial_chat_11"),
            LocalizationManager.GetTranslation("tutorial_chat_12"),
            LocalizationManager.GetTranslation("tutorial_chat_13")
        };

        //Tut 5

        strTut5 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_log_9"),
            LocalizationManager.GetTranslation("tutorial_log_10"),
            LocalizationManager.GetTranslation("tutorial_log_11")
        };

        //Tut 7
        strTut7 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_chat_14"),
            LocalizationManager.GetTranslation("tutorial_chat_15"),
            LocalizationManager.GetTranslation("tutorial_chat_16"),
            LocalizationManager.GetTranslation("tutorial_chat_17"),
            LocalizationManager.GetTranslation("tutorial_chat_18"),
            LocalizationManager.GetTranslation("tutorial_chat_19")
        };

        //Tut 8
        strTut8 = new string[]
        {
            LocalizationManager.GetTranslation("tutorial_log_12"),
            LocalizationManager.GetTranslation("tutorial_log_13"),
            LocalizationManager.GetTranslation("tutorial_log_14"),
            LocalizationManager.GetTranslation("tutorial_log_15"),
            LocalizationManager.GetTranslation("tutorial_log_16"),
        };
    }

    void CheckLoadTut()
    {
        // Stages 0, 3 and 6 go to the Loading scene with type 1, stages 2 and 5 load Map, and
        // stages 1, 4 and 7 run an in-scene sequence.
        switch (TutIndex)
        {
            case 0:
                isTut = true;
                LoadTut1();
                break;

            case 1:
                isTut = true;
                LoadTut2();
                break;

            case 2:
                isTut = true;
                LoadTut3();
                break;

            case 3:
                isTut = true;
                LoadTut4();
                break;

            case 4:
                isTut = true;
                LoadTut5();
                break;

            case 5:
                isTut = true;
                LoadTut6();
                break;

            case 6:
                isTut = true;
                LoadTut7();
                break;

            case 7:
                isTut = true;
                LoadTut8();
                break;
        }
    }

    void LoadTut1()
    {
        // Set before LoadScene so the static value is already in place when the Loading scene
        // starts.
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Acts only at stage 7 once ShowTut8 has finished (countTut8 == 7). It saves stage 8 and
    /// returns to the Loading scene with type 0; any other click does nothing.
    /// </summary>
    public void ButtonClickOnScreen()
    {
        if (TutIndex == 7 && countTut8 == 7)
        {
            if (Instance.TutIndex == 7)
            {
                ObscuredPrefs.SetInt("Tut", 8);
            }
            LoadingController.typeLoading = 0;
            SceneManager.LoadScene("Loading");
        }
    }

    /// <summary>
    /// Shows the panel and background, then runs step 0 at once; each later step needs another
    /// ShowTut2 call.
    /// </summary>
    void LoadTut2()
    {
        panelTut2.SetActive(true);
        bgTut.SetActive(true);
        ShowTut2();
    }

    public void ShowTut2()
    {
        Transform top;
        switch (countTut2)
        {
            case 0:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut2[0].position;
                tutText.text = strTut2[0];

                // SetParent keeps the world position by default, so the element stays where it is
                // on screen while it moves into panelTut2's hierarchy.
                showObject[0].SetParent(panelTut2.transform);
                tempObject = showObject[0];
                countTut2 = 1;
                break;

            case 1:
                // Clears the bag and slots, then adds a single item so the bag holds a known item
                // for this step. The bag view is refreshed before the spawned list is read.
                DataControl.Instance.ResetItemBags();
                DataControl.Instance.ResetSlotItem();
                DataControl.Instance.SetItem(92, 1, 0, 0);
                _Main.GetItemsShowToBag();
                arrowTut.position = posTut2[1].position;

                tutText.text = strTut2[1];
                tempObject.SetParent(parentObject[0]);

                // The first spawned item is not reparented. Instead it gets its own
                // GraphicRaycaster and an override sorting order of 102, so it draws over
                // lower-ordered canvases and can take clicks.
                top = _SpawnItem.lstItem[0].transform;
                top.gameObject.AddComponent<GraphicRaycaster>();
                top.GetComponent<Canvas>().overrideSorting = true;
                top.GetComponent<Canvas>().sortingOrder = 102;

                tempObject = top;

                countTut2 = 2;
                break;

            case 2:
                arrowTut.gameObject.SetActive(false);
                bgTut.SetActive(false);
                // Drops the item's order back to 1 but leaves overrideSorting and the added
                // raycaster in place.
                tempObject.GetComponent<Canvas>().sortingOrder = 1;

                showObject[2].SetParent(panelTut2.transform);
                tempObject = showObject[2];

                countTut2 = 3;
                break;
            // From here on, each step returns the previous element to the parentObject slot with
            // the same index and lifts the next one. For example, step 3 returns showObject[2] and
            // lifts showObject[3].
            case 3:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut2[2].position;
                tempObject.SetParent(parentObject[2]);

                showObject[3].SetParent(panelTut2.transform);
                tempObject = showObject[3];

                countTut2 = 4;
                break;

            case 4:
                arrowTut.position = posTut2[3].position;
                bgTut.SetActive(true);
                tutText.text = strTut2[2];
                tempObject.SetParent(parentObject[3]);

                showObject[4].SetParent(panelTut2.transform);
                tempObject = showObject[4];

                // 5 matches no case, so later ShowTut2 calls change nothing.
                countTut2 = 5;
                break;
        }
    }

    void LoadTut3()
    {
        SceneManager.LoadScene("Map");
    }

    void LoadTut4()
    {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Unlike LoadTut2, this leaves bgTut alone; step 0 turns it off.
    /// </summary>
    void LoadTut5()
    {
        panelTut2.SetActive(true);
        ShowTut5();
    }

    public void ShowTut5()
    {
        switch (countTut5)
        {
            case 0:
                DataControl.Instance.ResetFreeGift();
                // Clears the free gift and the SaveSign and TimeShop keys before the hero panel
                // opens, so the panel opens from that reset state.
                ObscuredPrefs.SetString("SaveSign", string.Empty);
                ObscuredPrefs.SetString("TimeShop", string.Empty);
                _Shop.ButtonOpenPanelHero3();
                showObjectTut5[0].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[0];
                bgTut.SetActive(false);
                Debug.Log("aa");
                countTut5 = 1;
                break;
            case 1:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[0].position;

                tempObjectTut5.SetParent(parentObjectTut5[0]);

                showObjectTut5[1].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[1];

                bgTut.SetActive(false);
                countTut5 = 2;
                break;
            case 2:
                arrowTut.position = posTut5[1].position;
                tempObjectTut5.SetParent(parentObjectTut5[1]);

                showObjectTut5[2].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[2];

                bgTut.SetActive(true);
                tutText.text = strTut5[0];

                // Jumps to 10 instead of 3; step 10 runs next and then hands back to 3.
                countTut5 = 10;                      //show event
                break;
            case 3:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[2].position;

                // The element lifted in step 10, showObjectTut5[8], is placed under
                // parentObjectTut5[5].
                tempObjectTut5.SetParent(parentObjectTut5[5]);

                showObjectTut5[3].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[3];

                bgTut.SetActive(false);
                countTut5 = 4;
                break;
            case 4:
                arrowTut.position = posTut5[3].position;

                tempObjectTut5.SetParent(parentObjectTut5[3]);

                showObjectTut5[4].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[4];

                bgTut.SetActive(false);
                countTut5 = 5;
                break;
            case 5:
                arrowTut.position = posTut5[4].position;

                tempObjectTut5.SetParent(parentObjectTut5[4]);

                showObjectTut5[5].SetParent(panelTut2.transform);

                // Resets the scale to 1 and sets the local position, now in panelTut2's space, to
                // the local position of parentObjectTut5[5].
                showObjectTut5[5].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                showObjectTut5[5].GetComponent<RectTransform>().localPosition = parentObjectTut5[5].GetComponent<RectTransform>().localPosition;

                tempObjectTut5 = showObjectTut5[5];
                bgTut.SetActive(true);
                tutText.text = strTut5[1];
                countTut5 = 6;
                break;
            case 6:
                arrowTut.gameObject.SetActive(false);
                // showObjectTut5[5] goes under parentObjectTut5[5] and keeps its world position.
                tempObjectTut5.SetParent(parentObjectTut5[5]);
                bgTut.SetActive(false);

                countTut5 = 7;
                break;
            case 7:
                showObjectTut5[6].SetParent(panelTut2.transform);
                // Raised to order 102 while lifted; step 8 puts it back and sets its order to 26.
                showObjectTut5[6].GetComponent<Canvas>().sortingOrder = 102;
                tempObjectTut5 = showObjectTut5[6];
                countTut5 = 8;
                break;
            case 8:
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut5[5].position;

                tempObjectTut5.SetParent(parentObjectTut5[6]);
                tempObjectTut5.GetComponent<Canvas>().sortingOrder = 26;

                showObjectTut5[7].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[7];

                bgTut.SetActive(true);
                tutText.text = strTut5[2];
                // 9 matches no case, so the sequence ends here.
                countTut5 = 9;
                break;
            // Reached only from step 2. It returns showObjectTut5[2] to parentObjectTut5[2] and
            // lifts showObjectTut5[8].
            case 10:            //event
                arrowTut.gameObject.SetActive(false);
                tempObjectTut5.SetParent(parentObjectTut5[2]);

                showObjectTut5[8].SetParent(panelTut2.transform);
                tempObjectTut5 = showObjectTut5[8];

                bgTut.SetActive(false);
                countTut5 = 3;
                break;
        }
    }

    void LoadTut6()
    {
        SceneManager.LoadScene("Map");
    }

    void LoadTut7()
    {
        LoadingController.typeLoading = 1;
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Shows the panel and runs step 0, which opens the rune dialog.
    /// </summary>
    void LoadTut8()
    {
        panelTut2.SetActive(true);
        ShowTut8();
    }

    public void ShowTut8()
    {
        switch (countTut8)
        {
            case 0:
                DataControl.Instance.ResetRune();
                // The sequence waits here until the dialog is closed through
                // ButtonCloseReceiveRuneTut, which calls ShowTut8 again.
                diamlogReceiveRune.SetActive(true);
                countTut8 = 1;
                break;

            case 1:
                //open hero5
                _Shop.ButtonOpenPanelHero5();
                showObjectTut8[0].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[0];

                countTut8 = 2;
                break;

            case 2:
                // Sets _Main.isScrollHero before the arrow points at the first hero element.
                _Main.isScrollHero = true;
                arrowTut.gameObject.SetActive(true);
                arrowTut.position = posTut8[0].position;
                bgTut.SetActive(true);
                tutText.text = strTut8[0];

                tempObject.SetParent(parentObjectTut8[0]);
                showObjectTut8[1].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[1];

                countTut8 = 3;
                break;
            case 3:
                arrowTut.position = posTut8[1].position;
                tutText.text = strTut8[1];

                tempObject.SetParent(parentObjectTut8[1]);

                // showObjectTut8[2] is raised in place with a raycaster and order 102 instead of
                // being reparented; step 4 lowers it to 20.
                showObjectTut8[2].gameObject.AddComponent<GraphicRaycaster>();
                showObjectTut8[2].GetComponent<Canvas>().overrideSorting = true;
                showObjectTut8[2].GetComponent<Canvas>().sortingOrder = 102;

                countTut8 = 4;
                break;
            case 4:
                arrowTut.position = posTut8[2].position;
                showObjectTut8[2].GetComponent<Canvas>().sortingOrder = 20;
                tutText.text = strTut8[2];

                showObjectTut8[3].SetParent(panelTut2.transform);
                tempObject = showObjectTut8[3];
                countTut8 = 5;
                break;
            case 5:
                arrowTut.position = posTut8[3].position;
                tutText.text = strTut8[3];

                tempObject.SetParent(parentObjectTut8[3]);
                showObjectTut8[4].SetParent(panelTut2.transform);
                // Given order 102 while lifted; step 6 returns it to parentObjectTut8[4] without
                // resetting that order.
                showObjectTut8[4].GetComponent<Canvas>().sortingOrder = 102;
                tempObject = showObjectTut8[4];

                countTut8 = 6;
                break;
            case 6:
                arrowTut.gameObject.SetActive(false);
                tempObject.SetParent(parentObjectTut8[4]);

                tutText.text = strTut8[4];
                // Reaching 7 arms ButtonClickOnScreen, and further ShowTut8 calls do nothing.
                countTut8 = 7;

                // As the last step, resets the selected hero and the hero experience.
                ObscuredPrefs.SetInt("SaveSelectHero", 0);
                DataControl.Instance.ResetExpHero();
                break;
        }
    }

    /// <summary>
    /// Close handler of the rune dialog. It resets the bags, calls SetItem(6, 20, 0, 0), hides the
    /// dialog and advances ShowTut8 from step 1.
    /// </summary>
    public void ButtonCloseReceiveRuneTut()
    {
        DataControl.Instance.ResetItemBags();
        DataControl.Instance.SetItem(6, 20, 0, 0);
        diamlogReceiveRune.SetActive(false);
        ShowTut8();
    }
}
