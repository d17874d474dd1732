using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission as read from its XML. The medal thresholds are not in the XML: they are the
/// shares of the starting lives that must be left for gold and for silver.
/// </summary>
class MissionDescriptor
{
	public string missionName;
	public int livesCount;
	public int moneyStart;
	/// <summary>
	/// Gold, silver and bronze award, in that order (VictoryWindow.InitStats).
	/// </summary>
	public float[] moneyFinishAwards;
	public bool finishingLevel;
	public int[] openedLevels;

	public Vector2 boxExplPos;
	public string maskFile;
	public string backSpriteName;
	public string spriteCollectionName;
	/// <summary>
	/// Empty when the mission has no map prefab and is built from sprites.
	/// </summary>
	public string mapPrefabName = string.Empty;

	public List<LevelBackObject> levelObjects = new List<LevelBackObject>();
	public List<Vector2> extraTowerPlaces = new List<Vector2>();
	public List<WavePath> pathes = new List<WavePath>();
	public List<Wave> waves = new List<Wave>();

	/// <summary>
	/// With 20 starting lives, 15 left (0.75) earns gold and 10 left (0.5) silver.
	/// </summary>
	public float goldMedalLivesCoefThresholt = 0.75f;
	public float silverMedalLivesCoefThresholt = 0.5f;
}
