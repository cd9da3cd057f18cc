/// <summary>
/// The phases of a match: waiting room, big world, end.
/// </summary>
public enum GameState
{
    OnWaittingRoom,
    OnBigWorld,
    End
}
