/// <summary>
/// Weapons and heals; None is an empty slot; each name is its icon's sprite name.
/// </summary>
public enum GameItemName
{
    None,
    Pistol,
    Shotgun,
    AK47,
    GatlingGun,
    Grenade,
    RPG,
    SniperRifle,
    TankGun,
    Medkit,
    Bandage,
    EnergyDrink
}
