// Stand-in for the maker's wrapper of the Chartboost ad service. There is no ad service here: an
// interstitial is never shown, only logged with its location.
using ChartboostSDK;
using UnityEngine;

namespace Common.Marketing.Chartboost
{
	public class ChartboostManager : SingletonMonoBehaviour<ChartboostManager>
	{
		public void ShowInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: no interstitial shown at " + location);
		}
	}
}
