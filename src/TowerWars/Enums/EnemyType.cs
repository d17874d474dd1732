namespace TowerWars.Enums
{
    /// <summary>
    /// The eleven enemy types, 0..10 (Trace loops over them); the value indexes the towers'
    /// hit_coefficient and slow_unit_id columns, and values below 5 draw in the front depth band.
    /// </summary>
    public enum EnemyType
    {
        walker,
        halfwalker,
        dogwalker,
        dog,
        demoman,
        toxic,
        hulk,
        phoenix,
        crows,
        wings,
        flyingfat
    }
}
