namespace TowerWars.Enums
{
    /// <summary>
    /// Grouped by tower, in shop tab order: Shooter up to minigun, Flamethrower up to napalm,
    /// Sniper up to groundrocket, Rocketman up to airrocket (PurchaseXMLReader); each group starts
    /// with its root tower, the first upgrade of its shop tab (ShopTabsController).
    /// </summary>
    public enum UpgradeTypes
    {
        shooter,
        bowman,
        shotgun,
        machinegun,
        autoshotgun,
        m2,
        assaultrifle,
        minigun,

        flamethrower,
        armyflame,
        heavyflame,
        termit,
        fugasflame,
        napalm,

        sniper,
        carabine,
        handgun,
        rifle,
        bigcaliber,
        antitank,
        heavygroundrocket,
        groundrocket,

        rocketman,
        antiaircraft,
        airrocket
    }
}
