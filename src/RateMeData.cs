/*
 * Serialized counters that decide when to show the rate prompt; IsNeedToOpen both counts the
 * just-finished level and answers, so it must run once per level.
 */
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
[DataContract]
public class RateMeData
{
	[DataMember]
	public bool stop;
	[DataMember]
	public int goldCounter;
	[DataMember]
	public int goldSilverCounter;
	[DataMember]
	public int missionCounter;

    public bool IsNeedToOpen()
    {
		// Reads currentLevelData, which must be non-null here. A Gold result counts toward both
		// counters, e.g. two Gold levels give goldCounter 2 and return true.
		if (ProfileService.instance.currentLevelData.result == LevelResult.Gold)

		{
			goldCounter++;
			goldSilverCounter++;
		}


		if (ProfileService.instance.currentLevelData.result == LevelResult.Silver)
			goldSilverCounter++;



		missionCounter++;
		// Once stop is set, the counters keep rising but the answer is false.
		if (!stop)
			if (goldCounter >= 2 || goldSilverCounter >= 5 || missionCounter >= 15)
				return true;

		return false;
	}

	/// <summary>
	/// Leaves stop untouched, so Reset cannot revive a stopped prompt.
	/// </summary>
	public void Reset()
	{
		goldCounter = 0;
		goldSilverCounter = 0;
		missionCounter = 0;
	}
	
	
	public void Stop()
	{
		stop = true;
	}
}
