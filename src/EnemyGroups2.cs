/// <summary>
/// The value indexes the wave icon prefab lists of ScreenUIController.
/// </summary>
public enum EnemyGroups2
{
    Zombie,
    Dogwalker,
    Dog,
    Demoman,
    Toxic,
    Hulk,
    Phoenix,
    Crows,
    Wings,
    Flyingfat
}
