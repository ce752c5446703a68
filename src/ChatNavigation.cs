/*
 * Chat window with kingdom and alliance tabs that links the child views to the mediator: the views
 * reach it through SendMessageUpwards by method name, and it re-raises those requests as C#
 * events. Opening needs initData to build the tabs, then HandleAnimation to run the open tween.
 * The first tween finish arms closing and asks for the cached chat lists; the finish of the
 * reverse tween closes the window. The selected and notified chat types live in ChatProxy, which
 * it reads and updates as tabs switch and messages arrive.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;

[ContentID("chat_navigation")]

[SELSAVIO.MVC.Register(typeof(ChatNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ChatNavigation : GKContent
{
    public TabNavigation tabPage;
    public ChatAllianceView allianceView;
    public ChatKingdomView kingdomView;
    public UILabel lblJoinAllianceTips;
    public UILabel lblJoin;
    public GameObject tab_leffet;
    public GameObject tab_reffect;

    /// <summary>
    /// Tab names double as the keys onTabPage compares to pick a view; index 0 is kingdom and index
    /// 1 is alliance.
    /// </summary>
    public List<string> tabList = new List<string>(){"TAB_KINGDOM","TAB_ALLIANCE"};
    /// <summary>
    /// False until the opening tween finishes and true while the window is open; OnClose and
    /// OnFinish use it to tell the end of the opening tween from the end of the closing one.
    /// </summary>
    private bool isReverse;
    public int currentIndex = -1;
    public event Action<int,string,GameObject> OnSendMsg;
    public event Action<int,int,GameObject> OnLoadMoreChatList;
    public event Action<string[]> OnTranslation;
    public event System.Action<GKView.ChatVO> OnBlockPlayer;
    public event System.Action<PrivateMessageTooltipMenu> OnShowTooltipMenu;
    public event Action OnNoticeBottom;
    public event Action OnGetChatList;

    public void initData(int Tab)
    {
        tabPage.isOverlay = false;
        tabPage.isScale = false;
        tabPage.isCenter = true;
        tabPage.isColor = true;
        tabPage.colorType = 2;
        tabPage.Width = GetComponent<ReportLayout>().width;
        tabPage.AddPage(tabList[0], SELSAVIO.I18N.I18n.T("chat.tab.kingdom") , kingdomView.gameObject);
        tabPage.AddPage(tabList[1], SELSAVIO.I18N.I18n.T("chat.tab.alliance") , allianceView.gameObject);
        lblJoinAllianceTips.text = SELSAVIO.I18N.I18n.T ("chat.bottom.defaultAlliance");
        lblJoin.text = SELSAVIO.I18N.I18n.T ("common.join");
        tabPage.setColorButtonColor (0);
        tabPage.ToggleSelected += onTabPage;
        tabPage.OpenPageAt(Tab);
        // onTabPage is also called directly here; its same-index guard makes any repeated call for
        // that tab a no-op.
        onTabPage (Tab, tabList [Tab]);

        RefreshMsgNofity ();
    }

    public void onTabPage(int index,string tabName)
    {
        // Reselecting the current tab does nothing, and currentIndex starts at -1 so the first
        // selection always runs.
        if (this.currentIndex == index) {
            return;
        }
        this.currentIndex = index;
        if (tabName == tabList[0])
        {
            this.tabPage.OpenPageAt(index, this.kingdomView.gameObject);
            this.allianceView.ShowAndHide (false);
            this.kingdomView.ShowAndHide (true);
            ChatProxy.Instance.currentChatType = CHAT_TYPE.KINGDOM;

            // Viewing a tab clears its pending notification and hides its tab highlight.
            if (ChatProxy.Instance.notifyChatType == CHAT_TYPE.KINGDOM) {
                ChatProxy.Instance.notifyChatType = CHAT_TYPE.NONE;
                this.tab_leffet.gameObject.SetActive (false);
            }
        }
        else
        {
            // The type is set to alliance even without an alliance; in that case the chat window
            // closes and the alliance tutorial opens instead of the tab.
            ChatProxy.Instance.currentChatType = CHAT_TYPE.ALLIANCE;
            if (AllianceProxy.Instance.HasAlliance) {
                this.tabPage.OpenPageAt(index, this.allianceView.gameObject);
                this.allianceView.ShowAndHide (true);
                this.kingdomView.ShowAndHide (false);
            } else {
                GKFrameManager.Instance.Hide ("chat_navigation_dialog");
                SendMessageUpwards("OnShowBottomChat");
                GKFrameManager.Instance.Show ("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
            }

            if (ChatProxy.Instance.notifyChatType == CHAT_TYPE.ALLIANCE) {
                ChatProxy.Instance.notifyChatType = CHAT_TYPE.NONE;
                this.tab_reffect.gameObject.SetActive (false);
            }
        }
    }

    public void onLock()
    {

    }

    public void HandleAnimation()
    {
        // Over 0.15 s the window grows from a flattened 0.55 x 0.1 scale and rises from 320 below;
        // both tweens are added here and removed in OnFinish after the reverse play.
        TweenScale tweenS = window.gameObject.AddComponent<TweenScale>();
        tweenS.duration = 0.15f;
        tweenS.from = new Vector3 (0.55f,0.1f,1f);
        tweenS.to = new Vector3 (1f,1f,1f);
        EventDelegate onFinishDelegate1 = new EventDelegate ();
        onFinishDelegate1.target = this;
        // Only the scale tween reports completion, and OnFinish is found by name, so renaming it
        // breaks both the open and the close step.
        onFinishDelegate1.methodName = "OnFinish";
        tweenS.onFinished.Add (onFinishDelegate1);

        TweenPosition tweenP = window.gameObject.AddComponent<TweenPosition>();
        tweenP.duration = 0.15f;
        tweenP.from = new Vector3 (0,-320f,1f);
        tweenP.to = new Vector3 (0,0,1f);
    }

    public void OnClose()
    {
        // Closing is ignored until the opening tween has finished.
        if (!isReverse) {
            return;
        }
        // Both views are cleared before the reverse tweens play; the end of the reverse play calls
        // OnFinish again.
        OnRemoveNative ();
        window.gameObject.GetComponent<TweenScale> ().PlayReverse ();
        window.gameObject.GetComponent<TweenPosition> ().PlayReverse ();
    }

    public void OnFinish()
    {
        // The first finish ends the opening; a finish with the flag already set ends the closing,
        // which drops the tweens and closes the window.
        if (!isReverse) {
            isReverse = true;
            if (OnGetChatList != null) {
                OnGetChatList ();
            }
        } else {
            Destroy (window.gameObject.GetComponent<TweenScale> ());
            Destroy (window.gameObject.GetComponent<TweenPosition> ());
            isReverse = false;
            window.CloseWindow ();
            OnShowBottomChat();
        }
    }

    private void OnRemoveNative()
    {
        this.allianceView.OnClear ();
        this.kingdomView.OnClear ();
    }

    /// <summary>
    /// Raises the show bottom chat event.
    /// </summary>
    private void OnShowBottomChat()
    {
        if (OnNoticeBottom != null) {
            OnNoticeBottom ();
        }
    }
    //---消息提示
    public void RefreshMsgNofity()
    {
        // Only switches highlights on; switching them off is left to onTabPage.
        if(ChatProxy.Instance.notifyChatType == CHAT_TYPE.KINGDOM)
        {
            tab_leffet.gameObject.SetActive(true);
        }
        else if(ChatProxy.Instance.notifyChatType == CHAT_TYPE.ALLIANCE)
        {
            tab_reffect.gameObject.SetActive(true);
        }
    }

    public void AddMsgNotify(CHAT_TYPE type)
    {
        // Messages for the tab in view raise no highlight; any type other than kingdom lights the
        // alliance tab, and notifyChatType keeps only the latest type.
        if (ChatProxy.Instance.currentChatType != type)
        {
            if (type == CHAT_TYPE.KINGDOM)
            {
                tab_leffet.gameObject.SetActive(true);
                ChatProxy.Instance.notifyChatType = CHAT_TYPE.KINGDOM;
            }
            else
            {
                tab_reffect.gameObject.SetActive(true);
                ChatProxy.Instance.notifyChatType = CHAT_TYPE.ALLIANCE;
            }
        }
    }

    //---消息 聊天
    public void SendChatMsg(_chatSendVO data)
    {
        // Receives a view's SendMessageUpwards call and unpacks the value object into the
        // OnSendMsg arguments.
        if (OnSendMsg != null)
        {
            OnSendMsg(data.CMD,data.chatMSG,data.target);
        }
    }

    public void LoadMoreChatList(_chatLoadMoreVO data) {
        // Unpacks a view's load-more request into the OnLoadMoreChatList arguments.
        if (OnLoadMoreChatList != null)
        {
            OnLoadMoreChatList(data.ChatType,data.Page,data.target);
        }
    }

    public void ClickTranslation(string[] data)
    {
        if (OnTranslation != null)
        {
            OnTranslation(data);
        }
    }

    public void CancelChatMsg(int cmd)
    {
        // Command codes other than the two chat codes are ignored.
        switch (cmd)
        {
        case Constant.Code.CHAT_ALLINACE:
            this.allianceView.CancelDoSearching ();
            break;
        case Constant.Code.CHAT_MSG:
            this.kingdomView.CancelDoSearching ();
            break;
        }
    }
    //---聊天结束


    private void ChatCellBlockMessage(GKView.ChatVO message) {
        // Relays a chat cell's block request; the mediator toggles that player's block state.
        if (OnBlockPlayer != null)
        {
            OnBlockPlayer(message);
        }
    }

    private void ShowChatCellTooltipMenuMessage(PrivateMessageTooltipMenu menu) {
        // Lets the mediator fill in the menu's blocked flag.
        if (OnShowTooltipMenu != null) {
            OnShowTooltipMenu(menu);
        }
    }
}
