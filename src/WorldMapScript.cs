/*
 * Holds the serializable settings of one world and fills a world's page with its localized name, a
 * stars-earned summary and its level cards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WorldDefinition	{
  public WorldTypes worldType;
  public string worldName;
  public int levelCount;
  public int starsPerLevel;
  public string spriteName;
  public string levelSpritePrefix;
  public WorldTypes nextWorld;
  public string weatherName;
}

class WorldMapScript : BaseBehaviour {
  [HideInInspector]
  public WorldDefinition worldDefinition;
  public tk2dSprite background;
  public tk2dTextMesh worldName;
  public tk2dTextMesh starsStat;

  public List<GameObject> levels;
  [HideInInspector]
  Map map;

  public void Init(WorldDefinition wd, Camera levelsCamera, Map _map) {
    map = _map;

    worldName.text = LanguageDispatcher.instance.GetString(wd.worldName);
    worldName.Commit();

    if (wd.levelCount > 0) {
      // The maximum is levelCount times starsPerLevel, so 12 levels at 3 stars with 20 earned
      // reads 20/36 followed by the © character.
      starsStat.text = ProfileService.instance.worlds[wd.worldType].GetStars().ToString() + '/' + (wd.levelCount * wd.starsPerLevel).ToString() + '©';
    }
    else {
      starsStat.text = string.Empty;
    }
    starsStat.Commit();

    // levels init
    for (int i = 0; i < wd.levelCount; i++) {				
      // levels must hold at least levelCount objects with a LevelCard, and index i becomes the
      // LevelTypes value.
      levels[i].GetComponent<LevelCard>().Init(wd, levelsCamera, (LevelTypes)i, map);
    }			
  }
}
