// Stand-in for the maker's social-network wrapper: a signed-in player and the network they are on.
// Nobody signs in here, so the game never gets one.
namespace Common.Social
{
	public class User
	{
		public NetworkType Network;
	}
}
