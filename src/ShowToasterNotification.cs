/*
 * Carries a caller-chosen name and an id of any type, with constants for the research and hospital
 * cases.
 */
using UnityEngine;

public class ShowToasterNotification : SELSAVIO.MVC.Notification
{
    public const string SHOW_RESEARCH_FINISH_TOASTER = "show_research_finish_toaster";
    public const string SHOW_HOSPITAL_FINISH_TOASTER = "show_hospital_finish_toaster";
    public object id;
	public ShowToasterNotification(string name,object id):base(name)
	{
		this.id = id;
	}
}
