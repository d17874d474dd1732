/// <summary>
/// One string-table entry: the source text and its translation, or the source text itself when no
/// translation exists.
/// </summary>
internal class StringElement
{
    public string text;
    public string translation;
}
