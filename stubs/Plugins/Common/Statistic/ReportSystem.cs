// Stand-in for the maker's analytics wrapper. There is no analytics service here: each event is
// written to the log with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Statistic
{
	public class ReportSystem : SingletonMonoBehaviour<ReportSystem>
	{
		public void ReportEvent(string eventName)
		{
			Debug.Log("ReportEvent " + eventName);
		}

		public void ReportEvent(string eventName, Dictionary<string, object> parameters)
		{
			Debug.Log("ReportEvent " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
		}
	}
}
