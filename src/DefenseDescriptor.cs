/*
 * Timed defense modifier on one enemy, kept in its defenseCoefs while the timer runs; each Update
 * subtracts game delta time.
 */
using UnityEngine;

public class DefenseDescriptor {

	public BaseTower tower;
	
	public EnemyUnit unit;

	public float defenseCoef;

	public float defenseTimer;

	public DefenseDescriptor(BaseTower _tower, EnemyUnit _unit, float _defenseCoef, float _defenseTimer) {
		tower = _tower;
		unit = _unit;
		defenseCoef = _defenseCoef;
		defenseTimer = _defenseTimer;
	}

	public void Update() {
		defenseTimer -= GameService.GameDeltaTime();
		// A timer of exactly zero survives one more tick.
		if (defenseTimer < 0) {
			unit.defenseCoefs.Remove(this);
		}
	}
}
