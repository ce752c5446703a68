/*
 * Shows an alliance's members as five stacked rank sections plus an optional join-request section
 * inside a scroll view. initUI prepares the sections for a mode. initData splits a member list by
 * rank and sorts it, and for officers viewing their own alliance it also asks the server for
 * pending requests. Member actions send one request at a time, guarded by preMemberID. Replies
 * either move entries locally or raise OnChangeMemberHandle so the mediator refetches, and changes
 * end in setRanksTransform, which restacks the sections and updates the shadow.
 */
using UnityEngine;
using System.Collections.Generic;
using GKServer;
using System;
using SELSAVIO.I18N;
using WelveLia;

[ContentID("alliancemembersview_content")]
[SELSAVIO.MVC.Register(typeof(AllianceMembersViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceMembersView : GKContent
{

	/// <summary>
	/// Mode passed to every section; only TYPE_MEMBER can show the request section.
	/// </summary>
	public const int TYPE_MEMBER = 0;
	public const int TYPE_RES_SUPPORT = 1;
	public const int TYPE_TROOP_SUPPORT = 2;
	
	private const int LINE_SPACE = 4;
	
	/// <summary>
	/// Ordered from highest rank down: ranks[0] holds alliance_pos 5 and ranks[4] holds 1.
	/// </summary>
	public AllianceRank[] ranks;
	public AllianceRank rankNew;
	public Transform content;
	public GKListViewShadow shadow;
	
	/// <summary>
	/// Taken from the first member of the last list given to initData; every server action here
	/// sends it.
	/// </summary>
	private long allianceID = 0;
	/// <summary>
	/// Id of the member whose request is in flight, or 0; each action returns early while it is
	/// non-zero.
	/// </summary>
	private long preMemberID = 0;
	private bool isInitUI = false;
	private bool isShowNewRank = false;
	private int type = 0;
	private float height = 0f;

	private Vector3 ScrollViewResPosition = Vector3.zero;
	
	public event Action<int, string> OnOpenMarketHandle;
	public event Action<int> OnOpenReinforceHandle;
	public event Action OnChangeMemberHandle;
	
	/// <summary>
	/// Clears the lock, readies every section and the scroll view for the mode and hooks the
	/// shadow's callbacks before laying out.
	/// </summary>
	public void initUI(int type)
	{
		this.type = type;
		preMemberID = 0;
		
		for (int i = 0; i < ranks.Length; i++)
		{
			ranks[i].initData(type);
		}
		
		initScrollView();
		rankNew.initData(type);
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomItemHeight;

		setRanksTransform();
  }

	/// <summary>
	/// The first non-zero position seen is kept as rest; each call moves the scroll view back
	/// there, clears the clip offset and retargets any SpringPanel so it settles at the same place.
	/// </summary>
	private void initScrollView()
	{
		Transform scrollView = transform.FindChild("scrollView");
		
		if(ScrollViewResPosition == Vector3.zero)
		{
			ScrollViewResPosition = scrollView.localPosition;
		}
		
		scrollView.localPosition = ScrollViewResPosition;
		scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
		if (springPanel != null)
		springPanel.target = ScrollViewResPosition;
	}

	private float GetTopItemY()
	{
		return content.transform.localPosition.y;
	}

	private float GetBottomItemY()
	{
		return content.transform.localPosition.y;
	}

	private float GetBottomItemHeight()
	{
		return height;
	}

	/// <summary>
	/// The request check must run first because it sets allianceID, which the apply-list request
	/// sends; requests arrive later, and members are filled and laid out now without waiting.
	/// </summary>
	public void initData(List<AllianceMemberVO> list)
	{
		isShowNewRank = isShowNewMembers(list);
		rankNew.gameObject.SetActive(isShowNewRank);
		
		if(isShowNewRank && list.Count > 0)
		{
			NetProxy.Instance.OnGetAllianceApplyList(allianceID, callBackGetAllianceApplyList);
		}
		
		setRanksData(list);
		setRanksTransform();
	}
	
	public void clearData()
	{
		
	}
	
	/// <summary>
	/// Title N forwards the click to ranks[5 - N], e.g. title 4 to ranks[1], then restacks because
	/// layout reads each section's current height.
	/// </summary>
	public void onClickRankTitle5()
	{
		ranks[0].onClickTitle(type);
		setRanksTransform();
	}
	
	public void onClickRankTitle4()
	{
		ranks[1].onClickTitle(type);
		setRanksTransform();
	}
	
	public void onClickRankTitle3()
	{
		ranks[2].onClickTitle(type);
		setRanksTransform();
	}
	
	public void onClickRankTitle2()
	{
		ranks[3].onClickTitle(type);
		setRanksTransform();
	}
	
	public void onClickRankTitle1()
	{
		ranks[4].onClickTitle(type);
		setRanksTransform();
	}
	
	public void onClickRankNewTitle()
	{
		rankNew.onClickTitle(type);
		setRanksTransform();
	}

	/// <summary>
	/// Forwards a click to every section, rankNew included even while hidden, then restacks once.
	/// </summary>
	public void expandTitle()
	{
		for (int i = 0; i < ranks.Length; i++)
		{
			ranks[i].onClickTitle(type);
		}
		rankNew.onClickTitle(type);
		setRanksTransform();
	}

	/// <summary>
	/// Section i takes alliance_pos ranks.Length - i and is given rank 5 - i; with five sections, i
	/// = 1 picks alliance_pos 4 and passes 4.
	/// </summary>
	public void setRanksData(List<AllianceMemberVO> dataList)
	{
		for (int i = 0; i < ranks.Length; i++)
		{
			List<AllianceMemberVO> tmp = dataList.FindAll(a =>
			                                              {
				return a.alliance_pos == (ranks.Length - i);
			});
			SortMembers(tmp);
			ranks[i].setData(tmp, 5 - i,type);
		}
	}
	
	/// <summary>
	/// Each request is added as an AllianceMemberVO so it sorts and shows like a member; no restack
	/// follows.
	/// </summary>
	public void setNewRanksData(List<AllianceApplyVO> dataList)
	{
		if(isShowNewRank)
		{
			List<AllianceMemberVO> tmp = new List<AllianceMemberVO>();
			foreach (AllianceApplyVO data in dataList)
			{
				tmp.Add(data);
			}
			SortMembers(tmp);
			rankNew.setData(tmp, 0,type);
		}
	}

	/// <summary>
	/// Online members (online_flag 1) come first, and within one flag higher power wins: online
	/// power 10 sorts above offline power 50, and online 30 above online 20; null or empty lists
	/// are left untouched.
	/// </summary>
	private void SortMembers(List<AllianceMemberVO> members)
	{
		if(members != null && members.Count > 0)
		{
			members.Sort(
				delegate(AllianceMemberVO a, AllianceMemberVO b)
				{
					int temp = 0;
					if (a.online_flag == b.online_flag)
					{
						if(a.power > b.power)
						{
							temp = -1;
						}
						if(a.power < b.power)
						{
							temp = 1;
						}
						if(a.power == b.power)
						{
							temp = 0;
						}
					}
					if (a.online_flag == 1 && b.online_flag != 1)
					{
						temp = -1;
					}
					if (a.online_flag != 1 && b.online_flag == 1)
					{
						temp = 1;
					}
					return temp;
				}
			);
		}
	}

	/// <summary>
	/// Stacks sections downward from y = 0, each below the last by its height plus LINE_SPACE:
	/// heights 100 and 50 put ranks[0] at 0 and ranks[1] at -104, leaving y at -158.
	/// </summary>
	private void setRanksTransform()
	{
		float y = 0;
		for (int i = 0; i < ranks.Length; i++)
		{
			ranks[i].transform.localPosition = new Vector3(0f, y, 0f);
			y -= ranks[i].getHeight() + LINE_SPACE;
		}
		
		if(isShowNewRank)
		{
			rankNew.transform.localPosition = new Vector3(0f, y, 0f);
			y -= rankNew.getHeight() + LINE_SPACE;
		}
		
		height = Mathf.Abs(y);
		shadow.UpdateShadow();
	}
	
	/// <summary>
	/// Needs a non-empty list and TYPE_MEMBER, and stores the list's alliance id in allianceID on
	/// the way.
	/// </summary>
	private bool isShowNewMembers(List<AllianceMemberVO> dataList)
	{
		if(dataList.Count == 0)
			return false;
		if(type != 0)
			return false;
		allianceID = dataList[0].alliance_id;
		
		// alliancePos > MEMBER means ranks R4 and R5; a member list from another alliance never shows
		// requests.
		return allianceID == PlayerProxy.Instance.allianceID && PlayerProxy.Instance.alliancePos > (int)AlliancePosition.MEMBER;
	}
	
	/// <summary>
	/// this == null catches a view Unity destroyed before the reply arrived.
	/// </summary>
	private void callBackGetAllianceApplyList(AllianceApplyResponseVO allianceApplyResponseVO)
	{

		if (this != null && this.gameObject.activeSelf)
		{
			setNewRanksData(allianceApplyResponseVO.list);
		}
	}

	public void hideAllMemberMenus()
	{
		foreach (AllianceRank item in ranks)
		{
			item.hideItemMenus();
		}
		rankNew.hideItemMenus();
	}

	/// <summary>
	/// The lock is set only when the player confirms the alert, not when it opens.
	/// </summary>
	public void OnKickAllianceMember(AllianceMemberVO allianceMemberVO)
	{
		if(preMemberID != 0)
			return;
		Dictionary<string, object> tmpDic = new Dictionary<string, object>();
		tmpDic["player"] = allianceMemberVO.name;
		GKAlert.Show(
			I18n.T("confirm.notice.kickmember",tmpDic),
			I18n.T("common.notice"),
			WelveLia.ALERT_LEVEL.NOTICE,
			6,
			I18n.T("common.confirm"),
			delegate () {
				preMemberID = allianceMemberVO.id;
				NetProxy.Instance.OnKickAllianceMember(allianceID, preMemberID, kickAllianceMemberCallBack);
			},null,
			I18n.T("common.cancel"),
			NGUIText.Alignment.Center);
	}
	
	/// <summary>
	/// The member is looked up before removal so the toast can name them; on an inactive view it
	/// returns before clearing preMemberID, which then stays set until initUI.
	/// </summary>
	private void kickAllianceMemberCallBack(AllianceKickMemberResponseVO allianceMemberResponseVO)
	{
		if(allianceMemberResponseVO.alliance != null)
		{
			AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
		}
		
		AllianceMemberVO memberVO = findMemberByID(preMemberID);
		if(memberVO != null)
		{
			ToasterProxy.Instance.ShowToaster(String.Format(I18n.T("toaster.alliance.member.kicked"), memberVO.name), "common_tanhao", 0f);
		}

		if (this == null || !gameObject.activeSelf)
		{
			return;
		}

		foreach (AllianceRank item in ranks)
		{
			item.RemoveMember(preMemberID,type);
		}
		preMemberID = 0;
		setRanksTransform();
	}
	
	public void OnPromoteAllianceMember(AllianceMemberVO allianceMemberVO)
	{
		if(preMemberID != 0)
			return;
		Dictionary<string, object> tmpDic = new Dictionary<string, object>();
		tmpDic["player"] = allianceMemberVO.name;
		tmpDic["rank"] = allianceMemberVO.alliance_pos + 1;
		GKAlert.Show(
			I18n.T("confirm.notice.promote",tmpDic),
			I18n.T("common.notice"),
			WelveLia.ALERT_LEVEL.NOTICE,
			6,
			I18n.T("common.confirm"),
			delegate () {
				preMemberID = allianceMemberVO.id;
				NetProxy.Instance.OnPromoteAllianceMember(allianceID, preMemberID, promoteAllianceMemberCallBack);
			},null,
			I18n.T("common.cancel"),
			NGUIText.Alignment.Center);
	}
	
	/// <summary>
	/// Lower indices hold higher ranks, so the member moves one section up: found in ranks[2] (R3),
	/// it goes to ranks[1] and alliance_pos becomes 4.
	/// </summary>
	private void promoteAllianceMemberCallBack(AlliancePromoteMemberResponseVO allianceMemberResponseVO)
	{
		if(allianceMemberResponseVO.alliance != null)
		{
			AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
		}
		
		AllianceMemberVO memberVO = findMemberByID(preMemberID);
		if(memberVO != null)
		{
			ToasterProxy.Instance.ShowToaster(String.Format(I18n.T("toaster.alliance.member.promoted"), memberVO.name, memberVO.alliance_pos + 1), "common_tanhao", 0f);
		}

		if (this == null || !gameObject.activeSelf)
		{
			return;
		}

		AllianceMemberVO vo = null;
		int index = 0;
		for(int i = 0;i < ranks.Length;i++)	{
			vo = ranks[i].GetAndRemoveMember(preMemberID,type);
			if(vo != null){
				index = i;
				break;
			}
		}
		if(vo != null && index - 1 >= 0){
			vo.alliance_pos += 1;
			ranks[index - 1].AddMember(vo,type);
		}
		preMemberID = 0;
		setRanksTransform();
	}
	
	public void OnDemoteAllianceMember(AllianceMemberVO allianceMemberVO)
	{
		if(preMemberID != 0)
			return;
		Dictionary<string, object> tmpDic = new Dictionary<string, object>();
		tmpDic["player"] = allianceMemberVO.name;
		tmpDic["rank"] = allianceMemberVO.alliance_pos - 1;
		GKAlert.Show(
			I18n.T("confirm.notice.demote",tmpDic),
			I18n.T("common.notice"),
			WelveLia.ALERT_LEVEL.NOTICE,
			6,
			I18n.T("common.confirm"),
			delegate () {
				preMemberID = allianceMemberVO.id;
				NetProxy.Instance.OnDemoteAllianceMember(allianceID, preMemberID, demoteAllianceMemberCallBack);
			},null,
			I18n.T("common.cancel"),
			NGUIText.Alignment.Center);
	}
	
	/// <summary>
	/// Found in ranks[1] (alliance_pos 4), the member moves to ranks[2] and alliance_pos becomes 3.
	/// </summary>
	private void demoteAllianceMemberCallBack(AllianceDemoteMemberResponseVO allianceMemberResponseVO)
	{
		if(allianceMemberResponseVO.alliance != null)
		{
			AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
		}
		
		AllianceMemberVO memberVO = findMemberByID(preMemberID);
		if(memberVO != null)
		{
			ToasterProxy.Instance.ShowToaster(String.Format(I18n.T("toaster.alliance.member.demoted"), memberVO.name, memberVO.alliance_pos - 1), "common_tanhao", 0f);
		}

		if (this == null || !gameObject.activeSelf)
		{
			return;
		}

		AllianceMemberVO vo = null;
		int index = 0;
		for(int i = 0;i < ranks.Length;i++)	{
			vo = ranks[i].GetAndRemoveMember(preMemberID,type);
			if(vo != null){
				index = i;
				break;
			}
		}
		if(vo != null && index + 1 < 5){
			vo.alliance_pos -= 1;
			ranks[index + 1].AddMember(vo,type);
		}
		preMemberID = 0;
		setRanksTransform();
	}

	public void OnTransferAllianceMember(AllianceMemberVO allianceMemberVO)
	{
		if(preMemberID != 0)
			return;
		Dictionary<string, object> tmpDic = new Dictionary<string, object>();
		tmpDic["player"] = allianceMemberVO.name;
		GKAlert.Show(
			I18n.T("confirm.notice.transferleadership",tmpDic),
			I18n.T("common.notice"),
			WelveLia.ALERT_LEVEL.NOTICE,
			6,
			I18n.T("common.confirm"),
			delegate () {
				preMemberID = allianceMemberVO.id;
				NetProxy.Instance.OnTransferAllianceMember(allianceID, preMemberID, transferAllianceMemberCallBack);
			},null,
			I18n.T("common.cancel"),
			NGUIText.Alignment.Center);
	}
	
	/// <summary>
	/// Two members change rank here, so rather than editing sections it raises OnChangeMemberHandle
	/// for a full refetch.
	/// </summary>
	private void transferAllianceMemberCallBack(AllianceTransferResponseVO allianceMemberResponseVO)
	{
		if(allianceMemberResponseVO.alliance != null)
		{
			AllianceProxy.Instance.SeedAllianceVO(allianceMemberResponseVO.alliance);
			ToasterProxy.Instance.ShowToaster(String.Format(I18n.T("toaster.alliance.member.transfer.leadership"), allianceMemberResponseVO.alliance.leader_name), "common_tanhao", 0f);
		}
		if(allianceMemberResponseVO.player_config != null)
		{
			PlayerProxy.Instance.SeedConfig(allianceMemberResponseVO.player_config);
		}

		if (this == null || !gameObject.activeSelf)
		{
			return;
		}

		if(OnChangeMemberHandle != null)
		{
			OnChangeMemberHandle();
		}
		preMemberID = 0;
	}
	
	/// <summary>
	/// Searches only the rank sections, not requests, returning the first match or null.
	/// </summary>
	private AllianceMemberVO findMemberByID(long id)
	{
		AllianceMemberVO memberVO = null;
		foreach (AllianceRank item in ranks)
		{
			memberVO = item.FindMember(id);
			if(memberVO != null)
				break;
		}
		return memberVO;
	}
	
	/// <summary>
	/// The int id sits in the long lock and is converted back for the request; the reply only
	/// clears it.
	/// </summary>
	public void OnLordsInfoAllianceMember(int player_id)
	{
		if(preMemberID != 0)
			return;
		preMemberID = player_id;
		NetProxy.Instance.OnGetOtherPlayerInfo(Convert.ToInt32(preMemberID),lordsInfoAllianceMemberCallBack);
	}
	
	private void lordsInfoAllianceMemberCallBack()
	{
		preMemberID = 0;
	}

	/// <summary>
	/// Reject sends 2 and accept sends 1 on the same request, with no alert; the reply raises
	/// OnChangeMemberHandle and then clears the lock.
	/// </summary>
	public void OnRejectAllianceMember(long id)
	{
		if(preMemberID != 0)
			return;
		preMemberID = id;
		NetProxy.Instance.OnApplyAllianceMember(preMemberID,2,applyAllianceMemberCallBack);
	}
	
	public void OnAcceptAllianceMember(long id)
	{
		if(preMemberID != 0)
			return;
		preMemberID = id;
		NetProxy.Instance.OnApplyAllianceMember(preMemberID,1,applyAllianceMemberCallBack);
	}
	
	private void applyAllianceMemberCallBack(AllianceApplyReplyResponseVO allianceApplyReplyResponseVO)
	{
		if(OnChangeMemberHandle != null)
		{
			OnChangeMemberHandle();
		}
		preMemberID = 0;
	}
	
	private void CheckMarket(MarketHelpInfo data)
	{
		if(OnOpenMarketHandle != null)
		{
			OnOpenMarketHandle(data.PlayerID, data.name);
		}
	}
	
	private void OpenReinforce(int playerID)
	{
		if(OnOpenReinforceHandle != null)
		{
			OnOpenReinforceHandle(playerID);
		}
	}
	
	/// <summary>
	/// One depth above the panel on content's parent, so the menu draws over the list.
	/// </summary>
	public void setMemberMenuPanelDepth(UIPanel panel)
	{
		if(panel != null)
			panel.depth = content.parent.GetComponent<UIPanel>().depth + 1;
	}
}
