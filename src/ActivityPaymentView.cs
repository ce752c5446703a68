/*
 * Two-tab payment activity content: a details tab and a log tab share one payment data object, and
 * the current tab index decides which child view is shown and given that object. SetData goes back
 * to the first tab and marks the log scroll for reset, so the next opening of the log starts from
 * the top. CheckMore and CheckAlliance open other content in the same window and pass it a list.
 */
using UnityEngine;
using System.Collections.Generic;

[SELSAVIO.MVC.Register(typeof(ActivityPaymentViewMediator))]
[ContentID("activity_payment_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityPaymentView : GKContent {

	public TabPanel tabPage;

	public ActivityTabEventView Activity_tab_event;

	public ActivityTabLogView Activity_tab_log;
	
	private int currentIndex = 0;
	
	private GKView.Activity_PaymentDataVO vo;
	
	private bool isResetScroll = false;
	
	void Start()
	{
		tabPage.AddPage("tab_event", SELSAVIO.I18N.I18n.T("common.details"), Activity_tab_event.gameObject);
		tabPage.AddPage("tab_log", SELSAVIO.I18N.I18n.T("event.tab.log"), Activity_tab_log.gameObject);
		tabPage.tab.setColorButtonColor(0);
		tabPage.TabPageOpenHandler += OnTabPageHandler;
	}
	
	public void SetData(GKView.Activity_PaymentDataVO vo)
	{
		this.vo = vo;
		currentIndex = 0;
		// NumPages is zero until Start has added the pages, so in that case the details tab is
		// shown directly.
		if(tabPage.NumPages > 0)
		{
			tabPage.OpenPageAt(currentIndex);
			Activity_tab_event.ResetScrollPos();
			isResetScroll = true;
		}else{
			OpenEvent();
		}
	}
	
	public void OnTabPageHandler(int index)
	{
		currentIndex = index;
		OpenPage();
	}
	
	public void OpenPage()
	{
		// Any index other than 0 opens the log tab.
		if(currentIndex == 0)
		{
			OpenEvent();
		}else{
			OpenLog();
		}
	}
	
	private void OpenEvent()
	{
		Activity_tab_event.gameObject.SetActive(true);
		Activity_tab_event.Show(vo);
		Activity_tab_log.gameObject.SetActive(false);
	}
	
	private void OpenLog()
	{
		Activity_tab_event.gameObject.SetActive(false);
		Activity_tab_log.gameObject.SetActive(true);
		Activity_tab_log.Show(vo);
		// SetData sets this flag and the reset clears it, so only the first log opening after new
		// data resets the scroll.
		if(isResetScroll)
		{
			Activity_tab_log.ResetScrollPos();
			isResetScroll = false;
		}
	}
	
	public void CheckMore(List<GKView.Activity_PaymentRewardViewVO> list)
	{
		// This ID matches the ContentID of ActivityRewardDisplayView.
		window.ShowContent("activity_payment_reward_content",list);
	}
	
	public void CheckAlliance(List<GKView.Activity_PaymentAlliancePointVO> list)
	{
		window.ShowContent("activity_payment_alliance_content", list);
	}
}
