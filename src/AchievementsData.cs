/*
 * Keeps a serializable list of per-achievement progress records (current value, done, rewarded)
 * and links it to the achievements listed by the MyAchievementSystem singleton. The constructor
 * creates one empty record per listed achievement. Reinit adds a record for any listed achievement
 * missing from the list and then sets each achievement's State to its record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract, Serializable]
public class AchievementsData
{
	[DataContract, Serializable]
	public class AchievementState
	{
		[DataMember]
		public AchievementTypes Type;

		[DataMember]
		public int CurrentValue;

		[DataMember]
		public bool IsDone;

		[DataMember]
		public bool IsRewarded;
	}

	[DataMember]
	public List<AchievementState> achievements = new List<AchievementState>();

	public AchievementsData()
	{
		foreach (MyAchievement achievement in Common.SingletonMonoBehaviour<MyAchievementSystem>.Instance.Achievements)
		{
			this.achievements.Add(new AchievementState
			{
				Type = achievement.Type
			});
		}
	}

	public void Reinit()
	{
		foreach (MyAchievement achievement in Common.SingletonMonoBehaviour<MyAchievementSystem>.Instance.Achievements)
		{
			AchievementState state = this.GetAchievementState(achievement.Type);
			if (state == null)
			{
				state = new AchievementState
				{
					Type = achievement.Type
				};
				this.achievements.Add(state);
			}
			achievement.State = state;
		}
	}

	public AchievementState GetAchievementState(AchievementTypes type)
	{
		// Linear search for the first match, so a duplicate type resolves to its earliest record;
		// returns null when no record has that type.
		return (from a in this.achievements.AsEnumerable()
			where a.Type == type
			select a).FirstOrDefault();
	}
}
