/// <summary>
/// Kind of store a grid item list shows.
/// </summary>
public enum StoreConstants
{
}
