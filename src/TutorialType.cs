/// <summary>
/// One per tutorial class.
/// </summary>
public enum TutorialType
{
    /// <summary>
    /// BuyTower is 0, the default; member order fixes each tutorial's number value.
    /// </summary>
    BuyTower,
    ClickPlay,
    RepairTower,
    UpgradeTower,
    FirstWaveCompleted,
    Rearm,
    FirstShop,
    CommonUpgrades,
    /// <summary>
    /// The Appear members that follow cover nine enemy kinds, one each.
    /// </summary>
    AppearDogwalker,
    AppearToxic,
    AppearDog,
    AppearDemoman,
    AppearCrows,
    AppearHulk,
    AppearWings,
    AppearPhoenix,
    AppearFlyingfat,
    Reanimation,
    MassHeal,
    Freeze,
    Bombing,
    Bosses,
    SkipWave,
    ShortWay,
    Bonuses
}
