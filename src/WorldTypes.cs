/// <summary>
/// None marks "no next world". Campain is a world the map shows as a card, like Tournament,
/// instead of a page of levels.
/// </summary>
public enum WorldTypes
{
    None,
    FirstBlood,
    HardWinter,
    DieHard,
    Tournament,
    NewTide,
    Campain
}
