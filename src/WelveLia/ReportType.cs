namespace WelveLia
{
	/// <summary>
	/// Report types whose messages of one type are read and deleted together: gathering and the
	/// fog-tower reports.
	/// </summary>
	public enum ReportType
	{
		ReportGathering = (int)MESSAGE.MSG_REPORT_GATHER,
		ReportGathering2 = (int)MESSAGE.MSG_TOWER_ATTACKED,
		ReportGathering3 = (int)MESSAGE.MSG_TOWER_DESTROYED,
	}
}
