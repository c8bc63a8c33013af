/*
 * Runs the mode-1 PvP opponent screen: on Start it asks the game server for competitors, fills the
 * enemy slots with each competitor's hero animation, name, rank, power and flag, and shows the
 * player's own rank, power and energy. If the server answers "2", the player is registered first:
 * location data is fetched, hero 0's power is computed and sent with the serialized save data, the
 * user record is read back, and the competitor request runs again. DataControl.Instance holds the
 * shared state, including the fetched competitors, the player's record and the selected enemy
 * index in lstPvP. Starting a battle spends energy on the server, uploads current equipment and
 * loads the Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

public class PvPSelectEnemy_Mode_1 : MonoBehaviour
{
	/// <summary>
	/// Cached in Start and passed to each opened dialog so it can call back into this screen.
	/// </summary>
	private PvPSelectEnemy_Mode_1 pvpSelectEnemy;
	/// <summary>
	/// Holds only the most recently opened dialog; each dialog button overwrites it.
	/// </summary>
	private GameObject dialogTemp;
	public GameObject loadingTemp;
	private string strLeaderboard = "Dialogs/PvP/PanelLeaderboard_Mode_1";
	private string strHistory = "Dialogs/PvP/PanelHistory_Mode_1";
	private string strReward = "Dialogs/PvP/PanelReward_Mode_1";


	private PvPManager _PvP;
	private TopControl _Top;
	private MainControl _Main;

	public SkeletonAnimation[] anim;
	public GameObject[] slectedHeroObject;
	public Button[] btnEnemy;
	public Text[] nameUserText;
	public Image[] flag;
	public Text[] powerUserText;
	public Text[] rankUserText;
	public Text myPowerText;
	public Text myRankText;
	public Text myEnergyText;

	public Text goldText;
	public Text diamondText;

	public GameObject dialogBuyEnergy;

	private string countryCode = string.Empty;
	private string countryFlag = string.Empty;
	private string timeZone = string.Empty;

	/// <summary>
	/// Must be called before the dialog, hero-select or diamond code runs, since _PvP, _Top and
	/// _Main are only set here and are read without null checks.
	/// </summary>
	public void GetObject(PvPManager _PvP, TopControl _Top, MainControl _Main)
	{
		this._PvP = _PvP;
		this._Top = _Top;
		this._Main = _Main;
	}

	void Start()
	{
		// GetComponent on its own object returns this component, so pvpSelectEnemy refers to this
		// same instance.
		pvpSelectEnemy = gameObject.GetComponent<PvPSelectEnemy_Mode_1>();

		GetEnemyMode1();
	}

	public void GetEnemyMode1()
	{
		loadingTemp.SetActive(true);
		// Type 0 is sent as GetCompetitor, and the stored isFreshGetEnemyMode1 value is sent as
		// isRefresh.
		StartCoroutine(GetEnemy(SaveGameController.userId, 0, DataControl.Instance.saveIsFresh.isFreshGetEnemyMode1));
	}

	/// <summary>
	/// The reply text picks the path: "2" starts registration, "0" means no opponent was found and
	/// closes the screen, and any other text is parsed as the competitor JSON.
	/// </summary>
	IEnumerator GetEnemy(string _userId, int type, int isRefresh)
	{
		string uploadUrl = "http://game-server.example/PVPMode.php?GetCompetitor=" + type + "&userID=" + _userId + "&isRefresh=" + isRefresh;
		WWW w = new WWW(uploadUrl);
		yield return w;
		if (w.error != null)
		{			
			loadingTemp.SetActive(false);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(this.gameObject);
		}
		else
		{
			string data = w.text;
			if (data == "2")
			{
				// The overlay stays on through registration; GetUser turns it off and then calls
				// GetEnemyMode1 again.
				loadingTemp.SetActive(true);
				StartCoroutine(CreateNewUserMode1());
			}
			else if (data != "0")
			{
				DataControl.Instance.SetPvPIsFreshMode(1, 0);
				DataControl.Instance._getEnemy_PvP_Mode = JsonUtility.FromJson<GetEnemy_PvP>(w.text);

				DataControl.Instance.lstPvP.Clear();

				DataControl.Instance.AddGold(0, goldText);
				DataControl.Instance.AddDiamond(0, diamondText);

				// Competitor slots are filled before slot 0 is preselected, because selecting a
				// slot plays an animation on that slot's skeleton, which ShowUI_Mode1 initializes.
				ShowUI_Mode1();
				ShowUIPlayer();
				ButtonSelectEnemy1();
				loadingTemp.SetActive(false);
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_find_enemy_fail"));
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Registers the player for mode 1 using hero 0 only.
	/// </summary>
	IEnumerator CreateNewUserMode1()
	{
		// Waits for the location lookup, because it fills countryCode, countryFlag and timeZone,
		// which are sent below.
		yield return StartCoroutine(GetLocalTime());

		string userId = SaveGameController.userId;
		string userName = SaveGameController.userName;

		HeroSlots heroSlot = DataControl.Instance.GetHeroSlotObject();
		RuneData runeData = DataControl.Instance.GetRune();
		HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

		int idHero = 0;

		int levelHero = heroInfo.lstInfo[idHero].level;

		// The returned array is read as HP, attack, defense and crit, in that order.
		int[] _sumValueIndex = HeroRecipe.Instance.SumValueIndexHero(idHero);

		int hp = _sumValueIndex[0];
		int att = _sumValueIndex[1];
		int def = _sumValueIndex[2];
		int critical = _sumValueIndex[3];

		// Skills 1 to 3 are summed; for example levels 2, 3 and 1 give a sum of 6 for the fight
		// value.
		int sumLevelSkill = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);
		int powerHero = (int)HeroRecipe.Instance.getFightValue(att, def, hp, critical, sumLevelSkill);
		// Runs before GetPvP_Mode, so the pvpData sent is read after hero 0's level and power are
		// recorded.
		DataControl.Instance.AddHero_Mode_1(idHero, levelHero, powerHero);

		PvPData pvpData = DataControl.Instance.GetPvP_Mode();

		yield return StartCoroutine(SendUserMode1(userId, userName, countryCode, timeZone, JsonUtility.ToJson(heroSlot), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo), JsonUtility.ToJson(pvpData), countryFlag));
	}


	/// <summary>
	/// Needs anim, btnEnemy, nameUserText, rankUserText, powerUserText and flag to have at least as
	/// many entries as listCompetitor, as index i is used in all of them.
	/// </summary>
	void ShowUI_Mode1()
	{
		for (int i = 0; i < DataControl.Instance._getEnemy_PvP_Mode.listCompetitor.Length; i++)
		{
			btnEnemy[i].enabled = true;

			// Each competitor field is a JSON string of its own that is parsed separately; only
			// PvP_Data is used below.
			HeroSlots heroSlot = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].itemData);
			RuneData runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].runeData);
			HeroInfo skillData = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].skillData);
			PvPData PvP_Data = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].pvpData);

			int idHero = PvP_Data.heroIDPickMode1;
			int level = PvP_Data.levelHeroPickMode1;
			int power = PvP_Data.powerHeroPickMode1;

			anim[i].gameObject.SetActive(true);
			// The competitor's picked hero ID indexes _Main.HeroAsset, so it must be a valid index
			// there.
			anim[i].skeletonDataAsset = _Main.HeroAsset[idHero];
			anim[i].Initialize(true);

			nameUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].userName;
			rankUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].rankMode1.ToString();
			powerUserText[i].text = power.ToString();
			// Each flag loads in its own coroutine, so flags can appear after the rest of the slot
			// and in any order.
			StartCoroutine(SetFlag(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].country, flag[i]));

		}
	}

	void ShowUIPlayer()
	{
		// Reads getUserPvP, which must already be filled by GetUser or earlier code, or this
		// throws.
		PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
		myRankText.text = DataControl.Instance.getUserPvP.rankMode1.ToString();
		myPowerText.text = pvpData.powerHeroPickMode1.ToString();
		// Energy is shown against a fixed maximum of 5, the same value a refill sets.
		myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
	}

	/// <summary>
	/// Posts the new player's data as a form; the empty InsertNewUserMode1 field chooses the server
	/// action.
	/// </summary>
	IEnumerator SendUserMode1(string userId, string userName, string country, string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag)
	{
		WWWForm form = new WWWForm();
		form.AddField("InsertNewUserMode1", string.Empty);
		form.AddField("userID", userId);
		form.AddField("userName", userName);
		form.AddField("country", country);
		form.AddField("timeZone", timeZone);
		form.AddField("itemData", itemData);
		form.AddField("runeData", runeData);
		form.AddField("skillData", skillData);
		form.AddField("pvpData", pvpData);
		form.AddField("flag", flag);

		string uploadUrl = "http://game-server.example/PVPMode.php";

		WWW w = new WWW(uploadUrl, form);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
		}
		else
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.text);
			// int.Parse throws on text that is not a number, ending the coroutine with the overlay
			// already hidden.
			int data = int.Parse(w.text);
			if (data == 1)
			{
				loadingTemp.SetActive(true);
				// Only a reply of 1 goes on to read the new user record back from the server.
				StartCoroutine(GetUser(SaveGameController.userId));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}

	/// <summary>
	/// Gets the player's country code, flag and time-zone ID from a location service for use in
	/// registration.
	/// </summary>
	IEnumerator GetLocalTime()
	{
		string uploadUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
		WWW w = new WWW(uploadUrl);
		yield return w;
		if (w.error != null)
		{
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			// On failure the screen is destroyed, which stops its coroutines, including the
			// waiting registration.
			Destroy(this.gameObject);
		}
		else
		{
			TimeServer serverData = JsonUtility.FromJson<TimeServer>(w.text);
			countryCode = serverData.country_code;
			countryFlag = serverData.location.country_flag;
			timeZone = serverData.time_zone.id;
		}
	}

	/// <summary>
	/// Buttons one to five map to slot indices 0 to 4.
	/// </summary>
	public void ButtonSelectEnemy1()
	{
		AddEnemyMode1(0);
		
	}

	public void ButtonSelectEnemy2()
	{
		AddEnemyMode1(1);
	}

	public void ButtonSelectEnemy3()
	{
		AddEnemyMode1(2);
	}

	public void ButtonSelectEnemy4()
	{
		AddEnemyMode1(3);
	}

	public void ButtonSelectEnemy5()
	{
		AddEnemyMode1(4);
	}

	/// <summary>
	/// lstPvP holds at most one index, so any earlier choice is undone before the new index is
	/// added and highlighted.
	/// </summary>
	void AddEnemyMode1(int idPos)
	{

		if (DataControl.Instance.lstPvP.Count > 0)
		{
			RemoveEnemyMode1();
		}
		DataControl.Instance.lstPvP.Add(idPos);
		slectedHeroObject[idPos].SetActive(true);
		anim[idPos].state.SetAnimation(0, "zhandoudaiji", true);
	}

	void RemoveEnemyMode1()
	{
		slectedHeroObject[DataControl.Instance.lstPvP[0]].SetActive(false);
		// The slot that is no longer chosen goes back to the "daiji" loop, while the chosen slot
		// plays "zhandoudaiji".
		anim[DataControl.Instance.lstPvP[0]].state.SetAnimation(0, "daiji", true);
		DataControl.Instance.lstPvP.Clear();
	}

	public void ButtonOpenSelectHero()
	{
		_PvP.ButtonOpenPanelSelectHero_PvP();
	}

	public void ButtonLeaderboard()
	{
		// Loads the prefab from Resources, parents it under _Top.parentTop, resets scale and
		// position, and sets zero offsets so its edges sit on its anchors.
		dialogTemp = Instantiate(Resources.Load(strLeaderboard, typeof(GameObject))) as GameObject;
		dialogTemp.transform.SetParent(_Top.parentTop);
		dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
		dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
		dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		dialogTemp.GetComponent<PvPLeaderboard_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonHistory()
    {
		dialogTemp = Instantiate(Resources.Load(strHistory, typeof(GameObject))) as GameObject;
		dialogTemp.transform.SetParent(_Top.parentTop);
		dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
		dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
		dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		dialogTemp.GetComponent<PvPHistory_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonReward()
    {
		dialogTemp = Instantiate(Resources.Load(strReward, typeof(GameObject))) as GameObject;
		dialogTemp.transform.SetParent(_Top.parentTop);
		dialogTemp.transform.localScale = new Vector3(1f, 1f, 1f);
		dialogTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
		dialogTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		dialogTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		dialogTemp.GetComponent<PvPReward_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonClose()
	{
		Destroy(this.gameObject);
	}

	public void ButtonStartGame()
	{
		// Energy is checked only against the local copy; the server decrements it in SubEnergy.
		int curEnergy = DataControl.Instance.getUserPvP.energy;
		if (curEnergy > 0)
		{
			loadingTemp.SetActive(true);
			StartCoroutine(SubEnergy(SaveGameController.userId));
		}
		else
		{
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_energy"));
		}
	}

	void ButtonResetEnergy()
	{
		int curDiamond = DataControl.Instance.GetDiamond();
		// 50 diamonds is the refill cost, checked locally here and subtracted in AddEnergy only
		// after the server agrees.
		if (curDiamond >= 50)
		{
			loadingTemp.SetActive(true);
			StartCoroutine(AddEnergy(SaveGameController.userId));
		}
		else
		{
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_not_enough_diamond"));
		}
	}

	/// <summary>
	/// Spends one battle via a GET request; on a reply of 1 it uploads current equipment, which in
	/// turn loads the battle.
	/// </summary>
	IEnumerator SubEnergy(string userID)
	{
		string uploadUrl = "http://game-server.example/PVPMode.php?DecreaseEnergy&userID=" + userID;

		WWWForm form = new WWWForm();

		WWW w = new WWW(uploadUrl);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
		}
		else
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.text);
			int data = int.Parse(w.text);
			if (data == 1)
			{
				HeroSlots heroSlot = DataControl.Instance.GetHeroSlotObject();
				RuneData runeData = DataControl.Instance.GetRune();
				HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

				pvpSelectEnemy.loadingTemp.SetActive(true);
				// Uploads equipment, runes and hero info so the server holds current data before
				// the battle starts.
				StartCoroutine(UpdateEquipmentForUser(SaveGameController.userId, JsonUtility.ToJson(heroSlot), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo)));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}


	public void ButtonOpenDialogBuyEnergy()
	{
		dialogBuyEnergy.SetActive(true);
	}


	public void ButtonNoInBuyEnergy()
	{
		dialogBuyEnergy.SetActive(false);
	}

	public void ButtonYesInBuyEnergy()
	{
		ButtonResetEnergy();
		// The dialog closes whether or not the purchase can go ahead.
		dialogBuyEnergy.SetActive(false);
	}

	IEnumerator AddEnergy(string userID)
	{
		string uploadUrl = "http://game-server.example/PVPMode.php";

		WWWForm form = new WWWForm();
		// The empty ResetEnergy field chooses the server action.
		form.AddField("ResetEnergy", string.Empty);
		form.AddField("userID", userID);

		WWW w = new WWW(uploadUrl, form);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(this.gameObject);
		}
		else
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.text);
			int data = int.Parse(w.text);
			if (data == 1)
			{
				DataControl.Instance.SubDiamond(50, _Main.diamondText);
				// Called with 0, so the amount is unchanged while this panel's diamondText is
				// passed in after the main label was reduced.
				DataControl.Instance.AddDiamond(0, diamondText);

				// The local energy is set to the full 5 to match the server reset, without reading
				// the record again.
				DataControl.Instance.getUserPvP.energy = 5;

				myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_success"));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_fail"));
			}
		}
	}

	/// <summary>
	/// Adds item, base level-and-star and rune stats per index; for example item HP 10, base HP 100
	/// and rune HP 5 give 115 in index 0.
	/// </summary>
	public int[] SumValueIndexHero(int idHero, int level, int star, int levelRune, HeroSlots heroSlot)
	{
		int[] _sumValueIndex = new int[4];
		int[] _valueItemIndex = new int[4];

		_valueItemIndex = GetValueIndexItem(idHero, heroSlot);

		//chi so tu leveling
		int[] _valueNakeIndex = new int[4];
		_valueNakeIndex[0] = (int)HeroRecipe.Instance.getNakedHP(idHero, level, star);
		_valueNakeIndex[1] = (int)HeroRecipe.Instance.getNakedAtt(idHero, level, star);
		_valueNakeIndex[2] = (int)HeroRecipe.Instance.getNakedDef(idHero, level, star);
		_valueNakeIndex[3] = (int)HeroRecipe.Instance.getNakedCrit(idHero, level, star);

		//chi so tu rune
		int[] _valueRuneIndex = new int[4];

		_valueRuneIndex[0] = HeroRecipe.Instance.RuneHPValue(levelRune);
		_valueRuneIndex[1] = HeroRecipe.Instance.RuneAttValue(levelRune);
		_valueRuneIndex[2] = HeroRecipe.Instance.RuneDefValue(levelRune);
		_valueRuneIndex[3] = HeroRecipe.Instance.RuneCritValue(levelRune);

		for (int j = 0; j < _sumValueIndex.Length; j++)
		{
			_sumValueIndex[j] = _valueItemIndex[j] + _valueNakeIndex[j] + _valueRuneIndex[j];

		}

		return _sumValueIndex;
	}


	/// <summary>
	/// Sums the first four equipment slots of the hero; lstSlot must have at least four entries,
	/// and idHero must index lstItemSlots.
	/// </summary>
	int[] GetValueIndexItem(int idHero, HeroSlots heroSlot)
	{
		int[] values = new int[4];
		for (int j = 0; j < 4; j++)
		{
			values[0] += heroSlot.lstItemSlots[idHero].lstSlot[j].healthItem;
			values[1] += heroSlot.lstItemSlots[idHero].lstSlot[j].damageItem;
			values[2] += heroSlot.lstItemSlots[idHero].lstSlot[j].armorItem;
			values[3] += heroSlot.lstItemSlots[idHero].lstSlot[j].critItem;
		}
		return values;
	}

	/// <summary>
	/// Only the reply "1" starts the battle; any other text, or an error, keeps the player on this
	/// screen.
	/// </summary>
	IEnumerator UpdateEquipmentForUser(string userID, string itemData, string runeData, string skillData)
	{
		string uploadUrl = "http://game-server.example/PVPMode.php";
		WWWForm form = new WWWForm();
		form.AddField("UpdatePlayerEquipment", string.Empty);
		form.AddField("userID", userID);
		form.AddField("itemData", itemData);
		form.AddField("runeData", runeData);
		form.AddField("skillData", skillData);

		WWW w = new WWW(uploadUrl, form);
		yield return w;
		if (w.error != null)
		{
			pvpSelectEnemy.loadingTemp.SetActive(false);
			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
		}
		else
		{
			pvpSelectEnemy.loadingTemp.SetActive(false);
			Debug.Log(w.text);
			if (w.text == "1")
			{
				// The mode-1 fresh flag is set and isPvP and typeLoading are set before the scene
				// change, so the Loading scene can read them.
				DataControl.Instance.SetPvPIsFreshMode(1, 1);
				DataControl.Instance.isPvP = 1;
				LoadingController.typeLoading = 1;
				SceneManager.LoadScene("Loading");
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}

	IEnumerator SetFlag(string countryCode, Image flagImage)
	{
		// The country code is upper-cased to form the flag image's file name.
		string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";

		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			Texture2D sprite = www.texture;
			// The sprite covers the whole texture with its pivot at the bottom-left corner.
			flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
			flagImage.gameObject.SetActive(true);
		}
		// Dispose runs whether or not the download worked; on failure the flag image is left as it
		// was.
		www.Dispose();
	}

	/// <summary>
	/// Reads the player's record after registration; "-1" and "0" both close the screen, and any
	/// other reply is parsed as the record.
	/// </summary>
	IEnumerator GetUser(string userID)
	{
		string uploadUrl = "http://game-server.example/PVPMode.php?GetUser&userID=" + userID;
		WWW w = new WWW(uploadUrl);
		yield return w;
		if (w.error != null)
		{
			Debug.Log(w.error);
			loadingTemp.SetActive(false);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(this.gameObject);
		}
		else
		{
			loadingTemp.SetActive(false);
			if (w.text == "-1") //loi Server
			{
				Debug.Log(w.text);
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
				Destroy(this.gameObject);
			}
			else if (w.text == "0") // không tồn tại
			{
				Debug.Log(w.text);
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
				Destroy(this.gameObject);
			}
			else
			{
				Debug.Log(w.text);
				DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);
				PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);

				myPowerText.text = pvpData.powerHeroPickMode1.ToString();
				myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

				// Asks for competitors again now that the player is registered; this ends the
				// registration loop unless the server answers "2" again.
				GetEnemyMode1();
			}
		}
	}

	
}
