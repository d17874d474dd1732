using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;

/// <summary>
/// What the battle needs beyond LevelScene: the tower, bullet, trace and effect prefabs, the two
/// tower menus, and the HUD's supply icons, built as their prefabs and the scene would hold them;
/// and the player's presses, sent as MouseDispatcher sends them.
/// </summary>
static class CombatScene
{
	static tk2dSpriteCollectionData sprites;

	/// <summary>
	/// Registers the prefabs, starts the level (paused at its first wave) for a player who has seen
	/// every hint (a hint pauses the game until closed), and adds the supply icons.
	/// </summary>
	public static NewLevelManager Start(WorldTypes world, LevelTypes level)
	{
		foreach (BaseTutorial tutorial in ProfileService.instance.tutorialData.tutorials)
			tutorial.finished = true;
		RegisterPrefabs();
		NewLevelManager levelManager = LevelScene.Start(world, level);
		SupplyIcons();
		Engine.Step(1);
		return levelManager;
	}

	static void RegisterPrefabs()
	{
		sprites = new GameObject("CombatSprites").AddComponent<tk2dSpriteCollectionData>();
		List<tk2dSpriteDefinition> names = new List<tk2dSpriteDefinition> { new tk2dSpriteDefinition { name = "" } };
		foreach (string name in new[] { "towers_3_01", "towers_3_02", "towers_3_03", "towers_0_01", "towers_0_02", "towers_0_03", "ExpMax",
			"bullet_shooter", "bullet_machinegun", "bullet_flamethrower", "bullet_armyflame", "bullet_sniper", "bullet_rifle", "bullet_rocketman", "bullet_airrocket", "bullet_enemy",
			"buy_enable", "buy_disable", "buy_ok", "buy_locked", "tower_button_24", "tower_button_25", "1", "2",
			"ShopIcon_Turquoise", "ShopIcon_Green", "ShopIcon_Yellow", "ShopIcon_Purple", "supply_normal", "supply_gray", "supply_disable" })
			names.Add(new tk2dSpriteDefinition { name = name });
		sprites.spriteDefinitions = names.ToArray();
		Object.DontDestroyOnLoad(sprites.gameObject);

		Resources.Register("Rifleman", Tower<RiflemanTower>("Rifleman", UpgradeTypes.shooter));
		Resources.Register("Flamethrower", Tower<FlamethrowerTower>("Flamethrower", UpgradeTypes.flamethrower));
		Resources.Register("Ack_Ack", Tower<AckAckTower>("Ack_Ack", UpgradeTypes.sniper));
		CannonTower cannon = Tower<CannonTower>("Cannon", UpgradeTypes.rocketman).GetComponent<CannonTower>();
		cannon.bulletOffset = new List<Vector2>(new Vector2[8]);
		Resources.Register("Cannon", cannon.gameObject);

		GameObject bullet = Engine.Prefab("TowerBullet");
		bullet.AddComponent<MeshRenderer>();
		bullet.AddComponent<TowerBullet>().sprite = Sprite(bullet);
		Resources.Register("TowerBullet", bullet);

		GameObject enemyBullet = Engine.Prefab("EnemyBullet");
		EnemyBullet shell = enemyBullet.AddComponent<EnemyBullet>();
		shell.sprite = Sprite(enemyBullet);
		shell.flyingEffect = "";
		shell.landingEffect = "";
		Resources.Register("EnemyBullet", enemyBullet);

		GameObject trace = Engine.Prefab("Trace");
		Sprite(trace);
		Trace traceScript = trace.AddComponent<Trace>();
		traceScript.fadeTime = 0.2f;
		traceScript.bloodEffectPrefabs = new List<GameObject>(new GameObject[11]);
		Resources.Register("Trace", trace);

		foreach (string effect in new[] { "Healing", "BaseGlow", "BaseSparcles", "EnemyBurning", "SupplySelection" })
			Resources.Register(effect, Effect(effect));

		TowerPlaceMenu();
		TowerMenu();
	}

