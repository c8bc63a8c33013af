/*
 * Requests the mode-1 top ranking from the game server as JSON and builds one row per entry with
 * its position, name, country and hero power. It then shows the player's own rank and power from
 * stored user data. GetObject must run before Start, which toggles the selection screen's loading
 * indicator; a failed request shows an error dialog and removes the panel.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPLeaderboard_Mode_1: MonoBehaviour
{
    PvPSelectEnemy_Mode_1 pvpSelectEnemyMode1;
    public TopRank_Mode1 _topRankMode1;

    public Transform parent;
    public GameObject topRankPrefabs;
    public Text rankText, powerText;
    public void GetObject(PvPSelectEnemy_Mode_1 pvpSelectEnemyMode1)
    {
        this.pvpSelectEnemyMode1 = pvpSelectEnemyMode1;
    }

    private void Start()
    {
        pvpSelectEnemyMode1.loadingTemp.SetActive(true);
        StartCoroutine(GetLeaderboard(0));
    }
    void ShowUIRank()
    {
        for (int i = 0; i < _topRankMode1.topRank.Length; i++)
        {
            GameObject clone = Instantiate(topRankPrefabs);
            clone.transform.SetParent(parent);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);

            string uName = _topRankMode1.topRank[i].userName;
            string country = _topRankMode1.topRank[i].country;
            // Each entry's pvpData is itself a JSON string, so it is parsed a second time to read
            // the mode-1 hero power.
            PvPData pvpData = JsonUtility.FromJson<PvPData>(_topRankMode1.topRank[i].pvpData);
            int pow = pvpData.powerHeroPickMode1;
            // Passing i + 1 makes positions one-based: the first entry is rank 1.
            clone.GetComponent<TopRank>().GetObject(i + 1, uName, country, pow);
        }
        // The player's own rank is shown only after a successful load.
        ShowMyRank();
    }
    void ShowMyRank()
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        rankText.text = DataControl.Instance.getUserPvP.rankMode1.ToString();
        powerText.text = pvpData.powerHeroPickMode1.ToString();

    }
    IEnumerator GetLeaderboard(int type)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php?GetTop=" + type;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemyMode1.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemyMode1.loadingTemp.SetActive(false);
            // JsonUtility throws on malformed JSON, in which case no rows are built and the
            // player's own rank is not shown.
            _topRankMode1 = JsonUtility.FromJson<TopRank_Mode1>(w.text);
            ShowUIRank();
        }
    }

    public void ButtonClose()
    {
        Destroy(gameObject);
    }
}
