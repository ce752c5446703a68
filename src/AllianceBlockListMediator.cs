/*
 * Connects the AllianceBlockList view to the BlockList proxy. On create it initialises the view
 * and requests the block list for the alliance id passed in as data. GET_ALLIANCE_BLACK_LIST then
 * fills both sections, and REFRESH_ALLIANCE_BLACK_LIST removes a deleted entry. Unblock events
 * from the view become delete requests on the alliance channel; the subscription is added on
 * register and removed on remove.
 */
using System;
using KingdomInfo = GKConst.kingdom_type;
using SELSAVIO.MVC;

public class AllianceBlockListMediator : GKContentMediator
{
	public new const string NAME = "AllianceBlockListMediator";

	public AllianceBlockListMediator(object viewComponent) : base(NAME, viewComponent) { }

	public override void OnRegister()
	{
		this.AllianceBlockList.OnUnBlockHandler += onUnBlock;
		base.OnRegister();
	}

	public override void OnRemove()
	{
		this.AllianceBlockList.OnUnBlockHandler -= onUnBlock;
		base.OnRemove();
	}

	private BlockListProxy BlockListProxy{ get { return Facade.RetrieveProxy("BlockList") as BlockListProxy; } }

	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		SetTitle(SELSAVIO.I18N.I18n.T("dialogs.allianceblock.title"));
		// data must be a boxed long; unboxing any other type throws.
		long AllianceID = (long)data;
		AllianceBlockList.initData(AllianceID);
		BlockListProxy.OnGetAllianceBlackList(AllianceID,null);
	}

	private void onUnBlock(AllianceUnBlock data)
	{
		// The cell's subchannel travels as the request type, and the view's AllianceID is sent as
		// the owner id that DeleteBlackData later checks against response.uid.
		BlockListProxy.OnDeleteBlackList(data.blockID, (int)BLACK_LIST_CHANNEL.ALLIANCE, data.type, AllianceBlockList.AllianceID, null, null);
	}

	private void UpdateAllianceBlackList(INotification noti)
	{
		// The as-cast yields null for any other notification type, and the member access that
		// follows would then throw.
		BlackListNotification _noti = noti as BlackListNotification;
		AllianceBlockList.UpdateAllianceBlackList(_noti.playerlist, _noti.alliancelist);
	}

	void DeleteBlack(INotification noti)
	{
		BlackListNotification _noti = noti as BlackListNotification;
		AllianceBlockList.DeleteBlackData(_noti.BlackInfo);
	}

	public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		var result = base.ListNotificationInterests();
		result.Add("GET_ALLIANCE_BLACK_LIST", UpdateAllianceBlackList);
		result.Add("REFRESH_ALLIANCE_BLACK_LIST", DeleteBlack);
		return result;
	}

	private AllianceBlockList AllianceBlockList { get { return (ViewComponent as AllianceBlockList); } }
}
