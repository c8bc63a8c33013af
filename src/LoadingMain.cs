/*
 * Runs the title screen. It sets the localization language from the system language, switches to a
 * looping animation and shows the tap prompts once the intro animation completes, and shows or
 * hides login controls from the saved "isLogin" value. StartGame stores a default login state,
 * then opens the Loading scene with typeLoading 0, which leads on to "Main".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class LoadingMain : MonoBehaviour {
    public SkeletonGraphic _mainAnim;
    public GameObject _txtTap, _txtBtn, _loginBtn, _dialogLogin;
    public Text _versionTxt;
    private void Start()
    {
        LocalizationManager.CurrentLanguage = Application.systemLanguage.ToString();
        _mainAnim.AnimationState.Complete += delegate
        {
            _mainAnim.AnimationState.SetAnimation(0, "fengmiandonghua", true);
            _txtTap.SetActive(true);
            _txtBtn.SetActive(true);

        };
        // With no key the login button is shown, and 2 or 3 hide it. A value of 0 also opens the
        // login dialog, and since StartGame stores 0 when the key is missing, the dialog opens on
        // later launches until the value changes.
        if (ObscuredPrefs.HasKey("isLogin"))
        {   
            if (ObscuredPrefs.GetInt("isLogin") != 2 && ObscuredPrefs.GetInt("isLogin") != 3)
            {
                _loginBtn.SetActive(true);
            }
            else
            {
                _loginBtn.SetActive(false);

            }
            if (ObscuredPrefs.GetInt("isLogin") == 0)
            {
                ShowLoginDialog();
            }
        }
        else
        {
            _loginBtn.SetActive(true);
        }
        _versionTxt.text = "Version: <color=red>" + Application.version + "</color>";
    }
    public void ShowLoginDialog()
    {
        _dialogLogin.SetActive(true);
    }

    public void StartGame()
    {
        if (!ObscuredPrefs.HasKey("isLogin")) {
            ObscuredPrefs.SetInt("isLogin", 0);
        }
        LoadingController.typeLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
