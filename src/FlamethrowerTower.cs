/*
 * Runs a tower that can own several FlamethrowerCannon barrels, and isFreeGoal keeps two cannons
 * from sharing a target. With one cannon, Update defers to the base tower; otherwise it updates
 * targeting for each cannon first, then drains each cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

class FlamethrowerTower : BaseTower
{
    public List<FlamethrowerCannon> cannons;

    int cannonsCount = 1;

    public FlamethrowerTower() { }

    public bool isFreeGoal(EnemyUnit unit)
    {
        for (int i = 0; i < cannons.Count; i++)
        {
            if(cannons[i].goal == unit)
            {
                return false;
            }
        }
        return true;
       
    }
    public override void Update()
    {
        if (cannonsCount == 1)
        {
            base.Update();
            return;
        }
        for (int i = 0; i < cannonsCount; i++)
        {
            cannons[i].PublicUpdate();
        }
        
        
        for (int i = 0; i < cannonsCount; i++)
        {
            cannons[i].UpdateTimer();
        }
    }
}
