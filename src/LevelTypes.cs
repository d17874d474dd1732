/// <summary>
/// The zero-based level index within a world: Level_1 is 0. Every index a world has needs a
/// member, because the profile saves levels by name.
/// </summary>
public enum LevelTypes
{
    Level_1,
    Level_2,
    Level_3,
    Level_4,
    Level_5,
    Level_6,
    Level_7,
    Level_8,
    Level_9,
    Level_10,
    Level_11,
    Level_Special
}
