using System.Collections.Generic;

/// <summary>
/// One wave of a mission: its subwaves, each started at its own start time.
/// </summary>
class Wave
{
	public List<SubWave> subWaves = new List<SubWave>();
}
