/*
 * Routes a server push notice to the proxy or UI notification that handles it. The notice's type
 * picks the channel. Refresh and alliance-tip notices switch again on the numeric id, which
 * refreshes alliance data, resets activity attributes or updates tip badges. Toaster, alert and
 * broadcast notices pass their id and args to their own proxies. A value that matches no case does
 * nothing.
 */
using System;

public class CheckPushNoticeCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		// Only PushNoticeNotication instances are expected here; for any other notification type
		// the cast yields null.
		PushNoticeNotication pushNotice = notification as PushNoticeNotication;
		switch ((NoticePositionConstants)pushNotice.type)
		{
		case NoticePositionConstants.REFRESH:
		case NoticePositionConstants.ALLIANCE_TIP:
			// Refresh and alliance-tip notices share this id switch, so a given id does the same
			// work under either position.
			switch ((NoticeTypeConstants)Convert.ToInt32(pushNotice.id))
			{
			case NoticeTypeConstants.ALLIANCE_HELP_INDEX:
				AllianceHelpProxy.Instance.GetAllianceHelpList(null);
				break;
			case NoticeTypeConstants.ALLIANCE_REINFORCE_INDEX:
				SendNotification(new EmbassyNotification());
				break;
			case NoticeTypeConstants.ALLIANCE_KICK_MEMBER:
				// Local alliance data is cleared and PlayerProxy.QuitAlliance runs before
				// kicked_from_alliance is sent, so listeners of that notice run after both calls.
				AllianceProxy.Instance.ClearAlliance();
				PlayerProxy.Instance.QuitAlliance();
				SendNotification(new DefaultNotication("kicked_from_alliance"));
				break;
			case NoticeTypeConstants.ALLIANCE_COMMENT_INDEX:
				SendNotification(new DefaultNotication("update_alliance_comment"));
				break;
			case NoticeTypeConstants.ALLIANCE_MEMBER_INDEX:
				SendNotification(new DefaultNotication("update_alliance_member"));
				AllianceTipProxy.Instance.GetTipList();
				break;
			case NoticeTypeConstants.ALLIANCE_GIFT_INDEX:
				SendNotification(new DefaultNotication("update_alliance_gift"));
				break;
			case NoticeTypeConstants.ACTIVITY_NOTICE_INDEX:
				ActivityProxy.Instance.SetActivityAttr(0);
				break;
			case NoticeTypeConstants.ALLIANCE_HELP_LIST_PAGE:
			case NoticeTypeConstants.ALLIANCE_SHOP_LIST_PAGE:
				SendNotification(new ShowUINoticeNotication(true));
				break;
			case NoticeTypeConstants.ALLIANCE_TIP_RALLY:
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.RALLY);
				break;
			case NoticeTypeConstants.ALLIANCE_TIP_HELP:
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.HELP);
				break;
			case NoticeTypeConstants.ALLIANCE_TIP_MEMBER:
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.MEMBER);
				break;
			case NoticeTypeConstants.ALLIANCE_TIP_GIFT:
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.GIFT);
				break;
			case NoticeTypeConstants.ALLIANCE_TIP_COMMENT:
				AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.COMMENTS);
				break;
			}
			break;
		case NoticePositionConstants.TOASTER:
			ToasterProxy.Instance.ParseToaster(pushNotice.id, pushNotice.args);
			break;
		case NoticePositionConstants.ALERT:
			ToasterProxy.Instance.ParseAlert(pushNotice.id, pushNotice.args);
			break;
		case NoticePositionConstants.BORADCAST:
			// While FTEComplete is false, this command passes over broadcast notices.
			if (PlayerProxy.Instance.FTEComplete)
			{
				BroadcastProxy.Instance.ParseBroadcast(pushNotice.id, pushNotice.args);
			}
			break;
		}
	}
}
