/*
 * Drives scene flow between the main menu, the map and the "Level" scene from one MonoBehaviour
 * that persists across scene loads. Leaving a level sets a loadType intent and reloads StartScene;
 * OnLevelWasLoaded then reads and resets that intent and finishes the move by showing the menu or
 * the map. loadedWorld and loadedLevel are set before "Level" is loaded, and ProfileService's
 * currentLevelData and beetweenWavesData decide the next destination and are cleared once read.
 * Menu and map UI are built lazily from Resources prefabs and reused. It also counts play time,
 * saves when focus is lost and opens cheats in builds that enable them.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Marketing.Chartboost;

internal class MainWorkflow : MonoBehaviour
{
	private const string mainMenuPrefab = "ui.main.menu";
	private const string mapPrefab = "ui.map";
	/// <summary>
	/// Cached UI instances; create them through the mainMenu and map properties rather than reading
	/// these fields.
	/// </summary>
	private GameObject _mainMenu;
	private GameObject _map;

	public WorldTypes loadedWorld { get; private set; }
	public LevelTypes loadedLevel { get; private set; }

	public List<WorldDefinition> worlds;

	/// <summary>
	/// Intent for the next StartScene load, set by the From...To... methods just before they reload
	/// StartScene and consumed once by OnLevelWasLoaded.
	/// </summary>
	private StartSceneLoadType loadType;

	private System.Diagnostics.Process proc;

	public tk2dTextMesh statsMesh;

	private int counter = 10;
	private float[] fps = new float[10];

	/// <summary>
	/// Builds the menu on first use. Unity's == null is also true for a destroyed object, so a
	/// fresh copy is made if the old one was destroyed.
	/// </summary>
	GameObject mainMenu
	{
		get
		{
			if (_mainMenu == null)
			{
				_mainMenu = Instantiate(Resources.Load(mainMenuPrefab)) as GameObject;
			}
			return _mainMenu;
		}
	}

	GameObject map
	{
		get
		{
			if (_map == null)
			{
				_map = Instantiate(Resources.Load(mapPrefab)) as GameObject;
			}

			return _map;
		}
	}

	/// <summary>
	/// Unlike the map property this never instantiates, so it returns null until something has
	/// accessed map.
	/// </summary>
	public GameObject GetMap()
	{
		return _map;
	}

	void Awake()
	{
		// Only the first instance registers, survives loads and loads the save. A later copy, from
		// a StartScene reload, destroys itself.
		if (GameService.instance.mainWorkflow == null)
		{

			DontDestroyOnLoad(gameObject);
			GameService.instance.mainWorkflow = this;
			SaveLoader.Load();


		}
		else
			Destroy(gameObject);
	}

	void OnLevelWasLoaded()
	{
		// Only the registered instance may act, so a duplicate that Awake is about to destroy does
		// not run a transition.
		if (GameService.instance.mainWorkflow != this) return;

		// Reset first so that a later scene load without a new intent does not repeat this
		// transition, while a transition that itself reloads StartScene keeps its new intent.
		StartSceneLoadType type = loadType;
		loadType = StartSceneLoadType.Default;
		switch (type)
		{
			case StartSceneLoadType.Default:
				break;
			case StartSceneLoadType.MainMenu:
				ShowMainMenu();
				break;
			case StartSceneLoadType.Map:
				FromLevelToMapComplete();
				break;
			case StartSceneLoadType.TournWindow:
				FromLevelToTournComplete();
				break;
			// NextLevel is set by FromLevelToMapWithLevels and ends in FromLevelToMapIncomplete,
			// which also opens the achievements or shop window; Map ends in
			// FromLevelToMapComplete, which opens no window.
			case StartSceneLoadType.NextLevel:
				FromLevelToMapIncomplete();
				break;
		}
	}

	private void OnEnable()
	{
		// Started by name so that StopCoroutine("AddPlayTime") in OnDisable can stop it.
		StartCoroutine("AddPlayTime");
	}


	private void OnDisable()
	{
		StopCoroutine("AddPlayTime");
	}

	private IEnumerator AddPlayTime()
	{
		// Real time is used, so paused gameplay still counts. Each 15 s step adds 0.25, so
		// AllPlayTime grows by 1 per minute.
		float timeToChange = Time.realtimeSinceStartup + 15;
		while (true)
		{
			if (Time.realtimeSinceStartup > timeToChange && ProfileService.instance != null) {
				ProfileService.instance.StatData.AllPlayTime += 0.25f;
				// Advancing from the old deadline rather than from now lets the count catch up one
				// step per frame after a long stall or while ProfileService was null.
				timeToChange += 15;
			}
			
			yield return null;
		}
	}


	void Start()
	{
		// Calls SplashClosed directly, so startup goes straight to the main menu and starts music
		// without showing a splash.
		SplashClosed();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		proc = System.Diagnostics.Process.GetCurrentProcess();
	}

	void Update()
	{
		if (BuildVersions.Instance.IsCheatsEnabled)
        {
            // Checked every frame, so Cheats.Open is called on each frame the button is held or
            // three fingers touch.
            if(Input.GetButton("Cheats")|| Input.touchCount == 3)
                Cheats.Open();
		}

        if (BuildVersions.Instance.IsCheatsEnabled && Input.GetButton("ReloadXML"))
            Cheats.ReloadLevelXML();
	}

	void ShowSplash()
	{
		GameObject prefab = Instantiate(Resources.Load("ui.splash")) as GameObject;
		Splash splash = prefab.GetComponent<Splash>();

		splash.Show(SplashClosed);
	}

	void SplashClosed()
	{
		ShowMainMenu();
		GameService.instance.soundManager.PlayMusic();
	}

	public void ShowMainMenu()
	{
		GameObject mm = mainMenu;
		mm.SetActive(true);

		GameService.instance.soundManager.SetMusic("music_menu");

        // A due daily gift opens its window instead of any interstitial; otherwise the IAPStore
        // interstitial is requested, plus the MainMenu one in free builds.
        if (ProfileService.instance.dailyGifts.GivePresent())
        {
            WindowPanelController windowCont = WindowManager.instance.OpenWindow(WindowTypes.DailyPresents);
            (windowCont.mainWindowScript as DailyPresents).Init();
        }
        else
        {
            ChartboostManager.Instance.ShowInterstitial(ChartboostSDK.CBLocation.IAPStore);

            if (BuildVersions.Instance.IsFree)
                ChartboostManager.Instance.ShowInterstitial(ChartboostSDK.CBLocation.MainMenu);
        }

		CommonEvents.PlayerPlayAgain.Invoke(ProfileService.instance.everyDayManager.PlayDaysInARow);
	}

	public void FromMainMenuToMap()
	{
		GameObject mp = map;
		mp.SetActive(true);

		Map map_component = mp.GetComponent<Map>();
		map_component.Init();
	}

	public void FromMapToMainMenu()
	{
		GameObject mp = map;
		mp.SetActive(false);

		ShowMainMenu();
	}

	public void FromLevelToMainMenu()
	{        
		// Only the intent is set here; the menu itself is shown by OnLevelWasLoaded after
		// StartScene reloads.
		loadType = StartSceneLoadType.MainMenu;		
		ProfileService.instance.currentLevelData = null;
		EventDispatcher.instance.ClearAll();
		Application.LoadLevel("StartScene");
        ChartboostManager.Instance.ShowInterstitial(ChartboostSDK.CBLocation.IAPStore);

        if (BuildVersions.Instance.IsFree)
            ChartboostManager.Instance.ShowInterstitial(ChartboostSDK.CBLocation.MainMenu);
    }

    public void FromLevelToMapWithLevels()
    {
        GameService.instance.soundManager.SetMusic("music_menu");
        // currentLevelData is left set here because FromLevelToMapIncomplete reads it after the
        // reload to pick the destination.
        loadType = StartSceneLoadType.NextLevel;

        if (ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_Special || ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_6)
        {          
            // For Level_Special and Level_6 the OpenShopBeetweenLevels listener survives the
            // clear; every other level drops all listeners.
            EventDispatcher.instance.ClearAllExcept(EventTypes.OpenShopBeetweenLevels);
		}
        else
        {
            EventDispatcher.instance.ClearAll();
        }

        Application.LoadLevel("StartScene");
    }

    public void FromLevelToMapIncomplete()
    {
        bool keepShopListener = false;

        if (ProfileService.instance.currentLevelData != null)
		{
			keepShopListener = ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_Special || ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_6;

            // Destination rule: a mission that is not a finishingLevel leads to its first
            // openedLevels entry in the same world, e.g. openedLevels[0] = 3 gives loadedLevel
            // (LevelTypes)3. A finishingLevel leads to Level_1 of the world's nextWorld.
            if (!GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].finishingLevel)
                
            {
                loadedWorld = ProfileService.instance.currentLevelData.worldType;
                loadedLevel = (LevelTypes)GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].openedLevels[0];
            }
            else 
            {
                WorldTypes nextWorld = worlds.AsEnumerable().First(a => a.worldType == ProfileService.instance.currentLevelData.worldType).nextWorld;

                if (nextWorld != WorldTypes.None)
                {
                    loadedWorld = nextWorld;
                    loadedLevel = LevelTypes.Level_1;
                }
                else
                {
                    // The last world has no next world, so the player goes to the main menu via
                    // another StartScene reload, and no map or shop is shown here.
                    FromLevelToMainMenu();
                    return;
                }
            }
        }
        // With no currentLevelData the destination is skipped and the map opens at whatever
        // loadedWorld already held.
        GameObject mp = map;
        mp.SetActive(true);

        // Cleared only after the destination and keepShopListener have been read from it.
        ProfileService.instance.currentLevelData = null;

        Map map_component = mp.GetComponent<Map>();
        map_component.Init();
        // First throws if worlds has no entry for loadedWorld, so every reachable world needs a
        // WorldDefinition.
        map_component.ToWorld(worlds.AsEnumerable().First(a => a.worldType == loadedWorld));

        // The listener set is cleared again after the reload, keeping the shop listener for the
        // same two level types as before.
        if (keepShopListener)
            EventDispatcher.instance.ClearAllExcept(EventTypes.OpenShopBeetweenLevels);
        else
            EventDispatcher.instance.ClearAll();


		// Uncollected achievements take priority; the upgrades shop opens only when there are
		// none.
		if (MyAchievementSystem.Instance.GetUncollectedAchievements().Count > 0)
		{
			WindowPanelController achievementsWindow = WindowManager.instance.OpenWindow(WindowTypes.Achievements);
			if (achievementsWindow != null)
				(achievementsWindow.mainWindowScript as AchievementWindow).Init(true);
		}
		else
		{
			WindowPanelController windowCont = WindowManager.instance.OpenWindow(WindowTypes.UpgradesShop);
			(windowCont.mainWindowScript as Shop).InitAfterFinish();
		}
	}

    public void FromLevelToMap()
    {
        GameService.instance.soundManager.SetMusic("music_menu");
        loadType = StartSceneLoadType.Map;
        EventDispatcher.instance.ClearAll();

        Application.LoadLevel("StartScene");
    }

    public void FromLevelToMapComplete()
	{
		if (ProfileService.instance.currentLevelData != null)
		{
			// Same destination rule as FromLevelToMapIncomplete, but the map opens without any
			// follow-up window.
			if (!GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].finishingLevel)
			{
				loadedWorld = ProfileService.instance.currentLevelData.worldType;
				loadedLevel = (LevelTypes)GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].openedLevels[0];
			}
			else
			{
				WorldTypes nextWorld = worlds.AsEnumerable().First(a => a.worldType == ProfileService.instance.currentLevelData.worldType).nextWorld;

				if (nextWorld != WorldTypes.None)
				{
					loadedWorld = nextWorld;
					loadedLevel = LevelTypes.Level_1;
				}
				else
				{
					FromLevelToMainMenu();
					return;
				}
			}
		}

		GameObject mp = map;
		mp.SetActive(true);

		ProfileService.instance.currentLevelData = null;

		Map map_component = mp.GetComponent<Map>();
		map_component.Init();
		map_component.ToWorld(worlds.AsEnumerable().First(a => a.worldType == loadedWorld));
	}

	public void ToLevel(WorldTypes world, LevelTypes level)
	{
		// A saved mid-level state for exactly this world and level lets the player choose between
		// continuing (LoadLevel) and starting fresh (ForgetSavedLevel). A save for any other level
		// is discarded whole.
		if (ProfileService.instance.beetweenWavesData.currentLevelData != null)
		{
			if (ProfileService.instance.beetweenWavesData.currentLevelData.worldType == world
				&& ProfileService.instance.beetweenWavesData.currentLevelData.levelType == level)
			{
				WindowPanelController dialogWindow = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
				(dialogWindow.mainWindowScript as Dialog).Init(LoadLevel, ForgetSavedLevel, DialogTextTypes.ContinuePrev);
			}
			else
			{
				loadedWorld = world;
				loadedLevel = level;
				ProfileService.instance.beetweenWavesData = null;
				Application.LoadLevel("Level");
			}
		}
		else
		{
			loadedWorld = world;
			loadedLevel = level;
			Application.LoadLevel("Level");
		}
	}

	/// <summary>
	/// Keeps beetweenWavesData intact so the level scene can resume from it.
	/// </summary>
	private void LoadLevel()
	{
		loadedWorld = ProfileService.instance.beetweenWavesData.currentLevelData.worldType;
		loadedLevel = ProfileService.instance.beetweenWavesData.currentLevelData.levelType;

		Application.LoadLevel("Level");
	}

	/// <summary>
	/// Clears only the saved level inside beetweenWavesData, then loads the same world and level
	/// from the start.
	/// </summary>
	private void ForgetSavedLevel()
	{
		loadedWorld = ProfileService.instance.beetweenWavesData.currentLevelData.worldType;
		loadedLevel = ProfileService.instance.beetweenWavesData.currentLevelData.levelType;

		ProfileService.instance.beetweenWavesData.currentLevelData = null;
		Application.LoadLevel("Level");
	}
		
	public void ToNextLevel()
	{	  
		// Needs a non-null currentLevelData. Same destination rule as the map transitions, but it
		// loads "Level" directly without going through the map.
		if (!GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].finishingLevel)
        {
            loadedWorld = ProfileService.instance.currentLevelData.worldType;
			loadedLevel = (LevelTypes)GameService.instance.worldDescriptorCollection.GetWorldDescriptor(ProfileService.instance.currentLevelData.worldType).missions[(int)ProfileService.instance.currentLevelData.levelType].openedLevels[0];
		}
        else
        {
            WorldTypes nextWorld = worlds.AsEnumerable().First(a => a.worldType == ProfileService.instance.currentLevelData.worldType).nextWorld;
            
            if (nextWorld != WorldTypes.None)
            {
                loadedWorld = nextWorld;
                loadedLevel = LevelTypes.Level_1;
            }
            else
            {
                FromLevelToMainMenu();
                return;
            }
        }

		EventDispatcher.instance.ClearAll();

		ProfileService.instance.currentLevelData = null;
		Application.LoadLevel("Level");
	}

	public void FromLevelToTourn()
	{
		loadType = StartSceneLoadType.TournWindow;
		EventDispatcher.instance.ClearAll();
		Application.LoadLevel("StartScene");
	}

	private void FromLevelToTournComplete()
	{
		GameObject mp = map;
		mp.SetActive(true);

		ProfileService.instance.currentLevelData = null;

		Map map_component = mp.GetComponent<Map>();
		map_component.Init();
		// Opens the map at the Tournament world regardless of loadedWorld; worlds must contain a
		// Tournament entry or First throws.
		map_component.ToWorld(worlds.AsEnumerable().First(w => w.worldType == WorldTypes.Tournament));
	}

	/// <summary>
	/// loadedWorld and loadedLevel are left as they are, so the same level reloads with no saved or
	/// current level data.
	/// </summary>
	public void RestartLevel()
	{
		EventDispatcher.instance.ClearAll();
		ProfileService.instance.currentLevelData = null;
		ProfileService.instance.beetweenWavesData = null;
		Application.LoadLevel("Level");
	}

	public void FinishLevel()
	{
		GameService.instance.soundManager.SetMusic("music_menu");
		VictoryWindow.InitStats();
		StartCoroutine(FinishLevelCoroutine());
	}

	/// <summary>
	/// All work runs before the single yield, in the frame FinishLevel is called: gameplay pauses,
	/// the level is marked finished and the victory flag is spawned.
	/// </summary>
	IEnumerator FinishLevelCoroutine()
	{
		GameService.instance.Pause();

		ProfileService.instance.currentLevelData.finished = true;

		GameService.instance.screenUIController.HideTopPanel();

		GameObject victory = Instantiate(Resources.Load("ui.flag.victory")) as GameObject;

		victory.GetComponent<FinishLevelFlag>().Init(true);

		yield return null;
	}

	void OnApplicationFocus(bool hasFocus)
	{
		// Pauses on every focus change during play, including when focus returns.
		if (GameService.instance.mode == GameModes.Play)
			GameService.instance.Pause();
		
		// Saves when focus is lost; when focus returns, the daily play-time check runs instead.
		if (!hasFocus)
			SaveLoader.Save();
		else
			ProfileService.instance.everyDayManager.CheckPlayTime();
	}
}
