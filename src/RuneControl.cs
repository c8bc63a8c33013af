/*
 * Maps this rune's id to an item id in Start and caches that item's position from DataControl. A
 * click passes the rune id, item id and localized name to the main controller, and advances the
 * tutorial when rune 0 is clicked at step 7.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class RuneControl : MonoBehaviour {
	public MainControl _Main;
	public int runeID;
	public int itemID;
	public string runeName;
	public int IDPosition;

    void Start()
	{
		// A runeID outside 0 to 3 keeps the itemID set in the inspector.
		switch (runeID)
		{
			case 0:
				itemID = 6;
				break;
			case 1:
				itemID = 4;
				break;
			case 2:
				itemID = 5;
				break;
			case 3:
				itemID = 7;
				break;
		}
		IDPosition = DataControl.Instance.IDPosition (itemID);
	}

	public void ButtonClick()
	{
		// The name key is 1-based, so rune 0 uses suffix 1.
		runeName = LocalizationManager.GetTranslation ("Rune/rune_name_" + (runeID + 1));
		_Main.runeIndexObject = gameObject;
		_Main.RuneClick (runeID, itemID, runeName);
		if (runeID == 0 && TutorialIndex.Instance.TutIndex == 7)
		{
			TutorialIndex.Instance.ShowTut8 ();
		}
	}
}
