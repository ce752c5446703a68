/*
 * Drives the message window: four tabs (news, reports, monster reports, mailbox) each show a paged
 * list of message summaries from MessageProxy in a GKListView, plus a trailing load-more row while
 * fewer than the tab's total are loaded. ShowViewTab resets the shared state (currentTab,
 * currentPage, totalCount, messageList) and OnListEndHandler extends it one page at a time.
 * Clicking a row switches to detail mode and raises ClickMessageHandler, whose subscriber asks
 * GetTemplate for a detail template. Deleting a row updates the proxy and the local list, then
 * raises OnDeleteMessageHandler. OnBack returns to list mode.
 */
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Linq;
using WelveLia;

[RegisterAttribute(typeof(MessageListMediator))]
[ContentIDAttribute("messagelist")]
[RequireComponent(typeof(__RegisterMediator))]
public class MessageList : GKContent
{
    public UIToggle tabNews;

    public UILabel lblNews;

    public UILabel lblNewsCount;

    public GameObject newsCountTip;

    public UIToggle tabReports;

    public UILabel lblReports;

    public UILabel lblReportCount;

    public GameObject reportCountTip;

    public UIToggle tabMonster;

    public UILabel lblMonster;

    public UILabel lblMonsterCount;

    public GameObject monsterCountTip;

    public UIToggle tabMail;

    public UILabel lblMail;

    public UILabel lblMailCount;

    public GameObject mailCountTip;

    /// <summary>
    /// Rows are supplied through the GetTotal, GetItem and GetHeight callbacks assigned in Awake.
    /// </summary>
    public GKListView listView;

    public MessageListItem itemTemplate;

    public ListViewItemMoreLoading itemMoreTemplate;

    public GameObject noMessage;

    public UIButton btnBack;

    public GameObject listGroup;

    public MessageContent content;

    public GameObject bg;

    public UIButton btnNew;

    public UILabel lblNew;

    public SearchPlayer searchPlayer;

    public SendMessage sendMessage;

    public event Action<int, MessageCategory> OpenPageHandler;

    public event Action<MessageSummaryVO> ClickMessageHandler;

    public event Action OnDeleteMessageHandler;

    public event Action OnCreateMessageHandler;

    /// <summary>
    /// These prefab paths are relative to Resources. LoadTemplate prefixes them with TEMPLATE_PATH,
    /// and GetTemplate picks one by message type.
    /// </summary>
    private const string TEMPLATE_PATH = "Prefabs/UI/Message/";
    private const string NEWS_PATH = "NewsTemplate";
    private const string GATHERING_PATH = "GatheringTemplate";
    private const string MONSTER_PATH = "MonsterTemplate";
    private const string BESCOUT_PATH = "BeScoutTemplate";
    private const string SCOUT_PATH = "ScoutTemplate";
    private const string RESIDE_PATH = "ResideTemplate";
    private const string PRIVATE_PATH = "PrivateTemplate";
    private const string REPORT_PATH = "Report/ReportTemplate";
    private const string ALLIANCE_PATH = "AllianceTemplate";
    private const string ALLIANCEMESSAGE_TOALL_PATH = "AllianceMessageToAllTemplate";
    private const string TRANSPORT_PATH = "Report/TransportTemplate";
    private const string RALLY_CANCEL_PATH = "RallyCancelTemplate";
	private const string MAP_TOWER_PATH = "MapTowerTemplate";
    /// <summary>
    /// This is the number of messages the proxy reports for the current tab. It is compared with
    /// messageList.Count to decide whether a load-more row still exists.
    /// </summary>
    private int totalCount;

    /// <summary>
    /// This becomes true at the end of the first OnSelectMail call. Until then, OnSelectReports,
    /// OnSelectMonsters and OnSelectMail leave the window title alone.
    /// </summary>
    private bool init = false;

