using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;

/// <summary>
/// The Level scene as its scene file and prefabs would give it: the scene singletons with their
/// fields, the enemy prefabs of the shipped unit types, the map prefab of the mission and the
/// HUD prefabs. Start carries a MainWorkflow over from StartScene, as the host builds it, and
/// enters the level through MainWorkflow.ToLevel.
/// </summary>
static class LevelScene
{
	static tk2dSpriteCollectionData hudSprites;

	/// <summary>
	/// Loads the level and runs the two frames that build the scene and run NewLevelManager.Start;
	/// the level then stands paused at its first wave, or at the saved wave when the player
	/// continues a between-waves save of it. Returns the scene's NewLevelManager.
	/// </summary>
	public static NewLevelManager Start(WorldTypes world, LevelTypes level)
	{
		RegisterPrefabs(world, level);
		Engine.RegisterScene("Level", Build);
		MainWorkflow workflow = Workflow();
		CurrentLevelData saved = ProfileService.instance.beetweenWavesData.currentLevelData;
		bool asked = saved != null && saved.worldType == world && saved.levelType == level;
		if (asked)
			TestGame.DialogWindow(new DialogText(DialogTextTypes.ContinuePrev, "dialog_continue_prev"));
		workflow.ToLevel(world, level);
		// A between-waves save of this level makes the game ask whether to continue it; the player does.
		if (asked)
			((Dialog)WindowManager.instance.TopWindow.mainWindowScript).okButton.GetComponent<tk2dButton>().Click();
		Engine.Step(2);
		return GameService.instance.levelManager;
	}

	/// <summary>
	/// The MainWorkflow that StartScene leaves behind (DontDestroyOnLoad), with the worlds as the
	/// host sets them, and StartScene's SoundManager, WindowManager and EffectManager; today's
	/// daily gift is marked taken, so the main menu opens no gift window.
	/// </summary>
	public static MainWorkflow Workflow()
	{
		if (GameService.instance.mainWorkflow != null)
			return GameService.instance.mainWorkflow;
		MainWorkflow workflow = Program.BuildStartScene();
		ProfileService.instance.dailyGifts._previousTimeRewarded = ProfileService.instance.everyDayManager.LastSavedTime;
		return workflow;
	}

	/// <summary>Kills every enemy on the field, as the towers' bullets would.</summary>
	public static void KillAll(NewWaveManager waves)
	{
		foreach (EnemyUnit unit in waves.attackers.ToArray())
			unit.GetDamage(unit.MaxHealth);
	}

