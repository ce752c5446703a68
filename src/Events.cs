/// <summary>
/// Quest notification names (the same strings as DefaultNotication's).
/// </summary>
public static class Events
{
	public const string UPDATE_TASKLIST_NOTIFICATION = DefaultNotication.UPDATE_TASK_LIST;
	public const string UPDATE_ALLIANCE_TASKLIST_NOTIFICATION = DefaultNotication.UPDATE_ALLIANCE_TASK_LIST;
	public const string TASKGOTO_NOTIFICATION = DefaultNotication.TASK_GOTO;
}
