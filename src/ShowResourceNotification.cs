/*
 * Carries a list of long values under one fixed name; the list reference is stored as given, not
 * copied.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowResourceNotification : SELSAVIO.MVC.Notification
{
    public const string SHOW_RESOURCE = "ShowResourceNotification";
	public List<long> buildList;
	public ShowResourceNotification(List<long> buildList)
        : base(SHOW_RESOURCE)
	{
		this.buildList = buildList;
	}
}
