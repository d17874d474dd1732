/*
 * Drives the in-level HUD. It registers itself with the game service, subscribes to wave, kill and
 * build events, and keeps the play, pause and speed button sprites matched to the game mode and
 * time scale. When a wave starts it rebuilds the icon rows for the current and next waves. Update
 * flies current-wave icons to their targets and fades next-wave icons in. Once all sub-waves of
 * the current wave have started, Update opens or closes the skip-wave progress bar. The bar's
 * coroutine and NextWaveButtonClicked both start the next wave, and _progressStats holds the state
 * they share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
internal class ScreenUIController : MonoBehaviour
{
    #region Public members
    public Camera uiCamera;
    public tk2dTextMesh wavesCounterLabel;
    public ResourcesPanel resPanel;
    public HeroesPanel heroesPanel;
    public TargetTowerMenu purchasePanel;
    public MovablePanel heroesMovablePanel;
    public BonusController bonusController;

    public Transform topPanel;

    public GameObject speedButton;
    public GameObject playButton;
    public GameObject pauseButton;
    public GameObject ZombiesIcon;
    public GameObject DogIconIcon;
    public GameObject DemomanIcon;
    public GameObject ToxicIcon;
    public GameObject HulkIcon;
    public GameObject PhoenixIcon;
    public GameObject CrowsIcon;
    public GameObject WingsIcon;
    public GameObject FlyingfatIcon;

    /// <summary>
    /// Prefabs indexed by attacker type cast to int; each next-wave icon is cloned from one of
    /// these.
    /// </summary>
    public List<GameObject> NextWaveZombieIconsPrefabs = new List<GameObject>();
    /// <summary>
    /// Live clones for the next wave, destroyed and rebuilt on each wave start.
    /// </summary>
    List<GameObject> NextWaveZombieIcons = new List<GameObject>();

    public List<GameObject> CurrentWaveZombieIconsPrefabs = new List<GameObject>();
    /// <summary>
    /// Live current-wave icons. Update and the overlap pass pair icon i with FlyingPos[i], so the
    /// wave manager's type, position, angle and time lists must share order and length.
    /// </summary>
    List<GameObject> CurrentWaveZombieIcons = new List<GameObject>();

    public Table horizTable;
    public Table vertTable;

    public Table horizTableFly;
    public Table vertTableFly;

    /// <summary>
    /// Target world positions that current-wave icons fly toward; replaced on each wave start.
    /// </summary>
    List<Vector3> FlyingPos = new List<Vector3>();
    List<float> Angles = new List<float>();
    List<float> StartTimes = new List<float>();
    /// <summary>
    /// Icon flight speed in world units per second.
    /// </summary>
    public float FlySpeed = 200;

    public GameObject tournBlock;
    public Transform waveBlock;
    public tk2dTextMesh tournCounter;
    public tk2dButton skipWaveButton;
    public tk2dClippedSprite waveProgress;

    #endregion

    #region Private serializable fields
    /// <summary>
    /// Holds the profile's killed count taken at each wave start.
    /// </summary>
    private int previousWavesKilled;
    private float _time;

    /// <summary>
    /// Fade level of the next-wave icons; set to 0 at wave start and raised by Update until it
    /// reaches 1.
    /// </summary>
    private float _alpha = 1f;
    /// <summary>
    /// Seconds of time-manager delta the skip bar takes to fill before the next wave starts on its
    /// own.
    /// </summary>
    public float TimeToNextWave = 30f;
    /// <summary>
    /// Skip-bar state: reward scale, elapsed time, running flag, and the wave the bar was last
    /// handled for.
    /// </summary>
    private WaveProgress _progressStats;
    #endregion

    #region Unity lifecycle
    /// <summary>
    /// Step used to spread out current-wave icons whose targets lie within 20 units of each other.
    /// </summary>
    public Vector3 iconOffset = new Vector3(20,0,0);
    /// <summary>
    /// Distance each direction arrow is pushed along its own rotated right axis.
    /// </summary>
    public float ArrowOffset = 60;
    /// <summary>
    /// Its BoundsCalculater element list is refilled with the renderers of newly built icons.
    /// </summary>
    public GameObject BoundsParent;


    /// <summary>
    /// Registering in Awake makes this instance reachable through the game service before Start
    /// methods run.
    /// </summary>
    void Awake()
    {
        GameService.instance.screenUIController = this;
    }

    void Start()
    {
        Debug.Log("Level UI Start");
        // In tournament worlds the tournament block is shown and the wave block shifted 100 units
        // right.
        if (GameService.instance.mainWorkflow.loadedWorld == WorldTypes.Tournament)
        {
            tournBlock.SetActive(true);
            waveBlock.Translate(100, 0, 0);
        }

        // -1 marks that the skip bar has not yet handled any wave, so Update treats the wave
        // manager's current wave as new.
        _progressStats.CurrentWave = -1;

        EventDispatcher.instance.Subscribe(EventTypes.NextWaveStarted, NextWaveStartedHandler);
        EventDispatcher.instance.Subscribe(EventTypes.KilledCountChanged, KilledCountChangedHandler);
        EventDispatcher.instance.Subscribe(EventTypes.BuiltCountChanged, BuiltCountChangedHandler);

        resPanel.Init(true, true, false, true);

        CommonEvents.GamePaused += ChangeButtonsOnPause;
        CommonEvents.GameUnpaused += ChangeButtonsOnLPlay;

        // Pressed and down events go to the same handlers, whose bodies are empty. Up events reset
        // each button's sprite to red, and Update sets the matching one green again each frame.
        speedButton.GetComponent<tk2dButton>().ButtonPressedEvent += SpeedButtonPressed;
        pauseButton.GetComponent<tk2dButton>().ButtonPressedEvent += PauseButtonPressed;
        playButton.GetComponent<tk2dButton>().ButtonPressedEvent += PlayButtonPressed;

        speedButton.GetComponent<tk2dButton>().ButtonDownEvent += SpeedButtonPressed;
        pauseButton.GetComponent<tk2dButton>().ButtonDownEvent += PauseButtonPressed;
        playButton.GetComponent<tk2dButton>().ButtonDownEvent += PlayButtonPressed;

        speedButton.GetComponent<tk2dButton>().ButtonUpEvent += SpeedButtonUp;
        pauseButton.GetComponent<tk2dButton>().ButtonUpEvent += PauseButtonUp;
        playButton.GetComponent<tk2dButton>().ButtonUpEvent += PlayButtonUp;
    }

    public void SpeedButtonPressed(tk2dButton source)
    {
    }

    public void PauseButtonPressed(tk2dButton source)
    { 
    }

    public void PlayButtonPressed(tk2dButton source)
    {
    }

    public void SpeedButtonUp(tk2dButton source)
    {
        speedButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
    }

    public void PauseButtonUp(tk2dButton source)
    { 
        pauseButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
    }

    public void PlayButtonUp(tk2dButton source)
    {
        playButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
    }

    /// <summary>
    /// Changeds the buttons on l play.
    /// </summary>
    void ChangeButtonsOnLPlay()
    {
        // On unpause, a time scale of 3 counts as fast mode and lights the speed button; any other
        // scale lights play. Pause is red either way.
        if (GameService.instance.timeManager.timeScale != 3f)
        {
            speedButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
            playButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
            pauseButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
        }
        else
        {
            speedButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
            playButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
            pauseButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
        }
    }

    /// <summary>
    /// Changeds the buttons on pause.
    /// </summary>
    void ChangeButtonsOnPause()
    {
        // On pause only the pause button is green.
        speedButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
        playButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_red");
        pauseButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
    }

    /// <summary>
    /// Opens the pause menu and casts its main script to PauseMenuController to initialise it;
    /// Escape in LateUpdate also calls this.
    /// </summary>
    public void MenuButtonClick()
    {
        var window = WindowManager.instance.OpenWindow(WindowTypes.PauseMenu);
        ((PauseMenuController)window.mainWindowScript).Init();
    }

    public void SpeedButtonClick()
    {
        // Toggles fast mode. Unless the game is already playing at 3x, it sets 3x and forces play;
        // otherwise it drops to 1x and forces play. For example, pressing while paused at 3x
        // resumes play at 3x.
        if (GameService.instance.timeManager.timeScale != 3f || GameService.instance.mode != GameModes.Play)
        {
            speedButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_green";
            speedButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.timeManager.timeScale = 3f;
            GameService.instance.ForcePlay();
        }
        else
        {
            speedButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_red";
            speedButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.timeManager.timeScale = 1;
            GameService.instance.ForcePlay();
        }
    }

    public void PlayButtonClick()
    {
        // Play resumes at normal speed if the game is paused or fast; only a press while already
        // playing at 1x pauses the game.
        if (GameService.instance.mode != GameModes.Play || GameService.instance.timeManager.timeScale == 3f)
        {
            playButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_green";
            playButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.timeManager.timeScale = 1;
            GameService.instance.ForcePlay();
        }
        else
        {
            playButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_red";
            playButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.Pause();
        }
    }

    public void PauseButtonClick()
    {
        // Any mode other than Pause is paused; pressing again resumes at 1x, so an earlier 3x
        // speed is not kept.
        if (GameService.instance.mode != GameModes.Pause)
        {
            pauseButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_green";
            pauseButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.Pause();
        }
        else
        {
            pauseButton.GetComponent<tk2dButton>().buttonUpSprite = "CircleBtn_red";
            pauseButton.GetComponent<tk2dButton>().UpdateSpriteIds();
            GameService.instance.timeManager.timeScale = 1;
            GameService.instance.ForcePlay();
        }
    }

    /// <summary>
    /// На некоторых мультимедийных экранах нужно выключать верхнюю панель во время паузы.   
    /// </summary>
    public void HideTopPanel()
    {
        topPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// In tournaments the counter shows the current score minus the mission's starting money; other
    /// worlds leave it unchanged.
    /// </summary>
    void KilledCountChangedHandler()
    {
        if (GameService.instance.levelManager.worldDescriptor.worldType == WorldTypes.Tournament)
        {
            tournCounter.text = (ProfileService.instance.currentLevelData.score - GameService.instance.levelManager.missionDescriptor.moneyStart).ToString();
        }
    }

    /// <summary>
    /// Same counter update as for kills, run after a build.
    /// </summary>
    void BuiltCountChangedHandler()
    {
        if (GameService.instance.levelManager.worldDescriptor.worldType == WorldTypes.Tournament)
        {
            tournCounter.text = (ProfileService.instance.currentLevelData.score - GameService.instance.levelManager.missionDescriptor.moneyStart).ToString();
        }
    }


 
    /// <summary>
    /// Runs on each NextWaveStarted event. It updates the wave label, rebuilds current-wave icons
    /// with arrows and target positions, rebuilds next-wave icons starting invisible, spawns the
    /// wave number label, and resets the skip bar.
    /// </summary>
    void NextWaveStartedHandler()
    {
        var waveManager = GameService.instance.levelManager.waveManager;


        // Увеличим счетчик текущей волны
        if (GameService.instance.levelManager.worldDescriptor.worldType == WorldTypes.Tournament)
        {
            // Shows the 1-based wave number. Other worlds add the total, so waveIndex 2 of 10
            // waves gives 3/10.
            wavesCounterLabel.text = (waveManager.waveIndex + 1).ToString();;
        }
        else
        {
            // Обновляем номер волны и максимальное кол-во волн
            wavesCounterLabel.text = (waveManager.waveIndex + 1) + "/" + (waveManager.waves.Count);
        }

        // Icons from the previous wave are destroyed before the list is refilled.
        for (int i = 0; i < CurrentWaveZombieIcons.Count; i++)
            GameObject.Destroy(CurrentWaveZombieIcons[i]);
        CurrentWaveZombieIcons.Clear();

        #region Grid current wave
        // Покажем врагов, которые будут атаковать нас на текущей карте
        var attackersIndexes = waveManager.GetCurrentAttackersTypes();
        // Positions, angles and start times are read as lists parallel to attackersIndexes.
        FlyingPos = waveManager.GetCurrentAttackersPositions();
        Angles = waveManager.GetCurrentAttackersAngles();
        StartTimes = waveManager.GetCurrentAttackersTimes();

        // The layout and bounds lists are cleared and refilled with the new icons; the next-wave
        // section clears the bounds list again before adding its own.
        horizTableFly.allChildren.Clear();
        BoundsParent.GetComponent<BoundsCalculater>().elements.Clear();
        for (int i = 0; i < attackersIndexes.Count; i++)
        {
            // Each icon is cloned from its type's prefab, at the prefab's position and under the
            // prefab's parent. Its collider stays off until Update sees it reach its target.
            GameObject ico = Instantiate(CurrentWaveZombieIconsPrefabs[(int)attackersIndexes[i]], CurrentWaveZombieIconsPrefabs[(int)attackersIndexes[i]].transform.position, CurrentWaveZombieIconsPrefabs[(int)attackersIndexes[i]].transform.rotation) as GameObject;
            ico.transform.parent = CurrentWaveZombieIconsPrefabs[(int)attackersIndexes[i]].transform.parent;
            ico.SetActive(true);
            ico.collider.enabled = false;
            // Each icon gets the start time of its own sub-wave.
            ico.GetComponent<CurrentWaveIconScript>().SetSubWaveStartTime(StartTimes[i]);
            CurrentWaveZombieIcons.Add(ico);
            horizTableFly.allChildren.Add(ico.transform);
            BoundsParent.GetComponent<BoundsCalculater>().elements.Add(ico.renderer);
            var arrow = ico.GetComponent<CurrentWaveIconScript>().Arrow;
            var arrowRot = arrow.transform.localRotation;
            // The arrow is rotated about z by the attacker's angle, then moved ArrowOffset along
            // its rotated right axis, so it sits off the icon in that direction.
            arrowRot.eulerAngles = new Vector3(0,0,Angles[i]);
            arrow.transform.localRotation = arrowRot;
            arrow.transform.position += ArrowOffset* arrow.transform.right;
        }

        // World units per screen pixel for the main orthographic camera; for example, size 384 on
        // a 768-pixel-high screen gives 1.
        float worldHeight = Camera.main.orthographicSize * 2f / Screen.height;
        float ScreenCenter = -(float)Screen.width * worldHeight / 2 + 50;
        // Spreads out targets closer than 20 units. For each i, every later j in range gets the
        // next count n and moves n times iconOffset: right if its x is negative, left otherwise.
        // The sorting order of j and its arrow is raised or lowered by n. With the default offset
        // and three icons at one spot left of zero, i=0 moves j=1 by 20 and j=2 by 40. They are
        // then exactly 20 apart, not under 20, so i=1 moves nothing.
        for (int i = 0; i < FlyingPos.Count; i++)
        {
            int number = 0;
            for (int j = i; j < FlyingPos.Count; j++)
            {
                if(i!=j && Vector3.Distance(FlyingPos[i],FlyingPos[j])<20f)
                {
                    number++;
                    var posess = FlyingPos[j];
                    if (posess.x < 0)
                    {
                        FlyingPos[j] += iconOffset * number;
                        CurrentWaveZombieIcons[j].GetComponent<tk2dSprite>().renderer.sortingOrder += number;
                        int order = CurrentWaveZombieIcons[j].GetComponent<tk2dSprite>().renderer.sortingOrder;
                        CurrentWaveZombieIcons[j].GetComponent<CurrentWaveIconScript>().Arrow.GetComponent<tk2dSprite>().renderer.sortingOrder = order;
                    }
                    else
                    {
                        FlyingPos[j] -= iconOffset * number;
                        CurrentWaveZombieIcons[j].GetComponent<tk2dSprite>().renderer.sortingOrder -= number;
                        int order = CurrentWaveZombieIcons[j].GetComponent<tk2dSprite>().renderer.sortingOrder;
                        CurrentWaveZombieIcons[j].GetComponent<CurrentWaveIconScript>().Arrow.GetComponent<tk2dSprite>().renderer.sortingOrder = order;
                    }
                }
            }
        }

        // Both tables are laid out again after their child lists were refilled.
        horizTableFly.Reposition();
        vertTableFly.Reposition();
        #endregion

        #region Grid next wave
        // Resetting _alpha starts the fade-in that Update runs for the next-wave icons.
        _alpha = 0;
        // Покажем врагов, которые свалятся нам на голову при начале новой волны
        var nextAttackersIndexes = waveManager.GetNextAttackersTypes2();

        for (int i = 0; i < NextWaveZombieIcons.Count; i++)
            GameObject.Destroy(NextWaveZombieIcons[i]);
        NextWaveZombieIcons.Clear();

        horizTable.allChildren.Clear();
        BoundsParent.GetComponent<BoundsCalculater>().elements.Clear();
        for (int i = 0; i < nextAttackersIndexes.Count; i++)
        {
            GameObject ico = Instantiate(NextWaveZombieIconsPrefabs[(int)nextAttackersIndexes[i]], NextWaveZombieIconsPrefabs[(int)nextAttackersIndexes[i]].transform.position, NextWaveZombieIconsPrefabs[(int)nextAttackersIndexes[i]].transform.rotation) as GameObject;
                ico.transform.parent = NextWaveZombieIconsPrefabs[(int)nextAttackersIndexes[i]].transform.parent;
                // Next-wave icons start fully transparent.
                ico.GetComponent<tk2dSprite>().SetAlpha(0);
                ico.SetActive(true);
                NextWaveZombieIcons.Add(ico);
                horizTable.allChildren.Add(ico.transform);
                BoundsParent.GetComponent<BoundsCalculater>().elements.Add(ico.renderer);
        }

        horizTable.Reposition();
        vertTable.Reposition();
        #endregion

        #region NextWaveText

        // Loads the wave label prefab from Resources by name and creates it with the 1-based wave
        // number.
        var nextWave = Instantiate(Resources.Load("ui.next.wave.label")) as GameObject;

        nextWave.GetComponent<NextWaveIndexLabel>().Init(waveManager.waveIndex + 1);

        #endregion

        previousWavesKilled = ProfileService.instance.currentLevelData.killed;


        // The new wave ends any skip window, so the button is hidden and the bar width zeroed.
        // StopAllCoroutines ends WaveProgressGrows but leaves _progressStats.IsInProgress as it
        // was.
        skipWaveButton.gameObject.SetActive(false);
        StopAllCoroutines();
        var temp = waveProgress.ClipRect;
        temp.width = 0;
        waveProgress.ClipRect = temp;
    }

    /// <summary>
    /// Pays for skipping early in proportion to the unused share of the bar. MaxReward 100 at 12 of
    /// 30 seconds gives (int)(100 * 0.6) = 60 money. It then fires SkipWaveButtonPressed, starts
    /// the next wave, and stops the bar.
    /// </summary>
    private void NextWaveButtonClicked()
    {
        int addMoney = (int)(_progressStats.MaxReward * (1 - _progressStats.CurrentTime / TimeToNextWave));
        ProfileService.instance.currentLevelData.money += addMoney;
        EventDispatcher.instance.FireEvent(EventTypes.SkipWaveButtonPressed);

        GameService.instance.levelManager.waveManager.StartNextWave();
        StopProgressBar();
    }

    /// <summary>
    /// A running bar is stopped first, so only one coroutine fills it. The bar is then tied to the
    /// wave manager's current wave, elapsed time resets, and MaxReward becomes half the level's
    /// skip reward.
    /// </summary>
    public void StartProgressBar()
    {
        if(_progressStats.IsInProgress)
        {
            StopProgressBar();
        }

        _progressStats.CurrentWave = GameService.instance.levelManager.waveManager.currentWave;
        _progressStats.IsInProgress = true;
        _progressStats.CurrentTime = 0;
        _progressStats.MaxReward = GameService.instance.levelManager.GetRewardForSkip() / 2;
       
        // Started by name so that StopCoroutine with the same string can end it.
        StartCoroutine("WaveProgressGrows");
        skipWaveButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing unless the bar is running. Otherwise it ends the coroutine, hides the skip
    /// button and empties the bar.
    /// </summary>
    public void StopProgressBar()
    {
        if(_progressStats.IsInProgress)
        {
            StopCoroutine("WaveProgressGrows");
            _progressStats.IsInProgress = false;
            skipWaveButton.gameObject.SetActive(false);
            var temp = waveProgress.ClipRect;
            temp.width = 0;
            waveProgress.ClipRect = temp;
        }
    }

    /// <summary>
    /// Each frame adds the time manager's LastDeltaTime and sets the clip width to elapsed divided
    /// by TimeToNextWave, so 15 of 30 seconds gives 0.5. When time runs out it starts the next wave
    /// itself and clears the running flag.
    /// </summary>
    private IEnumerator WaveProgressGrows()
    {
        var tempRect = waveProgress.ClipRect;
        while(_progressStats.CurrentTime < TimeToNextWave)
        {
            yield return null;
            _progressStats.CurrentTime += GameService.instance.timeManager.LastDeltaTime;
            tempRect.width = _progressStats.CurrentTime/TimeToNextWave;
            waveProgress.ClipRect = tempRect;		
        }
        GameService.instance.levelManager.waveManager.StartNextWave();
        _progressStats.IsInProgress = false;
    }

    /// <summary>
    /// Unsubscribes the static pause events so they stop calling into this object after it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        CommonEvents.GamePaused -= ChangeButtonsOnPause;
        CommonEvents.GameUnpaused -= ChangeButtonsOnLPlay;
    }

	// Update is called once per frame
	void Update() {

        // Each frame the button that matches the current state is set green; the others keep
        // whatever sprite was last set.
        if (GameService.instance.mode == GameModes.Pause)
        {
            pauseButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
        }
        else if (GameService.instance.timeManager.timeScale == 3f && GameService.instance.mode == GameModes.Play)
        {
            speedButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
        }
        else if (GameService.instance.timeManager.timeScale != 3f && GameService.instance.mode == GameModes.Play)
        {
            playButton.GetComponent<tk2dSprite>().SetSprite("CircleBtn_green");
        }

        // Active current-wave icons move toward FlyingPos at FlySpeed per second with their
        // colliders off. Within one frame's step of the target, they snap to it and the collider
        // turns on.
        for (int i = 0; i < CurrentWaveZombieIcons.Count; i++)
        {
            if (CurrentWaveZombieIcons[i].activeSelf)
            {
                var dist = FlyingPos[i] - CurrentWaveZombieIcons[i].transform.position;
                if (dist.magnitude > Time.deltaTime* FlySpeed)
                {
                    CurrentWaveZombieIcons[i].transform.position += dist.normalized * Time.deltaTime * FlySpeed;
                    if (CurrentWaveZombieIcons[i].collider != null && CurrentWaveZombieIcons[i].collider.enabled)
                        CurrentWaveZombieIcons[i].collider.enabled = false;
                }
                else
                {
                    CurrentWaveZombieIcons[i].transform.position = FlyingPos[i];
                    CurrentWaveZombieIcons[i].collider.enabled = true;
                }
            }
        }

        
        // The fade-in adds 0.3 per second, about 3.3 seconds in all. The step that passes 1 is
        // still applied, and the next frame clamps _alpha to 1 without applying it.
        if (_alpha < 1)
        {
            _alpha += Time.deltaTime * 0.3f;
            for (int i = 0; i < NextWaveZombieIcons.Count; i++)
            {
                NextWaveZombieIcons[i].GetComponent<tk2dSprite>().SetAlpha(_alpha);
            }
        }
        else if (_alpha > 1)
        {
            _alpha = 1;
        }

        var waveManager = GameService.instance.levelManager.waveManager;
        // The skip bar is offered only after all sub-waves of the current wave have started. A
        // newly seen wave that is not the last starts the bar. On the last wave a running bar is
        // stopped and that wave is recorded. While sub-waves are still starting, a running bar is
        // stopped.
        if (waveManager.AllSubwavesComplitlyStarted)
        {
            if(_progressStats.CurrentWave != waveManager.currentWave)
            {
                if (waveManager.currentWave < waveManager.waves.Count - 1)
                {
                    StartProgressBar();
                }
                else if(_progressStats.IsInProgress)
                {
                    StopProgressBar();
                    _progressStats.CurrentWave = waveManager.currentWave;
                }
            }
        }
        else if(_progressStats.IsInProgress)
        {
            StopProgressBar();
        }
	}

    /// <summary>
    /// Escape opens the pause menu only when no window is on top.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (WindowManager.instance.TopWindow == null)
            {
                MenuButtonClick();
            }
        }
    }

    #endregion

    /// <summary>
    /// A value type held in a field, so every change goes through _progressStats directly.
    /// </summary>
    struct WaveProgress
    {
        public float MaxReward;
        public float CurrentTime;
        public bool IsInProgress;
        public int CurrentWave;
    }
}
