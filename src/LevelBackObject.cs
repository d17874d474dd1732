using UnityEngine;

/// <summary>
/// A background object of a mission built from sprites: what it is, its sprite and its layout
/// point.
/// </summary>
class LevelBackObject
{
	public LevelObjectType type;
	public string spriteName;
	public Vector2 pos;
}
