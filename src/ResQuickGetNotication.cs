/*
 * Carries one item type value; the constructor supplies the fixed res_quick_get name itself.
 */
using UnityEngine;

public class ResQuickGetNotication : SELSAVIO.MVC.Notification
{
    public const string RES_QUICK_GET = "res_quick_get";
	public ItemTypeConstants itemType;

    public ResQuickGetNotication(ItemTypeConstants itemType)
        : base(RES_QUICK_GET)
	{
        this.itemType = itemType;
	}

}
