/*
 * Drives one level button on the map. SetLevelIndex stores the owning map and level number, labels
 * the button and enables it only up to the saved reached level. Start then lights one star object
 * per earned star and draws the stage line. Start indexes by levelIndex, so the number must be set
 * before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonLevelControl : MonoBehaviour
{
    MapControl _Map;

    public int levelIndex;
    public Text levelText;

    public GameObject[] starObject;
    int star;
    [Header("Stage Line")]
    public LineRenderer line;
    public Transform linePoint;
    public Transform stagePoint;
	// Use this for initialization
	void Start ()
    {
        StarGamePlay starGamePlay = DataControl.Instance.GetStarGamePlay();
        // Level numbers start at 1 but the star array is zero-based, so level 1 reads entry 0.
        star = starGamePlay.starNumber[levelIndex - 1];
        if (star > 0)
        {
            for (int i = 0; i < star; i++)
            {
                starObject[i].SetActive(true);
            }
        }
        DrawStageLine();
    }

    public void SetLevelIndex(int _levelIndex, MapControl _MapControl)
    {
        _Map = _MapControl;
        levelIndex = _levelIndex;
        levelText.text = _levelIndex.ToString();

        // Example: with a saved level of 5, buttons 1 to 5 are white and clickable, while button 6
        // is tinted green and its Button component disabled.
        if (ObscuredPrefs.GetInt("LevelGamePlay") >= levelIndex)
        {
            gameObject.GetComponent<Image>().color = Color.white;
            gameObject.GetComponent<Button>().enabled = true;
        }
            
        else
        {
            gameObject.GetComponent<Image>().color = Color.green;
            gameObject.GetComponent<Button>().enabled = false;
        }
            
    }

    #region ButtonClick

    public void ButtonClick()
    {
            _Map.ButtonOpenpanelSelectHero(levelIndex);
    }

    #endregion

    //Line stage
    void DrawStageLine()
    {
        // Two-point line from this button's linePoint to its stagePoint, in world positions.
        line.SetPosition(0, linePoint.transform.position);
        line.SetPosition(1, stagePoint.transform.position);
    }
}
