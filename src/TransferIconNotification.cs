/*
 * The constructor chosen fixes the name: the one taking a tips string uses SHOW_TRANSFER_ICON, and
 * the parameterless one uses HIDE_TRANSFER_ICON and leaves tips null.
 */
using UnityEngine;

public class TransferIconNotification : SELSAVIO.MVC.Notification
{
    public static string SHOW_TRANSFER_ICON = "show_transfer_icon";
    public static string HIDE_TRANSFER_ICON = "hide_transfer_icon";
    public string tips;

	public TransferIconNotification(string tips) : base (SHOW_TRANSFER_ICON)
	{
		this.tips = tips;
	}

	public TransferIconNotification() : base (HIDE_TRANSFER_ICON)
	{
	}
}
