namespace TowerWars.Enums
{
    /// <summary>
    /// None is 0, which PurchaseXMLReader reads as "no prerequisite" in previous_type.
    /// </summary>
    public enum CastleUpgrades
    {
        None,
        CastleDurability,
        TowersCost,
        TowersDamage,
        TowersDurability
    }
}
