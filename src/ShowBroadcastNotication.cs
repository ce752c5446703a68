/*
 * Wraps one broadcast object in a readonly field that only the constructor sets.
 */
using UnityEngine;

public class ShowBroadcastNotication : SELSAVIO.MVC.Notification
{
	public readonly BroadCastVO broadCast;
	public const string BROAD_CAST = "ShowBroadcastNotication";
	public ShowBroadcastNotication(BroadCastVO vo):base(BROAD_CAST)
	{
		broadCast = vo;
	}
}
