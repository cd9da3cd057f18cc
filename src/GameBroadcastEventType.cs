/// <summary>
/// Kinds of match announcement: survivors killed or drowned, heavy fighting somewhere, supplies
/// dropped or scattered.
/// </summary>
public enum GameBroadcastEventType
{
    SurvivorBeKilledWithGunDown,
    SurvivorBeKilledWithExplosion,
    SurvivorDrowningBeKilledWithPoison,
    SurvivorDrowned,
    ACertainAreaIsFierceFighting,
    SuppliesHaveBeenPutToTheSafetyPoint,
    SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies
}
