using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapSceneTests
{
    [Fact]
    public void MainOpensTheMapAndLevel1SelectPanel()
    {
        Play.NewSave();
        ObscuredPrefs.SetInt("Tut", 8);
        Play.ToMain();
        Play.Do("call MainControl.ButtonOpenMap");
        Play.Do("wait 10");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        MapControl map = Play.Live<MapControl>();
        Assert.True(map.panelMap.activeSelf);
        Assert.Equal("map_ui_stage: 1", map.stageText.text);

        Play.Do("call MapControl.ButtonLevel1");
        Assert.True(map.panelSelectHero.activeInHierarchy);
        Assert.Equal(1, map.LevelIndex);
        DataControl data = DataControl.Instance;
        Assert.Equal(JsonUtility.ToJson(JsonUtility.FromJson<StageData>(data.dataStageJson[0].text)), JsonUtility.ToJson(data._dataStage));
        Assert.NotEmpty(map._SelectHero.lstSelectHero);
        Assert.Equal("map_numberHero: " + map._SelectHero.lstSelectHero.Count + " / 2", map.numberHeroText.text);
        Assert.Equal("1 - 1", map.levelShowText.text);
        Assert.All(ListItem.Instance.lstItem, id => Assert.Contains(data._dataStageDrop.Drop[0].Library, drop => drop.ID == id));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
