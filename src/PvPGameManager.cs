/*
 * Sets up a PvP battle. It picks one of the maps at random, then spawns the player's heroes and
 * the chosen opponent's heroes from JSON data for the active mode: one hero each in mode 1, two
 * each in mode 2. The player's lead hero is wired into the gameplay UI, the attack button and the
 * camera. Each frame the manager checks the UI's enemy list and shows the win buttons once that
 * list is empty after at least one enemy has spawned. ShowLose is public and only swaps the lose
 * buttons.
 */
using UnityEngine;

public class PvPGameManager : MonoBehaviour
{
    public UIGamePlayController _UIGame;
    public ButtonAttack _BtnAttack;
    public CameraControl _Camera;

    public GameObject[] buttonWinObject;
    public GameObject[] buttonLoseObject;

    public GameObject[] map;
    public GameObject[] heroPrefabs;
    public GameObject[] enemyPrefabs;

    /// <summary>
    /// Index into heroPrefabs, set in Start from the player's saved pick before the spawn calls
    /// read it.
    /// </summary>
    int idHeroSelected = 0;
    public bool isWin = false;

    /// <summary>
    /// Stays false until an enemy spawns, so Update cannot declare a win while lstEnemy is still
    /// empty at scene start.
    /// </summary>
    bool addEnemy = false;
    public PvPData pvpData;
    void Start()
    {
        RandomMap();
        // The player's picks come from the stored user PvP record as JSON text; this parse fills a
        // local variable, not the pvpData field.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        if (_UIGame.isPvP == 1)
        {
            idHeroSelected = pvpData.heroIDPickMode1;
            SpawnHero_Mode_1();
            SpawnEnemy_Mode_1();
        }
        else if (_UIGame.isPvP == 2)
        {
            // Mode 2 places the two heroes 1.5 apart, at x = -4 for the first and x = -2.5 for the
            // second, and each pass also spawns the matching enemy.
            float posX = -4f;
            for (int i = 0; i < 2; i++)
            {
                idHeroSelected = pvpData.heroIDPickMode2[i];
                SpawnHero_Mode_2(idHeroSelected, i, posX);
                SpawnEnemy_Mode_2(i);
                posX += 1.5f;
            }
           
        }
    }

    private void Update()
    {
        if (!isWin)
        {
            // isWin is set right after ShowWin, so the win sequence runs once rather than every
            // frame.
            if (_UIGame.lstEnemy.Count <= 0 && addEnemy)
            {
                ShowWin();
                isWin = true;
            }
        }
    }
  

    void RandomMap()
    {
        // Integer Random.Range excludes its maximum, so idMap is 0, 1 or 2 and map needs at least
        // three entries.
        int idMap = Random.Range(0, 3);
        Instantiate(map[idMap], new Vector3(0, 0, 0), Quaternion.identity);
    }
    //Mode_1
    void SpawnHero_Mode_1()
    {
        GameObject hero = Instantiate(heroPrefabs[idHeroSelected], new Vector2(-4f, -1f), Quaternion.identity);
        hero.GetComponent<PlayerControl>().isPlayer = true;
        _UIGame._Player = hero.GetComponent<PlayerControl>();
        _BtnAttack._Player = hero.GetComponent<PlayerControl>();
        _UIGame.ChangeImageSkillAndHeadImagePlayer(hero);
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
        // Both modes give each hero the same horizontal limit of 12 and the PvP flag.
        hero.GetComponent<PlayerControl>().maxClampX = 12f;
        hero.GetComponent<PlayerControl>().isPvP = true;
    }

    void SpawnEnemy_Mode_1()
    {
        // The opponent is the competitor at index lstPvP[0]; its pvpData JSON supplies the hero
        // id, and the same index is stored on the enemy as posInList.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].pvpData);
        int idHero = pvpData.heroIDPickMode1;
        GameObject enemy = Instantiate(enemyPrefabs[idHero], new Vector2(10f, -1f), Quaternion.identity);
        enemy.GetComponent<PvPPlayerControl>().posInList = DataControl.Instance.lstPvP[0];
        addEnemy = true;
    }
    //Mode_2
    void SpawnHero_Mode_2(int idHero, int count , float posX)
    {
        GameObject hero = Instantiate(heroPrefabs[idHero], new Vector2(posX, -1f), Quaternion.identity);
        hero.GetComponent<PlayerControl>().maxClampX = 12f;
        hero.GetComponent<PlayerControl>().isPvP = true;
        // Only the first hero (count 0) becomes the controlled player, sets the UI portrait and
        // drives the camera and attack button; the second spawns with isPlayer false.
        if (count == 0)
        {

            _UIGame.ChangeImageSkillAndHeadImagePlayer(hero);
            _UIGame._Player = hero.GetComponent<PlayerControl>();
            _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
            _BtnAttack._Player = hero.GetComponent<PlayerControl>();
            hero.GetComponent<PlayerControl>().isPlayer = true;
        }
        else
        {
            hero.GetComponent<PlayerControl>().isPlayer = false;
        }
       
    }

   
    void SpawnEnemy_Mode_2(int count)
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].pvpData);
        int idHero = pvpData.heroIDPickMode2[count];

        // Both mode-2 enemies are spawned at the same point, (10, -1).
        GameObject enemy = Instantiate(enemyPrefabs[idHero], new Vector2(10f, -1f), Quaternion.identity);
        enemy.GetComponent<PvPPlayerControl>().posInList = DataControl.Instance.lstPvP[0];
        addEnemy = true;
    }

    void ShowWin()
    {
        // The win dialog waits on the UI's coroutine, which runs on _UIGame. The first three win
        // buttons are hidden and the fourth is shown, so buttonWinObject needs at least four
        // entries.
        _UIGame.StartCoroutine(_UIGame.DelayShowWin());
        for (int i = 0; i < 3; i++)
        {
            buttonWinObject[i].SetActive(false);
        }
        buttonWinObject[3].SetActive(true);
    }
    public void ShowLose()
    {
        // Hides the first two lose buttons and shows the third, so buttonLoseObject needs at least
        // three entries.
        for (int i = 0; i < 2; i++)
        {
            buttonLoseObject[i].SetActive(false);
        }
        buttonLoseObject[2].SetActive(true);
    }
}
