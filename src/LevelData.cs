/*
 * Holds saved progress for one level, and Init merges a finished run's data into it; only Level_1
 * of FirstBlood starts opened.
 */
using Parse;
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class LevelData
{
    [DataMember] public LevelTypes levelType;
    [DataMember] public bool opened = false;
    [DataMember] public LevelResult _levelResult;

    public LevelData(LevelTypes lt, WorldTypes wt)
    {
        levelType = lt;
        if (lt == LevelTypes.Level_1 && wt == WorldTypes.FirstBlood)
        {
            opened = true;
        }
    }

    [DataMember] public int award { get; set; }

    public int fullAward
    {
        // Indexes the finish awards by the result's value minus one, so a result with value 1
        // reads entry 0.
        get { return (int)GameService.instance.levelManager.missionDescriptor.moneyFinishAwards[(int)_levelResult - 1]; }
    }

    [DataMember] public int score { get; set; }

    public LevelResult levelResult
    {
        get { return _levelResult; }
    }

    public void Init(CurrentLevelData curLevData)
    {
        // Keeps the higher of the stored and new results, so a worse replay never lowers it.
        _levelResult = (LevelResult)Math.Max((int)curLevData.result, (int)levelResult);
        // Award adds up over runs, while score keeps only the best.
        award = curLevData.award + award;
        score = Math.Max(curLevData.score, score);
    }
}
