using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using WelveLia;
using UnityEngine;

/// <summary>
/// The alliance home page: badge, name, leader, members, power, language, the notice and the
/// recent events. For the player's own alliance it shows the function pages (battles, store,
/// help, market, reinforce, territory; settings, invites, block list, rank, quit; description),
/// gifts and, for R4/R5, the notice editor and the mass message. For another alliance it shows
/// the join / cancel-application button and a message to its leader. Taps raise the handlers.
/// </summary>
[ContentID("alliance_dialog")]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(AllianceDialogMediator))]
public class AllianceDialog : GKContent
{
	public event Action OnSendMessageHandler;
	public event Action OnMassMessageHandler;
	public event Action OnAllianceGiftHandler;
	public event Action OnEditNoticeHandler;
	public event Action OnAllianceBattlesHandler;
	public event Action OnAllianceStoreHander;
	public event Action OnAllianceHelpHandler;
	public event Action OnAllianceTerritoryHandler;
	public event Action OnAllianceSettingsHandler;
	public event Action OnAllianceSendInvitesHandler;
	public event Action OnAllianceMessageBlockHandler;
	public event Action OnAllianceViewRankHandler;
	public event Action OnAllianceDisbandQuitHandler;
	public event Action<string> OnAllianceEditDescHandler;
	public event Action OnAllianceCommentsHandler;
	public event Action OnAllianceMembersHandler;
	public event Action OnAllianceJoinHandler;
	public event Action OnOpenMarketHandler;
	public event Action OnOpenReinforceHandler;
	public event Action<int, int, GameObject> OnGetDynamicMsgListHandler;
	public event Action<int> OnUpdateDynamicNumberHandler;

	public AllianceBadge badge;
	public UILabel lblName;
	public UILabel lblLeader;
	public UILabel lblMembers;
	public UILabel lblPower;
	public UILabel lblLanguage;
	public UIButton btnJoin;
	public UILabel lblJoin;
	public UIButton btnMessage;
	public UIButton btnMassMessage;
	public UIButton btnMembers;
	public UIButton btnComments;
	public UIButton btnGift;
	public UIButton btnEditNotice;
	public GameObject notice;
	public UILabel lblNotice;
	public UIButton btnCloseNotice;
	public GameObject commentsTip;
	public GameObject giftTip;
	public AlliancePageOneItem pageOne;
	public AlliancePageTwoItem pageTwo;
	public AlliancePageThreeItem pageThree;
	public AllianceDynamicView dynamicView;

	[NonSerialized]
	public AllianceVO allianceVO;
	[NonSerialized]
	public bool isAppliedAlliance;
	/// <summary>
	/// Number of recent events the server holds for the alliance.
	/// </summary>
	[NonSerialized]
	public int msgTotal;

	void Awake()
	{
		Tap(btnJoin, () => Raise(OnAllianceJoinHandler));
		Tap(btnMessage, () => Raise(OnSendMessageHandler));
		Tap(btnMassMessage, () => Raise(OnMassMessageHandler));
		Tap(btnMembers, () => Raise(OnAllianceMembersHandler));
		Tap(btnComments, () => Raise(OnAllianceCommentsHandler));
		Tap(btnGift, () => Raise(OnAllianceGiftHandler));
		Tap(btnEditNotice, () => Raise(OnEditNoticeHandler));
		Tap(btnCloseNotice, CloseNotice);
		Tap(pageOne.lblBattle, () => Raise(OnAllianceBattlesHandler));
		Tap(pageOne.lblStore, () => Raise(OnAllianceStoreHander));
		Tap(pageOne.lblHelp, () => Raise(OnAllianceHelpHandler));
		Tap(pageOne.lblResHelp, () => Raise(OnOpenMarketHandler));
		Tap(pageOne.lblReinfore, () => Raise(OnOpenReinforceHandler));
		Tap(pageOne.lblTerriory, () => Raise(OnAllianceTerritoryHandler));
		Tap(pageTwo.btnSettings, () => Raise(OnAllianceSettingsHandler));
		Tap(pageTwo.btnInvites, () => Raise(OnAllianceSendInvitesHandler));
		Tap(pageTwo.btnBlock, () => Raise(OnAllianceMessageBlockHandler));
		Tap(pageTwo.btnRank, () => Raise(OnAllianceViewRankHandler));
		Tap(pageTwo.btnQuit, () => Raise(OnAllianceDisbandQuitHandler));
		EventDelegate.Add(pageThree.input.onSubmit, pageThree.OnSubmit);
		hideButtons();
	}

	private static void Tap(Component c, Action action)
	{
		UIEventListener.Get(c.gameObject).onClick = go => action();
	}

	private static void Raise(Action handler)
	{
		if (handler != null) handler();
	}

	private bool IsOwn
	{
		get { return allianceVO != null && allianceVO.Id == PlayerProxy.Instance.allianceID; }
	}