	/// <summary>A tower prefab of the given kind at Level_1, with the parts BaseTower drives.</summary>
	static GameObject Tower<T>(string name, UpgradeTypes type) where T : BaseTower
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<BoxCollider>();
		T tower = go.AddComponent<T>();
		tower.type = type;
		tower.level = UpgradeLevels.Level_1;
		tower.mouseEventReceiver = go.AddComponent<MouseEventReceiver>();
		tower.attackSoundName = "tower_shot";
		tower.fastAttackSoundName = "tower_shot_fast";
		tower.radius = Sprite(Program.Child(go, "Radius"));
		tower.strap = Sprite(Program.Child(go, "Strap"));
		tower.substrate = Sprite(Program.Child(go, "Substrate"));
		tower.healthBar = Program.Child(go, "HealthBar").AddComponent<tk2dUIProgressBar>();
		tower.expBar = Program.Child(go, "ExpBar").AddComponent<tk2dUIProgressBar>();
		tower.expBar.clippedSpriteBar = Program.Child(tower.expBar.gameObject, "Bar").AddComponent<tk2dClippedSprite>();
		tower.expBar.clippedSpriteBar.SetSprite(sprites, "ExpMax");
		tower.expBar.gameObject.SetActive(false);
		tower.levelUp = Program.Child(go, "LevelUp");
		tower.levelUp.SetActive(false);
		tower.grave = Program.Child(go, "Grave");
		tower.grave.SetActive(false);
		tower.place = Program.Child(go, "Place");
		Sprite(tower.place);
		tower.effect = Program.Child(go, "Muzzle").AddComponent<AttackEffect>(); // where bullets leave, per direction
		tower.effect.effectOffset = new List<Vector2>(new Vector2[8]);
		tower.effect.onlyForOffsets = true;
		tower.animation = Program.Child(go, "Animation");
		Sprite(tower.animation);
		tk2dSpriteAnimation library = tower.animation.AddComponent<tk2dSpriteAnimation>();
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (string state in new[] { "Idle", "Move", "Attack", "Death" })
			foreach (int direction in new[] { 0, 45, 90, 135, 180 })
				clips.Add(new tk2dSpriteAnimationClip { name = state + direction, frames = new tk2dSpriteAnimationFrame[6], fps = 20, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once });
		library.clips = clips.ToArray();
		tower.animation.AddComponent<tk2dSpriteAnimator>().Library = library;
		tower.animation.AddComponent<IsometricAnimation>();
		return go;
	}

	/// <summary>An effect prefab: a particle system played through an EffectsController.</summary>
	static GameObject Effect(string name)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<MeshRenderer>(); // the particles' renderer
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		particles.duration = 10;
		particles.startLifetime = 1;
		go.AddComponent<EffectsController>().particleSys = new List<ParticleSystem> { particles };
		return go;
	}

	/// <summary>The build menu of a tower place: one buy button per tower kind.</summary>
	static void TowerPlaceMenu()
	{
		GameObject go = Engine.Prefab("ui.window.TowerTargetPlaceMenu");
		TargetTowerMenuPanelController controller = go.AddComponent<TargetTowerMenuPanelController>();
		TargetTowerMenu menu = go.AddComponent<TargetTowerMenu>();
		menu.windowController = controller;
		controller.mainWindowScript = menu;
		menu.riflemanButton = BuyButton(go, UpgradeTypes.shooter, "Rifleman");
		menu.flamethrowerButton = BuyButton(go, UpgradeTypes.flamethrower, "Flamethrower");
		menu.cannonButton = BuyButton(go, UpgradeTypes.rocketman, "Cannon");
		menu.ackAckButton = BuyButton(go, UpgradeTypes.sniper, "Ack_Ack");
		Resources.Register("ui.window.TowerTargetPlaceMenu", go);
	}

	static GameObject BuyButton(GameObject menu, UpgradeTypes type, string prefabName)
	{
		GameObject go = Program.Child(menu, prefabName + "Button");
		go.AddComponent<BoxCollider>();
		BuyTowerScreenButton button = go.AddComponent<BuyTowerScreenButton>();
		button.towerType = type;
		button.prefabName = prefabName;
		button.sprite = Sprite(go);
		button.enableName = "buy_enable";
		button.disableName = "buy_disable";
		button.okName = "buy_ok";
		button.lockedName = "buy_locked";
		button.mouseEventReceiver = go.AddComponent<MouseEventReceiver>();
		button.priceBlock = Program.Child(go, "PriceBlock");
		button.priceLabel = Program.Child(button.priceBlock, "Price").AddComponent<tk2dTextMesh>();
		return go;
	}

	/// <summary>The menu of a built tower: repair, sell and two upgrade buttons.</summary>
	static void TowerMenu()
	{
		GameObject go = Engine.Prefab("ui.window.TowerMenu");
		TowerMenuPanelController controller = go.AddComponent<TowerMenuPanelController>();
		TowerMenu menu = go.AddComponent<TowerMenu>();
		menu.windowController = controller;
		controller.mainWindowScript = menu;
		menu.sellButton = Program.Child(go, "SellButton");
		menu.toMaxExpButton = Program.Child(go, "ToMaxExpButton");
		GameObject repair = Program.Child(go, "RepairButton");
		repair.AddComponent<BoxCollider>();
		menu.repairSprite = Sprite(repair);
		menu.repairPrice = Program.Child(repair, "Price").AddComponent<tk2dTextMesh>();
		menu.sellPrice = Program.Child(menu.sellButton, "Price").AddComponent<tk2dTextMesh>();
		menu.updateButtons = new TowerMenuUpdateButton[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject update = Program.Child(go, "UpdateButton" + i);
			TowerMenuUpdateButton button = update.AddComponent<TowerMenuUpdateButton>();
			button.sprite = Sprite(update);
			button.backColorSprite = Sprite(Program.Child(update, "Back"));
			button.label = Program.Child(update, "Price").AddComponent<tk2dTextMesh>();
			menu.updateButtons[i] = button;
		}
		Resources.Register("ui.window.TowerMenu", go);
	}

	/// <summary>The HUD's four supply icons, as the Level scene holds them beside the BonusController.</summary>
	static void SupplyIcons()
	{
		BonusController bonusController = GameService.instance.bonusController;
		bonusController.effectName = "SupplySelection";
		foreach (BonusTypes type in new[] { BonusTypes.Repair, BonusTypes.Ressurection, BonusTypes.Freeze, BonusTypes.Meteor })
		{
			GameObject go = new GameObject(type + "Icon");
			go.SetActive(false);
			go.transform.parent = GameService.instance.screenUIController.transform;
			go.AddComponent<BoxCollider>();
			ScreenBonusIcon icon = go.AddComponent<ScreenBonusIcon>();
			icon.parent = bonusController;
			icon.bonusType = type;
			icon.sprite = go.AddComponent<tk2dSprite>();
			icon.sprite.SetSprite(sprites, "supply_normal");
			icon.normalIconName = "supply_normal";
			icon.grayIconName = "supply_gray";
			icon.disableIconName = "supply_disable";
			icon.countLabel = LevelScene.Child(go, "Count").AddComponent<tk2dTextMesh>();
			icon.lockObject = LevelScene.Child(go, "Lock");
			icon.plusObject = LevelScene.Child(go, "Plus");
			go.SetActive(true);
		}
	}

	/// <summary>The supply icon of the type in the HUD.</summary>
	public static ScreenBonusIcon Icon(BonusTypes type)
	{
		foreach (ScreenBonusIcon icon in Object.FindObjectsOfType<ScreenBonusIcon>())
			if (icon.bonusType == type)
				return icon;
		return null;
	}

	/// <summary>A press and release on the receiver, as MouseDispatcher passes a click to it and to the listeners.</summary>
	public static void Click(MouseEventReceiver receiver)
	{
		Vector3 screen = receiver.transform.position + new Vector3(512, 384, 0);
		receiver.MouseDownReceive(receiver.transform.position);
		if (MouseDispatcher.instance.onMouseDown != null)
			MouseDispatcher.instance.onMouseDown(0, screen, receiver);
		receiver.MouseUpReceive(receiver.transform.position);
		receiver.ClickReceive(receiver.transform.position);
		if (MouseDispatcher.instance.onMouseUp != null)
			MouseDispatcher.instance.onMouseUp(0, screen, receiver);
	}

	/// <summary>A press on the map at a world point where no object takes it.</summary>
	public static void Tap(Vector3 world)
	{
		if (MouseDispatcher.instance.onMouseDown != null)
			MouseDispatcher.instance.onMouseDown(0, world + new Vector3(512, 384, 0), null);
	}

	/// <summary>A tower of the prefab put on the place as the level puts a saved tower back (NewLevelManager.Init).</summary>
	public static BaseTower PlaceTower(TowerTargetPlace place, string prefab)
	{
		GameObject go = Object.Instantiate(Resources.Load(prefab)) as GameObject;
		go.transform.position = place.transform.position;
		BaseTower tower = go.GetComponent<BaseTower>();
		tower.Set(place, true);
		return tower;
	}

	/// <summary>
	/// An enemy of the type made by the wave manager as a wave makes it (on path 0, with wave 0's
	/// first subwave), standing at the position with the given distance gone along its path.
	/// </summary>
	public static EnemyUnit Enemy(NewLevelManager level, EnemyType type, float distance, Vector3 position)
	{
		EnemyUnit unit = level.waveManager.CreateUnit(type, false);
		unit.Init(level.waveManager.waves[0].subWaves[0], type, level.waveManager.Splines[0], false);
		unit.distance = distance;
		unit.transform.position = position;
		unit.state = EnemyUnitState.Idle;
		level.waveManager.AddUnit(unit);
		return unit;
	}

	/// <summary>Runs frames until the condition holds (at most the given number); returns the frames run.</summary>
	public static int StepUntil(System.Func<bool> condition, int maxFrames)
	{
		int frames = 0;
		while (!condition() && frames < maxFrames)
		{
			Engine.Step(1);
			frames++;
		}
		return frames;
	}

	static tk2dSprite Sprite(GameObject go)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(sprites, 0);
		return sprite;
	}
}
