/// <summary>
/// Values shared by every client of the same room version.
/// </summary>
public static class GameCommonProperties
{
	public const int MaxPlayersPerRoom = 20;
}
