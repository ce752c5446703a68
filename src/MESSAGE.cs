/// <summary>
/// Message types. Each is also the index of its content template in MessageList.GetTemplate; types
/// 0 to 4 not listed here are news.
/// </summary>
public enum MESSAGE
{
	MSG_REPORT_GATHER = 1,
	MSG_REPORT_MONSTER = 2,
	MSG_REPORT_BE_SCOUT = 3,
	MSG_REPORT_SCOUT = 4,
	MSG_REPORT_OCCUPY = 5,
	MSG_PERSONAL = 6,
	MSG_MASSACRE = 7,
	MSG_ALLIANCE_MAIL = 8,
	MSG_ALLIANCE_PUBLISH = 12,
	MSG_TRANSPORT = 14,
	MSG_RALLY_DISMISS = 15,
	MSG_TOWER_ATTACKED = 16,
	MSG_TOWER_DESTROYED = 17,
}
