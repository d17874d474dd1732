using System.Collections.Generic;

/// <summary>
/// The worlds' descriptors by world type. Each world is read from its XML the first time it is
/// asked for and kept; replacing an entry in worlds makes later lookups use the new one.
/// </summary>
class WorldsDescriptorCollection
{
	public Dictionary<WorldTypes, WorldDescriptor> worlds = new Dictionary<WorldTypes, WorldDescriptor>();

	public WorldDescriptor GetWorldDescriptor(WorldTypes worldType)
	{
		WorldDescriptor world;
		if (!worlds.TryGetValue(worldType, out world))
		{
			world = LevelXMLReader.Read(worldType);
			worlds[worldType] = world;
		}
		return world;
	}
}
