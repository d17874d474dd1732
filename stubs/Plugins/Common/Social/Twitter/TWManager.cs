// Stand-in for the maker's Twitter wrapper. There is no Twitter here: nobody is logged in, a login
// asked for never completes, and a post is only logged.
using UnityEngine;

namespace Common.Social.Twitter
{
	public class TWManager : SingletonMonoBehaviour<TWManager>
	{
		/// <summary>The page the game links to; none is known here.</summary>
		public string GroupUrl = "";

		/// <summary>The logged-in player, always none; with login true a login is asked for, which never completes.</summary>
		public User GetMe(bool login)
		{
			if (login)
				Debug.Log("Twitter: no sign-in, login not completed");
			return null;
		}

		public void Post(string message)
		{
			Debug.Log("Twitter: post \"" + message + "\"");
		}
	}
}
