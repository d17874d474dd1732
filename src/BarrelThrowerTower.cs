/*
 * Keeps a separate thrower sprite in step with the tower's animation: Update mirrors its state
 * while live, rotation copies its direction and offset, and each shot replays it. Death hides it,
 * and resurrection shows it as idle.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class BarrelThrowerTower : BaseTower
{
	public IsometricAnimation throwerAnimation;
	public Vector3[] throwerAnimOffset = new Vector3[8];

	public override void Update()
	{
		base.Update();

		if (GameService.instance.mode == GameModes.Play && state == TowerStates.Live)
		{
			// State is copied only while live in play mode, so Death and Ressurect set the
			// thrower state themselves.
			throwerAnimation.State = _animation.State;
		}
	}

	public override void RotateToAttackObj(EnemyUnit eu)
	{
		base.RotateToAttackObj(eu);
		throwerAnimation._dirrectiton = _animation._dirrectiton;
		// The direction falls into one of eight 45-degree sectors, e.g. 135 gives index 3, which
		// selects the matching offset.
		int i = _animation._dirrectiton / 45;
		// Directions of 360 or more give 8 or higher, which would index past the array, so the
		// position stays unchanged.
		if(i < 8)
		{
			throwerAnimation.transform.localPosition = throwerAnimOffset[i];
		}
	}

	protected override void Shoot(EnemyUnit eu)
	{
		base.Shoot(eu);
		throwerAnimation.Replay();
	}

	public override void Death()
	{
		base.Death();
		throwerAnimation.State = IsometricAnimation.StateType.Lost;
		throwerAnimation.gameObject.SetActive(false);
	}

	public override void Ressurect(float percentage, float immortality_time)
	{
		base.Ressurect(percentage, immortality_time);
		throwerAnimation.gameObject.SetActive(true);
		throwerAnimation.State = IsometricAnimation.StateType.Idle;
	}
}
