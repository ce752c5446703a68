/// <summary>
/// TASK_ALLIANCE is the task type sent when starting or accepting an alliance quest; the others are
/// the TYPE column of GDS_adviser (HELPER rows are made by the client).
/// </summary>
public enum TaskType
{
	TASK_ALLIANCE = (int)GLOBALTaskType.ALLIANCE_QUEST,
	BUILDING = 2,
	JOIN_ALLIANCE = 3,
	ACTIVE_VIP = 4,
	HELPER = 5,
}
