/// <summary>
/// Horizontal is the only member, value 0, and so also the default.
/// </summary>
public enum ScrollDirection
{
    Horizontal
}
