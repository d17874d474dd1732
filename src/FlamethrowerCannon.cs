/*
 * Aims and fires one flamethrower barrel for its FlamethrowerTower. PublicUpdate keeps the current
 * target while the target's edge is within range. Otherwise it takes the first in-range enemy the
 * tower can hit that no other cannon holds. RotateToAttackObj turns the barrel by game time and
 * fires once aligned, if the cooldown has run out; UpdateTimer drains that cooldown separately.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class FlamethrowerCannon : BaseBehaviour
{
    public FlamethrowerTower tower = null;
    float shootTimer = 0;
    public EnemyUnit goal = null;
    Vector3 thisPos;
    
    //--------------------------------------------------------------------------
    public void Init(UpgradeDescriptor descr)
    {
        gameObject.SetActive(true);
        // thisPos caches the tower position once; targeting and aim angles measure from it, so
        // Init must run before PublicUpdate.
        thisPos = tower.cachedTransform.position;
    }

    //--------------------------------------------------------------------------
    // ничо т. к. как такового времени update у нас нет, то эту хуйню придется вызывать
    // в апдейте всех остальных сущностей. так что есно вызывание будет из Все того же апдейта FlamethrowerTower
    public void PublicUpdate()
    {
        //-----------------------------------------------
        // проверка целей
        if (goal != null)
        {
            Vector2 toGoal = goal.cachedTransform.position - thisPos;
            float distance = toGoal.magnitude - goal.GetSelfRadius;
            if (distance <= tower.descriptor.attackRadius)
            {
                RotateToAttackObj(goal);
                return;
            }
        }
        
        goal = null;
        
        GameService.instance.levelManager.waveManager.UpdateSorting();
        List<EnemyUnit> list = GameService.instance.levelManager.GetEnemiesInElips(thisPos, tower.descriptor.attackRadius);
        foreach (EnemyUnit unit in list)
        {
            if(tower.descriptor.GetHitCoefficient(unit.descriptor.type) != 0 && tower.isFreeGoal(unit))
            {
                goal = unit;
                RotateToAttackObj(unit);
                break;
            }
        }
    }

    public void UpdateTimer()
    {
        shootTimer -= GameService.GameDeltaTime();
    }

    //--------------------------------------------------------------------------
    public void RotateToAttackObj(EnemyUnit eu)
    {
        float RotateSpeed = tower.descriptor.rotationSpeed * GameService.GameDeltaTime() * 15f;
        Vector3 origin = eu.cachedTransform.position;

        // Atan of dy/dx only covers -90 to 90 degrees, so targets on the left add 180; a target
        // straight left gives 0 + 180 = 180.
        float destAngle = (float)(Math.Atan((origin.y - thisPos.y) / (origin.x - thisPos.x)) * 180 / Math.PI);

        if (origin.x < thisPos.x)
            destAngle += 180;

        // Only differences below -360 are wrapped; the branches below still choose the shorter
        // turn. For example, current 350 and target 10 give -340, which falls to the increasing
        // branch and turns 20 degrees through 360.
        float difAngle = destAngle - cachedTransform.rotation.eulerAngles.z;

        while (difAngle< -360)
            difAngle += 360;

        Quaternion to = cachedTransform.rotation;
        // Within one step the barrel snaps onto the target angle.
        if(Math.Abs(difAngle) < RotateSpeed)
        {
            to.eulerAngles = new Vector3(0, 0, destAngle);
            Attack(eu);
        }
        else if (difAngle > 180 || (difAngle < 0 && difAngle > -180))
        {
            to.eulerAngles -= new Vector3(0, 0, RotateSpeed);
        }
        else
        {
            to.eulerAngles += new Vector3(0, 0, RotateSpeed);
        }
        cachedTransform.rotation = to;
    }
    
    //--------------------------------------------------------------------------
    protected void Attack(EnemyUnit eu)
    {
        if (shootTimer <= 0)
        {
            // The cooldown is the reciprocal of attack speed, e.g. attackSpeed 4 gives 0.25
            // seconds of game time between shots.
            shootTimer = 1.0f / tower.descriptor.attackSpeed;
            Shoot(eu);
        }
    }

    //--------------------------------------------------------------------------
    protected void Shoot(EnemyUnit eu)
    {
        GameObject bullet = Instantiate(UnityEngine.Resources.Load(tower.bulletPrefabName)) as GameObject;
        TowerBullet bulletObj = bullet.GetComponent<TowerBullet>();
        bulletObj.fireBullet = true;

        bulletObj.cachedTransform.rotation = cachedTransform.rotation;
        bulletObj.cachedTransform.parent = cachedTransform;
        bulletObj.cachedTransform.localPosition = tower.bulletPos;
        bulletObj.cachedTransform.parent = null;
        // Parenting briefly turns the tower's local bulletPos into world space relative to the
        // rotated barrel; this line then forces world z to -3.
        bulletObj.cachedTransform.position = bulletObj.cachedTransform.position + new Vector3(0, 0, -3 - (bulletObj.cachedTransform.position.z));

        bulletObj.Init(tower, eu, tower.descriptor);

        if (GameService.instance.timeManager.timeScale > 1)
        {
            GameService.instance.soundManager.PlaySoundOr("fire_tower_b_fast", "fire_tower_b");
        }
        else
        {
            GameService.instance.soundManager.PlaySound("fire_tower_b");
        }
    }
}
