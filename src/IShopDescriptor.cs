/// <summary>
/// Anything the shop can show and sell: a tower upgrade, a bonus or a castle upgrade descriptor.
/// </summary>
public interface IShopDescriptor
{
}
