// Stand-in for the maker's Facebook wrapper: its sign-in event. A login never completes here, so
// it is never raised.
using System;

namespace Common.Social.Facebook
{
#pragma warning disable 67 // raised only by the real service
	public static class Events
	{
		public static event Action<User> PlayerLogined;
	}
#pragma warning restore 67
}
