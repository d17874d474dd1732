/// <summary>
/// Six dialog kinds, 0 to 5; Quit, being 0, is the default.
/// </summary>
public enum DialogTextTypes
{
    Quit,
    Restart,
    RestartAll,
    ContinuePrev,
    NoInternet,
    UpgradeWithGoldAndCoins
}
