/*
 * Rifleman tower adding nothing to BaseTower beyond an empty constructor.
 */
using UnityEngine;

class RiflemanTower : BaseTower
{
    public RiflemanTower() {}
}
