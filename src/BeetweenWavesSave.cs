/*
 * Captures a between-waves snapshot of the running level for serialization: Init copies the
 * profile's current level data, takes the wave manager's current index as the next wave, and
 * rebuilds the tower list from the level manager's towers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using System;

[Serializable]
[DataContract]
public class BeetweenWavesSave
{
    [DataMember] public CurrentLevelData _currentLevelData;
    [DataMember] public int nextWaveIndex;
    [DataMember] public List<SavedTower> towers = new List<SavedTower>();

    public BeetweenWavesSave()
    {
    }

    public CurrentLevelData currentLevelData
    {
        get { return _currentLevelData; }
        set { _currentLevelData = value; }
    }

    public void Init()
    {
        currentLevelData = new CurrentLevelData(ProfileService.instance.currentLevelData);
        nextWaveIndex = GameService.instance.levelManager.waveManager.waveIndex;
        // The list is replaced rather than appended to, so calling Init twice does not duplicate
        // towers.
        towers = new List<SavedTower>();
        foreach (BaseTower tower in GameService.instance.levelManager.towers)
        {
            towers.Add(new SavedTower(tower));
        }
    }
}
