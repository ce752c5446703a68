/*
 * Carries a screen indicator name plus either a flag or a count.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class ScreenIndicatorNotification : SELSAVIO.MVC.Notification
{
    public const string SHOW_SCREEN_INDICATOR = "show_screen_indicator";
    public const string HIDE_SCREEN_INDICATOR = "hide_screen_indicator";
	public const string RESTART_SCREEN_INDICATOR = "restart_screen_indicator";

	public bool isCount;
	public int Count;

	/// <summary>
	/// Sets isCount only, so Count stays 0.
	/// </summary>
	public ScreenIndicatorNotification(string name,bool isCount):base(name)
	{
		this.isCount = isCount;
	}


	/// <summary>
	/// Sets Count only, so isCount stays false; an int literal picks this overload and a bool picks
	/// the other.
	/// </summary>
	public ScreenIndicatorNotification(string name,int count):base(name)
	{
		this.Count = count;
	}
}
