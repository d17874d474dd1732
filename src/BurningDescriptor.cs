/*
 * Timed burn on one enemy: each Update subtracts game delta time from the timer and deals
 * burningDPS scaled by that delta.
 */
using UnityEngine;

public class BurningDescriptor {

	public BaseTower tower;
	
	public EnemyUnit unit;

	public float burningDPS;

	public float burningTimer;

	public BurningDescriptor (BaseTower _tower, EnemyUnit _unit, float _burningDPS, float _burningTimer) {
		tower = _tower;
		unit = _unit;
		burningDPS = _burningDPS;
		burningTimer = _burningTimer;
	}

	public void Update() {
		float dTime = GameService.GameDeltaTime();
		burningTimer -= dTime;
		// The expiring tick removes itself and deals no damage.
		if (burningTimer < 0) {
			unit.burningCoefs.Remove(this);
		} else {
			unit.GetDamage(burningDPS * dTime);
		}
	}
	
}
