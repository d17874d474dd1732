/*
 * Fires the cannon tower at an enemy. It replays the tower animation and spawns a bullet from a
 * Resources prefab, aimed at the enemy. The spawn point is offset by the animation's facing, the
 * bullet is handed to Init, and an attack sound plays.
 */
using UnityEngine;
using System.Collections.Generic;

class CannonTower : BaseTower
{
    public List<Vector2> bulletOffset;

    public CannonTower()
    {
    }

    protected override void Shoot(EnemyUnit eu)
    {
        _animation.Replay();

        GameObject bullet = Instantiate(UnityEngine.Resources.Load(bulletPrefabName)) as GameObject;
        TowerBullet bulletObj = bullet.GetComponent<TowerBullet>();
        bulletObj.cachedTransform.LookAt(eu.gameObject.transform);

        bulletObj.cachedTransform.parent = this.transform;
        // The facing is split into 45-degree sectors, so direction 135 picks bulletOffset[3];
        // sectors without an entry leave the bullet where it was instantiated.
        int dir = _animation._dirrectiton / 45;
        if (dir < bulletOffset.Count)
        {
            bulletObj.cachedTransform.position = cachedTransform.position + new Vector3(bulletOffset[dir].x, bulletOffset[dir].y, 0);
        }
        bulletObj.cachedTransform.parent = null;
        
        bulletObj.Init(this, eu, descriptor);

        if (attackSoundName != string.Empty)
        {
            // Above normal speed the fast sound variant is tried, with the regular one as
            // fallback.
            if (GameService.instance.timeManager.timeScale > 1)
            {
                GameService.instance.soundManager.PlaySoundOr(fastAttackSoundName, attackSoundName);
            }
            else
            {
                GameService.instance.soundManager.PlaySound(attackSoundName);
            }
        }
    }
}
