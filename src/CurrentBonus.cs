/// <summary>
/// A timed bonus running in the level. BonusController ticks it while the game is live; when its
/// time is up it takes itself off through CompleteBonus.
/// </summary>
class CurrentBonus
{
	public BonusTypes bonusType;
	/// <summary>
	/// Seconds left, counted in game time.
	/// </summary>
	public float timer;

	public void BonusUpdate()
	{
		timer -= GameService.GameDeltaTime();
		if (timer <= 0)
		{
			GameService.instance.bonusController.CompleteBonus(this);
		}
	}
}
