/*
 * Drives the event overview window. It requests the activity list on creation and passes it to the
 * view when the 'get_activity_list' notification arrives. It opens detail content when the view
 * raises OnJumpView. Payment activity details are fetched once per activity id and kept in
 * activity_payment_dict for later jumps.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKView;

public class ActivityNavigationMediator : GKContentMediator
{
	public const string NAME = "WishingTreeViewMediator";

	public Dictionary<long,Activity_PaymentDataVO> activity_payment_dict;

	public ActivityNavigationMediator (object viewComponent) : base(NAME, viewComponent)
	{
		this.activity_payment_dict = new Dictionary<long, Activity_PaymentDataVO> ();
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		view.OnJumpView += JumpViewHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
		view.OnJumpView -= JumpViewHandler;
	}

	protected override void OnCreate (object data)
	{
		SetTitle (SELSAVIO.I18N.I18n.T ("common.event"));
		NetIndicatorVO vo = new NetIndicatorVO ();
		vo.trigger = view.gameObject;
		vo.POS = INDICATOR_POS.DIALOG;
		vo.Mask = true;
		NetProxy.Instance.OnGetActivityList (vo);
	}

	protected override void OnBack (object data)
	{
		SetTitle (SELSAVIO.I18N.I18n.T ("common.event"));
	}

	private void CloseView (INotification noti)
	{		
		CloseWindowNotication auto = noti as CloseWindowNotication;
		// Only closing the 'activity_dialog' window saves the activity state and closes this view.
		if (auto.ID == "activity_dialog") {
			SendNotification (new DefaultNotication ("close_activity_view"));
			ActivityProxy.Instance.UpdateActivityState (view.activity_list);
			view.window.CloseWindow ();
		}
	}

	private void JumpViewHandler (ActivityVO vo)
	{
		bool ifShow = false;
		switch ((ACTIVITY_TYPE)vo.event_type) {
		case ACTIVITY_TYPE.ALLIANCE:
		case ACTIVITY_TYPE.SOLO:
            // Among these types, event_type 2 requires alliance membership; a player whose
            // allianceID is zero or less sees the alliance tutorial instead.
            if (PlayerProxy.Instance.allianceID <= 0 && vo.event_type == 2)
            {                
                GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
                return;
            }
            ifShow = true;
			break;
		default:
            // Other types open the pre-detail content only when event_type is 4 or 1000; any
            // remaining type does nothing.
            if (vo.event_type == 4 || vo.event_type == 1000)
            {
                view.window.ShowContent("activity_pre_detail_content", vo);
                break;
            }
            break;
		}
		if (ifShow) {
            // A cached entry opens at once. Otherwise the details are requested, and
            // UpdateActivityData opens the content when 'get_payment_activity_info' arrives.
            if (activity_payment_dict.ContainsKey(vo.id))
            {
                view.window.ShowContent("activity_payment_content", activity_payment_dict[vo.id]);
            }
            else
            {
                NetIndicatorVO nivo = new NetIndicatorVO();
                nivo.trigger = view.gameObject;
                nivo.POS = INDICATOR_POS.DIALOG;
                nivo.Mask = true;
                NetProxy.Instance.OnGetActivityInfo(vo.id, nivo);
            }
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
						{ "get_payment_activity_info", UpdateActivityData },
						{ "get_activity_list", UpdateActivityList },
						{ "CloseWindowNotication", CloseView },
		};
	}

	public void UpdateActivityData (INotification noti)
	{
		ActivityNotification auto = noti as ActivityNotification;
		long activityID = auto.data.id;
		// Only the first result for an id is cached and shown; a repeated id is ignored. The
		// matching ActivityVO from the view's list is attached as info, or null when none matches.
		if (!activity_payment_dict.ContainsKey(activityID))
		{   
			auto.data.info = view.activity_list.Find(f => f.id == activityID);
			activity_payment_dict.Add(auto.data.id, auto.data);
			view.window.ShowContent("activity_payment_content", auto.data);
		}
	}

	public void UpdateActivityList (INotification noti)
	{		
		ActivityNotification auto = noti as ActivityNotification;
		view.UpdateData (auto.activity_list);
	}

	public ActivityNavigation view {
		get{ return this.ViewComponent as ActivityNavigation; }
	}

}
