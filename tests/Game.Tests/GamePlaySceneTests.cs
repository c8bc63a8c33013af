using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GamePlaySceneTests
{
    [Fact]
    public void LevelOneSpawnsTheHeroAndTheFirstWave()
    {
        Play.NewSave();
        ObscuredPrefs.SetInt("Tut", 8);
        Play.Start();
        // What Main and Map leave for the fight: the music, their singletons (read after their scenes unload),
        // the stage, the hero picked and the loading screen's destination.
        Wiring.Fill(Wiring.Add<AudioManager>("AudioManager"));
        var left = new GameObject("MainAndMap");
        left.SetActive(false);
        TutorialIndex.Instance = left.AddComponent<TutorialIndex>();
        MapControl.Instance = left.AddComponent<MapControl>();
        MapControl.Instance.LevelIndex = 1;
        ListItem.Instance = left.AddComponent<ListItem>();
        ListItem.Instance.lstItem = new List<int> { 92 };
        DataControl.Instance._dataStage = JsonUtility.FromJson<StageData>(DataControl.Instance.dataStageJson[0].text);
        Scenes.SharedSelectHero.lstSelectHero = new List<int> { 1 };
        LoadingController.typeLoading = 1;
        EngineLoop.LoadScene("Loading");

        Play.Do("wait 6");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        UIGamePlayController hud = Play.Live<UIGamePlayController>();
        PlayerControl hero = Assert.Single(hud.lstTrooper).GetComponent<PlayerControl>();
        Assert.IsType<Lava>(hero);
        Assert.Equal(new[] { 1, 1, 2 }, hud.lstEnemy.Select(e => e.GetComponent<EnemyControl>().ID).OrderBy(id => id));
        Assert.Equal(1, Play.Live<GameManager>().currentIndexWave);

        // Left alone, the hero is approached and hit by the wave.
        float health = hero.healthNow;
        Play.Do("wait 14");
        Assert.True(hero.healthNow < health);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
