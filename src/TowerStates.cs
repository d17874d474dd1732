/// <summary>
/// Buy is 0, so a field of this type defaults to Buy.
/// </summary>
public enum TowerStates
{
    Buy,
    BuyHero,
    Live,
    Died
}
