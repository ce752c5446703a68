/*
 * Passes any object under a caller-chosen name, so receivers must cast obj themselves.
 */
using UnityEngine;

public class ResBuildingNotication : SELSAVIO.MVC.Notification {

	public const string RES_BUILDING_CHANGE = "RES_BUILDING_CHANGE";
	public object obj;

	public ResBuildingNotication(string notiName,object obj) : base(notiName)
	{
		this.obj = obj;
	}
}
