// Stand-in for the maker's billing library: the names of the in-app products. The scripts name
// only Unknown; the products themselves come from the store's configuration, which is not here.
namespace Common.Purchases
{
	public enum PurchaseNames
	{
		Unknown
	}
}
