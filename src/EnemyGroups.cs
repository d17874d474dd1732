/// <summary>
/// Exactly three values, 0..2: NewWaveManager indexes a bool[3] with them.
/// </summary>
public enum EnemyGroups
{
    Infantry,
    Machine,
    Aero
}
