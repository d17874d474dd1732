/// <summary>
/// A tower type that adds nothing to BaseTower beyond an empty constructor.
/// </summary>
internal class AckAckTower : BaseTower {
    public AckAckTower() {}
}
