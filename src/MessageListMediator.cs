/*
 * Controls MessageList. On creation it subscribes to the view's events, warns when message storage
 * is full, fills the unread badges and opens the news tab. Clicking a message picks a detail
 * template by category and type, shows it in the content area, marks the message read and recounts
 * the badges. Two notifications are handled: a read refreshes the badges, and a download refreshes
 * both the badges and the current tab from page 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class MessageListMediator : GKContentMediator{
    /// <summary>
    /// This name is passed to the base mediator and hides the base NAME constant.
    /// </summary>
    public new const string NAME = "MessageListMediator";

    public MessageListMediator(object viewComponent)
		: base(NAME, viewComponent) {
	}

    public MessageProxy MessageProxy
    {
        // Always returns the MessageProxy singleton, so the mediator keeps no proxy of its own.
        get { return MessageProxy.Instance; }
    }

    public MessageList MessageList
    {
        // This is null if the view component is not a MessageList.
        get { return ViewComponent as MessageList; }
    }

    protected override void OnCreate(object data)
    {
        // Listeners are attached before the first tab is shown, so clicks and deletes on its rows
        // already reach this mediator.
        InitListener();
        CheckMessageCapacity();
        UpdateMailCount();
        this.MessageList.ShowViewTab(MessageViewTab.NEWS);
    }

    private void InitListener()
    {
        MessageList.ClickMessageHandler += ClickMessageHandler;
        MessageList.OnDeleteMessageHandler += OnDeleteMessageHandler;
        MessageList.OnCreateMessageHandler += OnCreateMessageHandler;
    }

    private void CheckMessageCapacity()
    {
        if (this.MessageProxy.IsMessageFull())
        {
            // The notice alert only warns. Loading continues with the badges and the news tab
            // either way.
            GKAlert.Show("The DB's out of storage,please clear", string.Empty, 
                            ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
    }

    private void UpdateMailCount()
    {
        int newsCount = this.MessageProxy.GetUnReadMessageCountByViewTab(MessageViewTab.NEWS);
        int reportsCount = this.MessageProxy.GetUnReadMessageCountByViewTab(MessageViewTab.REPORTS);
        int monsterCount = this.MessageProxy.GetUnReadMessageCountByViewTab(MessageViewTab.MONSTER_REPORT);
        int mailBoxCount = this.MessageProxy.GetUnReadMessageCountByViewTab(MessageViewTab.MAILBOX);
        // Each badge holds the unread count for its tab, computed separately through the proxy.
        this.MessageList.UpdateMailCount(newsCount, reportsCount, monsterCount, mailBoxCount);
    }

    private void OnCreateMessageHandler()
    {
        TopWindow.instance.Show("sendmessage_content", null);
    }

    private void OnDeleteMessageHandler()
    {
        UpdateMailCount();
    }

    private void ClickMessageHandler(MessageSummaryVO obj)
    {
        // Earlier detail templates are destroyed first, so the new template replaces the previous
        // one instead of stacking on it.
        MessageList.content.ClearContent();
        BaseMessageContentTemplate template = null;
        // The report category always uses template 6 and the battle-flag category template 12,
        // whatever their type. Every other message uses its own type number.
        if (obj.category == (int)MessageCategory.REPORT)
        {
            template = MessageList.GetTemplate(6);
        }
        else if (obj.category == (int)MessageCategory.BATTLEFLAG)
        {
            template = MessageList.GetTemplate(12);
        }
        else
        {
            template = MessageList.GetTemplate(obj.type);
        }
        MessageList.listView.gameObject.SetActive(false);
        MessageList.content.gameObject.SetActive(true);
        MessageList.btnBack.gameObject.SetActive(true);
        BaseMessageContentTemplate t = MessageList.content.Add(template);
        SetTitle(obj.summaryTitle);
        // Reports, battle-flag messages, and news of types 1, 16 and 17 are shown with the summary
        // the proxy returns for that category and type. Other messages show the clicked summary
        // itself.
        if (obj.category == (int)MessageCategory.REPORT || obj.category == (int)MessageCategory.BATTLEFLAG)
        {
            t.Show(MessageProxy.Instance.GetSummaryByCategoryAndType(obj.category, obj.type));
        }
        else
        {
                if (obj.category == (int)MessageCategory.NEWS && (obj.type == 1 || obj.type == 16 || obj.type == 17))
                {
                    t.Show(MessageProxy.Instance.GetSummaryByCategoryAndType(obj.category, obj.type));
                }
            else
                t.Show(obj);
        }
        // The message is marked read only after its content is shown, and the badges are recounted
        // straight away.
        MessageProxy.Instance.ReadMessages(obj);
        UpdateMailCount();
        // Depth is updated after the template is added and filled, so it matches the window's
        // depth.
        GKWindow.UpdateWindowDepth(t.gameObject, MessageList.window);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"message_dowload", UpdateMessage},
            {"message_read", ReadMessage}
        };
    }

    private void ReadMessage(INotification obj)
    {
        UpdateMailCount();
    }

    private void UpdateMessage(INotification obj)
    {
        UpdateMailCount();
        // Reloads the current tab through ShowViewTab, which restarts paging at page 1 with a
        // fresh total.
        MessageList.ShowViewTab(MessageList.CurrentTab);
    }


}
