using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>Castle upgrades: bought level by level in the shop, their value read by the level and the towers.</summary>
public class CastleUpgradeTests : ShopTest
{
	static void Buy(CastleUpgrades type, params UpgradeLevels[] levels)
	{
		foreach (UpgradeLevels level in levels)
			ProfileService.instance.purchasesData.GetCastleItem(type, level).bought = true;
	}

	static CastleDescriptor Level(CastleUpgrades type, UpgradeLevels level)
	{
		return GameService.instance.shopDescriptorCollection.GetCastleDescriptor(type, level);
	}

	/// <summary>
	/// The shop sells castle durability one level after the other, each for its star price; the
	/// bought value is saved.
	/// </summary>
	[Fact]
	public void CastleLevelsAreBoughtInOrderAndSaved()
	{
		StartScene(1);
		ProfileService.instance.commonData.stars = 10;
		List<CastleDescriptor> bought = new List<CastleDescriptor>();
		CommonEvents.BuyCastleUpgrade += bought.Add;
		ShopCastleElement element = Part<ShopCastleElement>("ShopIcon_turquoise");
		element.upgradeType = CastleUpgrades.CastleDurability;
		ShopElementInfo info = ShopWindow(element).shopElementInfo;
		CastleDescriptor first = Level(CastleUpgrades.CastleDurability, UpgradeLevels.Level_1);
		CastleDescriptor second = Level(CastleUpgrades.CastleDurability, UpgradeLevels.Level_2);

		info.buyUpgradeForStarsButton.GetComponent<tk2dButton>().Click();
		info.buyUpgradeForStarsButton.GetComponent<tk2dButton>().Click();

		Assert.Equal(new[] { first, second }, bought);
		ProfileService saved = Reload();
		Assert.Equal(10 - first.starsPrice - second.starsPrice, saved.commonData.stars);
		Assert.Same(second, saved.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.CastleDurability));
	}

	/// <summary>A castle upgrade whose prerequisite is not bought shows its icon gray until that prerequisite is bought.</summary>
	[Fact]
	public void ACastleUpgradeLockedByItsPrerequisiteShowsItsIconGray()
	{
		StartScene(1);
		Level(CastleUpgrades.TowersDamage, UpgradeLevels.Level_1).previous = Level(CastleUpgrades.CastleDurability, UpgradeLevels.Level_3);
		ShopCastleElement element = Part<ShopCastleElement>("ShopIcon_turquoise", "ShopIcon_turquoise_gray");
		element.upgradeType = CastleUpgrades.TowersDamage;
		ShopWindow(element);
		Assert.Equal("ShopIcon_turquoise_gray", element.icon.CurrentSprite.name);

		Buy(CastleUpgrades.CastleDurability, UpgradeLevels.Level_1, UpgradeLevels.Level_2, UpgradeLevels.Level_3);
		element.Init();

		Assert.Equal("ShopIcon_turquoise", element.icon.CurrentSprite.name);
	}

	/// <summary>Only a run of levels bought from the first one counts; the highest of that run gives the value.</summary>
	[Theory]
	[InlineData(new UpgradeLevels[0], null)]
	[InlineData(new[] { UpgradeLevels.Level_2, UpgradeLevels.Level_3 }, null)]
	[InlineData(new[] { UpgradeLevels.Level_1 }, UpgradeLevels.Level_1)]
	[InlineData(new[] { UpgradeLevels.Level_1, UpgradeLevels.Level_2, UpgradeLevels.Level_4 }, UpgradeLevels.Level_2)]
	[InlineData(new[] { UpgradeLevels.Level_1, UpgradeLevels.Level_2, UpgradeLevels.Level_3, UpgradeLevels.Level_4, UpgradeLevels.Level_5 }, UpgradeLevels.Level_5)]
	public void TheBoughtLevelIsTheHighestOfTheRunFromLevelOne(UpgradeLevels[] levels, UpgradeLevels? expected)
	{
		Buy(CastleUpgrades.TowersCost, levels);

		CastleDescriptor result = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersCost);

		Assert.Same(expected == null ? null : Level(CastleUpgrades.TowersCost, expected.Value), result);
	}

	/// <summary>A Rifleman tower as the game makes it from its prefab, with the "Trace" prefab its Awake loads.</summary>
	static BaseTower MakeTower()
	{
		GameObject trace = Engine.Prefab("Trace");
		trace.AddComponent<tk2dSprite>();
		trace.AddComponent<Trace>().bloodEffectPrefabs = new List<GameObject>(new GameObject[11]);
		Resources.Register("Trace", trace);
		RiflemanTower prefab = Prefab<RiflemanTower>("Rifleman");
		prefab.type = UpgradeTypes.shooter;
		GameObject bar = Engine.Prefab("healthBar");
		bar.transform.parent = prefab.transform;
		prefab.healthBar = bar.AddComponent<tk2dUIProgressBar>();
		return ((GameObject)Object.Instantiate(Resources.Load("Rifleman"))).GetComponent<BaseTower>();
	}

	/// <summary>Bought tower durability adds its percentage to the health a new tower starts with.</summary>
	[Fact]
	public void TowerDurabilityRaisesTheHealthOfANewTower()
	{
		Buy(CastleUpgrades.TowersDurability, UpgradeLevels.Level_1, UpgradeLevels.Level_2);

		BaseTower tower = MakeTower();

		float health = tower.descriptor.health * (1 + Level(CastleUpgrades.TowersDurability, UpgradeLevels.Level_2).value / 100f);
		Assert.Equal(health, tower.MaxHealth, 3);
		Assert.Equal(health, tower.health, 3);
	}

	/// <summary>Bought tower damage adds its percentage to what a tower's bullet takes from an enemy.</summary>
	[Fact]
	public void TowerDamageRaisesWhatABulletTakesFromAnEnemy()
	{
		StartScene(0);
		new GameObject("TimeManager").AddComponent<TimeManager>();
		Buy(CastleUpgrades.TowersDamage, UpgradeLevels.Level_1);
		BaseTower tower = MakeTower();
		WalkerUnit enemy = Part<WalkerUnit>();
		enemy.healthBar = enemy.gameObject.AddComponent<tk2dUIProgressBar>();
		enemy.descriptor = GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(EnemyType.walker);
		enemy.gameObject.SetActive(true);
		enemy.health = 100;
		TowerBullet bullet = Part<TowerBullet>();
		bullet.gameObject.AddComponent<MeshRenderer>();
		bullet.gameObject.SetActive(true);
		bullet.Init(tower, enemy, tower.descriptor);
		// Neither was placed in a level, so they stand still while the bullet flies.
		tower.gameObject.SetActive(false);
		enemy.gameObject.SetActive(false);

		Engine.Step(10);

		float damage = tower.descriptor.bulletPower * tower.descriptor.GetHitCoefficient(EnemyType.walker) * (1 + Level(CastleUpgrades.TowersDamage, UpgradeLevels.Level_1).value / 100f);
		Assert.True(damage > tower.descriptor.bulletPower);
		Assert.Equal(100 - damage, enemy.health, 3);
	}
}
