/*
 * Shows the player's stored rank for the first PvP mode with the diamonds or gold that rank earns,
 * and lets them claim it through a server request. Start finds MainControl and calls ShowMyRank,
 * which uses SetReward to fill the shared fields countIcon and numberReward. ButtonReceive posts
 * the claim, and on a reply of 1 ReceivedReward grants numberReward as gold or diamonds depending
 * on countIcon. GetObject must run before ButtonReceive, since the request toggles the loading
 * object of the screen it supplies.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PvPReward_Mode_1 : MonoBehaviour
{
    MainControl _Main;
    PvPSelectEnemy_Mode_1 pvpSelectEnemy;
    public Text[] rewardDiamondText;
    public Text[] rewardGoldText;
    /// <summary>
    /// Indexed in the order SetReward tests the bands; for example, rank 37 falls in 11-50 and gets
    /// rewardDiamond[4] = 100.
    /// </summary>
    private int[] rewardDiamond = new int[7] { 250, 200, 150, 120, 100, 75, 50 };   //rank1, rank2, rank3, rank 4-10, rank 11-50, 51-100, 101-1000,
    private int[] rewardGold = new int[2] { 30000, 15000 };                        // 1001-10000, >10000
    public Text myRankText;
    public Image myRewardIconImage;
    public Text myRewardNumberText;
    public GameObject buttonReceiveReward;
    /// <summary>
    /// Indexed by countIcon: element 0 is the gold icon and element 1 the diamond icon.
    /// </summary>
    public Sprite[] sprIcon;

    /// <summary>
    /// SetReward sets 0 for a gold reward and 1 for a diamond reward, and ReceivedReward reads it
    /// to choose the currency.
    /// </summary>
    public int countIcon;
    public int numberReward;

    public void GetObject(PvPSelectEnemy_Mode_1 pvpSelectEnemy)
    {
        this.pvpSelectEnemy = pvpSelectEnemy;
    }

    // Start is called before the first frame update
    void Start()
    {
        _Main = FindObjectOfType<MainControl>();
        ShowMyRank();
    }

    public void ShowMyRank()
    {
        // A rank of 0 means there is no ranked result, so the rank, amount and icon stay hidden
        // and numberReward keeps its default.
        if (DataControl.Instance.getUserPvP.rankRewardMode1 != 0)
        {
            int _getReward = SetReward();
            myRankText.text = DataControl.Instance.getUserPvP.rankRewardMode1.ToString();
            myRewardNumberText.text = _getReward.ToString();
            numberReward = _getReward;

            myRewardIconImage.gameObject.SetActive(true);
            myRewardIconImage.sprite = sprIcon[countIcon];
        }

        // The claim button appears only when the stored flag equals 1, whatever the rank check
        // above decided.
        if(DataControl.Instance.getUserPvP.isRewardMode1==1)
        {
            buttonReceiveReward.SetActive(true);
        }
    }

    /// <summary>
    /// Tests the bands from best rank down and records the currency in countIcon as a side effect.
    /// A negative rank matches no band, so it returns 0 and leaves countIcon unchanged. Example:
    /// rank 5000 matches 1001-10000 and returns 30000 with countIcon 0.
    /// </summary>
    int SetReward()
    {
        int getReward = 0;

        if (DataControl.Instance.getUserPvP.rankRewardMode1 == 1)
        {
            getReward = rewardDiamond[0];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 == 2)
        {
            getReward = rewardDiamond[1];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 == 3)
        {
            getReward = rewardDiamond[2];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 >= 4 && DataControl.Instance.getUserPvP.rankRewardMode1 <= 10)
        {
            getReward = rewardDiamond[3];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 >= 11 && DataControl.Instance.getUserPvP.rankRewardMode1 <= 50)
        {
            getReward = rewardDiamond[4];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 >= 51 && DataControl.Instance.getUserPvP.rankRewardMode1 <= 100)
        {
            getReward = rewardDiamond[5];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 >= 101 && DataControl.Instance.getUserPvP.rankRewardMode1 <= 1000)
        {
            getReward = rewardDiamond[6];
            countIcon = 1;
        }
        else if (DataControl.Instance.getUserPvP.rankRewardMode1 >= 1001 && DataControl.Instance.getUserPvP.rankRewardMode1 <= 10000)
        {
            getReward = rewardGold[0];
            countIcon = 0;
        }
        else if(DataControl.Instance.getUserPvP.rankRewardMode1 > 10000)
        {
            getReward = rewardGold[1];
            countIcon = 0;
        }

        return getReward;
    }

    public void ButtonReceive()
    {
        pvpSelectEnemy.loadingTemp.SetActive(true);
        // Sends 0 as UserGetReward for this mode; the second mode sends 1.
        StartCoroutine(Received(0, SaveGameController.userId));
    }

    IEnumerator Received(int UserGetReward, string userID)
    {
        string uploadUrl = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("UserGetReward", UserGetReward);
        form.AddField("userID", userID);

        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // The reply body is parsed as an integer, and only 1 counts as a successful claim.
            int complete = int.Parse(w.text);
            if (complete == 1)
            {
                ReceivedReward();
            }
            else
            {
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_reward_fail"));
            }

            // Destroy takes effect at the end of the frame, so the coroutine still reaches Dispose
            // below.
            Destroy(gameObject);
        }
        w.Dispose();
    }

    /// <summary>
    /// Shows the amount through OpenDialogFree using one-element amount and code arrays, then adds
    /// it to the player's total and refreshes the matching MainControl text.
    /// </summary>
    private void ReceivedReward()
    {
        int[] _unlock = new int[1];
        int[] _number = new int[1];
        if (countIcon == 0) //gold
        {
            _unlock[0] = 98;
            _number[0] = numberReward;
            _Main.OpenDialogFree(_number, _unlock);
            DataControl.Instance.AddGold(_number[0], _Main.goldText);
        }
        else    //diamond
        {
            _unlock[0] = 101;
            _number[0] = numberReward;
            _Main.OpenDialogFree(_number, _unlock);
            DataControl.Instance.AddDiamond(_number[0], _Main.diamondText);
        }

        Destroy(gameObject);
    }

    public void ButtonClose()
    {
        Destroy(gameObject);
    }
}
