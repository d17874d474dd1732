/*
 * Drives a started combat level frame by frame and checks what follows an enemy's death: the money
 * and kill counts, a carrier dropping its troops one after another, the level finishing only after
 * those troops die, and a destroyed enemy's animator ignoring later speed and pause changes. Each
 * test starts the level through CombatScene, calls Play, and steps the engine until the wave
 * manager holds the units it needs. Units are killed by damage equal to their health. LastWave
 * advances to the second level's last wave before Play, so the carrier tests start there.
 */
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class EnemyDeathTests : TestGame
{
	[Fact]
	public void AKilledEnemyPaysItsMoneyAndCountsAKill()
	{
		// Level_1 starts with 300 money, and the assertion below adds the subwave's reward to
		// that.
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		int deaths = 0;
		// The handler is attached before the kill, and deaths must end at exactly 1, so one kill
		// raises the event once.
		CommonEvents.EnemyDeath += () => deaths++;
		GameService.instance.Play();
		// Steps up to 100 frames until the first unit spawns, since attackers[0] would throw on an
		// empty list.
		CombatScene.StepUntil(() => level.waveManager.attackers.Count > 0, 100);
		EnemyUnit walker = level.waveManager.attackers[0];

		// Damage equal to the current health brings the unit to zero; the assertions that follow
		// run with no frame step in between, so the Lost state and the removal from attackers
		// happen inside this call.
		walker.GetDamage(walker.health);

		Assert.Equal(EnemyUnitState.Lost, walker.state);
		Assert.Equal(300 + 10, ProfileService.instance.currentLevelData.money); // the subwave's money
		Assert.Equal(1, ProfileService.instance.currentLevelData.killed);
		Assert.Equal(1, deaths);
		Assert.Empty(level.waveManager.attackers);
	}

	/// <summary>Mission 01_02 from its last wave: 3 halfwalkers from 3 s, 2 troop carriers (carry probability 1) at 8 s and 12 s.</summary>
	static NewLevelManager LastWave()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_2);
		// StartNextWave is called before Play, so the clock starts on the last wave and its spawn
		// delays count from Play.
		for (int i = 0; i < 3; i++)
			level.waveManager.StartNextWave();
		GameService.instance.Play();
		return level;
	}

	static void Kill(EnemyUnit unit)
	{
		// Dealing exactly the remaining health takes the same zero-health path as the first test.
		unit.GetDamage(unit.health);
	}

	[Fact]
	public void AKilledTroopCarrierDropsItsTroopsOneByOne()
	{
		NewLevelManager level = LastWave();
		// 30 * 10 is ten seconds at 30 frames a second, and the first carrier spawns at 8 s.
		CombatScene.StepUntil(() => level.waveManager.attackers.Any(u => u is ToxicUnit), 30 * 10);
		// Single would fail if both carriers were already in, which is why the wait above stops as
		// soon as one appears.
		EnemyUnit carrier = level.waveManager.attackers.Single(u => u is ToxicUnit);

		Kill(carrier);
		// The kill only queues the carried troops, so the counter reads 3 before any walker
		// exists.
		Assert.Equal(3, level.waveManager.waitingUnitsAfterDeath); // contain_id walker, count 3, delta_time 0.5
		Engine.Step(16);
		Assert.Single(level.waveManager.attackers, u => u is WalkerUnit);
		// After the first walker lands, the other two come 0.5 s (15 frames) apart, so reaching
		// three takes about 30 frames; the range allows a few frames of slack.
		int frames = CombatScene.StepUntil(() => level.waveManager.attackers.Count(u => u is WalkerUnit) == 3, 60);
		Assert.InRange(frames, 30, 33); // two more, 0.5 s apart
		Assert.Equal(0, level.waveManager.waitingUnitsAfterDeath);
		// Troops that have landed walk straight away, in Move rather than the carrier's Lost
		// state.
		Assert.All(level.waveManager.attackers.Where(u => u is WalkerUnit), u => Assert.Equal(EnemyUnitState.Move, u.state));
	}

	[Fact]
	public void TheLastCarrierOfTheLastWaveWinsTheLevelOnlyOnceItsTroopsAreKilled()
	{
		NewLevelManager level = LastWave();
		// Waits up to 15 s for the wave manager to report every unit spawned, so both carriers are
		// present.
		CombatScene.StepUntil(() => level.waveManager.AllUnitsCreated, 30 * 15);
		EnemyUnit last = level.waveManager.attackers.Last(u => u is ToxicUnit);
		// ToList copies the filtered units first, because each kill removes a unit from attackers
		// while the loop runs.
		foreach (EnemyUnit unit in level.waveManager.attackers.Where(u => u != last).ToList())
			Kill(unit);
		Engine.Step(60); // the first carrier's troops land
		foreach (EnemyUnit unit in level.waveManager.attackers.Where(u => u != last).ToList())
			Kill(unit);
		// With the last carrier alive, the level must not finish even though every other unit is
		// dead.
		Assert.False(ProfileService.instance.currentLevelData.finished);

		Kill(last);
		// Killing the last carrier is not enough on its own, because its three troops are still
		// queued.
		Assert.False(ProfileService.instance.currentLevelData.finished);
		Engine.Step(60);
		// After 2 s, the three dropped troops are the only attackers left.
		Assert.Equal(3, level.waveManager.attackers.Count);
		foreach (EnemyUnit unit in level.waveManager.attackers.ToList())
			Kill(unit);
		Assert.True(ProfileService.instance.currentLevelData.finished);
	}

	[Fact]
	public void AGoneBodyNoLongerFollowsTheGameModeOrSpeed()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		GameService.instance.Play();
		CombatScene.StepUntil(() => level.waveManager.attackers.Count > 0, 100);
		EnemyUnit walker = level.waveManager.attackers[0];
		tk2dSpriteAnimator animator = walker.GetComponent<tk2dSpriteAnimator>();
		Kill(walker);
		// Waits up to 40 s for the body's GameObject to be destroyed; Unity's bool conversion of a
		// destroyed object is false.
		CombatScene.StepUntil(() => !walker, 30 * 40);
		Assert.False(walker);
		// The animator reference was taken before the destruction, and its frame rate now is the
		// baseline for the checks below.
		float fps = animator.ClipFps;

		GameService.instance.timeManager.timeScale = 3;
		GameService.instance.Pause();

		Assert.Equal(fps, animator.ClipFps);
		Assert.False(animator.Paused);
	}
}
