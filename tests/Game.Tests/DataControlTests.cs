/*
 * Checks DataControl's bag and mission rules on the instance owned by a freshly loaded Main scene.
 */
using Xunit;

// The save rules the game rests on, through the DataControl of a running Main scene.
public class DataControlTests
{
    [Fact]
    public void BagRemovalShiftsLaterPositionsAndCountZeroChangesNothing()
    {
        Play.NewSave();
        DataControl data = Play.ToMain()._Data;
        // The bag is emptied first, so positions start at 0.
        data.ResetItemBags();
        data.SetItem(32, 1);
        data.SetItem(33, 1);
        data.SetItem(34, 1);
        // Item 3 is added twice and stacks into one entry of 5, so the bag has 4 entries.
        data.SetItem(3, 2);
        data.SetItem(3, 3);
        Assert.Equal(5, data.NumberItem(3));
        Assert.Equal(4, data.GetItemBag().lstItems.Count);

        // A count of 0 removes nothing, and entry 0 stays item 32.
        data.SetItem(0, 0, 0, 0);
        Assert.Equal(32, data.GetItemBag().lstItems[0].idItem);
        // Removing entry 0 shifts the later entries down and renumbers IDPosition from 0.
        data.SetItem(0, 1, 0, 0);
        ItemBags bag = data.GetItemBag();
        Assert.Equal(new[] { 33, 34, 3 }, bag.lstItems.ConvertAll(i => i.idItem));
        Assert.Equal(new[] { 0, 1, 2 }, bag.lstItems.ConvertAll(i => i.IDPosition));
        // Taking 2 from item 3 at its own position leaves 3.
        data.SetItem(0, 2, 0, data.IDPosition(3));
        Assert.Equal(3, data.NumberItem(3));
    }

    [Fact]
    public void ClaimedMissionsStayClaimed()
    {
        Play.NewSave();
        DataControl data = Play.ToMain()._Data;
        data.SetMission(MISSION.UpgradeItem, 1);
        Assert.Equal(1, data.GetMission(1));
        // -1 marks mission 1 as claimed; the progress added next does not overwrite it.
        data.SetMission(1, -1);
        data.SetMission(MISSION.UpgradeItem, 1);
        Assert.Equal(-1, data.GetMission(1));
    }
}
