/*
 * Drives the hero selection screen: a five-slot card carousel, a row of top hero buttons, lock
 * display, hero unlocking and a skill preview. heroIndex is the selected hero, and heroCards and
 * animHeroObject hold the card image and animated object for each carousel slot, with slot 0 as
 * the centre. A top button jumps straight to a hero: ShowPositionHero rebuilds the slots and
 * ChangeImageWhenClickTopHero snaps them into place. The arrows instead tween the cards with Left
 * or Right, rotate both arrays by one and step heroIndex. isScrollHero blocks arrow input during a
 * scroll, and DelaySetAnim clears it once the tweens end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using DG.Tweening;

public partial class MainControl : MonoBehaviour {

	/// <summary>
	/// Tints a carousel card by the unlock state of its hero. The hero is found from the image's
	/// tag, not its slot, so this works however the slots are rotated. A value of 1 in the hero
	/// array gives full colour and anything else gives dark grey. A null image is ignored, and an
	/// image with none of the five tags keeps its colour.
	/// </summary>
	void ChangeColorUnlock (Image _heroImage) {
		UnlockHero _data = DataControl.Instance.GetUnlockHero ();
		if (_heroImage == null) {
			return;
		}
		switch (_heroImage.tag) {
		case "ScrollHero1":
			if (_data.hero [0] == 1) {
				_heroImage.color = Color.white;
			} else {
				_heroImage.color = new Color (0.2F, 0.2F, 0.2F);
			}
			break;
		case "ScrollHero2":
			if (_data.hero [1] == 1) {
				_heroImage.color = Color.white;
			} else {
				_heroImage.color = new Color (0.2F, 0.2F, 0.2F);
			}
			break;
		case "ScrollHero3":
			if (_data.hero [2] == 1) {
				_heroImage.color = Color.white;
			} else {
				_heroImage.color = new Color (0.2F, 0.2F, 0.2F);
			}
			break;
		case "ScrollHero4":
			if (_data.hero [3] == 1) {
				_heroImage.color = Color.white;
			} else {
				_heroImage.color = new Color (0.2F, 0.2F, 0.2F);
			}
			break;
		case "ScrollHero5":
			if (_data.hero [4] == 1) {
				_heroImage.color = Color.white;
			} else {
				_heroImage.color = new Color (0.2F, 0.2F, 0.2F);
			}
			break;
		}
	}

	/// <summary>
	/// Syncs the top hero buttons with unlock state: unlocked heroes hide their lock overlay and
	/// show full colour, and the rest show the lock and grey 50/50/50. lockObject and heroTopImage
	/// need at least as many entries as the hero array, because the loop is bounded by that array.
	/// </summary>
	public void ChangeLockTop () {
		UnlockHero _data = DataControl.Instance.GetUnlockHero ();
		for (int i = 0; i < _data.hero.Length; i++) {
			if (_data.hero [i] == 1) {
				lockObject [i].SetActive (false);
				heroTopImage [i].color = Color.white;
			} else {
				lockObject [i].SetActive (true);
				heroTopImage [i].color = new Color32 (50, 50, 50, 255);
			}
		}
	}

	/// <summary>
	/// Each top button sets heroIndex and then deactivates every animated hero.
	/// ChangeImageWhenClickTopHero then turns on only the centre one, so exactly one animated hero
	/// stays visible.
	/// </summary>
	public void ButtonClickTopHero1 () {
		heroIndex = 0;
		for (int i = 0; i < animHeroObject.Length; i++) {
			animHeroObject [i].SetActive (false);
		}
		ChangeImageWhenClickTopHero ();
		AudioManager.Instance.PlayAudioButton ();
	}

	public void ButtonClickTopHero2 () {
		heroIndex = 1;
		for (int i = 0; i < animHeroObject.Length; i++) {
			animHeroObject [i].SetActive (false);
		}
		ChangeImageWhenClickTopHero ();
		AudioManager.Instance.PlayAudioButton ();
	}

	public void ButtonClickTopHero3 () {
		heroIndex = 2;
		for (int i = 0; i < animHeroObject.Length; i++) {
			animHeroObject [i].SetActive (false);
		}
		ChangeImageWhenClickTopHero ();
		AudioManager.Instance.PlayAudioButton ();
	}

	public void ButtonClickTopHero4 () {
		heroIndex = 3;
		for (int i = 0; i < animHeroObject.Length; i++) {
			animHeroObject [i].SetActive (false);
		}
		ChangeImageWhenClickTopHero ();
		AudioManager.Instance.PlayAudioButton ();
	}

	public void ButtonClickTopHero5 () {
		heroIndex = 4;
		for (int i = 0; i < animHeroObject.Length; i++) {
			animHeroObject [i].SetActive (false);
		}
		ChangeImageWhenClickTopHero ();
		AudioManager.Instance.PlayAudioButton ();
	}

	/// <summary>
	/// Snaps the carousel to its rest layout for the current heroIndex, with zero-duration tweens
	/// and no animation. ShowPositionHero has to run first so that heroCards and animHeroObject
	/// point at the rotation for the new index before they are placed.
	/// </summary>
	void ChangeImageWhenClickTopHero () {
		ShowPositionHero ();
		// Centre slot: x 0, scale 1, sorting order 23 so it draws above the rest. Its card image
		// is hidden and its animated object is shown in its place.
		heroCards [0].transform.DOLocalMoveX (0.0F, 0);
		heroCards [0].transform.DOScale (1, 0);
		heroCards [0].gameObject.SetActive (false);
		heroCards [0].GetComponent<Canvas>().sortingOrder = 23;
		heroCards [0].color = new Color (255, 255, 255, 255); 
		animHeroObject [0].SetActive (true);
		heroCards [0].GetComponent<Animator>().SetBool ("IsShow", true);
		heroCards [0].GetComponent<Animator>().SetBool ("IsHide", false);

		// Near right slot at x 200, scale 0.75, order 22, visible. The near left slot 4 mirrors it
		// at x -200.
		heroCards [1].transform.DOLocalMoveX(200, 0);
		heroCards [1].transform.DOScale (0.75F, 0);
		heroCards [1].gameObject.SetActive (true);
		heroCards [1].GetComponent<Canvas>().sortingOrder = 22;
		heroCards [1].color = new Color (255, 255, 255, 255); 
		heroCards [1].GetComponent<Animator>().SetBool ("IsShow", true);
		heroCards [1].GetComponent<Animator>().SetBool ("IsHide", false);

		// Far slots 2 and 3 sit at x 300 and -300, scale 0.5, order 21, and are hidden. This
		// matches the hidden far sides that Left and Right move cards through.
		heroCards [2].transform.DOLocalMoveX (300, 0);
		heroCards [2].transform.DOScale (0.5F, 0); 
		heroCards [2].gameObject.SetActive (false);
		heroCards [2].GetComponent<Canvas>().sortingOrder = 21;
		heroCards [2].color = new Color (255, 255, 255, 255); 

		heroCards [3].transform.DOLocalMoveX (-300, 0);
		heroCards [3].transform.DOScale (0.5F, 0);
		heroCards [3].gameObject.SetActive (false);
		heroCards [3].GetComponent<Canvas>().sortingOrder = 21;
		heroCards [3].color = new Color (255, 255, 255, 255);

		heroCards [4].transform.DOLocalMoveX(-200, 0);
		heroCards [4].transform.DOScale (0.75F, 0);
		heroCards [4].gameObject.SetActive (true);
		heroCards [4].GetComponent<Canvas>().sortingOrder = 22;
		heroCards [4].color = new Color (255, 255, 255, 255);
		heroCards [4].GetComponent<Animator>().SetBool ("IsShow", true);
		heroCards [4].GetComponent<Animator>().SetBool ("IsHide", false);

        // Tints are applied after placement, because each card's colour is set by its own tag.
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(heroCards[i]);
        }

		// Then every dependent panel is refreshed for heroIndex: upgrade items, skill image, top
		// highlight, stars, unlock UI and lock overlays. Last, the selected hero's audio plays.
		ShowItemInUpgrade ();

		ChangeHeroSkillImage (heroIndex);
		ChangeTopHeroImage();

		ShowStar ();

		ShowUnlock();
		ChangeLockTop ();
		AudioManager.Instance.PlayAudioPlayer (heroIndex);
	}

	/// <summary>
	/// Starts an unlock for the centred hero. Heroes 1, 2 and 4 are bought at once through
	/// _Shop.ButtonBuyHero when the player holds at least 150000 gold, 400 diamonds or 1000
	/// diamonds; otherwise their shop panel opens. Hero 3 always opens its panel, and hero 0 has no
	/// case, so nothing happens for it.
	/// </summary>
	public void ButtonUnlockHero () {
		// Setting isScrollHero blocks the carousel arrows while the unlock flow is open.
		isScrollHero = true;
		switch (heroIndex) {
		case 1:
			int _money = _Data.GetGold ();
			if (_money >= 150000) {
				_Shop.idRole = 1;
				_Shop.ButtonBuyHero ();
			} else {
				_Shop.ButtonOpenPanelHero2 ();
			}
			break;
		case 2:
			int _amountDiamond = _Data.GetDiamond ();
			if (_amountDiamond >= 400) {
				_Shop.idRole = 2;
				_Shop.ButtonBuyHero ();
			} else {
				_Shop.ButtonOpenPanelHero3 ();
			}
			break;
		case 3:
			_Shop.ButtonOpenPanelHero4 ();
			break;
		case 4:
			int _diamonds = _Data.GetDiamond ();
			if (_diamonds >= 1000) {
				_Shop.idRole = 4;
				_Shop.ButtonBuyHero ();
			} else {
				_Shop.ButtonOpenPanelHero5 ();
			}
			break;
		}
	}

	/// <summary>
	/// Maps heroIndex to carousel slots and loads the three skill names for that hero through I2
	/// localization. The slot rotation itself is described in case 0. An index outside 0 to 4
	/// leaves every array and text as it was.
	/// </summary>
	void ShowPositionHero () {
		switch (heroIndex) {
		case 0:
			// Fills the slots so that heroCards[k] = lstImageScroll[(heroIndex + k) % 5]. For example,
			// heroIndex 3 gives slots 3, 4, 0, 1, 2. Slot 0 is the centre, 1 and 4 are the near
			// sides, and 2 and 3 are the hidden far sides. Every case must keep this rotation, or
			// the carousel and heroIndex disagree.
			heroCards [0] = lstImageScroll [0];
			heroCards [1] = lstImageScroll [1];
			heroCards [2] = lstImageScroll [2];
			heroCards [3] = lstImageScroll [3];
			heroCards [4] = lstImageScroll [4];

			animHeroObject [0] = animHeroScroll [0];
			animHeroObject [1] = animHeroScroll [1];
			animHeroObject [2] = animHeroScroll [2];
			animHeroObject [3] = animHeroScroll [3];
			animHeroObject [4] = animHeroScroll [4];

            nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Nava_1");
            nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Nava_2");
            nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Nava_3");
			break;
		case 1:
			heroCards [0] = lstImageScroll [1];
			heroCards [1] = lstImageScroll [2];
			heroCards [2] = lstImageScroll [3];
			heroCards [3] = lstImageScroll [4];
			heroCards [4] = lstImageScroll [0];

			animHeroObject [0] = animHeroScroll [1];
			animHeroObject [1] = animHeroScroll [2];
			animHeroObject [2] = animHeroScroll [3];
			animHeroObject [3] = animHeroScroll [4];
			animHeroObject [4] = animHeroScroll [0];

            nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
            nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
            nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
			break;
		case 2:
			heroCards [0] = lstImageScroll [2];
			heroCards [1] = lstImageScroll [3];
			heroCards [2] = lstImageScroll [4];
			heroCards [3] = lstImageScroll [0];
			heroCards [4] = lstImageScroll [1];

			animHeroObject [0] = animHeroScroll [2];
			animHeroObject [1] = animHeroScroll [3];
			animHeroObject [2] = animHeroScroll [4];
			animHeroObject [3] = animHeroScroll [0];
			animHeroObject [4] = animHeroScroll [1];

            nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
            nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
            nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
			break;
		case 3:
			heroCards [0] = lstImageScroll [3];
			heroCards [1] = lstImageScroll [4];
			heroCards [2] = lstImageScroll [0];
			heroCards [3] = lstImageScroll [1];
			heroCards [4] = lstImageScroll [2];

			animHeroObject [0] = animHeroScroll [3];
			animHeroObject [1] = animHeroScroll [4];
			animHeroObject [2] = animHeroScroll [0];
			animHeroObject [3] = animHeroScroll [1];
			animHeroObject [4] = animHeroScroll [2];

            nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
            nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
            nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
			break;
		case 4:
			heroCards [0] = lstImageScroll [4];
			heroCards [1] = lstImageScroll [0];
			heroCards [2] = lstImageScroll [1];
			heroCards [3] = lstImageScroll [2];
			heroCards [4] = lstImageScroll [3];

			animHeroObject [0] = animHeroScroll [4];
			animHeroObject [1] = animHeroScroll [0];
			animHeroObject [2] = animHeroScroll [1];
			animHeroObject [3] = animHeroScroll [2];
			animHeroObject [4] = animHeroScroll [3];

            nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
            nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
            nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
			break;
		}
	}

	/// <summary>
	/// Closes the skill preview and frees the arrows again. Stopping checkSkill cancels any pending
	/// replay so the skeleton doesn't restart a skill after the panel is gone.
	/// </summary>
	public void ButtonCloseCheckHeroSkill () {
		isScrollHero = false;
		panelCheckHeroSkill.SetActive (false);
		if (checkSkill != null) {
			StopCoroutine (checkSkill);
		}
	}

	/// <summary>
	/// Each of the three skill buttons plays one skill ("jineng1" to "jineng3") of the centred hero
	/// on the preview skeleton. Initialize(true) rebuilds the skeleton from the new asset. The
	/// handler is removed before it is added, so repeated presses leave exactly one subscription
	/// and each completion is handled once.
	/// </summary>
	public void ButtonCheckHeroSkill1 () {
		isScrollHero = true;
		panelCheckHeroSkill.SetActive (true);
		checkHeroSkillAnim.skeletonDataAsset = HeroAsset [heroIndex];
		checkHeroSkillAnim.Initialize (true);
		checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.SetAnimation (0, "jineng1", false);
	}

	public void ButtonCheckHeroSkill2 () {
		isScrollHero = true;
		panelCheckHeroSkill.SetActive (true);
		checkHeroSkillAnim.skeletonDataAsset = HeroAsset [heroIndex];
		checkHeroSkillAnim.Initialize (true);
		checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.SetAnimation (0, "jineng2", false);
	}

	public void ButtonCheckHeroSkill3 () {
		isScrollHero = true;
		panelCheckHeroSkill.SetActive (true);
		checkHeroSkillAnim.skeletonDataAsset = HeroAsset [heroIndex];
		checkHeroSkillAnim.Initialize (true);
		checkHeroSkillAnim.state.Complete -= OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.Complete += OnCompleteAnimCheckSkillHero;
		checkHeroSkillAnim.state.SetAnimation (0, "jineng3", false);
	}

	/// <summary>
	/// Runs when a preview animation ends. After a skill, the idle "daiji" plays once and a
	/// coroutine queues that same skill again. Skill, idle, wait, skill forms a loop that lasts
	/// until ButtonCloseCheckHeroSkill stops it.
	/// </summary>
	void OnCompleteAnimCheckSkillHero (Spine.TrackEntry entry) {
		// The idle's own end replays nothing, so one replay runs at a time.
		if (entry.Animation.Name == "daiji") {
			return;
		}
		checkHeroSkillAnim.state.SetAnimation (0, "daiji", false);
		// The handle is stored so that closing the panel can stop the pending replay.
		checkSkill = StartCoroutine (LoopAnimCheckSkill (entry.Animation.Name));
	}

	/// <summary>
	/// Replays the given skill after 3 seconds on track 0, replacing the idle. Its completion then
	/// re-enters OnCompleteAnimCheckSkillHero.
	/// </summary>
	IEnumerator LoopAnimCheckSkill (string name) {
		yield return new WaitForSeconds (3F);
		checkHeroSkillAnim.state.SetAnimation (0, name, false);
	}

	/// <summary>
	/// The right arrow moves the carousel with Left and raises heroIndex by one, wrapping from 4 to
	/// 0. ChangeLockTop runs even when the press is ignored. The press is ignored while a star
	/// upgrade or a scroll is in progress, so only one scroll runs at a time.
	/// </summary>
	public void ButtonHeroRightArrow () {
		ChangeLockTop ();
		if (!isUpgratingStar && !isScrollHero) {
			AudioManager.Instance.PlayAudioButton ();
			Left ();
			isScrollHero = true;
			// When the scroll direction changes, every top highlight is turned off.
			// ChangeTopHeroImage then turns on the one for the new index.
			if (isRight == false) {
				chooseHeroBgObj [0].SetActive (false);
				chooseHeroBgObj [1].SetActive (false);
				chooseHeroBgObj [2].SetActive (false);
				chooseHeroBgObj [3].SetActive (false);
				chooseHeroBgObj [4].SetActive (false);
			}
			isRight = true;
			heroIndex++;
			if (heroIndex > 4) {
				heroIndex = 0;
			}
			ChangeHeroSkillImage (heroIndex);
			ChangeTopHeroImage ();

			ShowStar ();
			// The bag and skill info panels are refreshed only when the newly centred hero is
			// unlocked. For a locked hero they keep their previous content.
			UnlockHero _data = _Data.GetUnlockHero ();
			switch (heroIndex) {
			case 0:
				if (_data.hero [0] == 1) {
					ButtonBagHero1 ();
					ButtonInfoSkillHero1 ();
				}
				break;
			case 1:
				if (_data.hero [1] == 1) {
					ButtonBagHero2 ();
					ButtonInfoSkillHero2 ();
				}
				break;
			case 2:
				if (_data.hero [2] == 1) {
					ButtonBagHero3 ();
					ButtonInfoSkillHero3 ();
				}
				break;
			case 3:
				if (_data.hero [3] == 1) {
					ButtonBagHero4 ();
					ButtonInfoSkillHero4 ();
				}
				break;
			case 4:
				if (_data.hero [4] == 1) {
					ButtonBagHero5 ();
					ButtonInfoSkillHero5 ();
				}
				break;
			}
			ShowUnlock ();
		}
	}

	/// <summary>
	/// Mirror of ButtonHeroRightArrow. Right moves the cards the other way and heroIndex drops by
	/// one, wrapping from 0 to 4, so selecting 0 and pressing left gives 4.
	/// </summary>
	public void ButtonHeroLeftArrow () {
		ChangeLockTop ();
		if ( !isUpgratingStar && !isScrollHero ) {
			AudioManager.Instance.PlayAudioButton();
			Right ();
			isScrollHero = true;
			if (isRight == true) {
				chooseHeroBgObj [0].SetActive (false);
				chooseHeroBgObj [1].SetActive (false);
				chooseHeroBgObj [2].SetActive (false);
				chooseHeroBgObj [3].SetActive (false);
				chooseHeroBgObj [4].SetActive (false);
			}
			isRight = false;
			heroIndex--;
			if (heroIndex < 0) {
				heroIndex = 4;
			}
			ChangeHeroSkillImage (heroIndex);
			ChangeTopHeroImage ();
			ShowStar ();
			UnlockHero _data = _Data.GetUnlockHero ();
			switch (heroIndex) {
			case 0:
				if (_data.hero [0] == 1) {
					ButtonBagHero1 ();
					ButtonInfoSkillHero1 ();
				}
				break;
			case 1:
				if (_data.hero [1] == 1) {
					ButtonBagHero2 ();
					ButtonInfoSkillHero2 ();
				}
				break;
			case 2:
				if (_data.hero [2] == 1) {
					ButtonBagHero3 ();
					ButtonInfoSkillHero3 ();
				}
				break;
			case 3:
				if (_data.hero [3] == 1) {
					ButtonBagHero4 ();
					ButtonInfoSkillHero4 ();
				}
				break;
			case 4:
				if (_data.hero [4] == 1) {
					ButtonBagHero5 ();
					ButtonInfoSkillHero5 ();
				}
				break;
			}
			ShowUnlock ();
		}
	}

	/// <summary>
	/// Turns on the top highlight for heroIndex and turns off the other four. An index outside 0 to
	/// 4 changes nothing.
	/// </summary>
	void ChangeTopHeroImage () {
		switch (heroIndex) {
		case 0:
			chooseHeroBgObj [0].SetActive (true);
			chooseHeroBgObj [1].SetActive (false);
			chooseHeroBgObj [2].SetActive (false);						
			chooseHeroBgObj [3].SetActive (false);						
			chooseHeroBgObj [4].SetActive (false);
			break;
		case 1:
			chooseHeroBgObj [1].SetActive (true);
			chooseHeroBgObj [0].SetActive (false);
			chooseHeroBgObj [2].SetActive (false);						
			chooseHeroBgObj [3].SetActive (false);						
			chooseHeroBgObj [4].SetActive (false);
			break;
		case 2:
			chooseHeroBgObj [2].SetActive (true);
			chooseHeroBgObj [1].SetActive (false);
			chooseHeroBgObj [0].SetActive (false);						
			chooseHeroBgObj [3].SetActive (false);						
			chooseHeroBgObj [4].SetActive (false);
			break;
		case 3:
			chooseHeroBgObj [3].SetActive (true);
			chooseHeroBgObj [1].SetActive (false);
			chooseHeroBgObj [2].SetActive (false);						
			chooseHeroBgObj [0].SetActive (false);						
			chooseHeroBgObj [4].SetActive (false);
			break;
		case 4:
			chooseHeroBgObj [4].SetActive (true);
			chooseHeroBgObj [1].SetActive (false);
			chooseHeroBgObj [2].SetActive (false);						
			chooseHeroBgObj [3].SetActive (false);						
			chooseHeroBgObj [0].SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Grows the frames over 0.25 seconds to full X scale. The frames for a locked hero are used
	/// when the current hero's entry is 0, and the unlocked set is used otherwise.
	/// </summary>
	void RightFrameComplete () {
		UnlockHero _data = _Data.GetUnlockHero ();
		if (_data.hero [heroIndex] == 0) {
			for (int i = 0; i < frameHeroNotUnlock.Length; i++) {
				frameHeroNotUnlock [i].transform.DOScaleX (1, 0.25F);
			}
		} else {
			for (int i = 0; i < frameHeroUnlocked.Length; i++) {
				frameHeroUnlocked [i].transform.DOScaleX (1, 0.25F);
			}
		}
	}

    /// <summary>
    /// Scrolls the carousel one step so the card at near left (slot 4) moves to the centre, and
    /// every other card shifts one position to the right. The tweens run for durationScrollHero,
    /// and the arrays are rotated at once so slot indices describe the layout the tweens are
    /// heading to.
    /// </summary>
    void Right()
    {		
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(heroCards[i]);
        }
        // Every animated hero is hidden during the scroll, so only card images move. DelaySetAnim
        // brings back the centre one.
        for (int i = 0; i < animHeroObject.Length; i++)
        {
            if(animHeroObject[i] != null)
                animHeroObject[i].SetActive(false);
        }

        // With no centre card, the method stops before any tween or rotation, and the arrays keep
        // their order.
        if ( heroCards [0] == null )
            return;
		// Old centre to near right.
		heroCards[0].transform.DOLocalMoveX (200, durationScrollHero);
		heroCards[0].transform.DOScale (0.75F, durationScrollHero);
		heroCards[0].GetComponent<Canvas>().sortingOrder = 22;
		heroCards[0].gameObject.SetActive (true);

		// The old near right goes to far right, and its animator is told to hide.
		heroCards[1].transform.DOLocalMoveX (300, durationScrollHero);
		heroCards[1].transform.DOScale (0.5F, durationScrollHero);
		heroCards[1].GetComponent<Canvas>().sortingOrder = 21;
		heroCards[1].GetComponent<Animator>().SetBool ("IsHide", true);
		heroCards[1].GetComponent<Animator>().SetBool ("IsShow", false);

		// The old far right moves across to the far left. Order 21 keeps it behind the nearer
		// cards.
		heroCards[2].transform.DOLocalMoveX (-300, durationScrollHero);
        heroCards[2].transform.DOScale (0.5F, durationScrollHero);
		heroCards[2].GetComponent<Canvas>().sortingOrder = 21;
		// The old far left becomes near left and is shown.
		heroCards[3].gameObject.SetActive (true);
		heroCards[3].transform.DOLocalMoveX (-200, durationScrollHero);
		heroCards[3].transform.DOScale (0.75F, durationScrollHero);
		heroCards[3].GetComponent<Canvas>().sortingOrder = 22;
		heroCards[3].GetComponent<Animator>().SetBool ("IsShow", true);
		heroCards[3].GetComponent<Animator>().SetBool ("IsHide", false);

		// The old near left becomes the centre with the top sorting order. In the rotation below
		// it becomes heroCards[0].
		heroCards[4].transform.DOLocalMoveX (0, durationScrollHero);
		heroCards[4].transform.DOScale (1F, durationScrollHero);
        heroCards[4].GetComponent<Canvas>().sortingOrder = 23;
		// The card that becomes near left and the card that becomes far right are handed to
		// DelaySetAnim, which resets their Show and Hide flags after the tween.
		StartCoroutine (DelaySetAnim (heroCards [3], heroCards [1]));
        Image[] temp = new Image[5];
		GameObject[] _temp = new GameObject[5];
        for (int i = 0; i < heroCards.Length; i++) {
            temp[i] = heroCards[i];
        }
        // Rotates the array so that heroCards[0] is again the card now in the centre, at x 0. For
        // example, the old heroCards[4] becomes heroCards[0] and the old heroCards[0] becomes heroCards[1]. animHeroObject
        // gets the same rotation so both arrays stay indexed by slot.
        heroCards[0] = temp [4];
        heroCards[1] = temp [0];
        heroCards[2] = temp [1];
        heroCards[3] = temp [2];
        heroCards[4] = temp [3];
		for (int i = 0; i < animHeroObject.Length; i++) {
			_temp [i] = animHeroObject [i];
		}
		animHeroObject [0] = _temp [4];
		animHeroObject [1] = _temp [0];
		animHeroObject [2] = _temp [1];
		animHeroObject [3] = _temp [2];
		animHeroObject [4] = _temp [3];
    }

    /// <summary>
    /// Mirror of Right: slot 1, the near right card, moves to the centre and every other card
    /// shifts one position left. The same hiding, null guard and array rotation apply.
    /// </summary>
    void Left()
    {
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(heroCards[i]);
        }
        for (int i = 0; i < animHeroObject.Length; i++)
        {
            if (animHeroObject[i] != null)
                animHeroObject[i].SetActive(false);
        }

        if (heroCards [0] == null)
			return;
        // Old centre to near left, the old near right to centre with order 23, and the old far
        // right to near right, where it is shown.
        heroCards [0].transform.DOLocalMoveX (-200, durationScrollHero);
        heroCards [0].transform.DOScale (0.75F, durationScrollHero);
		heroCards[0].GetComponent<Canvas>().sortingOrder = 22;
		heroCards[0].gameObject.SetActive (true);

		heroCards[1].transform.DOLocalMoveX (0, durationScrollHero);
        heroCards[1].transform.DOScale (1F, durationScrollHero);
		heroCards[1].GetComponent<Canvas>().sortingOrder = 23;

		heroCards[2].gameObject.SetActive (true);
        heroCards[2].transform.DOLocalMoveX (200, durationScrollHero);
        heroCards[2].transform.DOScale (0.75F, durationScrollHero);
		heroCards[2].GetComponent<Canvas>().sortingOrder = 22;
		heroCards[2].GetComponent<Animator>().SetBool ("IsShow", true);
		heroCards[2].GetComponent<Animator>().SetBool ("IsHide", false);
        
		// The old far right is tweened to x 300, the position it already has in the rest layout,
		// and the old near left falls back to far left and hides.
		heroCards[3].transform.DOLocalMoveX (300, durationScrollHero);
        heroCards[3].transform.DOScale (0.5F, durationScrollHero);
		heroCards[3].GetComponent<Canvas>().sortingOrder = 21;

		heroCards[4].transform.DOLocalMoveX (-300, durationScrollHero);
        heroCards[4].transform.DOScale (0.5F, durationScrollHero);
		heroCards[4].GetComponent<Canvas>().sortingOrder = 21;
		heroCards[4].GetComponent<Animator>().SetBool ("IsShow", false);
		heroCards[4].GetComponent<Animator>().SetBool ("IsHide", true);

		// The new near right is the card being shown and the new far left is the card being
		// hidden.
		StartCoroutine (DelaySetAnim (heroCards [2], heroCards [4]));
        Image[] temp = new Image[5];
		GameObject[] _temp = new GameObject[5];
        for (int i = 0; i < heroCards.Length; i++)
        {
            temp[i] = heroCards[i];
        }
        // After rotating, heroCards[0] is the old heroCards[1], the card now centred. The caller steps
        // heroIndex up by one to match.
        heroCards[0] = temp[1];
        heroCards[1] = temp[2];
        heroCards[2] = temp[3];
        heroCards[3] = temp[4];
        heroCards[4] = temp[0];
		for (int i = 0; i < animHeroObject.Length; i++) {
			_temp [i] = animHeroObject [i];
		}
		animHeroObject [0] = _temp [1];
		animHeroObject [1] = _temp [2];
		animHeroObject [2] = _temp [3];
		animHeroObject [3] = _temp [4];
		animHeroObject [4] = _temp [0];
    }

    /// <summary>
    /// Finishes a scroll. Because the audio plays 0.1 seconds in, it uses heroIndex after the arrow
    /// handler has updated it, even though the coroutine starts inside Left or Right.
    /// </summary>
    IEnumerator DelaySetAnim(Image show, Image hide)
    {
		yield return new WaitForSeconds(0.1F);
		AudioManager.Instance.PlayAudioPlayer (heroIndex);
		// Waits the tween duration, so the rest runs about 0.1 seconds after the cards settle.
		yield return new WaitForSeconds (durationScrollHero);
		// Only while the hero panel is open are the animator flags reset, arrow input re-enabled
		// and the centre card swapped for its animated object. If the panel was left, isScrollHero
		// stays true.
		if (isInPanelHero) {
			show.GetComponent<Animator> ().SetBool ("IsShow", false);
			hide.GetComponent<Animator> ().SetBool ("IsHide", false);
			isScrollHero = false;
			// heroCards[0] and animHeroObject[0] already refer to the new centre, because Left and
			// Right rotated both arrays before this coroutine got here.
			heroCards [0].gameObject.SetActive (false);
			animHeroObject [0].SetActive (true);
		}
        // One second later the tints are applied again, so the cards match unlock state in their
        // new slots.
        yield return new WaitForSeconds(1F);
        for (int i = 0; i < 5; i++)
        {
            ChangeColorUnlock(heroCards[i]);
        }
    }
}
