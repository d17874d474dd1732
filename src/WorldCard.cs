/*
 * A world entry on the map whose selection hands its worldDefinition to map.ToWorld; both fields
 * are hidden from the Inspector, so code must set them first.
 */
using UnityEngine;

class WorldCard : BaseBehaviour {
  [HideInInspector]
  public WorldDefinition worldDefinition;
  public tk2dSprite	sprite;
  public tk2dTextMesh worldName;
  public tk2dTextMesh starsStat;
  public tk2dButton	button;
  public MouseEventReceiver mouseEventReceiver;
  [HideInInspector]
  public Map map;

  public void OnWorldSelect() {
    map.ToWorld(worldDefinition);
  }
}
