/*
 * Captures a tower's upgrade type, level, health, experience values, world position and prefab
 * name as a serializable data contract, read from a live BaseTower.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable, DataContract]
public class SavedTower
{
    [DataMember]
    public UpgradeTypes type = UpgradeTypes.bowman;
    [DataMember]
    public UpgradeLevels level = UpgradeLevels.Level_1;
    [DataMember]
    public float health = 0.0f;
    [DataMember]
    public float experience = 0.0f;
    [DataMember]
    public float reachedExperience = 0.0f;
    [DataMember]
    public SerializableVector3 position;
    [DataMember]
    public string prefabName;

    public SavedTower(BaseTower tower)
    {
        type = tower.type;
        level = tower.level;
        health = tower.health;
        experience = tower.experience;
        reachedExperience = tower.reachedExperience;
        position = new SerializableVector3(tower.cachedTransform.position);
        // Unity appends "(Clone)" to instantiated names, so removing it recovers the prefab name,
        // e.g. "Tower(Clone)" becomes "Tower".
        prefabName = tower.name.Replace("(Clone)", string.Empty);
    }
}
