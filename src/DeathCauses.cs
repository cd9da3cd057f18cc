/// <summary>
/// Why a survivor died: fighting, disconnecting, drowning, poison, bombing or a weapon.
/// </summary>
public enum DeathCauses
{
    Fighting,
    Disconnect,
    Drowned,
    Pistol,
    AK47,
    GatlingGun,
    Shotgun,
    RPG,
    SniperRifle,
    Grenade,
    Poison,
    PoisonGas,
    Bombing
}
