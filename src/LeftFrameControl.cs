/*
 * Drives a set of side-menu panels: a task list whose buttons either claim a reward or jump to the
 * related screen, a monthly sign-in calendar, a VIP purchase dialog, a gift-code panel, and a
 * random item draw paid in gold or diamonds with timed free draws. Start fills listIdItem with the
 * twenty-two item-id pools in order. Every draw method picks a pool by its 1-based number, so the
 * order of that list is part of the data. Mission buttons read progress and rewards from _Data,
 * grant the reward, then write -1 back as the claimed marker that GetDataMission recognises.
 * Free-draw timestamps are kept as DateTime.ToBinary strings in ObscuredPrefs and are recomputed
 * from the current clock whenever the draw panel opens or a countdown method runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static I2.Loc.LocalizationManager;

/// <summary>
/// Public Button* methods take no arguments, so they can be bound directly to UI Button click
/// events; the public fields are scene references that must be assigned before those methods run.
/// </summary>
public class LeftFrameControl : MonoBehaviour
{
	//--------Other Class--------
	public MainControl _Main;
	/// <summary>
	/// Source of task data, sign-in data, item grants and currency; almost every method reads or
	/// writes through it.
	/// </summary>
	public DataControl _Data;
	public ShopControl _Shop;
	public TopControl _Top;

	//--------Mission--------
	[Header("Mission")]
	public GameObject panelMission;
	/// <summary>
	/// These mission arrays, with textButtonMissionText, are parallel: slot i shows task i+1.
	/// GetDataMission loops to itemImage.Length, so every other array and _taskData.TaskData need
	/// at least that many entries.
	/// </summary>
	public Image[] itemImage;
	public Text[] nameMission;
	public Text[] infomationMission;
	public Text[] taskValueNumber;
	public Button[] missionButton;
	public Image[] missionBaseImage;

	/// <summary>
	/// Popup shown by ShowPanelReceived after a claim.
	/// </summary>
	public GameObject panelReceived;
	public Image itemReceivedImage;
	public Text itemReceivedText;

	public Sprite goMissionSprite;
	public Sprite receiveMissionSprite;
	public Text[] textButtonMissionText;

	//--------LoginMission--------
	[Header("Login Mission")]
	public GameObject panelLoginMission;
	/// <summary>
	/// One object per calendar day, each carrying a SignRewardControl; entry i reads row i of
	/// _dataSignReward.SignReward, so that table needs at least as many rows.
	/// </summary>
	public GameObject[] loginMissionDay;

	public GameObject panelDialogSignReward;
	/// <summary>
	/// Parallel slot arrays for the sign-reward popup; ShowDialogSignReward fills them from index 0
	/// upward.
	/// </summary>
	public GameObject[] itemDialogSignRewardObject;
	public Image[] itemDialogSignRewardImage;
	public Text[] numberDialogSignRewardText;
	public Text[] nameDialogSignRewardText;

	public Text numberDayText;

	//--------Vip--------
	[Header("Vip")]
	private string strVip = "Dialogs/PanelVip";
	public RectTransform parentTop;
	/// <summary>
	/// Last VIP dialog instance; BuyVipSuccess reads and destroys it, so it must still point at a
	/// live dialog when a purchase completes.
	/// </summary>
	public GameObject dialogObjectTemp;


	//--------GiftCode--------
	[Header("GiftCode")]
	public GameObject panelGiftCode;

	//--------Dial--------
	[Header("Dial")]
	public GameObject panelBuyItem;

	public GameObject panelShowBuyedItem;
	/// <summary>
	/// Result slots for one draw. The ten-draw lists have ten entries, so itemBuyedObject,
	/// itemBuyedImage and itemNameBuyedText need at least ten elements each.
	/// </summary>
	public GameObject[] itemBuyedObject;
	public Image[] itemBuyedImage;
	public Text[] itemNameBuyedText;
	/// <summary>
	/// Last draw kind: 1 single gold, 2 ten gold, 3 single diamond, 4 ten diamond. ButtonRebuy
	/// reads it, and closing the result panel resets it to 0.
	/// </summary>
	private int countBuy;

	public Text freeDialGoldTimeText;
	public Text freeGoldText;
	/// <summary>
	/// True while the next single gold draw must be paid; false while it is free.
	/// </summary>
	public bool isCoolDownDialGold = false;
	/// <summary>
	/// Countdown targets, loaded from a row of freeDialGoldTime.
	/// </summary>
	private int minuteFreeDialGold;
	private int secondFreeDialGold;

	public Text freeDialDiamondTimeText;
	public Text freeDiamondText;
	public bool isCoolDownDialDiamond = false;
	private int hourFreeDialDiamond;
	private int minuteFreeDialDiamond;
	private int secondFreeDialDiamond;

	public Text _txtUserID;

	//--------IdItem--------
	private int[] listIdItem1 = {1, 2, 3};
	/// <summary>
	/// Item-id pools. Start adds listIdItemN as entry N-1 of listIdItem, so ids here are 1-based
	/// item ids, and a draw picks only within one pool, so overlap between pools has no effect.
	/// </summary>
	private int[] listIdItem2 = {4, 5, 6, 7};
	private int[] listIdItem3 = {92, 93, 94, 95};
	private int[] listIdItem4 = {84, 85, 86, 87};
	private int[] listIdItem5 = {72, 73, 74, 75};
	private int[] listIdItem6 = {56, 57, 58, 59};
	private int[] listIdItem7 = {88, 89, 90, 91};
	private int[] listIdItem8 = {80, 81, 82, 83};
	private int[] listIdItem9 = {68, 69, 70, 71};
	private int[] listIdItem10 = {52, 53, 54, 55};
	private int[] listIdItem11 = {76, 77, 78, 79};
	private int[] listIdItem12 = {64, 65, 66, 67};
	private int[] listIdItem13 = {24, 25, 26, 27};
	private int[] listIdItem14 = {28, 29, 30, 31};
	private int[] listIdItem15 = {109, 110, 111, 112, 113};
	private int[] listIdItem16 = {114, 115};
	private int[] listIdItem17 = {44, 45, 46, 47};
	private int[] listIdItem18 = {32, 33, 34, 35};
	private int[] listIdItem19 = {1, 2, 3, 4, 5, 6, 7, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115};
	private int[] listIdItem20 = {1, 2, 3, 4, 5, 6, 7, 24, 25, 26, 27, 28, 29, 30, 31, 52, 53, 54, 55, 56, 57, 58, 59, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115};
	private int[] listIdItem21 = {1, 2, 3, 4, 5, 6, 7, 24, 25, 26, 27, 28, 29, 30, 31, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 76, 77, 78, 79, 80, 81, 82, 83, 88, 89, 90, 91, 109, 110, 111, 112, 113, 114, 115};
	private int[] listIdItem22 = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115};


	//--------IdItemDial-------
	private int[] listOpenOnceByGold = {19};
	/// <summary>
	/// Each entry is a 1-based pool number into listIdItem, and each entry is one draw: 17 draws
	/// from listIdItem17 and 20 from listIdItem20. A repeated number draws again, independently,
	/// from the same pool.
	/// </summary>
	private int[] listOpenTenByGold = {17, 20, 15, 20, 20, 20, 20, 16, 20, 20};
	private int[] listOpenOnceByDiamond = {21};
	private int[] listOpenTenByDiamond = {18, 22, 22, 15, 22, 22, 22, 22, 16, 22};

	/// <summary>
	/// Pool list indexed by pool number minus one; it stays empty until Start runs, so no draw may
	/// happen before that.
	/// </summary>
	private List <int[]> listIdItem = new List <int[]>();

	//-------TimeDial----------
	private int[,] freeDialGoldTime = {{-1, 0}, {4, 59}};
	/// <summary>
	/// Columns are hour, minute and second. Row 1 requires 6 full hours (5 + 1) before the free
	/// draw returns and starts the countdown at 5 : 59 : 59; row 0 yields thresholds of 0.
	/// </summary>
	private int[,] freeDialDiamondTime = {{-1, -1, 0}, {5, 59, 59}};

	/// <summary>
	/// The Add order must match the pool numbers used by the draw lists. Invoke finds
	/// ShowLoginMission by name half a second later, so renaming that method silently stops the
	/// calendar refresh at startup.
	/// </summary>
	private void Start()
	{
		listIdItem.Add(listIdItem1);
		listIdItem.Add(listIdItem2);
		listIdItem.Add(listIdItem3);
		listIdItem.Add(listIdItem4);
		listIdItem.Add(listIdItem5);
		listIdItem.Add(listIdItem6);
		listIdItem.Add(listIdItem7);
		listIdItem.Add(listIdItem8);
		listIdItem.Add(listIdItem9);
		listIdItem.Add(listIdItem10);
		listIdItem.Add(listIdItem11);
		listIdItem.Add(listIdItem12);
		listIdItem.Add(listIdItem13);
		listIdItem.Add(listIdItem14);
		listIdItem.Add(listIdItem15);
		listIdItem.Add(listIdItem16);
		listIdItem.Add(listIdItem17);
		listIdItem.Add(listIdItem18);
		listIdItem.Add(listIdItem19);
		listIdItem.Add(listIdItem20);
		listIdItem.Add(listIdItem21);
		listIdItem.Add(listIdItem22);

		Invoke("ShowLoginMission", 0.5f);
	}

	/// <summary>
	/// The task list is rebuilt on every open, so it always reflects current progress.
	/// </summary>
	public void ButtonOpenPanelMission()
	{
		panelMission.SetActive(true);
		GetDataMission();
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonClosePanelMission()
	{
		panelMission.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	public void RateGame()
	{
		UniRate.Instance.RateIfNetworkAvailable();
		// The "Rate" flag is written right after the request, whatever its result.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Rate", 1);
	}

	/// <summary>
	/// Each task ends in one of three states. Progress below the target means "go", and the button
	/// stays live. Progress marked -1 means claimed: it shows full, grey and disabled. Progress at
	/// or above the target means ready to receive. For example, progress 3 with target 5 shows "3 /
	/// 5" and a go button.
	/// </summary>
	private void GetDataMission()
	{
		for (int i = 0; i < itemImage.Length; i++)
		{
			// Defaults are set first; the branches below override them.
			missionButton[i].GetComponent<Image>().sprite = goMissionSprite;
			textButtonMissionText[i].text = GetTranslation("ui_GoMission");
			// Item ids are 1-based and the sprite array is 0-based, hence the -1; item 5 uses
			// sprite 4.
			itemImage[i].sprite = SpriteControl.Instance.itemSprites[_Data._taskData.TaskData[i].RewardItem - 1];
			itemImage[i].SetNativeSize();
			nameMission[i].text = GetTranslation("ui_Mission_" + _Data._taskData.TaskData[i].ID);
			infomationMission[i].text = GetTranslation("Mission/mission_reward_" + (i + 1)) + " " + _Data._taskData.TaskData[i].RewardNumber;
			// ReceiveReward stores -1 once a task is claimed. Since -1 falls below any
			// non-negative target, it enters this first branch, which is why the inner check
			// separates it from real progress.
			int getMissionNow = _Data.GetMission(i + 1);
			int sumMissionNow = _Data._taskData.TaskData[i].TaskValue;
			if (getMissionNow < sumMissionNow)
			{
				if (getMissionNow != -1)
				{
					taskValueNumber[i].text = getMissionNow + " / " + sumMissionNow;
					missionButton[i].GetComponent<Image>().sprite = goMissionSprite;
					textButtonMissionText[i].text = GetTranslation("ui_GoMission");
					missionButton[i].GetComponent<Image>().color = Color.white;
					missionBaseImage[i].color = Color.white;
				}
				else
				{
					taskValueNumber[i].text = sumMissionNow + " / " + sumMissionNow;
					missionButton[i].GetComponent<Image>().sprite = receiveMissionSprite;
					textButtonMissionText[i].text = GetTranslation("ui_ReceiveMission");
					missionButton[i].GetComponent<Image>().color = new Color32(100, 100, 100, 255);
					missionBaseImage[i].color = new Color32(100, 100, 100, 255);
					// A claimed task stays disabled until it is no longer -1.
					missionButton[i].enabled = false;
				}
			}
			else
			{
				taskValueNumber[i].text = sumMissionNow + " / " + sumMissionNow;
				missionButton[i].GetComponent<Image>().sprite = receiveMissionSprite;
				textButtonMissionText[i].text = GetTranslation("ui_ReceiveMission");
				// Re-enabled here because a button disabled earlier would otherwise stay
				// unclickable.
				missionButton[i].enabled = true;
				missionButton[i].GetComponent<Image>().color = Color.white;
				missionBaseImage[i].color = Color.white;
			}
		}
	}


	/// <summary>
	/// idMission is 1-based; it selects TaskData[idMission - 1] and the matching reward text key.
	/// </summary>
	private void ShowPanelReceived(int idMission)
	{
		panelReceived.SetActive(true);

		itemReceivedImage.sprite = SpriteControl.Instance.itemSprites[_Data._taskData.TaskData[idMission - 1].RewardItem - 1];
		itemReceivedText.text = GetTranslation("Mission/mission_reward_" + idMission) + " " + _Data._taskData.TaskData[idMission - 1].RewardNumber;
		AudioManager.Instance.PlayAudioWow();
	}

	public void ButtonClosePanelReceived()
	{
		panelReceived.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Applies the reward only when number reaches sum. That repeats the caller's check, so a
	/// direct call with unmet progress changes nothing.
	/// </summary>
	private void ReceiveReward(int number, int sum, int idMission, int idItem, int reward)
	{
		if (number >= sum)
		{
			// Ids 96 and 97 are routed to AddGold and AddDiamond with the reward amount; any other
			// id is granted as an item with SetItem.
			if (idItem != 96 && idItem != 97)
			{
				_Data.SetItem(idItem, reward, 0, 0);
			}
			else
			{
				if (idItem == 96)
				{
					_Data.AddGold(reward, _Main.goldText);
				}
				else if (idItem == 97)
				{
					_Data.AddDiamond(reward, _Main.diamondText);
				}
			}

			// The reward is granted before the -1 marker is written. The marker is what keeps the
			// task from paying twice, because the next GetDataMission shows it disabled and the -1
			// fails the progress >= sum test.
			_Data.SetMission(idMission, -1);
			ShowPanelReceived(idMission);
			missionButton[idMission - 1].enabled = false;
			missionButton[idMission - 1].GetComponent<Image>().color = new Color32(100, 100, 100, 255);
			missionBaseImage[idMission - 1].color = new Color32(100, 100, 100, 255);
			_Main.ShowRedPointMission();
		}
	}

	/// <summary>
	/// Closes the task panel first, then opens the screen tied to the task; ids outside 1–10 only
	/// close it.
	/// </summary>
	private void GoToMission(int idMission)
	{
		ButtonClosePanelMission();
		switch (idMission)
		{
			case 1:
				_Main.ButtonOpenPanelBag();
				break;
			case 2:
				_Main.ButtonOpenMap();
				break;
			case 3:
				_Main.ButtonOpenPanelInfoSkill();
				break;
			case 4:
				_Main.ButtonOpenMap();
				break;
			case 5:
				_Main.ButtonOpenMap();
				break;
			case 6:
				RightFrameControl.Instance.ButtonOpenPanelCounterPart();
				break;
			case 7:
				RightFrameControl.Instance.ButtonOpenPanelCounterPart();
				break;
			case 8:
				RightFrameControl.Instance.ButtonOpenPanelCounterPart();
				break;
			case 9:
				_Shop.ButtonOpenShop();
				break;
			case 10:
				_Main.ButtonOpenPanelHero();
				break;
		}
	}

	/// <summary>
	/// ButtonReceive1 to ButtonReceive10 differ only in idMission. Each reads the task row and
	/// current progress, then claims if progress has reached the target and otherwise navigates.
	/// For example, 5 of 5 claims the reward, while 3 of 5 opens the task's screen.
	/// </summary>
	public void ButtonReceive1()
	{
		int idMission = 1;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive2()
	{
		int idMission = 2;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive3()
	{
		int idMission = 3;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive4()
	{
		int idMission = 4;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive5()
	{
		int idMission = 5;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive6()
	{
		int idMission = 6;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive7()
	{
		int idMission = 7;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive8()
	{
		int idMission = 8;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive9()
	{
		int idMission = 9;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	public void ButtonReceive10()
	{
		int idMission = 10;
		int itemReceived = _Data._taskData.TaskData[idMission - 1].RewardItem;
		int progress = _Data.GetMission(idMission);
		int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
		int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
		if (progress >= sum)
		{
			ReceiveReward(progress, sum, idMission, itemReceived, reward);
		}
		else
		{
			GoToMission(idMission);
		}
	}

	/// <summary>
	/// Rebuilds the calendar on every open so newly claimed days show.
	/// </summary>
	public void ButtonOpenPanelLoginMission()
	{
		panelLoginMission.SetActive(true);
		ShowLoginMission();
		AudioManager.Instance.PlayAudioButton();
		// While the tutorial sits at step 4, opening or closing this panel, or the reward popup,
		// advances it with ShowTut5.
		if (TutorialIndex.Instance.TutIndex == 4)
		{
			TutorialIndex.Instance.ShowTut5();
		}
	}

	public void ButtonClosePanelLoginMission()
	{
		panelLoginMission.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
		if (TutorialIndex.Instance.TutIndex == 4)
		{
			TutorialIndex.Instance.ShowTut5();
		}
	}

	/// <summary>
	/// Works out which calendar day the player is on and hands it to every day object. The
	/// last-sign date comes from "SaveSign", and the claimed days come from
	/// SaveSignReward.signReward, where 1 marks a claimed entry.
	/// </summary>
	private void ShowLoginMission()
	{
		// On first run the date is seeded with yesterday and the claim record is reset, so today
		// counts as a new sign-in day.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SaveSign") == string.Empty)
		{
			DateTime calcDate = DateTime.Now.AddDays(-1);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("SaveSign", calcDate.ToBinary().ToString());
			DataControl.Instance.ResetSignReward();
		}

		long binaryDate = Convert.ToInt64(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("SaveSign"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		DateTime newDate = DateTime.Now;
		SaveSignReward _saveSignReward = DataControl.Instance.GetSignReward();
		// Day number = 1 + claimed days. With 3 days claimed the result is 4, or 3 when the stored
		// date is today.
		int numberSign = 1;
		if (newDate.Year == oldDate.Year)
		{
			if (newDate.Month == oldDate.Month)
			{
				for (int i = 0; i < _saveSignReward.signReward.Length; i++)
				{
					if (_saveSignReward.signReward[i] == 1)
					{
						numberSign++;
					}
				}

				// The day match only counts within the same year and month. A stored date of today
				// means today's claim is already included, so the count is not advanced.
				if (newDate.Day == oldDate.Day)
				{
					numberSign--;
				}

				// Each day object gets its own reward row plus the shared day number and claim
				// record, and decides its own display from them.
				for (int i = 0; i < loginMissionDay.Length; i++)
				{
					int _showIdx = _Data._dataSignReward.SignReward[i].ShowID;
					int[] _resIdx = _Data._dataSignReward.SignReward[i].Res;
					int[] _resNumIdx = _Data._dataSignReward.SignReward[i].ResNum;
					loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(_showIdx, _resNumIdx, _resIdx, numberSign, _saveSignReward);
				}
			}
			else
			{
				// A different month skips the same-day decrement; counting and display otherwise
				// match the branch above.
				for (int i = 0; i < _saveSignReward.signReward.Length; i++)
				{
					if (_saveSignReward.signReward[i] == 1)
					{
						numberSign++;
					}
				}

				for (int i = 0; i < loginMissionDay.Length; i++)
				{
					int _showIdx = _Data._dataSignReward.SignReward[i].ShowID;
					int[] _resIdx = _Data._dataSignReward.SignReward[i].Res;
					int[] _resNumIdx = _Data._dataSignReward.SignReward[i].ResNum;
					loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(_showIdx, _resNumIdx, _resIdx, numberSign, _saveSignReward);
				}
			}
		}
		else
		{
			// A different year follows the same path as a different month.
			for (int i = 0; i < _saveSignReward.signReward.Length; i++)
			{
				if (_saveSignReward.signReward[i] == 1)
				{
					numberSign++;
				}
			}

			for (int i = 0; i < loginMissionDay.Length; i++)
			{
				int _showIdx = _Data._dataSignReward.SignReward[i].ShowID;
				int[] _resIdx = _Data._dataSignReward.SignReward[i].Res;
				int[] _resNumIdx = _Data._dataSignReward.SignReward[i].ResNum;
				loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(_showIdx, _resNumIdx, _resIdx, numberSign, _saveSignReward);
			}
		}

		ShowGift30Day();
	}

	/// <summary>
	/// Shows claimed days against a fixed "30" label; the denominator is not taken from the array
	/// length.
	/// </summary>
	public void ShowGift30Day()
	{
		SaveSignReward _saveSignReward = DataControl.Instance.GetSignReward();
		int _number = 0;
		for (int i = 0; i < _saveSignReward.signReward.Length; i++)
		{
			if (_saveSignReward.signReward[i] == 1)
			{
				_number++;
			}
		}

		numberDayText.text = _number + " / 30";
	}

	/// <summary>
	/// Returns true when no entry equals 1, which includes an empty array.
	/// </summary>
	bool CheckNullDay(SaveSignReward _saveSignReward)
	{
		for (int i = 0; i < _saveSignReward.signReward.Length; i++)
		{
			if (_saveSignReward.signReward[i] == 1)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// _numRes and idRes are parallel; entry i is an amount and a 1-based item id. Every slot is
	/// hidden first, so slots left over from a longer earlier reward do not stay visible. _numRes
	/// must not be longer than the slot arrays.
	/// </summary>
	public void ShowDialogSignReward(int[] _numRes, int[] idRes)
	{
		panelDialogSignReward.SetActive(true);
		for (int i = 0; i < itemDialogSignRewardObject.Length; i++)
		{
			itemDialogSignRewardObject[i].SetActive(false);
		}

		for (int i = 0; i < _numRes.Length; i++)
		{
			itemDialogSignRewardObject[i].SetActive(true);
			itemDialogSignRewardImage[i].sprite = SpriteControl.Instance.itemSprites[idRes[i] - 1];
			numberDialogSignRewardText[i].text = _numRes[i].ToString();
			// The name key is built from the item id, e.g. item 12 reads "ItemInfo/item_name_12".
			nameDialogSignRewardText[i].text = GetTranslation("ItemInfo/item_name_" + idRes[i]);
		}

		AudioManager.Instance.PlayAudioWow();
	}

	public void ButtonCloseDialogSignReward()
	{
		panelDialogSignReward.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
		if (TutorialIndex.Instance.TutIndex == 4)
		{
			TutorialIndex.Instance.ShowTut5();
		}
	}

	/// <summary>
	/// A new dialog instance is created on every press, and the field keeps only the newest one.
	/// </summary>
	public void ButtonOpenPanelVip()
	{
		dialogObjectTemp = Instantiate(Resources.Load(strVip, typeof(GameObject))) as GameObject;
		dialogObjectTemp.transform.SetParent(parentTop);
		// Gives the dialog the top bar object and the value 7 through its GetObject method.
		dialogObjectTemp.GetComponent<Dialogs>().GetObject(_Top.gameObject, 7);
		// SetParent keeps the world transform by default, which can change local scale; resetting
		// scale and both offsets puts the dialog's edges exactly on its anchors in parentTop.
		dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
		dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonBuyVip()
	{
		// The sound plays as soon as the purchase is requested, before any result.
		PayManager.Buy(PayManager.vip);
		AudioManager.Instance.PlayAudioWow();
	}

	/// <summary>
	/// The flag is persisted in ObscuredPrefs and mirrored into _Data.vip, then package 6 is
	/// switched off in data and in the open dialog before that dialog is destroyed.
	/// </summary>
	public void BuyVipSuccess()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Vip", 1);
		_Data.vip = 1;
		_Data.SetTurnOffPackage(6);
		dialogObjectTemp.GetComponent<Dialogs>().TurnOffPackage();
		Destroy(dialogObjectTemp);
	}

	public void ButtonOpenPanelGiftCode()
	{
		panelGiftCode.SetActive(true);
		// The user id is shown with a fixed "UserID: " prefix.
		_txtUserID.text = "UserID: " + SaveGameController.userId;
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonClosePanelGiftCode()
	{
		panelGiftCode.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonOpenPanelBuyItem()
	{
		// The settings button stays disabled while this panel is open and comes back in
		// ButtonClosePanelBuyItem.
		_Main.btnSetting.enabled = false;
		panelBuyItem.SetActive(true);
		// Both free-draw states are recomputed from saved timestamps on every open.
		ShowDialGoldTime();
		ShowDialDiamondTime();
		AudioManager.Instance.PlayAudioButton();
	}

	public void ButtonClosePanelBuyItem()
	{
		_Main.btnSetting.enabled = true;
		panelBuyItem.SetActive(false);
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// A single gold draw costs 10000 while the cooldown runs. Otherwise it is free and starts a
	/// new cooldown. Both paths hide every result slot, draw from pool 19, grant the item and show
	/// the result panel.
	/// </summary>
	public void ButtonOpenOnceByGold()
	{
		// The balance is read straight from the "Gold" pref here, while the ten-draw reads it
		// through _Data.GetGold.
		int goldNow = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Gold");
		int priceBuy = 10000;
		if (isCoolDownDialGold)
		{
			if (goldNow >= priceBuy)
			{
				_Data.SubGold(priceBuy, _Main.goldText);

				for (int j = 0; j < itemBuyedObject.Length; j++)
				{
					itemBuyedObject[j].SetActive(false);
				}

				for (int i = 0; i < listOpenOnceByGold.Length; i++)
				{
					// Random.Range with int bounds excludes the upper bound, so the index stays
					// inside the pool. For pool 19, with 30 ids, it falls in 0–29.
					int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByGold[i] - 1].Length);
					int idItem = listIdItem[listOpenOnceByGold[i] - 1][rdIdx];
					itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
					itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
					itemBuyedObject[i].SetActive(true);

					_Data.SetItem(idItem, 1, 0, 0);
				}

				OpenPanelShowBuyedItem();
				countBuy = 1;
			}
			else
			{
				// Too little gold opens the gold shop instead of drawing.
				_Shop.OpenPanelGold();
				AudioManager.Instance.PlayAudioFail();
			}
		}
		else
		{
			for (int j = 0; j < itemBuyedObject.Length; j++)
			{
				itemBuyedObject[j].SetActive(false);
			}

			for (int i = 0; i < listOpenOnceByGold.Length; i++)
			{
				int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByGold[i] - 1].Length);
				int idItem = listIdItem[listOpenOnceByGold[i] - 1][rdIdx];
				itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
				itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
				itemBuyedObject[i].SetActive(true);

				_Data.SetItem(idItem, 1, 0, 0);
			}

			OpenPanelShowBuyedItem();
			countBuy = 1;

			// After a free draw the timestamp is saved as now, SetFreeGift(6) pairs with the
			// freeData[6] check in ShowDialGoldTime, the countdown is loaded from row 1, and the
			// label switches to the paid price.
			isCoolDownDialGold = true;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FreeDialGold", DateTime.Now.ToBinary().ToString());
			_Data.SetFreeGift(6);
			minuteFreeDialGold = freeDialGoldTime[1, 0];
			secondFreeDialGold = freeDialGoldTime[1, 1];
			freeGoldText.text = "10000";
		}
	}

	/// <summary>
	/// Costs 80000 gold for ten draws, one per entry in listOpenTenByGold, with no free variant.
	/// </summary>
	public void ButtonOpenTenByGold()
	{
		int goldNow = _Data.GetGold();
		int priceBuy = 80000;
		if (goldNow >= priceBuy)
		{
			_Data.SubGold(priceBuy, _Main.goldText);

			for (int j = 0; j < itemBuyedObject.Length; j++)
			{
				itemBuyedObject[j].SetActive(false);
			}

			for (int i = 0; i < listOpenTenByGold.Length; i++)
			{
				int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenTenByGold[i] - 1].Length);
				int idItem = listIdItem[listOpenTenByGold[i] - 1][rdIdx];
				itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
				itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
				itemBuyedObject[i].SetActive(true);

				_Data.SetItem(idItem, 1, 0, 0);
			}

			OpenPanelShowBuyedItem();
			countBuy = 2;
		}
		else
		{
			_Shop.OpenPanelGold();
			AudioManager.Instance.PlayAudioFail();
		}
	}

	/// <summary>
	/// Same flow as the single gold draw, with a price of 50 diamonds, pool 21, the
	/// "FreeDialDiamond" key and free-gift index 7.
	/// </summary>
	public void ButtonOpenOnceByDiamond()
	{
		int diamondNow = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Diamond");
		int priceBuy = 50;
		if (isCoolDownDialDiamond)
		{
			if (diamondNow >= priceBuy)
			{
				// Diamonds are deducted before the draw and its grant.
				_Data.SubDiamond(priceBuy, _Main.diamondText);

				for (int j = 0; j < itemBuyedObject.Length; j++)
				{
					itemBuyedObject[j].SetActive(false);
				}

				for (int i = 0; i < listOpenOnceByDiamond.Length; i++)
				{
					int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByDiamond[i] - 1].Length);
					int idItem = listIdItem[listOpenOnceByDiamond[i] - 1][rdIdx];
					itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
					itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
					itemBuyedObject[i].SetActive(true);

					_Data.SetItem(idItem, 1, 0, 0);
				}

				OpenPanelShowBuyedItem();
				countBuy = 3;
			}
			else
			{
				_Shop.OpenPanelDiamond();
				AudioManager.Instance.PlayAudioFail();
			}
		}
		else
		{
			for (int j = 0; j < itemBuyedObject.Length; j++)
			{
				itemBuyedObject[j].SetActive(false);
			}

			for (int i = 0; i < listOpenOnceByDiamond.Length; i++)
			{
				int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByDiamond[i] - 1].Length);
				int idItem = listIdItem[listOpenOnceByDiamond[i] - 1][rdIdx];
				itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
				itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
				itemBuyedObject[i].SetActive(true);

				_Data.SetItem(idItem, 1, 0, 0);
			}

			OpenPanelShowBuyedItem();
			countBuy = 3;

			// Starts the diamond cooldown in the same way as the gold one, with the three-part
			// hour, minute and second countdown.
			isCoolDownDialDiamond = true;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FreeDialDiamond", DateTime.Now.ToBinary().ToString());
			_Data.SetFreeGift(7);
			hourFreeDialDiamond = freeDialDiamondTime[1, 0];
			minuteFreeDialDiamond = freeDialDiamondTime[1, 1];
			secondFreeDialDiamond = freeDialDiamondTime[1, 2];
			freeDiamondText.text = "50";
		}
	}

	/// <summary>
	/// Costs 400 diamonds for ten draws, one per entry in listOpenTenByDiamond.
	/// </summary>
	public void ButtonOpenTenByDiamond()
	{
		int diamondNow = _Data.GetDiamond();
		int priceBuy = 400;
		if (diamondNow >= priceBuy)
		{
			_Data.SubDiamond(priceBuy, _Main.diamondText);

			for (int j = 0; j < itemBuyedObject.Length; j++)
			{
				itemBuyedObject[j].SetActive(false);
			}

			for (int i = 0; i < listOpenTenByDiamond.Length; i++)
			{
				int rdIdx = UnityEngine.Random.Range(0, listIdItem[listOpenTenByDiamond[i] - 1].Length);
				int idItem = listIdItem[listOpenTenByDiamond[i] - 1][rdIdx];
				itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
				itemNameBuyedText[i].text = GetTranslation("ItemInfo/item_name_" + idItem);
				itemBuyedObject[i].SetActive(true);

				_Data.SetItem(idItem, 1, 0, 0);
			}

			OpenPanelShowBuyedItem();
			countBuy = 4;
		}
		else
		{
			_Shop.OpenPanelDiamond();
			AudioManager.Instance.PlayAudioFail();
		}
	}

	/// <summary>
	/// Shared by all four draws; the slots are already filled when it opens.
	/// </summary>
	private void OpenPanelShowBuyedItem()
	{
		panelShowBuyedItem.SetActive(true);
		AudioManager.Instance.PlayAudioWow();
	}

	public void ButtonClosePanelShowBuyedItem()
	{
		panelShowBuyedItem.SetActive(false);
		// Clearing countBuy makes a later ButtonRebuy do nothing until another draw runs.
		countBuy = 0;
		AudioManager.Instance.PlayAudioButton();
	}

	/// <summary>
	/// Repeats the last draw. A free single draw sets its cooldown flag, so repeating it charges
	/// the normal price.
	/// </summary>
	public void ButtonRebuy()
	{
		switch (countBuy)
		{
			case 1:
				ButtonOpenOnceByGold();
				break;
			case 2:
				ButtonOpenTenByGold();
				break;
			case 3:
				ButtonOpenOnceByDiamond();
				break;
			case 4:
				ButtonOpenTenByDiamond();
				break;
		}
	}

	/// <summary>
	/// The free draw becomes available once the elapsed minutes reach the threshold; otherwise the
	/// countdown shows.
	/// </summary>
	private void ShowDialGoldTime()
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialGold") == string.Empty)
		{
			// Seeding 59 minutes in the past means a first-time player already passes even the
			// 5-minute threshold of row 1.
			DateTime calcDate = DateTime.Now.AddMinutes(-59);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FreeDialGold", calcDate.ToBinary().ToString());
		}

		long binaryDate = Convert.ToInt64(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialGold"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		TimeSpan _timeSpan = DateTime.Now - oldDate;

		SaveFreeGift _savefreeGift = _Data.GetFreeGift();
		// Index 6 selects the threshold row: 0 picks row 0, any other value picks row 1.
		if (_savefreeGift.freeData[6] == 0)
		{
			minuteFreeDialGold = freeDialGoldTime[0, 0];
			secondFreeDialGold = freeDialGoldTime[0, 1];
		}
		else
		{
			minuteFreeDialGold = freeDialGoldTime[1, 0];
			secondFreeDialGold = freeDialGoldTime[1, 1];
		}

		// Row 0 gives a threshold of 0, so the draw is free.
		if (_timeSpan.TotalMinutes >= minuteFreeDialGold + 1)
		{
			freeGoldText.text = GetTranslation("main_ui_free");
			freeDialGoldTimeText.text = string.Empty;

			isCoolDownDialGold = false;
		}
		else
		{
			CoolDownTimeFreeDialGold();
			isCoolDownDialGold = true;
		}
	}

	/// <summary>
	/// Recomputes remaining time from the saved timestamp on every call, so repeated calls track
	/// the clock without stored state. It relies on the minute and second fields already holding a
	/// row.
	/// </summary>
	public void CoolDownTimeFreeDialGold()
	{
		long binaryDate = Convert.ToInt64(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialGold"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		DateTime newDate = DateTime.Now;
		TimeSpan _fromNow = newDate - oldDate;
		// Row 1 example: after 2 min 10 s, the display reads 4 - 2 = 2 minutes and 59 - 10 = 49
		// seconds.
		double _minuteTime = minuteFreeDialGold - Math.Floor(_fromNow.TotalMinutes);
		double _secondTime = secondFreeDialGold - _fromNow.Seconds;
		// Past the threshold the minutes go negative, so both parts clamp to 0, which makes the
		// draw free below.
		if (_minuteTime < 0)
		{
			_minuteTime = 0;
			_secondTime = 0;
		}
		else if (_secondTime < 0)
		{
			_secondTime = 0;
		}


		// The numbers are not zero-padded, so 2 minutes 5 seconds displays as "2 : 5".
		freeDialGoldTimeText.text = _minuteTime + " : " + _secondTime;
		if (_minuteTime <= 0 && _secondTime <= 0)
		{
			freeGoldText.text = GetTranslation("main_ui_free");
			freeDialGoldTimeText.text = string.Empty;
			isCoolDownDialGold = false;
		}
	}

	/// <summary>
	/// Diamond counterpart of ShowDialGoldTime, testing hours first and then minutes.
	/// </summary>
	private void ShowDialDiamondTime()
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialDiamond") == string.Empty)
		{
			// The same 59-minute seed as gold; against row 1's 6 hours this still leaves roughly 5
			// hours of countdown.
			DateTime calcDate = DateTime.Now.AddMinutes(-59);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("FreeDialDiamond", calcDate.ToBinary().ToString());
		}

		long binaryDate = Convert.ToInt64(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialDiamond"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		TimeSpan _timeSpan = DateTime.Now - oldDate;

		SaveFreeGift _savefreeGift = _Data.GetFreeGift();
		if (_savefreeGift.freeData[7] == 0)
		{
			hourFreeDialDiamond = freeDialDiamondTime[0, 0];
			minuteFreeDialDiamond = freeDialDiamondTime[0, 1];
			secondFreeDialDiamond = freeDialDiamondTime[0, 2];
		}
		else
		{
			hourFreeDialDiamond = freeDialDiamondTime[1, 0];
			minuteFreeDialDiamond = freeDialDiamondTime[1, 1];
			secondFreeDialDiamond = freeDialDiamondTime[1, 2];
		}

		// Row 1 needs 6 elapsed hours. Once that holds, TotalMinutes is 60 times TotalHours, so
		// with either row the inner test also holds.
		if (_timeSpan.TotalHours >= hourFreeDialDiamond + 1)
		{
			if (_timeSpan.TotalMinutes >= minuteFreeDialDiamond + 1)
			{
				freeDiamondText.text = GetTranslation("main_ui_free");
				freeDialDiamondTimeText.text = string.Empty;

				isCoolDownDialDiamond = false;
			}
			else
			{
				CoolDownTimeFreeDialDiamond();
				isCoolDownDialDiamond = true;
			}
		}
		else
		{
			CoolDownTimeFreeDialDiamond();
			isCoolDownDialDiamond = true;
		}
	}

	/// <summary>
	/// Like the gold countdown, this is rebuilt from the saved timestamp, with hours taken from
	/// TotalHours and minutes and seconds from the TimeSpan components.
	/// </summary>
	public void CoolDownTimeFreeDialDiamond()
	{
		long binaryDate = Convert.ToInt64(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("FreeDialDiamond"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		DateTime newDate = DateTime.Now;
		TimeSpan _fromNow = newDate - oldDate;
		// Example with row 1: after 1 h 20 min 30 s, the display reads 5 - 1 = 4, 59 - 20 = 39 and
		// 59 - 30 = 29, shown as "4 : 39 : 29".
		double _hourTime = hourFreeDialDiamond - Math.Floor(_fromNow.TotalHours);
		double _minuteTime = minuteFreeDialDiamond - _fromNow.Minutes;
		double _secondTime = secondFreeDialDiamond - _fromNow.Seconds;
		// Negative hours mean the threshold has passed, so every part clamps to 0 and the check
		// below marks the draw free.
		if (_hourTime < 0)
		{
			_hourTime = 0;
			_minuteTime = _secondTime = 0;
		}
		else if (_minuteTime < 0)
		{
			_minuteTime = 0;
		}
		else if (_secondTime < 0)
		{
			_secondTime = 0;
		}

		freeDialDiamondTimeText.text = _hourTime + " : " + _minuteTime + " : " + _secondTime;
		if (_hourTime <= 0 && _minuteTime <= 0 && _secondTime <= 0)
		{
			freeDiamondText.text = GetTranslation("main_ui_free");
			freeDialDiamondTimeText.text = string.Empty;
			isCoolDownDialDiamond = false;
		}
	}
}
