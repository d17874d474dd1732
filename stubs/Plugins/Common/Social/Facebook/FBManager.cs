// Stand-in for the maker's Facebook wrapper. There is no Facebook here: nobody is logged in, a
// login asked for never completes, and a post is only logged.
using UnityEngine;

namespace Common.Social.Facebook
{
	public class FBManager : SingletonMonoBehaviour<FBManager>
	{
		/// <summary>The page the game links to; none is known here.</summary>
		public string GroupUrl = "";

		/// <summary>The logged-in player, always none; with login true a login is asked for, which never completes.</summary>
		public User GetMe(bool login)
		{
			if (login)
				Debug.Log("Facebook: no sign-in, login not completed");
			return null;
		}

		public void PostMessage(string message)
		{
			Debug.Log("Facebook: post \"" + message + "\"");
		}
	}
}
