/*
 * Links a MenuList view to MVC notifications. On register it hooks the list's close event so the
 * circle menu hides. It handles two notifications: one replaces the list titles, the other
 * refreshes the map-explore item's description and icon for the list's coordinates.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class MenuListMediator : Mediator
{
	new public const string NAME = "MenuListMediator";

	public MenuListMediator(object viewComponent) : base (NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		MenuList.closeHandler += CloseHandler;
	}

	public override void OnRemove ()
	{
		
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification> >()
		{
			{"UpdateMenuListTitleNotification", UpdateMenuListTitle},
			{"update_mapexplore_point", UpdateExplorePoint}
		};
	}


	void UpdateMenuListTitle (INotification obj)
	{
		UpdateMenuListTitleNotification notifi = obj as UpdateMenuListTitleNotification;

		MenuList.UpdateTitle (notifi.titles);
	}

	private void UpdateExplorePoint(INotification obj)
	{
		MenuListItem item = MenuList.GetMenuItemByIcoName("ico_mapexploer");
		// Updates only when the list is active in the hierarchy and holds an item with icon
		// ico_mapexploer.
		if(item != null && MenuList.gameObject.activeInHierarchy){
			if(item.lblDesc != null){
				item.lblDesc.text = MapFogProxy.Instance.GetExploreDesc(MenuList.itemVO.x, MenuList.itemVO.y);
			}
			if(item.icoMask != null)
			{
				MapFogProxy.Instance.ProcessIco(item.icoMask);
			}
		}
	}

	private void CloseHandler()
	{
		CircleMenuProxy.Instance.HideMenu ();
	}

	public MenuList MenuList
	{
		get { return ViewComponent as MenuList; }
	}
}
