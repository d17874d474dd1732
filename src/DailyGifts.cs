/*
 * Grants a daily gift: GivePresent reports whether at least one day has passed since the stored
 * reward time, and GetReward builds the bonus counts and stamps that time.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class DailyGifts
{
    #region Datamembers
    [DataMember]
    public int _previousTimeRewarded = -864000;
    #endregion
    #region Constructors
    public DailyGifts()
    {
    
    }
    #endregion
    #region Methods
    private static readonly int[] defPresents = new int[] { 4, 2, 1, 1 };
    public bool GivePresent()
    {
        return ProfileService.instance.everyDayManager.DaysFromTime(_previousTimeRewarded) > 0;
    }
    public int[] GetReward()
    {
        // Scales each base amount by 10% per completed level; with 5 levels mod is 1.5, giving 6,
        // 3, 1, 1, since the int cast truncates. Slots whose bonus needs more levels stay 0.
        var mod = 1f + 0.1f * ProfileService.instance.commonData.completedLevels;
        int[] presents = new int[defPresents.Length];
        for(int i = 0; i < defPresents.Length; i++)
            if(GameService.instance.shopDescriptorCollection.GetBonusDescriptor((BonusTypes)i).minLevels <= ProfileService.instance.commonData.completedLevels)
                presents[i] = (int)(defPresents[i] * mod);
        // Recording the time here makes GivePresent return false until DaysFromTime reports a
        // later day.
        _previousTimeRewarded = ProfileService.instance.everyDayManager.LastSavedTime;
        return presents;
    }
    #endregion
}
