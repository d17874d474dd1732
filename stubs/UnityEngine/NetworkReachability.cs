// Stand-in for UnityEngine.NetworkReachability (Unity 4.x), Unity's members in Unity's order.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
