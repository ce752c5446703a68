/// <summary>
/// Status of a troop entry; NOT_MOVED troops are in the city.
/// </summary>
public enum TroopStatus
{
	NOT_MOVED = 0,
}
