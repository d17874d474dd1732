/*
 * Process-wide game state held by a lazily created singleton: the current game mode, a pause
 * depth, and shared managers and descriptor collections. Pause and WindowPause each raise the
 * pause depth and push the mode they replace. Play lowers the depth and restores the pushed modes
 * one by one, returning to Play and clearing the stack once the depth reaches zero. Every mode
 * change goes through the private setter, so the GameModeChanged event fires each time. Descriptor
 * collections, the dissolvings manager and tournament data are built on first access and then
 * reused.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

class GameService
{
    /// <summary>
    /// Modes that were active before each still-open pause, restored in reverse order by Play.
    /// </summary>
    private Stack<GameModes> modesStack = new Stack<GameModes>();
    /// <summary>
    /// Number of pause calls not yet matched by Play; it is clamped so it never stays below zero.
    /// </summary>
    private int pauseCounter = 0;
    static private GameService _instance = null;
    static public GameService instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameService();
            return _instance;
        }
    }
    private GameModes _mode;
    public GameModes mode
    {
        get
        {
            return _mode;
        }
        // Only code in this class can change the mode, and every assignment fires GameModeChanged,
        // even when the value is unchanged.
        private set
        {
            _mode = value;
            EventDispatcher.instance.FireEvent(EventTypes.GameModeChanged);
        }
    }

    /// <summary>
    /// Requires timeManager to be assigned before the first call.
    /// </summary>
    static public float GameDeltaTime()
    {
        return instance.timeManager.LastDeltaTime;
    }

    private MainWorkflow _mainWorkflow;
    public MainWorkflow mainWorkflow
    { 
        get
        {
            return _mainWorkflow;
        }
        set
        {
            _mainWorkflow = value;
        }
    }

    private DissolvingsManager _dissolvingsManager = null;
    public DissolvingsManager dissolvingsManager
    { 
        get
        {
            if (_dissolvingsManager == null)
            {
                _dissolvingsManager = new DissolvingsManager();
            }
            return _dissolvingsManager;
        }        
    }
    
    public TimeManager timeManager { get; set;}
    public NewLevelManager levelManager { get; set; }
    public SoundManager soundManager;
    public EffectManager effectManager;
    public ScreenUIController screenUIController;
    public BonusController bonusController;
    
    
    private ShopDescriptionCollection _shopDescriptorCollection = null;
    public ShopDescriptionCollection shopDescriptorCollection
    { 
        get
        {
            if (_shopDescriptorCollection == null)
            {
                _shopDescriptorCollection = new ShopDescriptionCollection();
            }
            return _shopDescriptorCollection;
        }
    }
    
    
    private WorldsDescriptorCollection _worldDescriptorCollection = null;
    public WorldsDescriptorCollection worldDescriptorCollection
    { 
        get
        {
            if (_worldDescriptorCollection == null)
            {
                _worldDescriptorCollection = new WorldsDescriptorCollection();
            }
            return _worldDescriptorCollection;
        }
    }
    
    private EnemyUnitDescriptorCollection _enemyUnitDescriptorCollection = null;
    public EnemyUnitDescriptorCollection enemyUnitDescriptorCollection
    {
        get
        {
            if (_enemyUnitDescriptorCollection == null)
            {
                _enemyUnitDescriptorCollection = new EnemyUnitDescriptorCollection();
            }
            return _enemyUnitDescriptorCollection;
        }
    }
    
    private TournData _tournData = null;
    public TournData tournData
    {
        get
        {
            if (_tournData == null)
            {
                // Read from XML once on first access; later reads return the same object.
                _tournData = TournXMLReader.Read();
            }
            return _tournData;
        }
    }
    
    public Bastion bastion { get; set;}
    
    /// <summary>
    /// Example: two Pause calls push Play, then Pause, and leave the depth at 2. The first Play
    /// drops the depth to 1 and pops Pause. The second drops it to 0, sets Play and clears the
    /// stack. A Play with no open pause also lands here and fires GameUnpaused again.
    /// </summary>
    public void Play()
    {
        --pauseCounter;
        if(pauseCounter <= 0)
        {
            pauseCounter = 0;
            CommonEvents.GameUnpaused();
            mode = GameModes.Play;
            modesStack.Clear();
        }
        else
        {
            mode = this.modesStack.Pop();
        }
    }
    /// <summary>
    /// Zeroes the depth without touching the stack, so the next Play goes to the reset branch and
    /// clears it. An Over mode is kept.
    /// </summary>
    public void ForcePlay()
    {
        Debug.Log("Game unpaused Force Play");
        pauseCounter = 0;
        CommonEvents.GameUnpaused();
        if(mode != GameModes.Over) 
            mode = GameModes.Play;
    }
    
    public void Pause()
    {
        ++pauseCounter;
        modesStack.Push(mode);
        mode = GameModes.Pause;
        CommonEvents.GamePaused();
    }
	
	/// <summary>
	/// Same bookkeeping as Pause but with the WindowPause mode, so a matching Play restores the
	/// mode from before the window.
	/// </summary>
	public void WindowPause()
    {
        ++pauseCounter;
        modesStack.Push(mode);
        mode = GameModes.WindowPause;
        CommonEvents.GamePaused();
    }
}
