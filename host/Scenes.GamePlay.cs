// The GamePlay scene: the HUD (UIGamePlayController with its attack button, panels and tutorial overlay), the three
// fight managers (GameManager on, PvPGameManager and TutorialGameManager off until the HUD's Awake picks the mode),
// the camera with its rooms, and the data singletons the fight reads. ListItem, like TutorialIndex, MapControl and
// RightFrameControl, is not here: the fight reads the Main and Map scenes' instances (ListItem.Instance keeps the Map's
// drop roll), as Unity keeps a destroyed object's fields readable.
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Order matters throughout: Fill has to create the panels and their parts before the Into
    /// calls re-parent them, and Unfill can only clear the placeholders that Fill has already made.
    /// </summary>
    static partial void BuildGamePlay()
    {
        Wiring.Add<HeroRecipe>("HeroRecipe");
        Wiring.Add<EnemyRecipe>("EnemyRecipe");
        // Fill gives itemSprites 120 placeholders, named itemSprites0 to itemSprites119, because
        // the code indexes that many.
        Wiring.Fill(Wiring.Add<SpriteControl>("SpriteControl"), "", "itemSprites=120");

        // Three rooms side by side, 16 wide: the hero enters at x -4, within 4 of the first room's middle.
        var mainCamera = Wiring.Add<Camera>("Main Camera");
        GameObject cameraObject = mainCamera.gameObject;
        cameraObject.AddComponent<ProCamera2D>();
        cameraObject.AddComponent<ProCamera2DShake>();
        var rooms = cameraObject.AddComponent<ProCamera2DRooms>();
        // Room i spans x from 16*i to 16*i+16 and y from 0 to 7, so the rooms cover x 0 to 16, 16
        // to 32 and 32 to 48.
        for (int i = 0; i < 3; i++) rooms.Rooms.Add(new Room { ID = "Room" + i, Dimensions = new Rect(16 * i, 0, 16, 7) });
        var cameraControl = cameraObject.AddComponent<CameraControl>();
        cameraControl._CameraMain = mainCamera;
        cameraControl._room = rooms;
        // Only the three named screen fields start hidden; Fill gives every other empty field a
        // shown placeholder.
        Wiring.Fill(cameraControl, "redScreen blackScreen whiteScreen");

        var ui = Wiring.Add<UIGamePlayController>("UIGamePlay");
        Transform hud = ui.transform;
        var attack = Wiring.Add<ButtonAttack>("btnAttackObject", hud);
        attack._Input = ui;
        var game = Wiring.Add<GameManager>("GameManager");
        var pvp = Wiring.Add<PvPGameManager>("PvPGameManager");
        var tutorial = Wiring.Add<TutorialGameManager>("TutorialGameManager");
        pvp.enabled = tutorial.enabled = false;

        // All three managers share one camera control, HUD and attack button, so whichever mode is
        // enabled drives the same objects.
        ui._Camera = game._Camera = pvp._Camera = tutorial._Camera = cameraControl;
        ui._Game = game;
        ui._PvPGame = pvp;
        ui._TutGame = tutorial;
        game._UIGame = pvp._UIGame = tutorial._UIGame = ui;
        game._BtnAttack = pvp._BtnAttack = tutorial._BtnAttack = attack;
        game._SelectHero = SharedSelectHero;
        // FightAsset caches each hero by class name, so the stage, PvP and tutorial managers all
        // receive the same five assets.
        game._hero = pvp.heroPrefabs = tutorial.heroPrefabs = Heroes;
        pvp.enemyPrefabs = PvPHeroes;
        game.mapPrefabs = pvp.map = tutorial.mapGamePlayPrefabs = Maps;
        // One slot for each enemy id from 1 to 34, all left null here.
        game._enemy = new GameObject[34];
        // Gold gets a circle trigger, while diamonds and items get box triggers; each pickup is
        // built once under its name.
        game.goldPrefabs = Pickup<GoldControl, CircleCollider2D>("Gold");
        game.diamondPrefabs = Pickup<DiamondControl, BoxCollider2D>("Diamond");
        game.itemPrefabs = Pickup<DropItemControl, BoxCollider2D>("Item");
        game.beHitEffect = Enumerable.Range(1, 5).Select(i => Effect("BeHitEffect" + i)).ToArray();
        // Each id loads the prefab registered under Enemy/Enemy_n, so an id that repeats spawns
        // that same prefab again.
        tutorial.enemyPrefabs = Enemies(1, 1, 2, 2);
        tutorial.enemyPrefabs2 = Enemies(1, 2, 3, 3);
        tutorial.enemyTut4 = Enemies(1, 2, 2, 3, 2, 3, 3, 1, 3, 3, 2, 2, 1);
        tutorial.enemyTut7 = Enemies(4, 5, 5, 6, 4, 5, 6, 6, 4, 5, 6, 5, 4, 6, 5);

        // A single FlyText asset serves all four kinds of floating text.
        ui.flyHealth = ui.flyHealthCrit = ui.missPrefab = ui.healingPrefab = FlyText;
        ui.spawnEnemyEffect = new[] { Effect("SpawnEnemyEffect1"), Effect("SpawnEnemyEffect2") };
        ui.dieEnemyEffect = Effect("DieEnemyEffect");
        ui.btnAttackObject = attack.gameObject;
        ui.btnSkillObject = Many<Button>(hud, "btnSkillObject", 3);
        ui.btnChange = With<Button>(hud, "btnChange", true);
        ui.headImage = Many<Image>(hud, "headImage", 2);
        ui.skillImage = Many<Image>(hud, "skillImage", 3);
        ui.panelTut1 = With<Image>(hud, "panelTut1", true);
        // The button lets a tap on the overlay reach ButtonTutClickOnScreen, which is wired below.
        ui.panelTut1.AddComponent<Button>();
        ui.bgTut = With<RectTransform>(hud, "bgTut", true);
        ui.closeWinTut = With<Canvas>(hud, "closeWinTut").transform;
        // A field that is both hidden and sized, such as starWin=3, gets three placeholders that
        // each start inactive.
        Wiring.Fill(ui, "btnWatchVideo panelPause panelGameOver panelWin starWin recivedParent x2VipObject loseX2VipObject "
            + "panelRedLose arrowTut bgChat loadingTemp coolDownChangeImage timeChangeText",
            "coolDownImage=3 timeText=3 btnMove=2 healthHeroObject=2 headSprite=5 skillSprite=15 nameHeroText=2 "
            + "loseX2VipObject=3 itemReceivedImageLose=8 starWin=3 itemRecivedImage=8 btnOkAndNextLevelObject=2 "
            + "btnOkAndRestartLoseObject=2 x2VipObject=3 posTut=2 posArrow=5 heroImageTut1=2 bgNameImageTut1=2 "
            + "nameTextTut1=2 shieldButtonCanvas=4 audioSprite=2 musicSprite=2");
        // Only the first hero's health bar is shown at first.
        ui.healthHeroObject[1].SetActive(false);
        // itemContent is the plain child that Fill made, and it gets a RectTransform before the
        // reward icons are nested under it.
        ui.itemContent.AddComponent<RectTransform>();
        // Into only moves placeholders that already exist, so every name listed here must have
        // been filled by the Fill call above.
        Wiring.Into(ui, ui.panelWin, "itemContent btnWatchVideo starWin recivedParent btnOkAndNextLevelObject btnRestartWinObject "
            + "expText goldText diamondText x2VipObject closeWinTut");
        Wiring.Into(ui, ui.itemContent, "itemRecivedImage");
        Wiring.Into(ui, ui.panelGameOver, "expGameOverText goldGameOverText diamondGameOverText loseX2VipObject "
            + "itemContentLose btnOkAndRestartLoseObject");
        // itemContentLose is a component, so its game object becomes the parent.
        Wiring.Into(ui, ui.itemContentLose.gameObject, "itemReceivedImageLose");
        Wiring.Into(ui, ui.panelPause, "btnAudioImage btnMusicImage");
        Wiring.Into(ui, ui.panelTut1, "bgChat heroImageTut1 bgNameImageTut1 nameTextTut1 chatText bgTut tutText");

        // The PvP result shows its own OK button in place of the stage's buttons.
        pvp.buttonWinObject = ui.btnOkAndNextLevelObject.Append(ui.btnRestartWinObject)
            .Append(Wiring.Child("btnOkPvP", ui.panelWin.transform, true)).ToArray();
        // The lose list holds the two restart-lose entries plus a hidden btnOkPvP at index 2; the
        // win list holds two entries, the restart button and btnOkPvP, which puts the PvP OK at
        // index 3.
        pvp.buttonLoseObject = ui.btnOkAndRestartLoseObject.Append(Wiring.Child("btnOkPvP", ui.panelGameOver.transform, true)).ToArray();
        ui.btnRestartWinObject.SetActive(false);

        // The buttons the code turns off or hides, wired to their handlers; the pause panel and each result's OK go home.
        UnityAction[] skills = { ui.ButtonSkill1, ui.ButtonSkill2, ui.ButtonSkill3 };
        // OnClick records each button with its handler in Wiring.Taps, so a call of ButtonSkill1
        // presses btnSkillObject0.
        for (int i = 0; i < 3; i++) Wiring.OnClick(ui.btnSkillObject[i], skills[i]);
        Wiring.OnClick(ui.btnChange, ui.ChangeHero);
        Wiring.OnClick(ui.panelTut1, ui.ButtonTutClickOnScreen);
        Wiring.OnClick(ui.pauseObject, ui.ButtonPause);
        Wiring.OnClick(ui.btnWatchVideo, ui.WatchVideoDouble);
        // Index 1 of each result pair leads on to the next level or a restart, while index 0 goes
        // home in the loop below.
        Wiring.OnClick(ui.btnOkAndNextLevelObject[1], ui.ButtonNextLevel);
        Wiring.OnClick(ui.btnOkAndRestartLoseObject[1], ui.ButtonRestart);
        Wiring.OnClick(ui.btnRestartWinObject, ui.ButtonRestart);
        foreach (GameObject home in new[] { Wiring.Child("btnHome", ui.panelPause.transform), ui.closeWinTut.gameObject,
                     ui.btnOkAndNextLevelObject[0], ui.btnOkAndRestartLoseObject[0], pvp.buttonWinObject[3], pvp.buttonLoseObject[2] })
            Wiring.OnClick(home, ui.ButtonHome);
        // Fill sets only fields that are still null, so everything assigned above keeps its value.
        Wiring.Fill(game, "nextWaveObj bossWaringObject");
        Wiring.Fill(pvp);
        Wiring.Fill(tutorial);
        // Unfill must run after the Fill calls, because it destroys the placeholders they created.
        Unfill(game, "_player _trooper");
        Unfill(tutorial, "_player");
    }

    // Fill gives every GameObject field a child; these fields only hold runtime objects, empty in the scene.
    static void Unfill(Component owner, string fields)
    {
        // Names are split on single spaces and must match public fields, because GetField looks up
        // public ones only.
        foreach (string name in fields.Split(' '))
        {
            var field = owner.GetType().GetField(name);
            // The placeholder is destroyed before the field is cleared, so it does not stay behind
            // as a child in the scene.
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)field.GetValue(owner));
            field.SetValue(owner, null);
        }
    }

    static GameObject With<T>(Transform parent, string name, bool hidden = false) where T : Component
    {
        // The child is shown unless hidden is passed, and T is added to it.
        GameObject go = Wiring.Child(name, parent, hidden);
        go.AddComponent<T>();
        return go;
    }

    static GameObject[] Many<T>(Transform parent, string name, int count) where T : Component
    {
        // Each child is named after the index, as in headImage0 and headImage1, and all of them
        // are shown.
        return Enumerable.Range(0, count).Select(i => With<T>(parent, name + i)).ToArray();
    }
}
