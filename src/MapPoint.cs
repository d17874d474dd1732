/*
 * Toggles a map marker between two named sprites on the same sprite component.
 */
using UnityEngine;

class MapPoint : BaseBehaviour {

  public tk2dSprite sprite;
  public string switchOnSpriteName;
  public string switchOffSpriteName;

  public void Switch(bool on) {
    if (on) {
      sprite.SetSprite(switchOnSpriteName);
    }
    else {
      sprite.SetSprite(switchOffSpriteName);
    }
  }
}
