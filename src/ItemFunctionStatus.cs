/// <summary>
/// Status of a used item's effect (a buff); 1 is in use.
/// </summary>
public enum ItemFunctionStatus
{
	Used = 1,
}
