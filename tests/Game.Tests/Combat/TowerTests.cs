/*
 * Places Rifleman towers in level 1 or 2 and checks their economy and combat. The buy price is
 * checked after the TowersCost castle upgrade. Target choice, fire rate and experience gain are
 * recorded shot by shot. Repair and upgrade go through the tower menu, and holding an empty hero
 * slot must create no tower. Some tests go through the real menus by clicking mouse event
 * receivers, while others use CombatScene.PlaceTower to skip the buy. Level 1 money starts at 300,
 * and each purchase is checked as a deduction from it.
 */
using System.Collections.Generic;
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class TowerTests : TestGame
{
	[Fact]
	public void ATowerBoughtOnAPlaceCostsItsPriceLessTheTowersCostShare()
	{
		PurchasesData purchases = ProfileService.instance.purchasesData;
		purchases.BuyCastleUpgrade(GameService.instance.shopDescriptorCollection.GetCastleDescriptor(CastleUpgrades.TowersCost, UpgradeLevels.Level_1)); // value 5
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		TowerTargetPlace place = level.towerPlaces[1];

		CombatScene.Click(place.mouseEventReceiver);
		Engine.Step(1);
		WindowPanelController window = WindowManager.instance.GetWindowController(WindowTypes.TowerTargetPlaceMenu);
		BuyTowerScreenButton rifleman = (window.mainWindowScript as TargetTowerMenu).riflemanButton.GetComponent<BuyTowerScreenButton>();
		Assert.True(window.IsOpened);
		// With the 5 % share, the price is (int)(100 / 1.05), which truncates 95.2 to 95.
		Assert.Equal("95", rifleman.priceLabel.text);
		// The first click only shows the tower, so money stays at 300 until the second click on
		// the same button buys it.
		CombatScene.Click(rifleman.mouseEventReceiver); // shows the tower on the place
		Assert.Equal(300, ProfileService.instance.currentLevelData.money);
		CombatScene.Click(rifleman.mouseEventReceiver); // confirms

		Assert.IsType<RiflemanTower>(place.Tower);
		Assert.Equal(TowerStates.Live, place.Tower.state);
		// The bought tower is the level's only tower.
		Assert.Equal(new[] { place.Tower }, level.towers);
		Assert.Equal(300 - 95, ProfileService.instance.currentLevelData.money); // (int)(100 / 1.05)
		Assert.False(window.IsOpened);
	}

	[Fact]
	public void ATowerShootsTheEnemyNearestTheEndAtItsAttackSpeedAndGainsItsDamageAsExperience()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		BaseTower tower = CombatScene.PlaceTower(level.towerPlaces[1], "Rifleman"); // shooter: 1.5 shots a second, power 15
		GameService.instance.Play();
		List<TowerBullet> bullets = new List<TowerBullet>();
		List<int> frames = new List<int>();
		List<EnemyUnit> nearestTheEnd = new List<EnemyUnit>();
		List<float> experience = new List<float>();
		// Runs 20 s of frames. Each new TowerBullet is recorded with its frame, the tower's
		// experience at that moment, and the in-range enemy with the least remaining distance,
		// which must match the bullet's goal.
		for (int frame = 0; frame < 30 * 20; frame++)
		{
			Engine.Step(1);
			foreach (TowerBullet b in Object.FindObjectsOfType<TowerBullet>())
				if (!bullets.Contains(b))
				{
					bullets.Add(b);
					frames.Add(frame);
					experience.Add(tower.experience);
					nearestTheEnd.Add(level.GetEnemiesInElips(tower.transform.position, tower.descriptor.attackRadius).OrderBy(u => u.RemainingDistance()).First());
				}
		}
		Assert.Equal(nearestTheEnd, bullets.Select(b => b.goal));
		// Zip pairs frames 1 to 3 with frames 0 to 2, giving the gaps between the first four
		// shots; 1.5 shots a second at 30 frames a second is 20 frames.
		Assert.Equal(new[] { 20, 20, 20 }, frames.Skip(1).Take(3).Zip(frames, (b, a) => b - a)); // 1 / 1.5 s
		// Experience is read when each bullet appears, before it hits, so the first shot sees 0
		// and each later one sees 15 more.
		Assert.Equal(new[] { 0f, 15f, 30f, 45f }, experience.Take(4)); // each hit: 15 x hit coefficient 1 / exp_coeff 1
		Assert.Equal(100f, tower.experience); // the level's cap
		Assert.Equal(2, ProfileService.instance.currentLevelData.killed);
	}

	[Fact]
	public void RepairAndUpgradeCostAndDoWhatTheTowerMenuShows()
	{
		PurchasesData purchases = ProfileService.instance.purchasesData;
		UpgradeDescriptor level2 = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(UpgradeTypes.shooter, UpgradeLevels.Level_2);
		purchases.BuyUpgrade(level2); // bought in the shop
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		BaseTower tower = CombatScene.PlaceTower(level.towerPlaces[1], "Rifleman");
		// Health goes from 100 to 50, and this half-loss sets the repair price.
		tower.GetDamage(50);

		CombatScene.Click(tower.mouseEventReceiver);
		WindowPanelController window = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
		TowerMenu menu = window.mainWindowScript as TowerMenu;
		Assert.True(window.IsOpened);
		Assert.Equal("10", menu.repairPrice.text); // 50 % of 100 x 0.2
		Assert.False(menu.updateButtons[0].gameObject.activeSelf); // not at full experience
		// Repair restores full health, charges 10 and closes the menu.
		menu.RepairButtonClick();
		Assert.Equal(100f, tower.health);
		Assert.Equal(300 - 10, ProfileService.instance.currentLevelData.money);
		Assert.False(window.IsOpened);

		// Raising experience to the descriptor's value makes the upgrade button active on the next
		// menu open.
		tower.experience = tower.descriptor.experience;
		CombatScene.Click(tower.mouseEventReceiver);
		Assert.True(menu.updateButtons[0].gameObject.activeSelf);
		Assert.Equal("60", menu.updateButtons[0].label.text);
		menu.UpdateButtonClick();

		Assert.Same(level2, tower.descriptor);
		Assert.Equal(UpgradeLevels.Level_2, tower.level);
		// The tower takes the Level_2 descriptor bought in the shop, and its health is set to the
		// new MaxHealth of 115 instead of staying at 100.
		Assert.Equal(115f, tower.health); // healed to the new MaxHealth
		// 290 is what is left after the repair's 10.
		Assert.Equal(290 - 60, ProfileService.instance.currentLevelData.money);
		Assert.False(window.IsOpened);
	}

	[Fact]
	public void HoldingAnEmptyHeroSlotShownAfterTheLevelMakesNoTower()
	{
		// The current level is marked finished before the slot is built.
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1) { finished = true };
		GameObject go = new GameObject("HeroSlot");
		HeroTowerScreenButton slot = go.AddComponent<HeroTowerScreenButton>();
		slot.heroBlock = Program.Child(go, "HeroBlock");
		slot.mouseEventReceiver = go.AddComponent<MouseEventReceiver>();
		// Init with null leaves the slot without a hero, yet the slot stays active and can still
		// be held.
		slot.Init(null);
		Assert.True(go.activeSelf);

		slot.mouseEventReceiver.HoldingBeginReceive(Vector3.zero);

		Assert.Empty(Object.FindObjectsOfType<BaseTower>());
	}
}
