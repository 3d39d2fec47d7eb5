/// <summary>
/// Something that the store sells (StoreItem and its kinds).
/// </summary>
public interface IStoreItem
{
}