    /// <summary>
    /// Caches the template component per message type so each prefab is loaded from Resources only
    /// once. Every request still returns a fresh clone.
    /// </summary>
    private Dictionary<long, BaseMessageContentTemplate> templateDic = new Dictionary<long, BaseMessageContentTemplate>();
    /// <summary>
    /// Starts as NONE, so the first list shown always resets the scroll position.
    /// </summary>
    private MessageViewTab currentTab = MessageViewTab.NONE;
    public MessageViewTab CurrentTab {
        get{ return currentTab; }      
    }

    /// <summary>
    /// Holds the summaries loaded so far for the current tab. Row indexes from the list view point
    /// into this list.
    /// </summary>
    private List<MessageSummaryVO> messageList = new List<MessageSummaryVO>();

    /// <summary>
    /// Page numbers start at 1 and are reset by ShowViewTab.
    /// </summary>
    private int currentPage = 1;


    public void Awake()
    {
        lblNews.text = I18n.T("dialogs.message.news");
        lblReports.text = I18n.T("dialogs.message.report");
        lblMonster.text = I18n.T("dialogs.message.monster.title");
        lblMail.text = I18n.T("dialogs.message.mailbox");
        // The list view pulls its row count, each row and each row height through these delegates
        // instead of being given data directly.
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
        // The window opens in list mode, with the detail area, back button, new button and both
        // side panels hidden.
        listGroup.gameObject.SetActive(true);
        content.gameObject.SetActive(false);
        btnBack.gameObject.SetActive(false);
        lblNew.text = I18n.T("common.new");
        btnNew.gameObject.SetActive(false);
        searchPlayer.Hide();
        sendMessage.Hide();

    }

   
   
    public void UpdateMailCount(int newsCount, int reportsCount, int monsterCount, int mailBoxCount)
    {
        // A badge is shown only for a positive count, but its label text is updated either way.
        newsCountTip.gameObject.SetActive(newsCount > 0);
        reportCountTip.gameObject.SetActive(reportsCount > 0);
        monsterCountTip.gameObject.SetActive(monsterCount > 0);
        mailCountTip.gameObject.SetActive(mailBoxCount > 0);
        lblNewsCount.text = newsCount.ToString();
        lblReportCount.text = reportsCount.ToString();
        lblMonsterCount.text = monsterCount.ToString();
        lblMailCount.text = mailBoxCount.ToString();
    }

    public void ShowViewTab(MessageViewTab tab)
    {
        UpdateTitle(tab);
        // Paging restarts at page 1 with a fresh total and an empty list, so rows from an earlier
        // tab or load are not mixed in.
        currentPage = 1;
        totalCount = MessageProxy.Instance.GetMessageCountByViewTab(tab);
        messageList.Clear();
        ShowMessageListByCategory(tab, currentPage);
    }

    private void UpdateTitle(MessageViewTab tab)
    {
        switch (tab)
        {
            case MessageViewTab.NEWS:
                window.head.title = I18n.T("dialogs.message.news");                
                break;
            case MessageViewTab.REPORTS:
                window.head.title = I18n.T("dialogs.message.report");
                break;
            case MessageViewTab.MONSTER_REPORT:
                window.head.title = I18n.T("dialogs.message.monster.title");
                break;
            case MessageViewTab.MAILBOX:
                window.head.title = I18n.T("dialogs.message.mailbox");
                break;
            default:
                break;
        }
    }

    private void ShowMessageListByCategory(MessageViewTab tab, int page)
    {
        // The current list is passed in and replaced by the returned one, and that result becomes
        // the whole row source for the list view.
        messageList = MessageProxy.Instance.GetSummaryListByViewTab(tab, totalCount, page, messageList);
        // With no rows, the placeholder replaces the list view.
        if (messageList.Count == 0)
        {
            noMessage.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
        }
        else
        {
            noMessage.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
        }
        // The scroll position resets only when the tab changes, so loading another page of the
        // same tab keeps the user's place.
        if(currentTab != tab)
        {
            currentTab = tab;
            listView.ResetPosition();
        }
        listView.ReloadData();
    }

