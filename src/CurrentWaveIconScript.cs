/*
 * Hides this wave icon when an enemy of the same type and sub-wave start time enters its trigger.
 */
using UnityEngine;

public class CurrentWaveIconScript : MonoBehaviour
{
	public EnemyType Type;

	public GameObject Arrow;

	private float _time;


	public void  SetSubWaveStartTime(float time)
	{
		_time = time;
	}


	private void  OnTriggerEnter(Collider other)
	{
		
		var enemyUnit = other.gameObject.GetComponent<EnemyUnit>();
		// The start time is compared with exact float equality.
		if (enemyUnit != null && enemyUnit.descriptor.type == Type && enemyUnit.GetSubwaveStartTime() == _time)
		{
			gameObject.SetActive(false);
		}
	}
}
