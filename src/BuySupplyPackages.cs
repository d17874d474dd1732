/// <summary>
/// Unknown is 0, the default value; supply packages 1 to 4 follow.
/// </summary>
public enum BuySupplyPackages
{
    Unknown,
    SupplyPackage1,
    SupplyPackage2,
    SupplyPackage3,
    SupplyPackage4
}