    IListItem GetItem(GKListView listView, int index)
    {
        // Indexes below messageList.Count are message rows. The single extra index that GetTotal
        // can add is the load-more row.
        if (index < messageList.Count)
        {
            MessageListItem item = listView.DequeueReusableItem(MessageListItem.TypeName) as MessageListItem;
            // Handlers are attached only when a new item is created, so a recycled item is never
            // subscribed twice.
            if (item == null)
            {
                item = listView.CreateNewItem(itemTemplate) as MessageListItem;
                item.messageList = this;
                item.clickMessageHandler += ClickMessage;
                item.deleteMessageHandler += DeleteMessageHandler;
            }
            item.SetData(messageList[index]);
            return item;
        }
        else
        {
            ListViewItemMoreLoading loading = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
            if (loading == null)
            {
                loading = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMoreLoading;
                // The load-more row gets a fixed x position and the list's drag panel when first
                // created.
                loading.SetLoadingPositionX(462);
                loading.panel = listView.dragPanel.panel;
                loading.clickItemHandler += OnListEndHandler;
            }
            // The state is set back to Normal every time this row is handed out, because a
            // recycled row may still carry an earlier state.
            loading.state = ListViewItemMoreLoading.State.Normal;
            return loading;
        }
    }

    int GetTotal(GKListView listView)
    {
        if (messageList == null)
            return 0;

        // One extra row is added only when some messages are loaded and more remain. For example,
        // 20 loaded of 45 gives 21 rows, 45 of 45 gives 45, and 0 loaded gives 0.
        return messageList.Count < totalCount && messageList.Count != 0 ? messageList.Count + 1 : messageList.Count;
    }

    float GetHeight(GKListView listView, int index)
    {
        // Message rows are 142 high and the load-more row is 130.
        if(index < messageList.Count)
        {
            return 142f;
        }

        return 130f;
    }