	/// <summary>
	/// Hides every action until the alliance's data arrives.
	/// </summary>
	public void hideButtons()
	{
		foreach (Component c in new Component[] { btnJoin, btnMessage, btnMassMessage, btnMembers, btnComments, btnGift, btnEditNotice, pageOne, pageTwo, pageThree })
		{
			c.gameObject.SetActive(false);
		}
		notice.SetActive(false);
	}

	public new void OnCreate(AllianceVO vo, int from)
	{
		allianceVO = vo;
		bool own = IsOwn;
		bool officer = own && vo.CanEditNotice;
		if (vo.badge != null) badge.SetBadge(vo.badge);
		lblName.text = string.IsNullOrEmpty(vo.tag) ? vo.Name : "(" + vo.tag + ")" + vo.Name;
		lblLeader.text = vo.leaderName;
		lblMembers.text = vo.MemberCount.ToString();
		lblPower.text = ExtraMethods.FormatWithComma(vo.Power);
		lblLanguage.text = vo.Language;

		btnMembers.gameObject.SetActive(true);
		btnComments.gameObject.SetActive(true);
		btnMessage.gameObject.SetActive(!own);
		btnGift.gameObject.SetActive(own);
		btnMassMessage.gameObject.SetActive(officer);
		btnEditNotice.gameObject.SetActive(officer);
		pageOne.gameObject.SetActive(own);
		pageTwo.gameObject.SetActive(own);
		if (own) pageTwo.SetData((AlliancePosition)PlayerProxy.Instance.alliancePos);
		pageThree.gameObject.SetActive(true);
		pageThree.SetDesc(vo.desc);
		pageThree.input.enabled = officer;

		lblNotice.text = vo.notice;
		notice.SetActive(own && !string.IsNullOrEmpty(vo.notice));
		setJoinButton();
		SetRedFlags();
	}

	/// <summary>
	/// The join button shows for another alliance while the player has none: "join" for an open
	/// alliance, "apply" otherwise, "cancel application" once applied.
	/// </summary>
	public void setJoinButton()
	{
		if (allianceVO == null) return;
		isAppliedAlliance = AllianceProxy.Instance.AppliedDictionary.ContainsKey(allianceVO.Id.ToString());
		btnJoin.gameObject.SetActive(!IsOwn && PlayerProxy.Instance.allianceID <= 0);
		lblJoin.text = I18n.T(isAppliedAlliance ? "common.cancelapply" : allianceVO.recruitment ? "common.apply" : "common.join");
	}

	public void SetRedFlags()
	{
		if (allianceVO == null) return;
		AllianceTipProxy tips = AllianceTipProxy.Instance;
		commentsTip.SetActive(tips.GetTipCountByType(allianceVO.Id, AllianceTipConstants.COMMENTS) > 0);
		giftTip.SetActive(tips.GetTipCountByType(allianceVO.Id, AllianceTipConstants.GIFT) > 0);
		pageOne.ShowAllianceNumber(tips.GetTipCountByType(allianceVO.Id, AllianceTipConstants.HELP));
	}

	/// <summary>
	/// Sent up by the description page when its text is submitted.
	/// </summary>
	public void OnSubmitInput(string desc)
	{
		if (OnAllianceEditDescHandler != null) OnAllianceEditDescHandler(desc);
	}

	public void RestoreAllianceDesc()
	{
		if (allianceVO != null) pageThree.SetDesc(allianceVO.desc);
	}

	public void UpdateDesc(string desc)
	{
		if (!IsOwn) return;
		allianceVO.desc = desc;
		pageThree.SetDesc(desc);
	}

	public void UpdateNotice(string text)
	{
		if (!IsOwn) return;
		allianceVO.notice = text;
		lblNotice.text = text;
		notice.SetActive(!string.IsNullOrEmpty(text));
	}

	/// <summary>
	/// Closing the notice records how many events the player has seen, so it stays closed until
	/// new events come.
	/// </summary>
	public void CloseNotice()
	{
		notice.SetActive(false);
		if (OnUpdateDynamicNumberHandler != null) OnUpdateDynamicNumberHandler(msgTotal);
	}

	public void UpdateDynamic(List<ChatVO> list, int maxCount)
	{
		msgTotal = maxCount;
		dynamicView.Show(list, maxCount);
	}

	public void UpdateDynamic(ChatVO vo)
	{
		msgTotal++;
		List<ChatVO> list = new List<ChatVO>(dynamicView.msgList);
		list.Insert(0, vo);
		dynamicView.Show(list, msgTotal);
	}

	/// <summary>
	/// Sent up by the event list's "more" row: {type, page, row object}.
	/// </summary>
	public void DynLoadMore(object[] args)
	{
		if (OnGetDynamicMsgListHandler != null) OnGetDynamicMsgListHandler((int)args[0], (int)args[1], (GameObject)args[2]);
	}
}
