// Stand-in for UnityEngine.LayerMask (Unity 4.x). The project's layer table is not in the
// repository, so a layer name that is not one of Unity's built-in ones is given the next free
// user layer (8 to 31) the first time it is asked for, and keeps it.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }
		};
		static int nextUserLayer = 8;

		/// <summary>-1 when all 32 layers are taken, as Unity gives for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layers.TryGetValue(layerName, out layer)) return layer;
			if (nextUserLayer > 31) return -1;
			layers[layerName] = nextUserLayer;
			return nextUserLayer++;
		}
	}
}
