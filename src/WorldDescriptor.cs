using System.Collections.Generic;

/// <summary>
/// A world as read from its XML: its missions in level order, so missions[(int)levelType] is
/// that level's mission.
/// </summary>
class WorldDescriptor
{
	public WorldTypes worldType;
	public List<MissionDescriptor> missions = new List<MissionDescriptor>();
}
