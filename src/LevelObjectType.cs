/// <summary>
/// The names are the element names under a mission's &lt;base&gt;; Objects0 and Objects1 come from
/// the id of &lt;object&gt; elements.
/// </summary>
public enum LevelObjectType
{
    box,
    overlay,
    flag,
    Objects0,
    Objects1
}
