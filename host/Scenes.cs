// The scenes and prefabs of the game, built in code as Unity's player builds them from the scene files:
// the game's own components on objects named after them, their inspector fields wired (see Wiring).
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        selectHero = null;
        EngineLoop.RegisterScene("LoadingFirst", LoadingFirst);
        EngineLoop.RegisterScene("Loading", Loading);
        EngineLoop.RegisterScene("Main", () => BuildMain());
        EngineLoop.RegisterScene("Map", () => BuildMap());
        EngineLoop.RegisterScene("GamePlay", () => BuildGamePlay());
        EngineLoop.RegisterScene("LoadBoss", () => { });
        RegisterDialogPrefabs();
        RegisterFightPrefabs();
    }

    // Each in its own file.
    static partial void BuildMain();
    static partial void BuildMap();
    static partial void BuildGamePlay();
    static partial void RegisterDialogPrefabs();
    static partial void RegisterFightPrefabs();

    // One hero selection shared by the Main, Map and GamePlay scenes, as the scenes share the prefab asset.
    static SelectHero selectHero;
    public static SelectHero SharedSelectHero
    {
        get { return selectHero ?? (selectHero = EngineLoop.BuildAsset(() => new GameObject("SelectHero")).AddComponent<SelectHero>()); }
    }

    // The title: intro animation, version, login dialog, title music, and the persistent controllers.
    static void LoadingFirst()
    {
        Wiring.Fill(Wiring.Add<SaveGameController>("SaveGameController"));
        Wiring.Fill(Wiring.Add<AdsVideoController>("AdsVideoController"));
        Wiring.Fill(Wiring.Add<PayManager>("PayManager"));
        Wiring.Fill(Wiring.Add<FirstAudio>("FirstAudio"));
        var title = Wiring.Add<LoadingMain>("Title");
        var login = Wiring.Add<LoginDialog>("_dialogLogin", title.transform);
        login.gameObject.SetActive(false);
        title._dialogLogin = login.gameObject;
        Wiring.Fill(login, "_dialogLoading");
        Wiring.Fill(title, "_txtTap _txtBtn");
        Wiring.OnClick(title._loginBtn, title.ShowLoginDialog);
        title._mainAnim.startingAnimation = "fengmiandonghua";
    }

    // The loading screen: one of five heroes with its name, description and skills.
    static void Loading()
    {
        Wiring.Fill(Wiring.Add<LoadingController>("Loading"), "", "_spriteLoading=5 txtSkills=3");
    }
}
