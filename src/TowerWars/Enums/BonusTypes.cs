namespace TowerWars.Enums
{
    /// <summary>
    /// The four supplies are 0..3 in the order CurrentLevelData lists them (DailyGifts casts 0..3);
    /// Gold and Money, the currencies, come after them.
    /// </summary>
    public enum BonusTypes
    {
        Repair,
        Ressurection,
        Freeze,
        Meteor,
        Gold,
        Money
    }
}
