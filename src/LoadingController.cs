/*
 * Shows a loading screen for one of five randomly chosen heroes, filling the background sprite,
 * skill lines, name, description and talk text from localization keys, then loads the next scene
 * after two seconds. The static typeLoading picks the target and is set by whoever loads this
 * scene: 0 goes to "Main", and any other value goes to "GamePlay". Awake does the setup and starts
 * the timer through RunLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class LoadingController : MonoBehaviour {
    public Image _bgLoading;
    public Sprite[] _spriteLoading;
    public Text[] txtSkills;
    public Text _nameElement;
    public Text _desElement;
    public Text _talkTxt;
    int indexLoading;

    /// <summary>
    /// Static so the value set before the scene change is still there when this scene starts;
    /// LoadingMain.StartGame sets it to 0.
    /// </summary>
    public static int typeLoading;
    private void Awake()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to 4.
        // _spriteLoading needs at least five sprites, and the same index chooses the case below.
        indexLoading = Random.Range(0, 5);
        _bgLoading.sprite = _spriteLoading[indexLoading];
        switch (indexLoading)
        {
            case 0:
                // Each skill text gets a key with a 1-based number, so the third Text (i = 2)
                // reads "skill_Nava_3". The number of lines filled follows txtSkills.Length.
                for (int i = 0; i < txtSkills.Length; i++)
                {
                    txtSkills[i].text = LocalizationManager.GetTranslation("skill_Nava_" + (i + 1));

                }
                _nameElement.text = LocalizationManager.GetTranslation("NewHero/key_nameLava");
                _desElement.text = LocalizationManager.GetTranslation("des_Lava");
                _talkTxt.text = LocalizationManager.GetTranslation("talk_Nava");
                break;
            case 1:
                for (int i = 0; i < txtSkills.Length; i++)
                {
                    txtSkills[i].text = LocalizationManager.GetTranslation("skill_Tsunami_" + (i + 1));

                }
                _nameElement.text = LocalizationManager.GetTranslation("NewHero/key_nameTsunami");
                _desElement.text = LocalizationManager.GetTranslation("des_Tsunami");
                _talkTxt.text = LocalizationManager.GetTranslation("talk_Tsunami");
                break;
            case 2:
                for (int i = 0; i < txtSkills.Length; i++)
                {
                    txtSkills[i].text = LocalizationManager.GetTranslation("skill_Tornado_" + (i + 1));

                }
                _nameElement.text = LocalizationManager.GetTranslation("NewHero/key_nameTornado");
                _desElement.text = LocalizationManager.GetTranslation("des_Tornado");
                _talkTxt.text = LocalizationManager.GetTranslation("talk_Tornado");
                break;
            case 3:
                for (int i = 0; i < txtSkills.Length; i++)
                {
                    txtSkills[i].text = LocalizationManager.GetTranslation("skill_Cliff_" + (i + 1));

                }
                _nameElement.text = LocalizationManager.GetTranslation("NewHero/key_nameCliff");
                _desElement.text = LocalizationManager.GetTranslation("des_Cliff");
                _talkTxt.text = LocalizationManager.GetTranslation("talk_Cliff");
                break;
            case 4:
                for (int i = 0; i < txtSkills.Length; i++)
                {
                    txtSkills[i].text = LocalizationManager.GetTranslation("skill_Atlas_" + (i + 1));

                }
                _nameElement.text = LocalizationManager.GetTranslation("NewHero/key_nameAtlas");
                _desElement.text = LocalizationManager.GetTranslation("des_Atlas");
                _talkTxt.text = LocalizationManager.GetTranslation("talk_Atlas");
                break;
            default:
                break;
        }
        RunLoading();
        
    }
    public void RunLoading()
    {
     
     
        StartCoroutine(EndLoading());
    }

    IEnumerator EndLoading()
    {
        // The screen stays up for two seconds before the switch; if this object is destroyed
        // first, the coroutine stops and no scene is loaded.
        yield return new WaitForSeconds(2f);
        if (typeLoading == 0)
            SceneManager.LoadScene("Main");
        else
            SceneManager.LoadScene("GamePlay");
    }
}