    private void OnListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // This check stops paging once everything is loaded, even if the load-more row fires
        // again.
        if (messageList.Count < totalCount)
        {
            currentPage++;
            ShowMessageListByCategory(currentTab, currentPage);
        }
    }

    private void ClickMessage(MessageSummaryVO obj)
    {
        // Detail mode is entered only if someone subscribes to open the message. Otherwise the
        // list stays as it is.
        if (ClickMessageHandler != null)
        {
            listGroup.gameObject.SetActive(false);
            content.gameObject.SetActive(true);
            ClickMessageHandler(obj);
        }
    }

    private void DeleteMessageHandler(MessageSummaryVO obj)
    {
       
        // The proxy is updated first, then the local list. The total is then re-read so GetTotal
        // still decides correctly whether a load-more row applies.
        MessageProxy.Instance.DeleteMessages(obj);
        messageList.Remove(obj);
        totalCount = MessageProxy.Instance.GetMessageCountByViewTab(currentTab);
        if(messageList.Count == 0)
        {
            noMessage.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
        }
        else
        {
            noMessage.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
        }
        // OnDeleteMessageHandler is raised after the reload. MessageListMediator subscribes to it
        // to recount unread badges.
        listView.ReloadData();
        OnDeleteMessageHandler();
    }

    public void OnSelectNews()
    {
        // The list is reloaded only when this tab's toggle is on. The color and title steps below
        // run in either state.
        if (tabNews.value)
        {
            
            ShowViewTab(MessageViewTab.NEWS);
        }
        ChangeTabColor(tabNews, lblNews);
        // Unlike the other tab handlers, news always updates the title, without waiting for init.
        UpdateTitle(MessageViewTab.NEWS);
    }

    public void OnSelectReports()
    {
        if (tabReports.value)
        {
            ShowViewTab(MessageViewTab.REPORTS);
        }
        ChangeTabColor(tabReports, lblReports);
        // The title is updated only after init has been set by the first OnSelectMail call.
        if (init)
            UpdateTitle(MessageViewTab.REPORTS);
    }

    public void OnSelectMonsters()
    {
        if (tabMonster.value)
        {
            ShowViewTab(MessageViewTab.MONSTER_REPORT);
        }
        ChangeTabColor(tabMonster, lblMonster);
        if (init)
            UpdateTitle(MessageViewTab.MONSTER_REPORT);
    }

    public void OnSelectMail()
    {
        if (tabMail.value)
        {
            ShowViewTab(MessageViewTab.MAILBOX);
        }
        ChangeTabColor(tabMail, lblMail);
        if(init)
            UpdateTitle(MessageViewTab.MAILBOX);
        // Setting init here makes the later selections of the reports, monster and mail tabs
        // update the title.
        init = true;
    }

    private void ChangeTabColor(UIToggle tab, UILabel lblTab)
    {
    }

    private BaseMessageContentTemplate LoadTemplate(long type, string path)
    {
        // The prefab is loaded once per type, and its BaseMessageContentTemplate component is what
        // gets cached.
        if (!templateDic.ContainsKey(type))
        {
            GameObject template = Resources.Load<GameObject>(TEMPLATE_PATH + path);
            templateDic.Add(type, template.GetComponent<BaseMessageContentTemplate>());
        }

        // Each call returns a new clone of the cached component, so templates can be destroyed
        // freely by MessageContent.ClearContent.
        return Instantiate(templateDic[type]) as BaseMessageContentTemplate;
    }

    /// <summary>
    /// Maps a message type number to its detail template, returns a new instance bound to this
    /// window, and switches the background on by default. Type 6 hides the background, and types 16
    /// and 17 share one template.
    /// </summary>
    public BaseMessageContentTemplate GetTemplate(long type)
    {
        BaseMessageContentTemplate template = null;
        bg.gameObject.SetActive(true);
        switch (type)
        {
            case 0:
                {
                    template = LoadTemplate(type, NEWS_PATH) as NewsTemplate;
                    break;
                }
            case 1:
                {
                    template = LoadTemplate(type, GATHERING_PATH) as GatheringTemplate;
                    break;
                }
            case 2:
                {
                    template = LoadTemplate(type, MONSTER_PATH) as MonsterTemplate;
                    break;
                }
            case 3:
                {
                    template = LoadTemplate(type, BESCOUT_PATH) as BeScoutTemplate;
                    break;
                }
            case 4:
                {
                    template = LoadTemplate(type, SCOUT_PATH) as ScoutTemplate;
                    break;
                }
            case 5:
                {
                    template = LoadTemplate(type, RESIDE_PATH) as ResideTemplate;
                    break;
                }
            case 6:
                {
                    bg.gameObject.SetActive(false);
                    template = LoadTemplate(type, PRIVATE_PATH) as PrivateTemplate;
                    break;
                }
            case 7:
            {
                    template = LoadTemplate(type, REPORT_PATH) as ReportTemplate;
                    break;
                }
            case 8:
            {
                    template = LoadTemplate(type, ALLIANCE_PATH) as AllianceTemplate;
                    break;
                }
            case 12:
            {
                    template = LoadTemplate(type, ALLIANCEMESSAGE_TOALL_PATH) as AllianceMessageToAllTemplate;
                    break;
                }
            case 14:
            {
                    template = LoadTemplate(type, TRANSPORT_PATH) as TransportTemplate;
                    break;
                }
            case 15:
            {
                    template = LoadTemplate(type, RALLY_CANCEL_PATH) as RallyCancelTemplate;
                    break;
                }
			case 16:
			case 17:
			{
                    template = LoadTemplate(type, MAP_TOWER_PATH) as MapTowerTemplate;
                    break;
            }
        }
        // Every returned template carries this view's window, which MessageListMediator then uses
        // for depth ordering.
        template.window = window;
        return template;
    }

    public void OnCreateMessage()
    {
        if (OnCreateMessageHandler != null)
        {
            OnCreateMessageHandler();
        }
    }

    /// <summary>
    /// Returns from detail mode to list mode, restoring the background, the current tab's title and
    /// the list, hiding the back button, and reloading the rows.
    /// </summary>
    public void OnBack()
    {
        bg.gameObject.SetActive(true);
        UpdateTitle(currentTab);
        btnBack.gameObject.SetActive(false);
        listGroup.gameObject.SetActive(true);
        listView.gameObject.SetActive(true);
        content.gameObject.SetActive(false);
        listView.ReloadData();
    }
}
