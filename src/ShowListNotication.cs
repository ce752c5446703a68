/*
 * Holds a show flag and a slot id in private fields exposed through read-only properties, so
 * neither can change after construction.
 */
using UnityEngine;

public class ShowListNotication:SELSAVIO.MVC.Notification
{
	public const string SHOW_LIST = "ShowListNotication";
	private bool show;
	private int slotId;
	public ShowListNotication(bool showList, int slotId):base(SHOW_LIST)
	{
		this.show = showList;
		this.slotId = slotId;
	}

	public int SlotId
	{
		get
		{
			return slotId;
		}
	}

	public bool Show
	{
		get
		{
			return show;
		}
	}
}
