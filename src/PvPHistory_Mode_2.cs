/*
 * Loads and lists the player's mode-2 PvP battle history. It sends type 1 to the same server query
 * as the mode-1 panel, parses the XML reply into H_Mode_1 records held in a History_Mode_1 list,
 * and builds FrameHistoryMode2 rows. The selection screen passed to GetObject has to be set before
 * Start, which shows its loading indicator. A failed request shows a localized error dialog and
 * removes the panel.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PvPHistory_Mode_2 : MonoBehaviour
{
    public History_Mode_1 lstHistory;
    public Transform parentHistory;
    public GameObject frameHistoryPrefab;

    PvPSelectEnemy_Mode_2 pvpSelectEnemy;

    /// <summary>
    /// Start uses this reference at once, so it must be assigned before the first frame after
    /// instantiation.
    /// </summary>
    public void GetObject(PvPSelectEnemy_Mode_2 pvpSelectEnemy)
    {
        this.pvpSelectEnemy = pvpSelectEnemy;
    }
    private void Start()
    {
        pvpSelectEnemy.loadingTemp.SetActive(true);
        // The first argument selects the mode; 1 here returns mode-2 battles.
        StartCoroutine(GetHistory(1, SaveGameController.userId));
    }
    void ShowUI()
    {
        int maxFrame = 0;
        // One prefab instance is created per parsed record, and maxFrame counts them for the
        // height below.
        for (int i = 0; i < lstHistory.history.Count; i++)
        {
            maxFrame++;
            GameObject frame = Instantiate(frameHistoryPrefab);
            // Parenting with world position kept can change local scale, so scale is forced back
            // to 1 afterwards.
            frame.transform.SetParent(parentHistory);
            frame.transform.localScale = new Vector3(1f, 1f, 1f);
            // The row gets the list and its index and picks out its own record.
            frame.GetComponent<FrameHistoryMode2>().GetObject(lstHistory, i);
        }
        // Height follows the row count: 210 per row plus 30, with width unchanged, so 2 rows give
        // 450.
        parentHistory.GetComponent<RectTransform>().sizeDelta = new Vector2(parentHistory.GetComponent<RectTransform>().sizeDelta.x, 210 * maxFrame + 30);
    }
    IEnumerator GetHistory(int type, string userID)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php?GetPVPHistory=" + type + "&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;
        // A non-null error means the request failed; the loading indicator is cleared either way
        // before anything else happens.
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            // The panel is removed at the end of the frame, and nothing below this branch runs in
            // that case.
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // The list is rebuilt from scratch on each load.
            lstHistory = new History_Mode_1(new List<H_Mode_1>());
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver keeps the parser from fetching external DTDs or entities
            // referenced by the reply.
            doc.XmlResolver = null;
            // An empty body means no rows and no resize, because ShowUI is called only inside this
            // branch.
            if (w.text != string.Empty)
            {
                doc.LoadXml(w.text);
                // Every battle element becomes one record, however deeply it is nested.
                XmlNodeList lstData = doc.GetElementsByTagName("battle");


                foreach (XmlNode data in lstData)
                {
                    XmlNodeList history = data.ChildNodes;
                    int idBattle = 0;
                    string idComperit = string.Empty;
                    string nameComperit = string.Empty;
                    int rankComperit = 0;
                    int userRank = 0;
                    string skillData = string.Empty;
                    string pvpData = string.Empty;
                    string comSkillData = string.Empty;
                    string comPvpData = string.Empty;
                    string countryComperit = string.Empty;
                    int victory = 0;
                    // Unmatched or absent tags leave these defaults in the record.
                    int isAttack = 0;

                    foreach (XmlNode nodeData in history)
                    {

                        // The numeric tags go through int.Parse, which throws on bad text and ends
                        // the coroutine before any rows appear.
                        if (nodeData.Name == "idBattle")
                            idBattle = int.Parse(nodeData.InnerText);
                        if (nodeData.Name == "idComperit")
                            idComperit = nodeData.InnerText;
                        if (nodeData.Name == "nameComperit")
                            nameComperit = nodeData.InnerText;
                        if (nodeData.Name == "rankComperit")
                            rankComperit = int.Parse(nodeData.InnerText);
                        if (nodeData.Name == "userRank")
                            userRank = int.Parse(nodeData.InnerText);
                        if (nodeData.Name == "skillData")
                        {
                            skillData = nodeData.InnerText;
                        }
                        if (nodeData.Name == "pvpData")
                        {
                            pvpData = nodeData.InnerText;
                        }
                        if (nodeData.Name == "comSkillData")
                        {
                            comSkillData = nodeData.InnerText;
                        }
                        if (nodeData.Name == "comPvpData")
                        {
                            comPvpData = nodeData.InnerText;
                        }
                        if (nodeData.Name == "countryComperit")
                            countryComperit = nodeData.InnerText;
                        if (nodeData.Name == "victory")
                            victory = int.Parse(nodeData.InnerText);
                        if (nodeData.Name == "isAttack")
                            isAttack = int.Parse(nodeData.InnerText);
                    }
                    // Arguments follow the constructor's parameter order.
                    H_Mode_1 _H = new H_Mode_1(idBattle, idComperit, nameComperit, rankComperit, userRank, skillData, pvpData, comSkillData, comPvpData, countryComperit, victory, isAttack);
                    lstHistory.history.Add(_H);
                }
                ShowUI();
            }
        }
    }
    public void ButtonClose()
    {
        Destroy(gameObject);
    }
}
