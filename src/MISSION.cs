/// <summary>
/// Daily mission ids for DataControl.SetMission. Only the bag mission is called by name; the other
/// ids (2..10) are passed as plain ints.
/// </summary>
public enum MISSION
{
    UpgradeItem = 1
}
