/// <summary>
/// Play is 0, the mode GameService starts in.
/// </summary>
public enum GameModes
{
    Play,
    Pause,
    WindowPause,
    Over
}
