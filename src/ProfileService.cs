/*
 * Holds the player's saved profile as one process-wide instance marked for DataContract
 * serialization, together with the statistic, currency and per-world records stored inside it. The
 * instance property creates an empty profile on first use. Load installs a deserialized profile,
 * then checks play time, reinitialises achievements, counts the session and raises
 * OnProfileLoaded. Most section getters create their section when its field is null. Each
 * assignment to gold or stars through CommonData saves through SaveLoader and raises a change
 * event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Common;
using SimpleLib;
using Parse;
using ParseRestKit;
using p31.DataContracts;
using Common.GameAppUpdate;
using Common.ABTests;

/// <summary>
/// Файл сейва.
/// </summary>
[Serializable]
[DataContract]
public class ProfileService
{
    [NonSerialized] static ProfileService _instance;
    [DataMember] public Options _options;
    [DataMember] public CommonData _commonData;
    [DataMember] public Dictionary<WorldTypes, WorldData> _worlds;
    [DataMember] StatisticData _statisticData = new StatisticData();
    [DataMember] public PurchasesData _purchasesData;
    [DataMember] public AchievementsData _achievementsData = new AchievementsData();
    [DataMember] public TutorialData _tutorialData = new TutorialData();
    [DataMember] public BeetweenWavesSave _beetweenWavesData;
    /// <summary>
    /// Live state of the level being played. It has no DataMember and is marked NonSerialized, so
    /// it is not written with the save.
    /// </summary>
    [NonSerialized] public CurrentLevelData _currenLevelData;
    [DataMember] public RateMeData _rateMeData;
    [DataMember] public DailyGifts _dailyGifts;
	[DataMember] public EveryDayManager _everyDayManager;

    public static ProfileService instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProfileService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// _instance is set first, so code reached from the following steps and from OnProfileLoaded
    /// listeners sees the loaded profile through instance. The session count is raised before the
    /// listeners run.
    /// </summary>
    public static void Load(ProfileService ps)
	{
		_instance = ps;
		ps.everyDayManager.CheckPlayTime();
		_instance.achievementsData.Reinit();
        _instance.StatData.SessionsCount++;
        CommonEvents.OnProfileLoaded.Invoke();
    }

    [DataMember]
    public StatisticData StatData
    {
        // A save lacking statistics, or a null passed to the setter, is replaced with fresh
        // statistics on the next read.
        get { if (_statisticData == null) { _statisticData = new StatisticData(); } return _statisticData; }
        set { _statisticData = value; }
    }

    public DailyGifts dailyGifts
    {
        get { if (_dailyGifts == null) { _dailyGifts = new DailyGifts(); } return _dailyGifts; }
    }

	public EveryDayManager everyDayManager
	{
		get { if(_everyDayManager == null) { _everyDayManager = new EveryDayManager(); } return _everyDayManager; }
	}

    public Options options
    {
        get { if (_options == null) { _options = new Options(); } return _options; }
    }

    public CommonData commonData
    {
        get { if (_commonData == null) { _commonData = new CommonData(); } return _commonData; }
    }

    public Dictionary<WorldTypes, WorldData> worlds
    {
        get
        {
            if (_worlds == null)
            {
                _worlds = new Dictionary<WorldTypes, WorldData>();
                // The worlds are seeded from GameService's workflow on first read, one WorldData
                // per definition. Two definitions with the same world type would make Add throw
                // ArgumentException.
                foreach (WorldDefinition wd in GameService.instance.mainWorkflow.worlds)
                {
                    _worlds.Add(wd.worldType, new WorldData(wd));
                }
            }
            return _worlds;
        }
    }

    public PurchasesData purchasesData
    {
        get { if (_purchasesData == null) { _purchasesData = new PurchasesData(); } return _purchasesData; }
    }

    public AchievementsData achievementsData
    {
        get { if (_achievementsData == null) { _achievementsData = new AchievementsData(); } return _achievementsData; }
        set { _achievementsData = value; }
    }

    public TutorialData tutorialData
    {
        get { return _tutorialData; }
    }

    public CurrentLevelData currentLevelData
    {
        get { return _currenLevelData; }
        set { _currenLevelData = value; }
    }

    public BeetweenWavesSave beetweenWavesData
    {
        get { if (_beetweenWavesData == null) { _beetweenWavesData = new BeetweenWavesSave(); } return _beetweenWavesData; }
        set { _beetweenWavesData = value; }
    }

    public RateMeData rateMeData
    {
        get { if (_rateMeData == null) { _rateMeData = new RateMeData(); } return _rateMeData; }
    }
    /// <summary>
    /// Replaces the whole singleton, not this object. Gold and achievements are read from the
    /// current instance, the instance getter then creates a new empty profile, and both values are
    /// copied into it. Setting gold saves through SaveLoader, so the reset profile is saved before
    /// OnProfileLoaded fires.
    /// </summary>
    public void HardReset()
    {
        int gold = _instance.commonData.gold;
        AchievementsData achievements = _instance.achievementsData;
        _instance = null;
        instance.achievementsData = achievements;
        instance.commonData.gold = gold;
        CommonEvents.OnProfileLoaded.Invoke();
    }
}

[Serializable]
[DataContract]
public class StatisticData
{
    [DataMember]
    List<string> _purchases;
    [DataMember]
    float _moneySpent;
    [DataMember]
    DateTime _startPLayDate;
    [DataMember]
    public int SessionsCount;
    [DataMember]
    public float AllPlayTime;

    [DataMember]
    Dictionary<string, object> _statistic;

    /// <summary>
    /// A new profile starts at one session, and Load adds one each time a saved profile is
    /// installed. _startPLayDate is the creation time, which is the base for the day and week
    /// counts.
    /// </summary>
    public StatisticData()
    {
        _purchases = new List<string>();
        _startPLayDate = DateTime.Now;
        SessionsCount = 1;

		Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("PurchaseCount", 0);
        dict.Add("MoneySpent", 0);
        dict.Add("DaysFromStart", 0);
        dict.Add("WeeksFromStart", 0);
        dict.Add("ComplitedLevels", 0);
        dict.Add("Sessions", 0);
        dict.Add("AllPlayTime", 0);
        dict.Add("DeviceId", SystemInfo.deviceUniqueIdentifier);
        _statistic = dict;
    }

    /// <summary>
    /// Refreshes the derived entries and returns the dictionary held here, so changes a caller
    /// makes to it alter the stored statistics. Elapsed whole days count from 1: after 10 days and
    /// some hours, DaysFromStart is 11 and WeeksFromStart is 10 / 7 + 1 = 2.
    /// </summary>
    public Dictionary<string, object> GetCommonStatistic()
    {
        _statistic["ComplitedLevels"] = ProfileService.instance.commonData.completedLevels;
        TimeSpan t = DateTime.Now - _startPLayDate;
        _statistic["WeeksFromStart"] = t.Days / 7 + 1;
        _statistic["DaysFromStart"] = t.Days + 1;
        _statistic["Sessions"] = SessionsCount;
        _statistic["AllPlayTime"] = AllPlayTime;
        return _statistic;
    }

    public void AddPurchase(Common.Purchases.PurchaseNames name)
    {
        _purchases.Add(name.ToString());
        // The store's price text is read once "$" is removed, in the device's number and currency
        // format; a price in another format adds nothing to the money spent.
        float price;
        if (float.TryParse(SingletonMonoBehaviour<Common.Purchases.InnAppSystem>.Instance.GetPrice(name, true).Replace("$", string.Empty), NumberStyles.Currency, CultureInfo.CurrentCulture, out price))
            _moneySpent += price;
        _statistic["MoneySpent"] = _moneySpent;
        // PurchaseCount is the length of the purchase list, so repeated purchases of the same item
        // each count.
        _statistic["PurchaseCount"] = _purchases.Count;
    }
}

[Serializable]
[DataContract]
public class CommonData
{
    /// <summary>
    /// Reads and writes go through the XorInt wrapper's Value. Each assignment saves the whole
    /// profile and raises StarsMoneyChanged with the new value, even when the value is unchanged.
    /// </summary>
    public int stars
    {
        get { return _stars.Value; }
        set
        {
            _stars.Value = value;
            SaveLoader.Save();
            CommonEvents.StarsMoneyChanged.Invoke(value);
        }
    }

    public int gold
    {
        get { return _gold.Value; }
        set
        {
            _gold.Value = value;
            SaveLoader.Save();
            CommonEvents.GoldMoneyChanged.Invoke(value);
        }
    }

    [DataMember]
    public BaseTowerDefinition[] heroTowers = new BaseTowerDefinition[4];


	[DataMember]
	public Common.XorMembers.XorInt _stars = new Common.XorMembers.XorInt(0, 0x4EEB);

	[DataMember]
	public Common.XorMembers.XorInt _gold = new Common.XorMembers.XorInt(50, 0x4EEB);
    public int completedLevels
    {
        get
        {
            int result = 0;
            // Counts across the worlds of the global profile rather than this object. A level
            // counts once its result is anything other than None.
            foreach (WorldData d in ProfileService.instance.worlds.Values)
            {
                foreach (LevelData lev in d.levels)
                {
                    if (lev.levelResult != LevelResult.None) result++;
                }
            }
            return result;
        }
    }

    [DataMember]
    public bool ressurectionBonusPackShowed { get; set; }

    /// <summary>
    /// The balance is compared first, so a count above it fails and leaves stars untouched. On
    /// success the setter saves and raises the change event. A count of 0 always succeeds.
    /// </summary>
    public bool TrySpendStars(int count)
    {
        if (this.stars >= count)
        {
            this.stars -= count;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Follows the same rule for gold: with 50 gold, a count of 60 returns false, while 50 returns
    /// true and leaves 0.
    /// </summary>
    public bool TrySpendGold(int count)
    {
        if (this.gold >= count)
        {
            this.gold -= count;
            return true;
        }
        return false;
    }
}

[Serializable]
[DataContract]
public class WorldData
{
    [DataMember]
    public string worldName;
    [DataMember]
    public WorldTypes worldType;
    [DataMember]
    public bool opened;
    [DataMember]
    public List<LevelData> levels;

    /// <summary>
    /// Creates one LevelData per level, casting the loop index to LevelTypes, so level i of the
    /// definition pairs with LevelTypes value i; every world starts opened.
    /// </summary>
    public WorldData(WorldDefinition wd)
    {
        levels = new List<LevelData>();
        this.worldName = wd.worldName;
        this.worldType = wd.worldType;
        this.opened = true;
        for (int i = 0; i < wd.levelCount; i++)
        {
            levels.Add(new LevelData((LevelTypes)i, wd.worldType));
        }
    }

    /// <summary>
    /// Both totals are recomputed from the levels on every call: score sums the level scores, and
    /// GetStars sums the level awards.
    /// </summary>
    public int score
    {
        get
        {
            int s = 0;

            foreach (LevelData ld in levels)
            {
                s += ld.score;
            }

            return s;
        }
    }

    public int GetStars()
    {
        int stars = 0;
        foreach (var item in levels)
        {
            stars += item.award;
        }
        return stars;
    }
}
