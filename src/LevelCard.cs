/*
 * Sets up one level button on the world map from the saved profile and opens the level briefing
 * window when it is clicked. Init picks the sprite and whether the button can be clicked from the
 * level's saved state. Click opens the briefing and listens for it to close, so the map camera can
 * be switched back on.
 */
using UnityEngine;
using System.Linq;

class LevelCard : BaseBehaviour {

  public WorldDefinition worldDefinition;
	public LevelTypes level;
  public Camera mapCamera;
  public tk2dSprite sprite;
  public tk2dButton button;
  public tk2dTextMesh levelLabel;
  WindowPanelController wpc;
  Map map;

  public void Init(WorldDefinition wd, Camera camera, LevelTypes _level, Map _map) {
    mapCamera = camera;
    map = _map;

    worldDefinition = wd;
    button.viewCamera = camera;
    level = _level;

    // First throws if the profile's world has no entry for this level type.
    LevelData ld = ProfileService.instance.worlds[worldDefinition.worldType].levels.AsEnumerable().First(a => a.levelType == level);
    if (!ld.opened) {
      // Suffix 1 is the locked look, and 2 to 5 are unplayed, bronze, silver and gold; locked
      // cards also get their collider turned off, so they take no clicks.
      sprite.SetSprite(worldDefinition.levelSpritePrefix + "1");
      button.collider.enabled = false;
    }
    else {
      switch (ld.levelResult)
      {
        case LevelResult.None:
          sprite.SetSprite(worldDefinition.levelSpritePrefix + "2");
          sprite.Blick();
          break;
        // бронза
        case LevelResult.Bronze:
          sprite.SetSprite(worldDefinition.levelSpritePrefix + "3");
          break;
        // серебро
        case LevelResult.Silver:
          sprite.SetSprite(worldDefinition.levelSpritePrefix + "4");
          break;
        // золото
        case LevelResult.Gold:
          sprite.SetSprite(worldDefinition.levelSpritePrefix + "5");
          break;
      }
      button.collider.enabled = true;
    }
    
    levelLabel.gameObject.SetActive(true);
  }

  public void Click() {
    wpc = WindowManager.instance.OpenWindow(WindowTypes.LevelStart);
    LevelStartMenu lsm = wpc.mainWindowScript as LevelStartMenu;
    lsm.Init(worldDefinition.worldType, level);

    // wpc is kept so the handler can unsubscribe itself from the same controller.
    wpc.onChangeState += BriefingClosedHandler;
  }

  public void BriefingClosedHandler(bool _isOpened, bool _isShown) {
    if (!_isOpened) {
      mapCamera.enabled = true;
      wpc.onChangeState -= BriefingClosedHandler;
    }
  }
}
