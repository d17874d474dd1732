// Stand-in for the maker's social-network wrapper: what happens on any network. Nobody signs in,
// posts or invites here, so these events are never raised.
using System;

namespace Common.Social
{
#pragma warning disable 67 // raised only by the real service
	public static class Events
	{
		public static event Action<User> NewPlayerInvited;
		public static event Action<NetworkType> PlayerLogined;
		public static event Action<NetworkType> PostDone;
	}
#pragma warning restore 67
}
