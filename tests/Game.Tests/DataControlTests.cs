using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using Xunit;

// The save rules the jobs rest on, through the DataControl of a running Main scene.
public class DataControlTests
{
    [Fact]
    public void CurrencyLivesInTheSharedPrefsKeys()
    {
        Play.NewSave();
        MainControl main = Play.ToMain();
        DataControl data = main._Data;
        data.AddGold(250, main.goldText);
        Assert.Equal(250, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal("250", main.goldText.text);
        ObscuredPrefs.SetInt("Diamond", 40);
        data.SubDiamond(15, main.diamondText);
        Assert.Equal(25, DataControl.Instance.GetDiamond());
        Assert.Equal("25", main.diamondText.text);
    }

    [Fact]
    public void BagRemovalShiftsLaterPositionsAndCountZeroChangesNothing()
    {
        Play.NewSave();
        DataControl data = Play.ToMain()._Data;
        data.ResetItemBags();
        data.SetItem(32, 1);
        data.SetItem(33, 1);
        data.SetItem(34, 1);
        data.SetItem(3, 2);
        data.SetItem(3, 3);
        Assert.Equal(5, data.NumberItem(3));
        Assert.Equal(4, data.GetItemBag().lstItems.Count);

        data.SetItem(0, 0, 0, 0);
        Assert.Equal(32, data.GetItemBag().lstItems[0].idItem);
        data.SetItem(0, 1, 0, 0);
        ItemBags bag = data.GetItemBag();
        Assert.Equal(new[] { 33, 34, 3 }, bag.lstItems.ConvertAll(i => i.idItem));
        Assert.Equal(new[] { 0, 1, 2 }, bag.lstItems.ConvertAll(i => i.IDPosition));
        data.SetItem(0, 2, 0, data.IDPosition(3));
        Assert.Equal(3, data.NumberItem(3));
    }

    [Fact]
    public void EachGetReturnsAFreshCopyAndClaimedMissionsStayClaimed()
    {
        Play.NewSave();
        DataControl data = Play.ToMain()._Data;
        SaveSweep sweep = data.GetSweep();
        data.SetSweep(4);
        Assert.Equal(0, sweep.sweep[3]);
        Assert.Equal(1, data.GetSweep().sweep[3]);

        data.SetMission(MISSION.UpgradeItem, 1);
        Assert.Equal(1, data.GetMission(1));
        data.SetMission(1, -1);
        data.SetMission(MISSION.UpgradeItem, 1);
        Assert.Equal(-1, data.GetMission(1));
    }
}
