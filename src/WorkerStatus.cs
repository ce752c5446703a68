/// <summary>
/// Job status as the server sends it; a buff's status uses the same numbers.
/// </summary>
public enum WorkerStatus
{
	IDLE = 0,
	BUSY = 1,
}
