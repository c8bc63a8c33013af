/*
 * Drives one day's tile in a daily sign-in reward grid. ShowInfoItem must run first: it stores
 * that day's reward arrays and sets the tile to claimed, locked or claimable by comparing the
 * current sign-in day with this tile's day. ButtonClick then grants the stored reward, marks the
 * day as signed, records the claim time and locks the tile.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SignRewardControl : MonoBehaviour
{
    public LeftFrameControl _Left;

    public int idDay;

    public MainControl _Main;

    private int idItem;

    public Text dayText;

    public Text numberText;

    public Image itemImage;

    public GameObject tickObject;

    public ShopControl _Shop;

    private int[] idResource = new int[3];

    private int[] numberResource = new int[3];

    // Start is called before the first frame update
    private void Start()
    {
        dayText.text = LocalizationManager.GetTranslation("main_ui_Day") + " " + idDay;
    }

    public void ButtonClick()
    {
        // Day 2 grants a hero unlock instead of the resource list, so its arrays are not paid out
        // here.
        if (idDay != 2)
        {
            // The loop runs over numberResource's length but indexes idResource too, so both
            // arrays need the same length.
            for (var j = 0; j < numberResource.Length; j++)
                if (idResource[j] == 99)
                {
                    DataControl.Instance.AddGold(numberResource[j], _Main.goldText);
                }
                else if (idResource[j] == 97)
                {
                    DataControl.Instance.AddDiamond(numberResource[j], _Main.diamondText);
                }
                else
                {
                    DataControl.Instance.SetItem(idResource[j], numberResource[j], 0, 0);
                }

            _Left.ShowDialogSignReward(numberResource, idResource);
        }
        else
        {
            DataControl.Instance.SetUnlockHero(1);
            _Shop.idRole = 1;
            _Shop.OpenPanelDialockUnlogHero();
            _Shop.ShowButtonBuyHeroInMain();
            DataControl.Instance.SetTurnOffPackage(3);
        }

        // Sign-in flags are zero-based, so day 1 is slot 0.
        DataControl.Instance.SetSignReward(idDay - 1);
        // Stores the claim moment as DateTime.ToBinary text so it can be parsed back to a
        // DateTime.
        ObscuredPrefs.SetString("SaveSign", System.DateTime.Now.ToBinary().ToString());
        GetComponent<Image>().color = Color.blue;
        GetComponent<Button>().enabled = false;
        tickObject.SetActive(true);
        _Left.ShowGift30Day();
        _Main.redPointMain[1].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        if (idDay == 1 && TutorialIndex.Instance.TutIndex == 4)
            TutorialIndex.Instance.ShowTut5();
    }

    public void ShowInfoItem(int _idItem, int[] _numberResource, int[] _idResource, int _countDay,
        SaveSignReward _saveSignReward)
    {
        idItem = _idItem;
        numberResource = _numberResource;
        idResource = _idResource;
        // An item id of 0 leaves the sprite and count as they are, and sprites are indexed from 0,
        // so id 3 uses itemSprites[2].
        if (idItem != 0)
        {
            itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
            numberText.text = _numberResource[0].ToString();
        }

        // For example, with _countDay 3, tiles 1 and 2 show as claimed, tile 3 depends on its
        // saved flag, and tiles 4 and up stay black and disabled.
        if (_countDay > idDay)
        {
            GetComponent<Image>().color = Color.blue;
            GetComponent<Button>().enabled = false;
            tickObject.SetActive(true);
        }
        else if (_countDay < idDay)
        {
            GetComponent<Image>().color = Color.black;
            GetComponent<Button>().enabled = false;
            tickObject.SetActive(false);
        }
        else if (_countDay == idDay)
        {
            // A flag of 0 means today's reward is still unclaimed, so the tile is enabled and the
            // main red dot is shown.
            if (_saveSignReward.signReward[idDay - 1] == 0)
            {
                GetComponent<Image>().color = Color.white;
                GetComponent<Button>().enabled = true;
                tickObject.SetActive(false);
                _Main.redPointMain[1].SetActive(true);
            }
            else
            {
                GetComponent<Image>().color = Color.blue;
                GetComponent<Button>().enabled = false;
                tickObject.SetActive(true);
            }
        }
    }
}
