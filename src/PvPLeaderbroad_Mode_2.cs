/*
 * Shows the mode-2 top ranking. Type 1 is sent to the same top-ranking query, and the reply is
 * parsed into TopRank_Mode1. Each row and the player's own panel carry two power values, one per
 * picked hero. The selection screen set through GetObject must exist before Start toggles its
 * loading indicator; on a failed request an error dialog appears and the panel is destroyed.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPLeaderbroad_Mode_2 : MonoBehaviour
{
    PvPSelectEnemy_Mode_2 pvpSelectEnemyMode2;
    /// <summary>
    /// Filled only from the server reply; ShowUIRank reads it, so it is used only after a
    /// successful load.
    /// </summary>
    TopRank_Mode1 _topRankMode;

    public Transform parent;
    public GameObject topRankPrefabs;
    public Text rankText;
    public Text[] powerText;
    public void GetObject(PvPSelectEnemy_Mode_2 pvpSelectEnemyMode2)
    {
        this.pvpSelectEnemyMode2 = pvpSelectEnemyMode2;
    }

    private void Start()
    {
        pvpSelectEnemyMode2.loadingTemp.SetActive(true);
        StartCoroutine(GetLeaderboard(1));
    }
    void ShowUIRank()
    {
        for (int i = 0; i < _topRankMode.topRank.Length; i++)
        {
            GameObject clone = Instantiate(topRankPrefabs);
            clone.transform.SetParent(parent);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);

            string uName = _topRankMode.topRank[i].userName;
            string country = _topRankMode.topRank[i].country;
            PvPData pvpData = JsonUtility.FromJson<PvPData>(_topRankMode.topRank[i].pvpData);
            // Every entry's pvpData JSON must hold at least two mode-2 power values, or indexing
            // here throws.
            int pow = pvpData.powerHeroPickMode2[0];
            int pow1 = pvpData.powerHeroPickMode2[1];
            // The one-based position and both powers go to the row, so the top entry shows rank 1.
            clone.GetComponent<TopRankMode2>().GetObject(i + 1, uName, country, pow, pow1);
        }
        ShowMyRank();
    }
    void ShowMyRank()
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        rankText.text = DataControl.Instance.getUserPvP.rankMode2.ToString();
        // powerText needs two Text entries, matching the two mode-2 heroes in the player's stored
        // pick.
        powerText[0].text = pvpData.powerHeroPickMode2[0].ToString();
        powerText[1].text = pvpData.powerHeroPickMode2[1].ToString();
    }
    IEnumerator GetLeaderboard(int type)
    {
        // Type 1 requests the mode-2 ranking; the mode-1 panel sends 0.
        string uploadUrl = "http://game-server.example/PVPMode.php?GetTop=" + type;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemyMode2.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemyMode2.loadingTemp.SetActive(false);
            // The reply's top-level JSON must match TopRank_Mode1, since the mode-2 ranking is
            // read into the same type.
            _topRankMode = JsonUtility.FromJson<TopRank_Mode1>(w.text);
            ShowUIRank();
        }
    }
    public void ButtonClose()
    {
        Destroy(gameObject);
    }
}
