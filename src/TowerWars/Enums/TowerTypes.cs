namespace TowerWars.Enums
{
    /// <summary>
    /// Tower kinds in the order of the UpgradeTypes groups.
    /// </summary>
    public enum TowerTypes
    {
        Shooter,
        Flamethrower,
        Sniper,
        Rocketman
    }
}
