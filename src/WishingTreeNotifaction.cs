/*
 * Carries a wishing tree notification name and, optionally, a target position.
 */
using UnityEngine;

public class WishingTreeNotifaction : SELSAVIO.MVC.Notification
{
    public const string UPDATE_WISHING_TREE = "update_wishing_tree";
    public const string SHOW_CITY_CIRCLE_WISH = "show_city_circle_wish";
	public const string CLOSE_WISH_VIEW = "close_wish_view";
	public const string MOVE_TO_WISHTREE = "move_to_wishtree";
	public Vector3 targetPos;

    /// <summary>
    /// Leaves targetPos at the Vector3 default, with all components zero.
    /// </summary>
    public WishingTreeNotifaction(string noti) : base(noti)
	{

	}

	public WishingTreeNotifaction(string noti,Vector3 pos) : base(noti)
	{
		this.targetPos = pos;
	}
}