	/// <summary>The enemy prefabs of the shipped unit types, the map prefab and the HUD prefabs the level loads.</summary>
	static void RegisterPrefabs(WorldTypes world, LevelTypes level)
	{
		hudSprites = new GameObject("HudSprites").AddComponent<tk2dSpriteCollectionData>();
		hudSprites.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "CircleBtn_red" }, new tk2dSpriteDefinition { name = "CircleBtn_green" } };
		Object.DontDestroyOnLoad(hudSprites.gameObject);

		Resources.Register("Walker", Enemy<WalkerUnit>("Walker", false));
		Resources.Register("DeadGirl", Enemy<WalkerUnit>("DeadGirl", false));
		Resources.Register("Halfwalker", Enemy<HalfwalkerUnit>("Halfwalker", true));
		Resources.Register("HalfDeadGirl", Enemy<HalfwalkerUnit>("HalfDeadGirl", true));
		Resources.Register("Dogwalker", Enemy<DogwalkerUnit>("Dogwalker", false));
		Resources.Register("Toxic", Enemy<ToxicUnit>("Toxic", false));

		GameObject bonusText = Engine.Prefab("EnemyDeathBonus");
		bonusText.AddComponent<EnemyDeathBonusText>().text = bonusText.AddComponent<tk2dTextMesh>();
		Resources.Register("EnemyDeathBonus", bonusText);

		GameObject waveLabel = Engine.Prefab("ui.next.wave.label");
		waveLabel.AddComponent<MeshRenderer>();
		NextWaveIndexLabel label = waveLabel.AddComponent<NextWaveIndexLabel>();
		label.labelTransform = waveLabel.transform;
		label.label = waveLabel.AddComponent<tk2dTextMesh>();
		Resources.Register("ui.next.wave.label", waveLabel);

		TooltipPrefab();

		Resources.Register("ui.flag.victory", Flag("ui.flag.victory"));
		Resources.Register("ui.flag.gameover", Flag("ui.flag.gameover"));

		MissionDescriptor mission = GameService.instance.worldDescriptorCollection.GetWorldDescriptor(world).missions[(int)level];
		Resources.Register(mission.mapPrefabName, Map(mission));
	}

	/// <summary>The tutorials' tip, "ui.tooltip": its label and two arrows.</summary>
	internal static void TooltipPrefab()
	{
		GameObject go = Engine.Prefab("ui.tooltip");
		Tooltip tooltip = go.AddComponent<Tooltip>();
		tooltip.label = go.AddComponent<tk2dTextMesh>();
		tooltip.topArrow = Program.Child(go, "TopArrow").transform;
		tooltip.bottomArrow = Program.Child(go, "BottomArrow").transform;
		Resources.Register("ui.tooltip", go);
	}

	/// <summary>
	/// An enemy prefab: the unit with its animation (clips Idle/Move/Attack/Death in each
	/// direction; Attack and Death play once), sprite and hidden health bar; a shooter gets one
	/// cannon.
	/// </summary>
	static GameObject Enemy<T>(string name, bool shooter) where T : EnemyUnit
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<tk2dSprite>();
		tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (string state in new[] { "Idle", "Move", "Attack", "Death" })
			foreach (int direction in new[] { 0, 45, 90, 135, 180 })
				clips.Add(new tk2dSpriteAnimationClip
				{
					name = state + direction,
					frames = new tk2dSpriteAnimationFrame[10],
					fps = 20,
					wrapMode = state == "Attack" || state == "Death" ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop
				});
		library.clips = clips.ToArray();
		go.AddComponent<tk2dSpriteAnimator>().Library = library;
		go.AddComponent<IsometricAnimation>();
		T unit = go.AddComponent<T>();
		unit.deathEffectName = "";
		unit.damagedEffect = "";
		unit.burningEffectName = "";
		unit.attackEffectsSequencePrefabs = new GameObject[0];
		unit.attackEffectsSequenceDelays = new float[0];

		GameObject bar = Program.Child(go, "HealthBar");
		bar.SetActive(false);
		unit.healthBar = bar.AddComponent<tk2dUIProgressBar>();
		if (shooter)
		{
			EnemyCannon cannon = Program.Child(go, "Cannon").AddComponent<EnemyCannon>();
			cannon.parent = unit;
			unit.cannons.Add(cannon);
		}
		return go;
	}

	static GameObject Flag(string name)
	{
		GameObject go = Engine.Prefab(name);
		FinishLevelFlag flag = go.AddComponent<FinishLevelFlag>();
		flag.sprite = go.AddComponent<tk2dSprite>();
		flag.sprite.color = new Color(1, 1, 1, 0);
		flag.textMesh = go.AddComponent<tk2dTextMesh>();
		flag.EngText = Program.Child(go, "EngText");
		flag.RuText = Program.Child(go, "RuText");
		return go;
	}

	/// <summary>
	/// The map prefab: one EditablePath per path of the mission, on the same points (the editor
	/// points sit at MapOffset from the layout points), and four build spots along path 0.
	/// </summary>
	static GameObject Map(MissionDescriptor mission)
	{
		GameObject map = Engine.Prefab(mission.mapPrefabName);
		foreach (WavePath path in mission.pathes)
		{
			GameObject pathObject = Program.Child(map, "path");
			EditablePath editable = pathObject.AddComponent<EditablePath>();
			editable.Id = path.Id;
			// The first and last points are the ends the reader added to the XML points.
			for (int i = 1; i < path.Points.Count - 1; i++)
			{
				EditablePathPoint point = Program.Child(pathObject, "point").AddComponent<EditablePathPoint>();
				point.OrderNumber = i - 1;
				point.transform.position = new Vector3(path.Points[i].x - editable.MapOffset.x, -path.Points[i].y - editable.MapOffset.y, 0);
			}
		}
		foreach (Vector3 position in new[] { new Vector3(-300, 80, 0), new Vector3(-100, 100, 0), new Vector3(100, -120, 0), new Vector3(300, 60, 0) })
		{
			GameObject placeObject = Program.Child(map, "TowerPlace");
			placeObject.transform.position = position;
			placeObject.AddComponent<BoxCollider>();
			TowerTargetPlace place = placeObject.AddComponent<TowerTargetPlace>();
			place.sprite = placeObject.AddComponent<tk2dSprite>();
			place.mouseEventReceiver = placeObject.AddComponent<MouseEventReceiver>();
		}
		return map;
	}

	/// <summary>The scene's root objects; each singleton registers itself in its Awake.</summary>
	static void Build()
	{
		Camera main = new GameObject("Main Camera").AddComponent<Camera>();
		main.orthographicSize = 384;
		Camera uiCamera = new GameObject("UI Camera").AddComponent<Camera>();
		uiCamera.orthographicSize = 384;
		uiCamera.transform.position = new Vector3(0, 2000, 0);

		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("WindowManager").AddComponent<WindowManager>();
		new GameObject("CamerasManager").AddComponent<CamerasManager>();
		new GameObject("MouseDispatcher").AddComponent<MouseDispatcher>();
		new GameObject("TimeManager").AddComponent<TimeManager>();
		new GameObject("EffectManager").AddComponent<EffectManager>();
		BonusController bonusController = new GameObject("BonusController").AddComponent<BonusController>();

		GameObject bastionObject = new GameObject("Bastion");
		bastionObject.transform.position = new Vector3(512, 0, 0);
		bastionObject.SetActive(false);
		bastionObject.AddComponent<Bastion>().overlay = Child(bastionObject, "Overlay").AddComponent<tk2dSprite>();
		bastionObject.SetActive(true);

		Hud(uiCamera, bonusController);

		GameObject waveObject = new GameObject("WaveManager");
		NewWaveManager waveManager = waveObject.AddComponent<NewWaveManager>();
		waveManager.attackersParent = new GameObject("Attackers").transform;

		GameObject levelObject = new GameObject("LevelManager");
		levelObject.SetActive(false);
		NewLevelManager levelManager = levelObject.AddComponent<NewLevelManager>();
		levelManager.backgroundSprite = Child(levelObject, "Background").AddComponent<tk2dSprite>();
		levelManager.backgroundSprite1 = Child(levelObject, "Background1").AddComponent<tk2dSprite>();
		levelManager.boxSprite = Child(levelObject, "Box").AddComponent<tk2dSprite>();
		levelManager.boxOverlaySprite = Child(levelObject, "BoxOverlay").AddComponent<tk2dSprite>();
		levelManager.waveManager = waveManager;
		levelManager.towerTargetsParent = new GameObject("TowerTargets").transform;
		levelManager.towersParent = new GameObject("Towers").transform;
		levelObject.SetActive(true);
	}

	/// <summary>The HUD: ScreenUIController with its panels, buttons, wave tables and icon templates.</summary>
	static void Hud(Camera uiCamera, BonusController bonusController)
	{
		GameObject hud = new GameObject("HUD");
		hud.SetActive(false);
		ScreenUIController ui = hud.AddComponent<ScreenUIController>();
		ui.uiCamera = uiCamera;
		ui.bonusController = bonusController;
		ui.topPanel = Child(hud, "TopPanel").transform;
		ui.wavesCounterLabel = Child(hud, "WavesCounter").AddComponent<tk2dTextMesh>();
		ui.tournBlock = Child(hud, "TournBlock");
		ui.tournBlock.SetActive(false);
		ui.tournCounter = Child(ui.tournBlock, "TournCounter").AddComponent<tk2dTextMesh>();
		ui.waveBlock = Child(hud, "WaveBlock").transform;

		ResourcesPanel resPanel = Child(hud, "ResourcesPanel").AddComponent<ResourcesPanel>();
		resPanel.healthPanel = Child(resPanel.gameObject, "Health");
		resPanel.moneyPanel = Child(resPanel.gameObject, "Money");
		resPanel.goldPanel = Child(resPanel.gameObject, "Gold");
		resPanel.mCoinPanel = Child(resPanel.gameObject, "MCoin");
		resPanel.healthLabel = Counter(resPanel.healthPanel);
		resPanel.moneyLabel = Counter(resPanel.moneyPanel);
		resPanel.goldLabel = Counter(resPanel.goldPanel);
		resPanel.mCoinLabel = Counter(resPanel.mCoinPanel);
		ui.resPanel = resPanel;

		ui.speedButton = Button(hud, "SpeedButton", hud, "SpeedButtonClick").gameObject;
		ui.playButton = Button(hud, "PlayButton", hud, "PlayButtonClick").gameObject;
		ui.pauseButton = Button(hud, "PauseButton", hud, "PauseButtonClick").gameObject;
		ui.skipWaveButton = Button(hud, "SkipWaveButton", hud, "NextWaveButtonClicked");
		ui.waveProgress = Child(hud, "WaveProgress").AddComponent<tk2dClippedSprite>();

		ui.horizTable = Child(hud, "HorizTable").AddComponent<Table>();
		ui.vertTable = Child(hud, "VertTable").AddComponent<Table>();
		ui.horizTableFly = Child(hud, "HorizTableFly").AddComponent<Table>();
		ui.vertTableFly = Child(hud, "VertTableFly").AddComponent<Table>();
		ui.BoundsParent = Child(hud, "Bounds");
		ui.BoundsParent.AddComponent<BoundsCalculater>();

		foreach (EnemyGroups2 group in System.Enum.GetValues(typeof(EnemyGroups2)))
		{
			GameObject current = Child(ui.horizTableFly.gameObject, "CurrentIcon" + group);
			current.SetActive(false);
			current.AddComponent<tk2dSprite>();
			current.AddComponent<BoxCollider>();
			GameObject arrow = Child(current, "Arrow");
			arrow.AddComponent<tk2dSprite>();
			current.AddComponent<CurrentWaveIconScript>().Arrow = arrow;
			ui.CurrentWaveZombieIconsPrefabs.Add(current);

			GameObject next = Child(ui.horizTable.gameObject, "NextIcon" + group);
			next.SetActive(false);
			next.AddComponent<tk2dSprite>();
			ui.NextWaveZombieIconsPrefabs.Add(next);
		}
		hud.SetActive(true);
	}

	static CounterLabel Counter(GameObject panel)
	{
		GameObject go = Child(panel, "Label");
		CounterLabel counter = go.AddComponent<CounterLabel>();
		counter.textMesh = go.AddComponent<tk2dTextMesh>();
		return counter;
	}

	static tk2dButton Button(GameObject parent, string name, GameObject target, string message)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<tk2dSprite>().SetSprite(hudSprites, "CircleBtn_red");
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.targetObject = target;
		button.messageName = message;
		return button;
	}

	/// <summary>A child of a scene object, in the scene as its parent is.</summary>
	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
