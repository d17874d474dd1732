/// <summary>
/// Unknown is 0, the default value, ahead of three health packages.
/// </summary>
public enum BuyHealthPackages
{
    Unknown,
    HealthPackage1,
    HealthPackage2,
    HealthPackage3
}
