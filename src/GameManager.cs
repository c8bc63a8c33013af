/*
 * Runs one stage of the play scene. At start it places the stage map, spawns the chosen player and
 * optional trooper, and loads every enemy prefab the stage's waves name. Each frame, Update picks
 * a CheckAndSpawn routine by wave count. That routine keeps the heroes clamped to the current
 * camera room, waits until the enemy list is empty, and then schedules NextWave two seconds later.
 * NextWave reads the next stage entry and spawns its enemies one by one in a coroutine; only at
 * the end does it advance currentIndexWave, clear isSpawn and hand out item drops. Longer stages
 * move the camera to a second and third room once the player walks to the right edge, and the win
 * panel starts after the last wave is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public int LevelIndex, EnemyLevel;
    public UIGamePlayController _UIGame;
    public CameraControl _Camera;
    /// <summary>
    /// The spawn methods do not set these: ClampXAll fills both from the UI controller's trooper
    /// list each time it runs, and the wave checks read _player's x position.
    /// </summary>
    public GameObject _player, _trooper;
    /// <summary>
    /// Set once the player comes within 4 units left of the first room's middle; until then the
    /// first wave is never scheduled.
    /// </summary>
    bool isFirstMid;
    /// <summary>
    /// True from the moment NextWave is scheduled until the spawn coroutine finishes, so the
    /// per-frame checks schedule only one wave at a time.
    /// </summary>
    bool isSpawn;
    /// <summary>
    /// Marks that the room bounds hold values for the current room; the room-switch branches clear
    /// it and then recompute it at once.
    /// </summary>
    bool isGetPosRoom;

    public GameObject nextWaveObj;// Image NextWave
    public GameObject bossWaringObject;// Image Boss Waring

    [Header("Hero")]
    public ButtonAttack _BtnAttack;
    /// <summary>
    /// Indexed by hero id minus one: selection ids 1 to 5 map to elements 0 to 4.
    /// </summary>
    public GameObject[] _hero;// list prefabs chara
    public SelectHero _SelectHero;
    public GameObject[] beHitEffect;// hieu ung bi danh trung
    [Header("Enemy")]
    public GameObject[] _enemy;

    [Header("GoldAndDiamond")]
    public GameObject goldPrefabs;
    public GameObject diamondPrefabs;

    public GameObject itemPrefabs;// prefab Item
    public bool isChangeIdItem = false;
    public Sprite[] itemSprite;// list image Item

    /// <summary>
    /// Set in Start to the number of stage entries; only values 1 to 6 select a wave routine in
    /// CheckNextWave.
    /// </summary>
    public int maxWave;
    /// <summary>
    /// Counts waves fully spawned so far and doubles as the index of the stage entry CheckIsBoss
    /// reads next; it only grows when a spawn coroutine ends.
    /// </summary>
    public int currentIndexWave;
    /// <summary>
    /// The stage entry chosen by CheckIsBoss and read by both spawn coroutines, so it must be set
    /// before either starts.
    /// </summary>
    Stage _currentStageWave;

    /// <summary>
    /// Walkable x range of the current room, shared by the heroes and by each enemy spawned while
    /// it holds.
    /// </summary>
    float maxPosRoom, minPosRoom, midPosRoom;

    public float maxHpPlayer, curHpPlayer;
    public int sumLevelPlayer;
    public float maxHpEnemy, curHpEnemy;
    /// <summary>
    /// These counters cover the current play only and are reset to zero in Start.
    /// </summary>
    [HideInInspector]
    public int countExp = 0;
    [HideInInspector]
    public int countGold = 0;
    [HideInInspector]
    public int countDiamond = 0;

    public GameObject[] mapPrefabs;


    public static GameManager Instance
    {
        get;
        set;
    }
    /// <summary>
    /// The first instance to wake becomes Instance; any later copy destroys its own game object, so
    /// Instance keeps pointing at the first one.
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
    }
    /// <summary>
    /// Order matters here: the heroes are spawned before maxWave and LevelIndex are read, and enemy
    /// prefabs are loaded here so they are ready before Update schedules the first wave. The map
    /// prefab index is the stage's 1-based Map value minus one.
    /// </summary>
    void Start()
    {
        // spawn map
        Instantiate(mapPrefabs[DataControl.Instance._dataStage.Map - 1], new Vector2(0, 0), Quaternion.identity);

        // reset lai exp va items cua level truoc
        countExp = 0;
        countGold = 0;
        countDiamond = 0;
        // Clears the items recorded by the previous play, along with the counters above.
        _UIGame.lstItemRecived.Clear();

        // load prefabs
        GetDataSelectHero();
        maxWave = DataControl.Instance._dataStage.Stage.Length;
        LevelIndex = MapControl.Instance.LevelIndex;
        EnemyLevel = DataControl.Instance._dataStage.EnemyLevel;
        // Load Enemy
        for (int i = 0; i < maxWave; i++)
        {
            for (int j = 0; j < DataControl.Instance._dataStage.Stage[i].EnemyCollection.Length; j++)
            {
                int idEnemyLoad = DataControl.Instance._dataStage.Stage[i].EnemyCollection[j];
                // Enemy ids are 1-based, and a slot that is already set is kept, so each id is
                // loaded at most once. Example: id 7 fills _enemy[6] from the path Enemy/Enemy_7.
                if (_enemy[idEnemyLoad - 1] == null)
                {
                    _enemy[idEnemyLoad - 1] = Resources.Load("Enemy/Enemy_" + idEnemyLoad) as GameObject;
                }
            }
        }


        // trả về mặc đinh nếu là map 61,66,67,68 (lv1)
        if (LevelIndex == 61)
        {
            // Levels 66 and 67 share the second branch; any level index other than 61, 66, 67 and
            // 68 changes neither counter nor mission.
            DataControl.Instance.SetCounterPart(0);// SET LAI SO LAN PLAY GAME LV1
            DataControl.Instance.SetMission(8, 1);
        }
        else if (LevelIndex == 66 || LevelIndex == 67)
        {
            DataControl.Instance.SetCounterPart(1);// SET LAI SO LAN PLAY GAME LV2
            DataControl.Instance.SetMission(6, 1);
        }
        else if (LevelIndex == 68)
        {
            DataControl.Instance.SetCounterPart(2);// SET LAI SO LAN PLAY GAME LV3
            DataControl.Instance.SetMission(7, 1);
        }
    }

    void Update()
    {
        // Runs every frame, so each check it reaches repeats until its condition changes.
        CheckNextWave();
    }

    void GetDataSelectHero()
    {
        // A single selection spawns only the player; otherwise the first two entries become player
        // and trooper, and any later entries are ignored. Ids outside 1 to 5 match no case and
        // spawn nothing for that slot.
        if (_SelectHero.lstSelectHero.Count == 1)
        {
            // Player
            switch (_SelectHero.lstSelectHero[0])
            {
                case 1:
                    SpawnHero(_hero[0]);
                    break;
                case 2:
                    SpawnHero(_hero[1]);
                    break;
                case 3:
                    SpawnHero(_hero[2]);
                    break;
                case 4:
                    SpawnHero(_hero[3]);
                    break;
                case 5:
                    SpawnHero(_hero[4]);
                    break;
            }
        }
        else
        {
            // Player
            switch (_SelectHero.lstSelectHero[0])
            {
                case 1:
                    SpawnHero(_hero[0]);
                    break;
                case 2:
                    SpawnHero(_hero[1]);
                    break;
                case 3:
                    SpawnHero(_hero[2]);
                    break;
                case 4:
                    SpawnHero(_hero[3]);
                    break;
                case 5:
                    SpawnHero(_hero[4]);
                    break;
            }
            // Trooper
            switch (_SelectHero.lstSelectHero[1])
            {
                case 1:
                    SpawnTrooper(_hero[0]);
                    break;
                case 2:
                    SpawnTrooper(_hero[1]);
                    break;
                case 3:
                    SpawnTrooper(_hero[2]);
                    break;
                case 4:
                    SpawnTrooper(_hero[3]);
                    break;
                case 5:
                    SpawnTrooper(_hero[4]);
                    break;
            }
        }
    }

    void SpawnHero(GameObject _hero1)
    {
        // The player starts at x -4 and the trooper one unit behind at x -5, both at y -1. This
        // instance becomes the target of the UI, the attack button and the camera.
        GameObject temp = Instantiate(_hero1, new Vector2(-4, -1f), Quaternion.identity);
        temp.GetComponent<PlayerControl>().isPlayer = true;
        _UIGame._Player = temp.GetComponent<PlayerControl>();
        _BtnAttack._Player = temp.GetComponent<PlayerControl>();
        _UIGame.ChangeImageSkillAndHeadImagePlayer(temp);
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
    }
    void SpawnTrooper(GameObject _hero2)
    {
        GameObject temp = Instantiate(_hero2, new Vector2(-5, -1f), Quaternion.identity);
        // isPlayer false marks the second hero; only its head image is wired to the UI.
        temp.GetComponent<PlayerControl>().isPlayer = false;
        _UIGame.ChangeHeadImageTrooper(temp);
    }

    void CheckNextWave()
    {
        if (currentIndexWave <= maxWave)
        {
            // Stage lengths above 6 match no case, so no wave is ever scheduled for them.
            switch (maxWave)
            {
                case 1:
                    CheckAndSpawn1();
                    break;
                case 2:
                    CheckAndSpawn2();
                    break;
                case 3:
                    CheckAndSpawn3();
                    break;
                case 4:
                    CheckAndSpawn4();
                    break;
                case 5:
                    CheckAndSpawn5();
                    break;
                case 6:
                    CheckAndSpawn6();
                    break;
            }
        }
    }

    /// <summary>
    /// Stages of one to three waves fight every wave in camera room 0. After the player first nears
    /// the room's middle, a new wave is scheduled each time the enemy list empties. After the last
    /// wave, the win coroutine is started on every frame the list is empty.
    /// </summary>
    void CheckAndSpawn1()
    {
        if (currentIndexWave < 1)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                // Example: a middle of 10 and a width of 20 give minPosRoom 0.5 and maxPosRoom
                // 19.5, half a unit in from each edge.
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            // ClampXAll also picks _player from the trooper list, so it must run before _player is
            // tested below.
            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                // Example: with the room middle at 10, the first wave waits until the player
                // reaches x 6.
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    // Between the Invoke and the first spawn the list is empty, but isSpawn blocks
                    // a second schedule; once spawning starts, the list grows and Count stays
                    // above zero until those enemies are gone.
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 1)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        // Reached on every frame while the list stays empty after the last wave,
                        // and each time it starts DelayShowWin on the UI controller.
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as CheckAndSpawn1, ending after two waves.
    /// </summary>
    void CheckAndSpawn2()
    {
        if (currentIndexWave < 2)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 2)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as CheckAndSpawn1, ending after three waves.
    /// </summary>
    void CheckAndSpawn3()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 3)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
                    }
                }
            }
        }
    }

    /// <summary>
    /// Four-wave stages fight waves 0 to 2 in room 0. After wave 2 is cleared, the player must walk
    /// to the room's right edge; that moves the camera to room 1 for the last wave, and the win
    /// panel follows once that wave is cleared.
    /// </summary>
    void CheckAndSpawn4()
    {

        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else if (currentIndexWave == 3)
        {
            if (_player != null)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    // Until the player reaches the right edge, each frame shows the next-wave
                    // image and queues a hide 0.5 seconds later.
                    if (_player.transform.position.x >= maxPosRoom)
                    {
                        _Camera.SetRoom(1);
                        // Clearing the flag forces the block below to replace the bounds with room
                        // 1's; both the heroes and the wave about to spawn receive them.
                        isGetPosRoom = false;

                        if (!isGetPosRoom)
                        {
                            midPosRoom = _Camera.GetPosRoom(1);
                            float widthRoom = _Camera.GetWidthRoom(1);
                            minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                            maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                            isGetPosRoom = true;
                        }

                        ClampXAll(minPosRoom, maxPosRoom);

                        // isSpawn stays true until the coroutine ends, so this branch cannot
                        // schedule a second NextWave even if the player reaches room 1's edge in
                        // the meantime.
                        if (!isSpawn)
                        {
                            if (_UIGame.lstEnemy.Count == 0)
                            {
                                Invoke("NextWave", 2f);
                                isSpawn = true;
                            }
                        }
                    }
                    else
                    {
                        // next wave image
                        nextWaveObj.SetActive(true);
                        Invoke("HideImageNextWave", 0.5f);
                    }
                }
            }
        }
        else if (currentIndexWave == 4)
        {
            if (_UIGame.lstEnemy.Count == 0)
            {
                _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
            }
        }
    }

    /// <summary>
    /// Five-wave stages follow CheckAndSpawn4 through wave 3. They then spawn wave 4 in room 1 as
    /// soon as the list empties, with no walk needed, and start the win panel after wave 4 is
    /// cleared.
    /// </summary>
    void CheckAndSpawn5()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else if (currentIndexWave == 3)
        {
            if (_player != null)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    if (_player.transform.position.x >= maxPosRoom)
                    {
                        _Camera.SetRoom(1);
                        isGetPosRoom = false;

                        if (!isGetPosRoom)
                        {
                            midPosRoom = _Camera.GetPosRoom(1);
                            float widthRoom = _Camera.GetWidthRoom(1);
                            minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                            maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                            isGetPosRoom = true;
                        }

                        ClampXAll(minPosRoom, maxPosRoom);

                        if (!isSpawn)
                        {
                            if (_UIGame.lstEnemy.Count == 0)
                            {
                                Invoke("NextWave", 2f);
                                isSpawn = true;
                            }
                        }
                    }
                    else
                    {
                        // next wave image
                        nextWaveObj.SetActive(true);
                        Invoke("HideImageNextWave", 0.5f);
                    }
                }
            }
        }
        else if (currentIndexWave == 4)
        {
            // No room change here: the bounds set on entering room 1 stay in force.
            if (_UIGame.lstEnemy.Count == 0)
            {
                if (!isSpawn)
                {
                    Invoke("NextWave", 2f);
                    isSpawn = true;
                }
            }
        }
        else if (currentIndexWave == 5)
        {
            if (_UIGame.lstEnemy.Count == 0)
            {
                _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
            }
        }
    }

    /// <summary>
    /// Six-wave stages add a third room. Waves 3 and 4 are fought in room 1; after wave 4 is
    /// cleared, the player must reach room 1's right edge, which moves the camera to room 2 for
    /// wave 5.
    /// </summary>
    void CheckAndSpawn6()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float widthRoom = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClampXAll(minPosRoom, maxPosRoom);

            if (_player != null && !isFirstMid)
            {
                if (_player.transform.position.x >= midPosRoom - 4)
                {
                    isFirstMid = true;
                }
            }

            if (isFirstMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else if (currentIndexWave == 3)
        {
            if (_player != null)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    if (_player.transform.position.x >= maxPosRoom)
                    {
                        _Camera.SetRoom(1);
                        isGetPosRoom = false;

                        if (!isGetPosRoom)
                        {
                            midPosRoom = _Camera.GetPosRoom(1);
                            float widthRoom = _Camera.GetWidthRoom(1);
                            minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                            maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                            isGetPosRoom = true;
                        }

                        ClampXAll(minPosRoom, maxPosRoom);

                        if (!isSpawn)
                        {
                            if (_UIGame.lstEnemy.Count == 0)
                            {
                                Invoke("NextWave", 2f);
                                isSpawn = true;
                            }
                        }
                    }
                    else
                    {
                        // next wave image
                        nextWaveObj.SetActive(true);
                        Invoke("HideImageNextWave", 0.5f);
                    }
                }
            }
        }
        else if (currentIndexWave == 4)
        {
            if (_player != null)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    if (!isSpawn)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else if (currentIndexWave == 5)
        {
            if (_UIGame.lstEnemy.Count == 0)
            {
                // maxPosRoom here is still room 1's right edge, set when wave 3 began.
                if (_player.transform.position.x >= maxPosRoom)
                {
                    // Same switch as the room-1 step, using camera room 2 and its bounds.
                    _Camera.SetRoom(2);
                    isGetPosRoom = false;

                    if (!isGetPosRoom)
                    {
                        midPosRoom = _Camera.GetPosRoom(2);
                        float widthRoom = _Camera.GetWidthRoom(2);
                        minPosRoom = midPosRoom - (widthRoom / 2 - 0.5f);
                        maxPosRoom = midPosRoom + (widthRoom / 2 - 0.5f);
                        isGetPosRoom = true;
                    }

                    ClampXAll(minPosRoom, maxPosRoom);

                    if (!isSpawn)
                    {
                        if (_UIGame.lstEnemy.Count == 0)
                        {
                            Invoke("NextWave", 2f);
                            isSpawn = true;
                        }
                    }
                }
                else
                {
                    // next wave image
                    nextWaveObj.SetActive(true);
                    Invoke("HideImageNextWave", 0.5f);
                }
            }
        }
        else if (currentIndexWave == 6)
        {
            if (_UIGame.lstEnemy.Count == 0)
            {
                _UIGame.StartCoroutine(_UIGame.DelayShowWin());// show panel win
            }
        }
    }

    /// <summary>
    /// Invoked by name two seconds after a wave check. CheckIsBoss must run first because it loads
    /// _currentStageWave, which either coroutine then spawns.
    /// </summary>
    void NextWave()
    {
        if (CheckIsBoss())
        {
            StartCoroutine(DelaySpawnBoss());
        }
        else
        {
            StartCoroutine(DelaySpawnEnemy());
        }
    }

    bool CheckIsBoss()
    {
        // Hides both banners before choosing, so a next-wave image left by the walk branches is
        // cleared when the wave starts.
        nextWaveObj.SetActive(false);
        bossWaringObject.SetActive(false);

        _currentStageWave = DataControl.Instance._dataStage.Stage[currentIndexWave];
        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            // Wave n reads Stage[n]; any enemy id from 25 to 34 inclusive in that entry selects
            // the warning path, otherwise the result is false.
            if (_currentStageWave.EnemyCollection[i] >= 25 && _currentStageWave.EnemyCollection[i] <= 34)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator DelaySpawnEnemy()
    {
        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            // Each enemy spawns at a random x within 5 units of the player, at y -1. It joins
            // lstEnemy at once, so the empty-list checks stay false while the wave is coming in.
            GameObject temp = Instantiate(_enemy[_currentStageWave.EnemyCollection[i] - 1], new Vector2(_player.transform.position.x + UnityEngine.Random.Range(-5f, 5f), -1f), Quaternion.identity);
            _UIGame.lstEnemy.Add(temp);
            // Enemies get the bounds of the room in force now; a later room switch does not update
            // them.
            temp.GetComponent<EnemyControl>().minclampX = minPosRoom;
            temp.GetComponent<EnemyControl>().maxClampX = maxPosRoom;
            // Waits a random 0.1 to 0.3 seconds after each spawn, the last included; a wave of 4
            // enemies therefore takes about 0.4 to 1.2 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
        }
        // Only now does the wave count advance and isSpawn clear, so the per-frame checks treat
        // this wave as pending while it spawns; drops are then given out using the new count.
        currentIndexWave++;
        isSpawn = false;
        // set lai item White Mask for enemy current
        SetEnemyDropItem(currentIndexWave);
    }

    IEnumerator DelaySpawnBoss()
    {
        // Shows the warning and plays its sound for three seconds, then spawns exactly as
        // DelaySpawnEnemy does.
        bossWaringObject.SetActive(true);
        AudioManager.Instance.PlayAudioWorng();
        yield return new WaitForSeconds(3f);
        bossWaringObject.SetActive(false);

        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            GameObject temp = Instantiate(_enemy[_currentStageWave.EnemyCollection[i] - 1], new Vector2(_player.transform.position.x + UnityEngine.Random.Range(-5f, 5f), -1f), Quaternion.identity);
            _UIGame.lstEnemy.Add(temp);
            temp.GetComponent<EnemyControl>().minclampX = minPosRoom;
            temp.GetComponent<EnemyControl>().maxClampX = maxPosRoom;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
        }
        currentIndexWave++;
        isSpawn = false;
        // set lai item White Mask for enemy current
        SetEnemyDropItem(currentIndexWave);
    }

    /// <summary>
    /// With one hero in the list, that hero becomes _player. With two, the one tagged Player is
    /// _player and the other is _trooper. Any other count keeps the previous references. Both
    /// heroes get the same clamp range, and the parameters shadow the fields of the same names.
    /// </summary>
    void ClampXAll(float minPosRoom, float maxPosRoom)
    {
        // Phân Player với Trooper
        if (_UIGame.lstTrooper.Count == 1)
        {
            _player = _UIGame.lstTrooper[0];
        }
        else if (_UIGame.lstTrooper.Count == 2)
        {
            if (_UIGame.lstTrooper[0].tag == "Player")
            {
                _player = _UIGame.lstTrooper[0];
                _trooper = _UIGame.lstTrooper[1];
            }
            else
            {
                _player = _UIGame.lstTrooper[1];
                _trooper = _UIGame.lstTrooper[0];
            }
        }

        if (_player != null)
        {
            _player.GetComponent<PlayerControl>().minclampX = minPosRoom;
            _player.GetComponent<PlayerControl>().maxClampX = maxPosRoom;
        }

        if (_trooper != null)
        {
            _trooper.GetComponent<PlayerControl>().minclampX = minPosRoom;
            _trooper.GetComponent<PlayerControl>().maxClampX = maxPosRoom;
        }
    }

    // gold
    public void SaveGold(int goldNumber)
    {
        // Reads the stored total through ObscuredPrefs, adds the amount and writes it back; a
        // negative amount lowers it.
        int gold = ObscuredPrefs.GetInt("Gold");
        gold += goldNumber;
        ObscuredPrefs.SetInt("Gold", gold);
    }

    // diamond
    public void SaveDiamond(int diamondNumber)
    {
        // Same read, add and write pattern as SaveGold, under the Diamond key.
        int diamond = ObscuredPrefs.GetInt("Diamond");
        diamond += diamondNumber;
        ObscuredPrefs.SetInt("Diamond", diamond);
    }

    void HideImageNextWave()
    {
        // Target of the delayed Invoke calls in the room-change branches.
        nextWaveObj.SetActive(false);
    }

    // Spawn Item White Mark in current Wave
    void SetEnemyDropItem(int wave)
    {
        // Called with the wave count just reached, so wave 1 means the first wave has finished
        // spawning. Items come from the front of ListItem's shared list and are removed once
        // given. After waves 1 and 2, each enemy whose idItem is still 0 has a 1 in 2 chance of
        // taking the next item. After wave 3, every enemy takes one while any remain, replacing an
        // existing idItem. Other wave values give nothing.
        if (_UIGame.lstEnemy.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemy.Count; i++)
            {
                if (wave == 1)
                {
                    if (ListItem.Instance.lstItem.Count > 0)
                    {
                        if (_UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem == 0)
                        {
                            // Range with int arguments excludes the maximum, so the result is 0 or
                            // 1.
                            int checkRandom = UnityEngine.Random.Range(0,2); // 1/2
                            if (checkRandom == 0)
                            {
                                _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                                ListItem.Instance.lstItem.RemoveAt(0);
                            }
                        }
                    }
                }
                else if (wave == 2)
                {
                    if (_UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem == 0)
                    {
                        if (ListItem.Instance.lstItem.Count > 0)
                        {
                            int checkRandom = UnityEngine.Random.Range(0,2); // 1/2
                            if (checkRandom == 0)
                            {
                                _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                                ListItem.Instance.lstItem.RemoveAt(0);
                            }
                        }
                    }
                }
                else if (wave == 3)
                {
                    if (ListItem.Instance.lstItem.Count > 0)
                    {
                        // Example: with 2 items left and 4 enemies, the first two enemies in the
                        // list get them and the other two keep their current idItem.
                        _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                        ListItem.Instance.lstItem.RemoveAt(0);
                    }
                }
            }
        }
    }
}
