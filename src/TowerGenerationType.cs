/// <summary>
/// The generation of an upgrade in the tower tree: First is 0, the root.
/// </summary>
public enum TowerGenerationType
{
    First,
    Second,
    Third,
    Fourth
}
