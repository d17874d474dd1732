/*
 * Fills the level briefing window. It totals the chosen mission's enemies by type, lays out one
 * enemy card per type in a horizontal scroll area, shows the stars already earned and sizes the
 * scroll camera's viewport. Init can run again on the same window, as InitForNextLevel does, so it
 * first clears the old cards and hides all stars before rebuilding. World and level are stored so
 * PlayButtonClick can start that level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

class LevelStartMenu : MainWindowScript {
  Transform	playButton;
  public tk2dButton closeButton;
  public tk2dSprite	star1;
  public tk2dSprite	star2;
  public tk2dSprite	star3;
  public tk2dButton fbButton;
	public tk2dTextMesh fbText;
  public tk2dTextMesh	levelNameText;
	public tk2dTextMesh	tipText;
	public	Camera scrollCamera;
	public Camera mainCamera;
	WorldTypes	worldType;
  LevelTypes	level;
  string	enemyCardPrefab = "ui.enemycard";
  public tk2dUIScrollableArea enemiesScroll;
  public int distance = 150;

  Dictionary<EnemyType, int> enemies;

  public void Init(WorldTypes _worldType, LevelTypes _level) {
    Vector2 nextPosition = new Vector2(0, 0);
    worldType = _worldType;
    level = _level;

    WorldDescriptor	wd = GameService.instance.worldDescriptorCollection.GetWorldDescriptor(worldType);
    // The level enum value is used directly as the index into the world's mission list.
    MissionDescriptor md = wd.missions[(int)level];

    // go through the cards and remove
    EnemyCard[] cards = enemiesScroll.contentContainer.GetComponentsInChildren<EnemyCard>();
    foreach (EnemyCard card in cards)	{
			// Taken out of the content at once, as Destroy waits for the frame end and the
			// length is measured below.
			card.transform.parent = null;
			GameObject.Destroy(card.gameObject);
		}

    // Rebuilt on each call; it maps each enemy type to its total count over every subwave of every
    // wave, so subwaves of 5 and 3 of one type give 8.
    enemies = new Dictionary<EnemyType, int>();

    if (md.missionName != null)
      levelNameText.text = LanguageDispatcher.instance.GetString(md.missionName);

    foreach (Wave waveDescriptor in md.waves) {
      foreach	(SubWave subwaveDescriptor in waveDescriptor.subWaves) {
				if (!enemies.ContainsKey(subwaveDescriptor.type)) {
					enemies.Add(subwaveDescriptor.type, subwaveDescriptor.count);
				}
				else {
					enemies[subwaveDescriptor.type] += subwaveDescriptor.count;
				}
      }
    }
    
    GameObject cardObject = null;
	  bool isBack = true;

    // One card per distinct type, placed distance units apart on x in the dictionary's enumeration
    // order, with backgrounds alternating and the first card using isBack true.
    foreach (EnemyType enemytype in enemies.Keys) {
			cardObject = Instantiate(Resources.Load(enemyCardPrefab)) as GameObject;
			EnemyCard cardDescriptor = cardObject.GetComponent<EnemyCard>();

			// set tip
			tk2dButton pictureButton = cardDescriptor.enemyPicture.GetComponent<tk2dButton>();
			pictureButton.viewCamera = scrollCamera;
			pictureButton.targetObject = tipText.gameObject;
			// Pressing the picture sends a message named TipFor_ plus the type name to the tip
			// text object, which needs a method of that name for each enemy type.
			pictureButton.messageName = "TipFor_" + enemytype.ToString();

			tk2dUIItem pictureItem = cardDescriptor.enemyPicture.GetComponent<tk2dUIItem>();
			pictureItem.SendMessageOnDownMethodName = "TipFor_" + enemytype.ToString();
			pictureItem.sendMessageTarget = tipText.gameObject;

      cardDescriptor.Init(enemytype, enemies[enemytype]);
			cardDescriptor.SetBack(isBack);
			isBack = !isBack;

			// set object
			cardObject.transform.parent = enemiesScroll.contentContainer.transform;
			cardObject.transform.localPosition = nextPosition;
      
      nextPosition.x += distance;
    }

    // Measured after all cards are parented, so the scroll range covers them.
    enemiesScroll.ContentLength = enemiesScroll.MeasureContentLength();

    LevelData levelData = ProfileService.instance.worlds[worldType].levels.AsEnumerable().First(a => a.levelType == level);

    // All stars are hidden first so a reused window drops the previous level's stars; then bronze
    // shows one, silver two and gold three.
    star1.gameObject.SetActive(false);
    star2.gameObject.SetActive(false);
    star3.gameObject.SetActive(false);

    switch (levelData.levelResult) {
      case LevelResult.None:
        break;
      case LevelResult.Bronze:
        star1.gameObject.SetActive(true);
        break;
      case LevelResult.Silver:
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(true);
        break;
      case LevelResult.Gold:
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(true);
        star3.gameObject.SetActive(true);
        break;
    }

		// bg
		scrollCamera.orthographicSize = 416f / mainCamera.aspect;

		// The viewport shrinks by the ratio of the two sizes and stays centred: with main size 320
		// and aspect 1.6, the scroll size is 260, scale is 0.8125 and the rect starts at 0.09375
		// on both axes.
		float scale = scrollCamera.orthographicSize / mainCamera.orthographicSize;
		scrollCamera.rect = new Rect((1 - scale) / 2, (1 - scale) / 2, scale, scale);
  }

  public void InitForNextLevel(WorldTypes _worldType, LevelTypes _level) {
    Init(_worldType, _level);
  }

  public void PlayButtonClick() {
    GameService.instance.mainWorkflow.ToLevel(this.worldType, this.level);
  }

  public void FBButtonClick() {
    fbButton.gameObject.SetActive(false);
    fbText.gameObject.SetActive(false);
  }
}
