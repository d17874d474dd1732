using UnityEngine;

/// <summary>
/// One group of a wave: count units of one enemy type on path pathId, one every deltaTime seconds
/// from startTime on. factorHealth, factorSpeedMove and factorHitPower multiply the enemy's
/// health, speed and damage, so they default to 1; factorMoney is the money per kill.
/// </summary>
public class SubWave
{
	public EnemyType type;
	public int count;
	public float deltaTime;
	public float startTime;
	public int pathId;
	public float factorHealth = 1;
	public float factorHitPower = 1;
	public float factorSpeedAttack = 1;
	public float factorSpeedMove = 1;
	public float factorMoney;
	public float carry_probability;
	public bool boss;
	public Color color;
	/// <summary>
	/// Positive for a survival subwave, whose enemy, count, interval, health, money and path come
	/// from InitRandom instead of the XML.
	/// </summary>
	public int random;

	/// <summary>
	/// Picks one of the survival unit parameters at random and grows it with the wave: each wave
	/// adds enemyCountDelta units and enemyHealthDelta to the unit's health factor, and multiplies
	/// the spawn frequency by enemyFrequeceMultiplier; the health factor is then scaled by the
	/// wave's own factor. For example, a unit of count 5, delta_time 2 and factor_health 1, with
	/// deltas 2 and 0.1, multiplier 1.1 and a wave factor of 1.5, gives at wave 3 11 units every
	/// 2 / 1.331 = 1.5 s with health factor 1.3 * 1.5 = 1.95. Money is the enemy's own, and the
	/// path is the first one, id 0. The wave index must be within the 102 wave factors.
	/// </summary>
	public void InitRandom(int waveIndex)
	{
		TournData tournData = GameService.instance.tournData;
		TournData.UnitParam unit = tournData.unitParams[Random.Range(0, tournData.unitParams.Count)];

		type = unit.type;
		count = unit.count + tournData.enemyCountDelta * waveIndex;
		deltaTime = unit.deltaTime / (float)System.Math.Pow(tournData.enemyFrequeceMultiplier, waveIndex);
		factorHealth = (unit.factorHealth + tournData.enemyHealthDelta * waveIndex) * tournData.waveFactorHealth[waveIndex];
		factorMoney = GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(type).money;
		pathId = 0;
	}
}
