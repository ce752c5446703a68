/*
 * Carries a rank notification name with either an int type or a time string; each constructor sets
 * at most one of them.
 */
using UnityEngine;

public class RankNotification : SELSAVIO.MVC.Notification {

	public const string UPDATE_RANK_LIST = "update_rank_list";
	public int m_Type;
	

	public const string UPDATE_RANK_TIME = "update_rank_time";
	public string time;
	
	public const string REFRESH_ENTIRE_TIME = "refresh_entire_time";
	
	public RankNotification(string noti,int type):base(noti){
		
		m_Type = type;
	}
	
	public RankNotification(string noti,string time):base(noti){
		this.time = time;
	}
	
	/// <summary>
	/// Leaves m_Type at 0 and time null.
	/// </summary>
	public RankNotification(string noti):base(noti){}
}
