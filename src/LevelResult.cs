/// <summary>
/// The value is the number of stars: None 0 to Gold 3.
/// </summary>
public enum LevelResult
{
    None,
    Bronze,
    Silver,
    Gold
}
