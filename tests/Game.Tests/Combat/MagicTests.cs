/*
 * Exercises the four bought supplies inside a running level and checks when each is spent and what
 * it does over the frames that follow. Start buys one pack of every supply and optionally upgrades
 * one type to reach a higher level, then starts and plays level 1; a test must call it before it
 * reads level. Count reads the pack count from the profile, so each test can compare the count
 * before and after the action. The comparisons show that Repair and Freeze are spent on the icon
 * click, while Ressurection and Meteor are spent only on the tap that aims them.
 */
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class MagicTests : TestGame
{
	/// <summary>
	/// Set by Start and null until a test calls it.
	/// </summary>
	NewLevelManager level;

	/// <summary>A level started with one pack of each supply bought (and the given upgrades of the supply), running.</summary>
	void Start(BonusTypes upgraded = BonusTypes.Repair, int upgrades = 0)
	{
		PurchasesData purchases = ProfileService.instance.purchasesData;
		foreach (BonusTypes type in new[] { BonusTypes.Repair, BonusTypes.Ressurection, BonusTypes.Freeze, BonusTypes.Meteor })
			purchases.BuyBonus(GameService.instance.shopDescriptorCollection.GetBonusDescriptor(type), false, false);
		// With the default of 0 upgrades every supply stays at level 1; for example, one Freeze
		// upgrade gives Freeze level 2.
		for (int i = 0; i < upgrades; i++)
			purchases.UpgradeBonus(GameService.instance.shopDescriptorCollection.GetBonusDescriptor(upgraded));
		level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		GameService.instance.Play();
	}

	static int Count(BonusTypes type)
	{
		return ProfileService.instance.purchasesData.GetBonusItem(type).count;
	}

	[Fact]
	public void RepairHealsTheLivingTowersAndTheCastleOverItsTime()
	{
		Start();
		BaseTower slightly = CombatScene.PlaceTower(level.towerPlaces[0], "Rifleman");
		BaseTower badly = CombatScene.PlaceTower(level.towerPlaces[3], "Rifleman");
		// Rifleman MaxHealth is 100 here, so the towers fall to 80 and 20 health, and
		// Breakthrough(5) takes the castle from 20 lives to 15.
		slightly.GetDamage(20);
		badly.GetDamage(80);
		GameService.instance.bastion.Breakthrough(5);

		int supplies = Count(BonusTypes.Repair);
		CombatScene.Icon(BonusTypes.Repair).Click();
		Assert.Equal(supplies - 1, Count(BonusTypes.Repair));
		// After one second, 80 + 10 = 90, 20 + 10 = 30 and the lives go from 15 to 16; the
		// half-point ranges allow for per-frame rounding.
		Engine.Step(30); // level 1: 10 % of MaxHealth and 1 life a second, for 5 s
		Assert.InRange(slightly.health, 90f, 90.5f);
		Assert.InRange(badly.health, 30f, 30.5f);
		Assert.Equal(16, ProfileService.instance.currentLevelData.lives);
		// Five more seconds outlast the effect: the lightly hurt tower stops at its MaxHealth of
		// 100, the badly hurt one gains 50 in all to about 70, and the lives return to 20.
		Engine.Step(150);

		Assert.Equal(100f, slightly.health);
		Assert.InRange(badly.health, 69.6f, 70.4f);
		Assert.Equal(20, ProfileService.instance.currentLevelData.lives);
	}

	[Fact]
	public void ASecondRepairHealsAtTheSameRateAndADeadTowerIsNoLongerHealed()
	{
		Start();
		BaseTower tower = CombatScene.PlaceTower(level.towerPlaces[0], "Rifleman");
		BaseTower dying = CombatScene.PlaceTower(level.towerPlaces[3], "Rifleman");
		tower.GetDamage(80);
		dying.GetDamage(80);
		CombatScene.Icon(BonusTypes.Repair).Click();
		Engine.Step(30);
		// The second tower is killed one second into the first repair.
		dying.GetDamage(dying.MaxHealth);

		// The healed tower stands at 20 + 10 = 30 when the second repair starts.
		CombatScene.Icon(BonusTypes.Repair).Click(); // the living tower only
		Engine.Step(30);
		// One more second adds only 10, which shows the overlapping repairs do not stack.
		Assert.InRange(tower.health, 40f, 40.5f); // still 10 % a second
		Engine.Step(150);

		// Counted from the second click at 30 health, its 5 s add 50 to reach 80, past the end of
		// the first repair.
		Assert.InRange(tower.health, 80f, 80.5f); // the second repair's full 5 s
		Assert.Equal(TowerStates.Died, dying.state);
		Assert.Equal(1, ProfileService.instance.currentLevelData.destroyedTowers);
	}

	[Fact]
	public void RessurectionRaisesTheDeadTowerNearestTheTap()
	{
		Start();
		BaseTower near = CombatScene.PlaceTower(level.towerPlaces[2], "Rifleman");
		BaseTower far = CombatScene.PlaceTower(level.towerPlaces[0], "Rifleman");
		near.GetDamage(near.MaxHealth);
		far.GetDamage(far.MaxHealth);
		Engine.Step(1);

		int supplies = Count(BonusTypes.Ressurection);
		CombatScene.Icon(BonusTypes.Ressurection).Click();
		Assert.Equal(supplies, Count(BonusTypes.Ressurection)); // spent on the tap
		// The tap lands 30 units up and right of the near tower, so that tower is nearer the tap
		// than the far one.
		CombatScene.Tap(near.transform.position + new Vector3(30, 30, 0));

		Assert.Equal(TowerStates.Live, near.state);
		// 50 % of a MaxHealth of 100.
		Assert.Equal(50f, near.health); // level 1: 50 %, immortal 3 s
		Assert.True(near.IsImmortal());
		Assert.Equal(TowerStates.Died, far.state);
		Assert.Equal(1, ProfileService.instance.currentLevelData.destroyedTowers);
		Assert.Equal(supplies - 1, Count(BonusTypes.Ressurection));
		// 92 frames is just over the 3 s of immortality counted from the raise.
		Engine.Step(92);
		Assert.False(near.IsImmortal());
		Engine.Step(35); // the effect goes 2 s after the raise and 1 s of particles later
		Assert.Null(near.transform.Find("BaseSparcles(Clone)"));
	}

	[Fact]
	public void FreezeSlowsEveryEnemyAndThoseThatComeDuringItWithTheValuesOfItsLevel()
	{
		Start(BonusTypes.Freeze, 1); // level 2: slow 0.4 for 6 s
		// Waits until exactly one enemy is on the path, so the freeze is cast before the second
		// one spawns.
		CombatScene.StepUntil(() => level.waveManager.attackers.Count == 1, 100);
		EnemyUnit first = level.waveManager.attackers[0];

		int supplies = Count(BonusTypes.Freeze);
		CombatScene.Icon(BonusTypes.Freeze).Click();
		Assert.Equal(supplies - 1, Count(BonusTypes.Freeze));
		float start = first.distance;
		Engine.Step(30);
		// In 30 frames normal travel is 60 / 1.7, and the frozen unit covers that scaled by the
		// level 2 slow of 0.4, compared to one decimal place.
		Assert.Equal(0.4f * 60 / 1.7f, first.distance - start, 1);
		CombatScene.StepUntil(() => level.waveManager.attackers.Count == 2, 100); // 2 s later
		EnemyUnit second = level.waveManager.attackers.Single(u => u != first);
		start = second.distance;
		Engine.Step(30);
		// An enemy that spawns during the freeze is slowed by the same factor, even though it was
		// not on the path at the click.
		Assert.Equal(0.4f * 60 / 1.7f, second.distance - start, 1);

		// Counted from the click, about 7 s have now passed, so the 6 s freeze is over and units
		// move at full speed again.
		Engine.Step(90); // the 6 s are over
		start = first.distance;
		Engine.Step(30);
		Assert.Equal(60 / 1.7f, first.distance - start, 1);
	}

	[Fact]
	public void AMeteorDamagesTheEnemiesInItsRadiusASecondAndAHalfAfterTheTap()
	{
		Start();
		// The tap at (20, -190) is about 22 units from this walker and about 130 from the other,
		// so only this one lies inside the 100-unit radius.
		EnemyUnit hit = CombatScene.Enemy(level, EnemyType.walker, 300, new Vector3(0, -200, -0.5f));
		EnemyUnit missed = CombatScene.Enemy(level, EnemyType.walker, 300, new Vector3(150, -200, -0.5f));

		int supplies = Count(BonusTypes.Meteor);
		CombatScene.Icon(BonusTypes.Meteor).Click();
		Assert.Equal(supplies, Count(BonusTypes.Meteor)); // spent on the tap
		CombatScene.Tap(new Vector3(20, -190, 0));
		Assert.Equal(supplies - 1, Count(BonusTypes.Meteor));
		// Stepping until the hit walker drops below 100 health measures the delay from the tap to
		// the impact.
		int frames = CombatScene.StepUntil(() => hit.health < 100, 60);

		// 1.5 s is 45 frames at 30 a second.
		Assert.InRange(frames, 44, 48); // 1.5 s and a frame or two
		// As a worked bound, a 30 % hit leaves 70, and 70 × 5/6 is about 58.3, the top of the
		// range.
		Assert.InRange(hit.health, 50f * 5 / 6, 70f * 5 / 6); // level 1: 30 to 50 % of MaxHealth within 100, then the fire takes 5 x health a second
		Assert.Equal(100f, missed.health);
	}
}
