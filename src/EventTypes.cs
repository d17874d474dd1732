/// <summary>
/// Event kinds that game parts use to signal each other. No member sets a value, so each takes its
/// position from zero, and adding or reordering members changes the number of every later one.
/// </summary>
enum EventTypes
{
	/// <summary>
	/// Holds 0, the value an unset EventTypes field has by default.
	/// </summary>
	WaveReadyToEnd,
	/// <summary>
	/// наработка: пока только для обновления звука
	/// </summary>
	UpdateVolume,
	GameModeChanged,
	LivesCountChanged,
	NextWaveStarted,
	ClearAll,
	BonusItemCountChanged,
	/// <summary>
	/// колличество хаты, которые должны быть построны
	/// </summary>
	BuildTower,
	LevelWasLoaded,
	FewHealth,
	/// <summary>
	/// пробивается при открытии окна улучшений, нажатие на хату и тд
	/// </summary>
	TowerMenuOpened,
	BuyTowerTutorialDone,
	BuyTowerMenuOpened,
	BuyTowerButtonPressed,
	BuyTowerButtonConfirmPressed,
	FirstWaveCompleted,
	/// <summary>
	/// Для туториала
	/// </summary>
	NewEnemyAppear,
	/// <summary>
	/// хата достигла максимального уровня. здесь мы должны дать игроку время, чтобы отреагировать, прежде чем переходить к следующему уровню
	/// </summary>
	MaxLevelExper,
	/// <summary>
	/// момент, когда нужно обновить информацию о хатах. например перед магординой
	/// </summary>
	TimeToSaveTowers,
	SaveTower,
	OpenShopBeetweenLevels,
	KilledCountChanged,
	BuiltCountChanged,
	SpeedChanged,
	/// <summary>
	/// нужно удалить информацию о башне
	/// </summary>
	TowerDeath,
	ReanimationButtonPressed,
	ReanimationUsed,
	MassHealButtonPressed,
	RepairTutorialDone,
	FreezeTutorStart,
	FreezeButtonPressed,
	BombingTutorStart,
	BombingButtonPressed,
	BombingFire,
	BossesAppear,
	SkipWaveButtonPressed
}
