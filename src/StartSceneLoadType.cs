/// <summary>
/// What StartScene does once loaded; Default (0, nothing) is the first boot.
/// </summary>
public enum StartSceneLoadType
{
    Default,
    MainMenu,
    Map,
    NextLevel,
    TournWindow
}
