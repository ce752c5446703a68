/// <summary>
/// State of an alliance quest row's fold-out.
/// </summary>
public enum ExtendStatusEnum
{
	Closed = 0,
	Opening = 1,
	Closing = 2,
}
