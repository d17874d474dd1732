/// <summary>
/// One per achievement; the achievement config's keys and the saved achievement states use these
/// names.
/// </summary>
public enum AchievementTypes
{
    InstallGame,
    InviteFriendInGame,
    KillByFire,
    LoginSomewhere,
    PostSomewhere,
    RepairTower,
    ReturnToGame,
    UpgradeSupply,
    UseSupply,
    WatchCredits,
    WinFirstLevelGold
}
