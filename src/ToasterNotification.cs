/*
 * Carries a message, an icon string and a delay under a caller-chosen name.
 */
using UnityEngine;

public class ToasterNotification : SELSAVIO.MVC.Notification {
    public const string SHOW_TOASTER = "SHOW_TOASTER";
	public string strMsg;
	public string strIcon;
    public float delayTime = 0.0f;

	/// <summary>
	/// str needs at least two elements, index 0 becoming strMsg and index 1 strIcon; a shorter
	/// array throws.
	/// </summary>
	public ToasterNotification(string noti,string[] str,float delayTime = 0.0f):base(noti)
	{
		strMsg = str[0];
		strIcon = str[1];
        this.delayTime = delayTime;
	}
}
