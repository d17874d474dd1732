namespace TowerWars.Enums
{
    /// <summary>
    /// Level_1 is 1: the value is used as a 1-based level number.
    /// </summary>
    public enum UpgradeLevels
    {
        Level_1 = 1,
        Level_2,
        Level_3,
        Level_4,
        Level_5
    }
}
