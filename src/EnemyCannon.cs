/*
 * Turret on an enemy unit: Init loads the bullet prefab and zeroes the timer, RotateTo turns it
 * toward a tower step by step, and Shoot spawns a bullet aimed along its rotation. TimerTick only
 * counts down in game time; the reload delay is set by ResetTimer.
 */
using System;
using UnityEngine;

public class EnemyCannon : BaseBehaviour
{
	public EnemyUnit parent;
	public Vector3 bulletStartPos;
	public float attackTimer;
	public EnemyCannonDescriptor descriptor;
	public string bulletPrefabName = "EnemyBullet";
	private UnityEngine.Object bulletPrefab;

	public void Init( EnemyCannonDescriptor _descr)
	{
		bulletPrefab = Resources.Load(bulletPrefabName);
		descriptor = _descr;
		// Timer starts at 0, so the first TimerTick already reports ready.
		attackTimer = 0f;
	}

	
	public bool TimerTick()
	{
		attackTimer -= GameService.GameDeltaTime();
		if (attackTimer <= 0)
			return true;
		return false;
	}

	public bool RotateTo(BaseTower _goal)
	{
		if (_goal != null)
		{
			Vector3 myPos = cachedTransform.position;
			// Step in degrees for this frame: e.g. rotationSpeed 3 at 0.02 s gives 0.6 degrees.
			float angleSpeed = descriptor.rotationSpeed * GameService.GameDeltaTime() * 10;
			Vector3 targetPos = _goal.cachedTransform.position;
			// Atan gives -90 to 90 degrees; adding 180 for targets on the left yields the full
			// direction.
			float targetAngle = (float)(Math.Atan((targetPos.y - myPos.y)/(targetPos.x - myPos.x)) * 180 / Math.PI);
			if (targetPos.x < myPos.x)
			{
				targetAngle += 180;
			}
			float deltaAngle = targetAngle - cachedTransform.rotation.eulerAngles.z;
			while (deltaAngle <= -360) deltaAngle += 360;
			Quaternion newRot = cachedTransform.rotation;
			bool res = false;
			if (Math.Abs(deltaAngle) <= angleSpeed)
			{
				newRot.eulerAngles = new Vector3(0, 0, targetAngle);
				res = true;
			} else
			{
				// Turns the shorter way: e.g. target 350 and current 10 give delta 340, over 180,
				// so it turns negative.
				if (deltaAngle > 180 || (deltaAngle < 0 && deltaAngle > -180))
				{
					newRot.eulerAngles -= new Vector3(0, 0, angleSpeed);
				} else
				{
					newRot.eulerAngles += new Vector3(0, 0, angleSpeed);
				}
				res = false;
			}
			cachedTransform.rotation = newRot;
			return res;
		}
		return true;
	}
	
	public void ResetTimer()
	{
		// Reload time is the inverse of attacks per second: attackSpeed 2 gives 0.5 s.
		attackTimer = 1f / descriptor.attackSpeed;
	}

	public void Shoot(BaseTower goal,float dist, float hitFactor)
	{
		GameObject bullet = UnityEngine.Object.Instantiate(bulletPrefab) as GameObject;
		Transform ts = bullet.transform;

		ts.rotation = cachedTransform.rotation;
		// Parenting to the cannon briefly makes bulletStartPos a cannon-local offset; unparenting
		// keeps the resulting world position.
		ts.parent = cachedTransform;
		ts.localPosition = bulletStartPos;
		ts.parent = null;
		// Sets world z to exactly -3, whatever z it had.
		ts.position = ts.position + new Vector3(0f, 0f, -3f-ts.position.z);

		EnemyBullet eb = bullet.GetComponent<EnemyBullet>();
		eb.Init(goal, parent, dist - bulletStartPos.x*2f, descriptor, hitFactor);

		if (parent.descriptor.type==EnemyType.dog || parent.descriptor.type==EnemyType.demoman)
			GameService.instance.soundManager.PlaySound("fire_unit_tank_hit");
	}
}
