/*
 * Keeps the first instance reachable through Instance and opens the Map scene with mapIndex set to
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class RightFrameControl : MonoBehaviour
{

    public static RightFrameControl Instance
    {
        get;
        set;
    }
    [HideInInspector]
    public int mapIndex;

    /// <summary>
    /// A second copy destroys itself; Unity's null check is also true for a destroyed instance, so
    /// a copy in a reloaded scene takes over.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void ButtonOpenPanelCounterPart()
    {
        mapIndex = 1;
        SceneManager.LoadScene("Map");
        AudioManager.Instance.PlayAudioButton();
    }
}
