/*
 * Runs three scripted tutorial stages, chosen by TutorialIndex.Instance.TutIndex values 0, 3 and
 * 6, by placing the map, the hero and enemy waves. Each spawn method instantiates prefabs, adds
 * every enemy to _UIGame.lstEnemy and advances tutWave. Update polls that list every frame, and
 * when it is empty it starts a delayed spawn of the next wave or a delayed call into the UI's next
 * dialogue. A first-wave spawn method must run before Update reacts, because tutWave starts at 0
 * and no branch matches 0. Each spawned hero is handed to the UI, the attack button and the
 * camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class TutorialGameManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start to the first instance that runs; any later instance destroys its own
    /// GameObject.
    /// </summary>
    public static TutorialGameManager Instance { get; set; }
    public UIGamePlayController _UIGame;
    public CameraControl _Camera;
    public ButtonAttack _BtnAttack;

    public static int tutIndex = 0;
    public GameObject[] heroPrefabs;
    public GameObject[] mapGamePlayPrefabs;

    public GameObject[] enemyPrefabs;
    public GameObject[] enemyPrefabs2;

    public int LevelIndex = 0;

    /// <summary>
    /// True from the frame a delayed spawn is queued until that coroutine has spawned. This keeps
    /// Update from starting another DelaySpawnEnemy while lstEnemy stays empty during the 3-second
    /// wait.
    /// </summary>
    private bool isSpawnEnemy = false;


    public int countExp = 0;
    public int countGold = 0;
    public int countDiamond = 0;


    /// <summary>
    /// Step within the current tutorial. Spawn methods set it to 1, 2 or 3, and Update raises it
    /// past the last wave: to 3 in tutorial 1 and to 4 in tutorials 4 and 7.
    /// </summary>
    private int tutWave = 0;
    [Header("Tut4")] public GameObject[] enemyTut4;


    [Header("Tut 7")] public GameObject _player;
    public GameObject[] enemyTut7;


    private void Start()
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

    // Update is called once per frame
    void Update()
    {
        //Tut 1 - Tut 4 - Tut 7

        if (TutorialIndex.Instance.TutIndex == 0)
        {
            // TutorialSpawnEnemy1 sets tutWave to 1. Once those enemies are gone, the second batch
            // is queued, and the flag set on the next line stops a repeat on the following frames.
            if (tutWave == 1 && _UIGame.lstEnemy.Count == 0 && !isSpawnEnemy)
            {
                StartCoroutine(DelaySpawnEnemy(1));
                isSpawnEnemy = true;
            }
            else if (tutWave == 2 && _UIGame.lstEnemy.Count == 0)
            {
                // Moving tutWave past 2 makes this branch run once. The next frame matches no
                // branch, so DelayNextTut is started a single time.
                _UIGame.countTut1 = 10;

                StartCoroutine(DelayNextTut());
                tutWave = 3;
            }
        }

        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            // Tutorial 4 runs as a chain: tutWave 1 leads to wave 2, tutWave 2 leads to wave 3,
            // and tutWave 3 ends the tutorial. Each spawn method moves tutWave one step on.
            if (tutWave == 1 && _UIGame.lstEnemy.Count == 0 && !isSpawnEnemy)
            {
                StartCoroutine(DelaySpawnEnemy(1));
                isSpawnEnemy = true;
            }
            else if (tutWave == 2 && _UIGame.lstEnemy.Count == 0 && !isSpawnEnemy)
            {
                StartCoroutine(DelaySpawnEnemy(2));
                isSpawnEnemy = true;
            }
            else if (tutWave == 3 && _UIGame.lstEnemy.Count == 0)
            {
                // Setting tutWave to 4 ends this chain. No branch matches 4, so the closing
                // dialogue is queued only once.
                _UIGame.countTut4 = 5;
                StartCoroutine(DelayNextTut());
                tutWave = 4;
            }
        }

        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            // Same chain as tutorial 4. Setting the flag before starting the coroutine changes
            // nothing, because the coroutine waits before it spawns.
            if (tutWave == 1 && _UIGame.lstEnemy.Count == 0 && !isSpawnEnemy)
            {
                isSpawnEnemy = true;
              StartCoroutine(DelaySpawnEnemy(1));
            }
            else if (tutWave == 2 && _UIGame.lstEnemy.Count == 0 && !isSpawnEnemy)
            {
                 isSpawnEnemy = true;
                 StartCoroutine(DelaySpawnEnemy(2));
            }
            else if (tutWave == 3 && _UIGame.lstEnemy.Count == 0)
            {
                // As in the other tutorials, tutWave moves to 4 so this branch runs once.
                _UIGame.countTut7 = 6;

                StartCoroutine(DelayNextTut());
                tutWave = 4;
            }
        }

      
    }

    /// <summary>
    /// Waits 3 seconds, then picks the spawn by TutIndex and wave. Wave names the wave just
    /// cleared, so wave 1 spawns the second wave and wave 2 the third; tutorial 1 ignores it. The
    /// flag is cleared only after spawning, when lstEnemy is no longer empty and tutWave has moved
    /// on, so Update cannot start the same wave again.
    /// </summary>
    IEnumerator DelaySpawnEnemy(int wave)
    {
        yield return new WaitForSeconds(3f);
        //tut1
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            TutorialSpawnEnemy2();
        }

        //tut4
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            if (wave == 1)
            {
                SpawnEnemyTut4Wave2();
            }
            else if (wave == 2)
            {
                SpawnEnemyTut4Wave3();
            }
        }

        //tut7
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            if (wave == 1)
            {
                SpawnEnemyTut7Wave2();
            }
            else if (wave == 2)
            {
                SpawnEnemyTut7Wave3();
            }
        }

        isSpawnEnemy = false;
    }

    /// <summary>
    /// TutIndex is read when the 3-second wait ends, so the dialogue shown matches the tutorial
    /// active at that moment.
    /// </summary>
    IEnumerator DelayNextTut()
    {
        yield return new WaitForSeconds(3f);
        //tut1
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            _UIGame.Tut1_4();
        }

        //tut 4
        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            _UIGame.ShowChatTut4();
        }

        //tut 7
        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            _UIGame.ShowChatTut7();
        }
    }

    /// <summary>
    /// Tutorial 1 uses map element 0, tutorial 4 uses element 2 and tutorial 7 uses element 1. Any
    /// other TutIndex spawns no map.
    /// </summary>
    public void TutorialSpawnMap()
    {
        if (TutorialIndex.Instance.TutIndex == 0)
        {
            Instantiate(mapGamePlayPrefabs[0], new Vector2(0, 0), Quaternion.identity);
        }

        else if (TutorialIndex.Instance.TutIndex == 3)
        {
            Instantiate(mapGamePlayPrefabs[2], new Vector2(0, 0), Quaternion.identity);
        }

        else if (TutorialIndex.Instance.TutIndex == 6)
        {
            Instantiate(mapGamePlayPrefabs[1], new Vector2(0, 0), Quaternion.identity);
        }
    }

    public void SpawnHero()
    {
        // The hero starts at x -4, inside the -7 to 12 bounds set below.
        _player = Instantiate(heroPrefabs[0], new Vector2(-4f, -1), Quaternion.identity);
        _player.GetComponent<PlayerControl>().isPlayer = true;

        _player.GetComponent<PlayerControl>().minclampX = -7f;
        _player.GetComponent<PlayerControl>().maxClampX = 12f;

        // The UI and the attack button get the same PlayerControl, so both act on this hero.
        _UIGame._Player = _player.GetComponent<PlayerControl>();
        _BtnAttack._Player = _player.GetComponent<PlayerControl>();

        _UIGame.ChangeImageSkillAndHeadImagePlayer(_player);
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
        // The coroutine runs on _UIGame, so it belongs to that object rather than to this manager.
        _UIGame.StartCoroutine(_UIGame.DelayShowAI());
    }


    /// <summary>
    /// Gives an enemy the same -7 to 12 horizontal bounds as the hero. The object must carry an
    /// EnemyControl.
    /// </summary>
    private void ClampEnemy(GameObject temp)
    {
        temp.GetComponent<EnemyControl>().minclampX = -7f;
        temp.GetComponent<EnemyControl>().maxClampX = 12f;
    }

    // Tut 1: first wave
    public void TutorialSpawnEnemy1()
    {
        for (int i = 0; i < 4; i++)
        {
            // Uses the first four enemyPrefabs entries, each at a random x between -3 and 3 at y
            // -1.
            var temp = Instantiate(enemyPrefabs[i], new Vector2(Random.Range(-3f, 3f), -1), Quaternion.identity);
            if (i == 0)
            {
                // Only the first enemy of this wave gets idItem 92.
                temp.GetComponent<EnemyControl>().idItem = 92;
            }

            _UIGame.lstEnemy.Add(temp);
            ClampEnemy(temp);
        }

        // Setting tutWave to 1 arms the Update check that sends the second wave once this one is
        // cleared.
        tutWave = 1;
        LevelIndex = 1;
    }

    //Tut 1: spawn thêm 4 con
    public void TutorialSpawnEnemy2()
    {
        for (int i = 0; i < 4; i++)
        {
            // Second batch for tutorial 1, started from DelaySpawnEnemy, built from the first four
            // enemyPrefabs2 entries.
            var temp = Instantiate(enemyPrefabs2[i], new Vector2(Random.Range(-3f, 3f), -1), Quaternion.identity);

            _UIGame.lstEnemy.Add(temp);
            ClampEnemy(temp);
        }

        // tutWave 2 tells Update to finish tutorial 1 once these enemies are gone.
        tutWave = 2;
    }


    // Tut 4
    public void SpawnHero3Tut4()
    {
        _player = Instantiate(heroPrefabs[2], new Vector2(-4f, -1), Quaternion.identity);


        // Plays "chuchang" once on track 0. DelayAnimTut4 replaces it later. Unlike SpawnHero,
        // this method does not start DelayShowAI.
        _player.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "chuchang", false);
        _player.GetComponent<PlayerControl>().isPlayer = true;

        _player.GetComponent<PlayerControl>().minclampX = -7f;
        _player.GetComponent<PlayerControl>().maxClampX = 12f;

        _UIGame._Player = _player.GetComponent<PlayerControl>();
        _BtnAttack._Player = _player.GetComponent<PlayerControl>();
        _UIGame.ChangeImageSkillAndHeadImagePlayer(_player);

        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
        StartCoroutine(DelayAnimTut4(_player));
    }

    IEnumerator DelayAnimTut4(GameObject temp)
    {
        // After 3.5333 seconds, loops "daiji" on track 0 and hides panelTut1. One second later it
        // opens the tutorial 4 dialogue.
        yield return new WaitForSeconds(3.5333f);
        temp.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "daiji", true);
        _UIGame.panelTut1.SetActive(false);
        yield return new WaitForSeconds(1f);
        _UIGame.ShowChatTut4();
    }

    public void SpawnEnemyTut4Wave1()
    {
        for (int i = 0; i < 4; i++)
        {
            // x is drawn between the hero's x minus 3 and plus 3. For a hero at -4, that is -7 to
            // -1. _player must already exist, so SpawnHero3Tut4 has to run first.
            var temp = Instantiate(enemyTut4[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            // ClampEnemy runs a few lines later and sets minclampX to -7, so each enemy keeps
            // bounds of -7 to 12.
            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        // Setting tutWave to 1 arms Update's tutorial 4 chain.
        tutWave = 1;
    }

    public void SpawnEnemyTut4Wave2()
    {
        // Wave 2 uses enemyTut4 entries 4 to 7.
        for (int i = 4; i < 8; i++)
        {
            var temp = Instantiate(enemyTut4[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        tutWave = 2;
    }

    public void SpawnEnemyTut4Wave3()
    {
        // Wave 3 has five enemies, entries 8 to 12, so enemyTut4 needs at least 13 elements.
        for (int i = 8; i < 13; i++)
        {
            var temp = Instantiate(enemyTut4[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        // tutWave 3 lets Update queue the closing dialogue once this wave is cleared.
        tutWave = 3;
    }

    public void SpawnHero5Tut7()
    {
        // Same setup as SpawnHero3Tut4 but with heroPrefabs[4], and it also starts DelayShowAI on
        // the UI.
        _player = Instantiate(heroPrefabs[4], new Vector2(-4f, -1), Quaternion.identity);


        _player.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "chuchang", false);
        _player.GetComponent<PlayerControl>().isPlayer = true;

        _player.GetComponent<PlayerControl>().minclampX = -7f;
        _player.GetComponent<PlayerControl>().maxClampX = 12f;

        _UIGame._Player = _player.GetComponent<PlayerControl>();
        _BtnAttack._Player = _player.GetComponent<PlayerControl>();
        _UIGame.ChangeImageSkillAndHeadImagePlayer(_player);

        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
        _UIGame.StartCoroutine(_UIGame.DelayShowAI());

        StartCoroutine(DelayAnimTut7(_player));
    }

    IEnumerator DelayAnimTut7(GameObject temp)
    {
        // After 2.7 seconds, loops "daiji", hides panelTut1 and shows the first health object. One
        // second later it sets countTut7 to 5 before opening the dialogue. Update later sets
        // countTut7 to 6 for the closing dialogue.
        yield return new WaitForSeconds(2.7f);
        temp.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "daiji", true);
        _UIGame.panelTut1.SetActive(false);
        _UIGame.healthHeroObject[0].SetActive(true);
        yield return new WaitForSeconds(1f);

        _UIGame.countTut7 = 5;
        _UIGame.ShowChatTut7();
    }

    public void SpawnEnemyTut7Wave1()
    {
        // Each tutorial 7 wave has five enemies: entries 0 to 4, then 5 to 9, then 10 to 14.
        // enemyTut7 therefore needs at least 15 elements.
        for (int i = 0; i < 5; i++)
        {
            var temp = Instantiate(enemyTut7[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        // Arms Update's tutorial 7 chain, which sends wave 2 after this wave is cleared.
        tutWave = 1;
    }

    public void SpawnEnemyTut7Wave2()
    {
        for (int i = 5; i < 10; i++)
        {
            var temp = Instantiate(enemyTut7[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        // Update sends wave 3 once these five enemies are gone.
        tutWave = 2;
    }

    public void SpawnEnemyTut7Wave3()
    {
        for (int i = 10; i < 15; i++)
        {
            var temp = Instantiate(enemyTut7[i],
                new Vector2(Random.Range(_player.transform.position.x - 3, _player.transform.position.x + 3), -1),
                Quaternion.identity);


            temp.GetComponent<EnemyControl>().minclampX = -6f;
            temp.GetComponent<EnemyControl>().maxClampX = 12f;
            _UIGame.lstEnemy.Add(temp);

            ClampEnemy(temp);
        }

        // Final wave. When it is cleared, Update queues the closing tutorial 7 dialogue and moves
        // tutWave to 4.
        tutWave = 3;
    }
}
