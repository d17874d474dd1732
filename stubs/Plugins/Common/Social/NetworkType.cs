// Stand-in for the maker's social-network wrapper: the networks a player can sign in to.
namespace Common.Social
{
	public enum NetworkType
	{
		Facebook,
		Twitter
	}
}
