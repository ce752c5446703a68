/*
 * Mediator for the chat window: it subscribes to the window's events on register and unsubscribes
 * on remove, turning them into network calls, proxy updates and notifications. On create it hooks
 * the close handler, hides the header, opens the tab matching ChatProxy's current chat type and
 * starts the opening animation. Incoming chat, list, translation and block-list notifications are
 * routed to the kingdom or alliance view by chat type.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;

public class ChatNavigationMediator : GKContentMediator
{
    public new const string NAME = "ChatNavigationMediator";

    public ChatNavigationMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    /// <summary>
    /// Called when the Mediator is registered.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        ChatNavigation.OnSendMsg += SendMsg;
        ChatNavigation.OnLoadMoreChatList += LoadMoreChatListByPage;
        ChatNavigation.OnNoticeBottom += OnNoticeBottom;
        ChatNavigation.OnGetChatList += OnGetChatList;
        ChatNavigation.OnBlockPlayer += OnBlockPlayer;
        ChatNavigation.OnShowTooltipMenu += this.HandleOnShowTooltipMenu;
        ChatNavigation.OnTranslation += TranslationMsg;

    }

    /// <summary>
    /// Called when the Mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        ChatNavigation.OnSendMsg -= SendMsg;
        ChatNavigation.OnLoadMoreChatList -= LoadMoreChatListByPage;
        // Undoes the close hook, which is added in OnCreate rather than OnRegister.
        ChatNavigation.window.OnCustomCloseHandler -= ChatNavigation.OnClose;
        ChatNavigation.OnNoticeBottom -= OnNoticeBottom;
        ChatNavigation.OnGetChatList -= OnGetChatList;
        ChatNavigation.OnBlockPlayer -= OnBlockPlayer;
        ChatNavigation.OnShowTooltipMenu -= this.HandleOnShowTooltipMenu;
        ChatNavigation.OnTranslation -= TranslationMsg;
    }

    /// <summary>
    /// Called when the Mediator is created.
    /// </summary>
    /// <param name="data">Data.</param>
    protected override void OnCreate (object data)
    {
        ChatNavigation.window.OnCustomCloseHandler += ChatNavigation.OnClose;
        this.HideHeader ();
        // Any type other than kingdom, including none, opens the alliance tab.
        if (ChatProxy.Instance.currentChatType == CHAT_TYPE.KINGDOM) {
            ChatNavigation.initData (0);
        }else {
            ChatNavigation.initData (1);
        }
        ChatNavigation.HandleAnimation ();
    }
    //======================================================
    //    NOTIFICATION HANDLING:
    //======================================================
    //------------OTHERS
    

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        // Maps notification names to handlers; a block-list change refreshes both views.
        return new Dictionary<string, System.Action<INotification>>() {
            { "ADD_CHAT_MSG", AddChatMsg },
            { "UPDATE_CHAT_KINGDOM", UpdateKingdomMsg },
            { "UPDATE_CHAT_ALLIANCE", UpdateAllianceMsg },
            { "UPDATE_TRANSLATION_MSG", UpdateTranslation },
            { "REFRESH_MESSAGE_BLACK_LIST", (arg) => {
                    this.RefreshChatView();
                }
            },
        };
    }
    NetProxy NetProxy { get { return Facade.RetrieveProxy ("NetProxy") as NetProxy; } }


    //----命令发送
    /// <summary>
    /// Raises the hide notice bottom event.
    /// </summary>
    public void OnNoticeBottom()
    {
        // Resets ChatProxy's partial data before the bottom chat bar is shown again.
        ChatProxy.Instance.ResetPartionData ();
        SendNotification(new DefaultNotication("SHOW_HIDE_BOTTOM_CHAT"));
    }

    public void OnGetChatList()
    {
        // Runs once the opening tween finishes and requests the cached lists for both tabs.
        ChatProxy.Instance.GetChatCacheList (CHAT_TYPE.KINGDOM);
        ChatProxy.Instance.GetChatCacheList (CHAT_TYPE.ALLIANCE);

    }
    public void SendMsg(int cmd, string msg, GameObject obj)
    {
        // A silenced player's message is not sent; the view's pending send is cancelled instead.
        if (!PlayerProxy.Instance.CheckIsSilence ()) {
            NetProxy.Instance.OnSendChatMessage (cmd, msg);
        } else {
            this.ChatNavigation.CancelChatMsg(cmd);
        }

    }

    public void LoadMoreChatListByPage(int type, int Page, GameObject obj)
    {
        // The trigger object and Mask travel with the request in a NetIndicatorVO.
        NetProxy.Instance.OnGetChatList(type, Page,new NetIndicatorVO() {
            trigger = obj,
            Mask = true
        });
    }

    public void TranslationMsg(string[] data)
    {
        // data needs at least three entries; element 1 is parsed with Convert.ToInt32, and the
        // current language is passed as the target.
        NetProxy.Instance.OnTranslation (data [0], LanguageManager.currentLanguage.ToString (),string.Empty,data [2],Convert.ToInt32(data [1]));
    }

    void OnBlockPlayer(GKView.ChatVO message) {

        BlockListProxy blockListProxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;
        // Works as a toggle: an unblocked player is blocked, otherwise the player is unblocked.
        if (!BlockListProxy.Instance.IsPlayerBlocked (message.player_id)) {
            blockListProxy.BlockPlayer (message.player_id, message.player_name);
        } else {
            blockListProxy.UnBlockPlayer (message.player_id, message.player_name);
        }
    }

    //------UI处理
    /// <summary>
    /// 刷新聊天主界面
    /// </summary>
    private void RefreshChatView()
    {
        ChatNavigation.allianceView.Refresh();
        ChatNavigation.kingdomView.Refresh();
    }

    /// <summary>
    /// Adds the chat message.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddChatMsg(INotification obj)
    {
        ChatNotification n = obj as ChatNotification;
        CHAT_TYPE type = (CHAT_TYPE)n.vo.chatType;
        // The tab highlight is updated before routing, even for types that neither view takes.
        ChatNavigation.AddMsgNotify(type);
        switch(type)
        {
            case CHAT_TYPE.ALLIANCE:
            ChatNavigation.allianceView.AddChatMsg(n.vo);
            break;
            case CHAT_TYPE.KINGDOM:
            ChatNavigation.kingdomView.AddChatMsg(n.vo);
            break;
            default:
            break;
        }
    }

    public void UpdateKingdomMsg(INotification obj)
    {
        ChatNotification n = obj as ChatNotification;
        // Gives the kingdom view the notification's chat list together with maxCount.
        ChatNavigation.kingdomView.OnUpdate (n.chatList, n.maxCount);
    }

    public void UpdateAllianceMsg(INotification obj)
    {
        ChatNotification n = obj as ChatNotification;
        ChatNavigation.allianceView.OnUpdate (n.chatList, n.maxCount);
    }

    public void UpdateTranslation(INotification obj)
    {
        ChatNotification n = obj as ChatNotification;
        // Translations for other chat types are dropped.
        switch ((CHAT_TYPE)n.type) {
        case CHAT_TYPE.ALLIANCE:
            ChatNavigation.allianceView.Translation (n.tag, n.msg);
            break;
        case CHAT_TYPE.KINGDOM:
            ChatNavigation.kingdomView.Translation (n.tag, n.msg);
            break;
        }
    }

    public ChatNavigation ChatNavigation
    {
        // The window component this mediator was created with.
        get { return ViewComponent as ChatNavigation; }
    }

    private void HandleOnShowTooltipMenu(PrivateMessageTooltipMenu menu) {
        // Sets the menu's blocked flag from the block list so its option matches the current block
        // state.
        menu.IsSenderBlocked=  BlockListProxy.Instance.IsPlayerBlocked(menu.ChatMessage.player_id);
    }
}
