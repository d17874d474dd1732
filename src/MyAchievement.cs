/*
 * Represents one achievement: its text, target value, reward and a saved state object fetched from
 * the profile by Type. Progress is written through CurrentValue, which sets Completed once the
 * value reaches KeyValue. Completed raises AchievementDone and opens the achievement window, both
 * only once. GetReward pays the reward once, then marks it taken, which saves the profile. Awake
 * runs the inspector values through Configure.
 */
using UnityEngine;

public class MyAchievement : MonoBehaviour
{
    #region variables/properties

    public string Title;
    public string Description;
    public int KeyValue;
    //required to sync with server
    public string PlatformId;

    public AchievementTypes Type;
    public tk2dSprite Image;
    private AchievementsData.AchievementState _state;
    public AchievementsData.AchievementState State
    {
        // The state is looked up on first read and kept; assigning through the public setter
        // replaces it.
        private get
        {
            if (_state == null)
            {
                _state = ProfileService.instance.achievementsData.GetAchievementState(Type);
            }
            return _state;
        }
        set { _state = value; }
    }

    public bool Completed
    {
        get { return State.IsDone; }
        set
        {
            // Completion is one-way: setting false, or true when already done, does nothing, so
            // the event and window fire only once.
            if (State.IsDone || !value)
            {
                return;
            }
            State.IsDone = true;
            CommonEvents.AchievementDone(Type);
            var notification = WindowManager.instance.GetWindowController(WindowTypes.GetAchievement);
            (notification.mainWindowScript as GetAchievementWindow).Init(this);

        }
    }
    public int RewardAmount = 100;

    public enum RewardType
    {
        None,
        Stars,
        Coins
    }
    public RewardType TypeOfReward = RewardType.Stars;
    public bool RewardGotten
    {
        get { return State.IsRewarded; } 
        private set
        {
            // Like Completed, this flag is one-way; only the first change to true saves the
            // profile.
            if (RewardGotten || !value)
            {
                return;
            }
            State.IsRewarded = value;
            SaveLoader.Save();
        }
    }
    #endregion

    #region public methods

    public void GetReward()
    {
        if (!Completed)
        {
            Debug.LogError("achievement not completed");
            return;
        }
        if (RewardGotten)
        {
            Debug.LogError("reward for achievement already gotten");
            return;
        }

        // Stars add RewardAmount to stars and Coins add it to gold; None pays nothing and shows no
        // reward window.
        switch (TypeOfReward)
        {
            case RewardType.Stars:
                ProfileService.instance.commonData.stars += RewardAmount;
                break;
            case RewardType.Coins:
                ProfileService.instance.commonData.gold += RewardAmount;
                break;
        }
        if (TypeOfReward != RewardType.None)
        {
            var notification = WindowManager.instance.GetWindowController(WindowTypes.GetReward);
            (notification.mainWindowScript as GetRewardNotification).Init(this);
        }
        // The reward is marked taken only after it is paid; the setter then saves the profile.
        RewardGotten = true;
    }

    public int CurrentValue
    {
        get { return State.CurrentValue; }
        set
        {
            // Once completed, progress is frozen at its last value.
            if (Completed)
            {
                return;
            }

            State.CurrentValue = value;
            // Example: with KeyValue 5, a value going from 4 to 5 sets Completed; a value jumping
            // past 5 also completes it.
            if (State.CurrentValue >= KeyValue)
            {
                Completed = true;
            }
        }
    }

    public void Configure(int keyValue, string title, string desciption, string platId)
    {
        KeyValue = keyValue;
        Title = LanguageDispatcher.instance.GetString(title);
        // The translated description has %KEY_VALUE% replaced by the target. For example, "Kill
        // %KEY_VALUE% enemies" with 10 becomes "Kill 10 enemies".
        Description = LanguageDispatcher.instance.GetString(desciption).Replace("%KEY_VALUE%", KeyValue.ToString());
        PlatformId = platId;
    }

#endregion
      
    void Awake()
    {
        // Title and Description from the inspector are used as translation keys; afterwards the
        // fields hold the translated text.
        Configure(KeyValue, Title, Description, PlatformId);
    }
}
