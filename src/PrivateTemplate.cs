/*
 * Shows a private conversation as a paged chat list with a text box for replies. Show stores the
 * message list and the total count from MessageProxy, and the list view pulls rows, row count and
 * heights through the callbacks set in Awake. When fewer messages are loaded than the total, a
 * trailing loading row fetches the next page on click and appends it. A reply goes to the player
 * of the first loaded message. UpdateSend disables the button and animates its label while a send
 * is pending.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using WelveLia;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[RegisterAttribute(typeof(PrivateTemplateMediator)), RequireComponent(typeof(__RegisterMediator))]
public class PrivateTemplate : BaseMessageContentTemplate
{
	public Action<string[]> OnTranslationMsgHandler ;
	
	public ChatMessageListItem leftItemTemplate;
	public ChatMessageListItem rightItemTemplate;
	public ListViewItemMoreLoading itemMoreTemplate;
	
	public GKListView listView;
	
	public UIInput txtContent;
	
	public UIButton btnSend;
	public UILabel lblSend;
	
	public ChatEmojiPanel emojiPanel;
	
	private IosNativeInput iosNativeInput;
	
	/// <summary>
	/// Page number of the last page fetched. Show resets it to 1, and each click on the loading row
	/// raises it by one.
	/// </summary>
	int currentPage=1;
	
	List<MessageContentVO> privateList;
	
	long type;
	int totalCount;
	
	bool isSending = false;
	
	/// <summary>
	/// Starting x of the send label, passed back to Utils.resetDoingText when sending ends.
	/// </summary>
	float resButtonLocalPosX;
	
	public void Awake()
	{
		lblSend.text = I18n.T("common.send");
		
		listView.heightForRowAtIndexPath = GetHeight;
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		
		txtContent.defaultText = I18n.T("common.sendmessage.default");
		
		resButtonLocalPosX = lblSend.transform.localPosition.x;
	}
	public override void Show (MessageSummaryVO message)
	{
		base.Show (message);
		
		type = message.type;
		
		SetTitle(message.summaryTitle);
		
		txtContent.value = string.Empty;
		
		privateList = message.contentList;
		
		currentPage = 1;
		
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(MessageCategory.PRIVATE,type);
		
		// With no messages the list is reloaded empty without resetting its position.
		if(privateList == null || privateList.Count == 0)
		{
			listView.ReloadData();
			return;
		}
		
		listView.ResetPosition();
		listView.ReloadData();
	}
	
	public long GetMessageType
	{
		get{
			return type;
		}
	}
	private void InitIOSInput()
	{
		IosNativeInput input = txtContent.gameObject.GetComponent<IosNativeInput>();	
		// The component is cached only once, so later calls keep the first one and add no more
		// handlers.
		if(input != null && iosNativeInput == null)
		{
			iosNativeInput = input;
			
			input.mKeyboardWillHideHandler += () =>{};
			
			input.mKeyboardWillShowHandler += (h) =>{};
			
			input.mKeyboardChangeHandler += (h) => {};
		}
	}
	
	/// <summary>
	/// Rows below the loaded count are messages. Others' messages use the left template under key
	/// TypeName+0, and own messages use the right template under TypeName+1. The row past the end
	/// is the loading row. It is wired to ListEndHandler only when first created, so a reused row
	/// does not get the handler twice, and its state is reset to Normal on each use.
	/// </summary>
	IListItem GetItems(GKListView listView, int index)
	{
		IListItem item = null;
		
		
		if(index < privateList.Count)
		{
			PrivateContent privateContent = privateList[index] as PrivateContent;
			
			if(privateContent.isSelf == false)
			{
				item = listView.DequeueReusableItem(ChatMessageListItem.TypeName + 0) as ChatMessageListItem;
				if (item == null)
				{
					item = listView.CreateNewItem ( leftItemTemplate) as ChatMessageListItem;
				}
			}
			else
			{
				item = listView.DequeueReusableItem(ChatMessageListItem.TypeName + 1) as ChatMessageListItem;
				if (item == null)
				{
					item = listView.CreateNewItem ( rightItemTemplate) as ChatMessageListItem;
				}
			}
			
			(item as ChatMessageListItem).SetData(privateContent);
		}
		else
		{
			item = listView.DequeueReusableItem (ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
			if (item == null) 
			{
				item = listView.CreateNewItem (itemMoreTemplate) as ListViewItemMoreLoading;
				
				(item as ListViewItemMoreLoading).SetLoadingPositionX(524);
				(item as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
				(item as ListViewItemMoreLoading).clickItemHandler += ListEndHandler;
			}
			
			(item as ListViewItemMoreLoading).state = ListViewItemMoreLoading.State.Normal;
		}
		return item;
	}
	
	
	/// <summary>
	/// Refreshes the total before fetching and appending the next page, so GetTotal can decide
	/// whether a loading row still follows.
	/// </summary>
	void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
	{
		currentPage++;
		totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType(MessageCategory.PRIVATE,type);
		
		var data = MessageProxy.Instance.GetMessageListByType(MessageCategory.PRIVATE,type,currentPage);
		
		privateList.AddRange(data);
		
		listView.ReloadData();
	}
	
	float GetHeight(GKListView listView, int index)
	{
		if(index < privateList.Count)
		{
			// Every message row is measured with the left template, whichever side it shows on.
			return leftItemTemplate.GetItemHeight(privateList[index] as ITranslator);
		}
		
		return 120;
	}
	
	int GetTotal(GKListView listView)
	{
		// One extra row is added for the loading item while more messages exist. For example, 20
		// loaded of 35 gives 21 rows, and 35 of 35 gives 35.
		int total = 0;
		
		if(privateList == null)
		{
			total = 0;
		}
		else if(privateList.Count < totalCount)
		{
			total = privateList.Count + 1;
		}
		else
		{
			total = privateList.Count;
		}
		
		return total;
	}
	
	public void UpdateSend(bool isSending)
	{
		this.isSending = isSending;
	
		if(this.isSending)
		{
			Utils.disabledButton(btnSend);
			// Calls UpdateSearching at once and then every 0.5 seconds until UpdateSend(false)
			// cancels it.
			InvokeRepeating("UpdateSearching",0,0.5f);
		}
		else
		{
			if(IsInvoking("UpdateSearching"))
			{
				CancelInvoke("UpdateSearching");
			}
			
			Utils.enabledButton(btnSend);
			Utils.resetDoingText(lblSend,I18n.T("common.send"),resButtonLocalPosX);
		} 
	}
	
	public void UpdateSearching()
	{
		if(isSending)
		{
			Utils.updateDoingText(lblSend);
		}
	}
	/// <summary>
	/// On click  send
	/// </summary>
	public void OnSend()
	{
		if(txtContent.value.Trim().Length == 0)
		{
			//content can't be empty
			return;
		}
		
		// The recipient comes from the first loaded message, so nothing is sent without one.
		if(privateList == null || privateList.Count == 0)
		{
			return;
		}
		
		UpdateSend(true);
		
		MessageProxy.Instance.SendMessage((privateList[0] as PrivateContent).playerid,txtContent.value);
		
		OnClear();
	}
	/// <summary>
	/// On clear
	/// </summary>
	void OnClear()
	{
		txtContent.value = string.Empty;
		
		// When the native text field is enabled, its text is cleared as well, and the iOS input is
		// closed if one was found.
		if(TextField.enable)
		{
			TextField.setText(string.Empty);
			InitIOSInput();
			if(iosNativeInput != null)
			{
				iosNativeInput.CloseNativeInput();
			}
		}
	}
	
	public event Action<PrivateMessageTooltipMenu> OnShowTooltipMenu;
	
	private void ShowPrivateMessageTooltipMenuMessage(PrivateMessageTooltipMenu menu)
	{
		if(OnShowTooltipMenu != null)
		{
			OnShowTooltipMenu(menu);
		}
	}
	
	public event Action<PrivateContent> OnBlockPlayer;
	
	private void PrivateMessageBlockMessage(PrivateContent message)
	{
		if(OnBlockPlayer != null)
		{
			OnBlockPlayer(message);
		}
	}
	/// <summary>
	/// On click player head
	/// </summary>
	/// <param name="playerid">Playerid.</param>
	public void ClickChatMsgHead(int playerid)
	{
		NetProxy.Instance.OnGetOtherPlayerInfo(playerid);
	}
	/// <summary>
	/// display emoji panel
	/// </summary>
	public void DisplayEmojiPanel()
	{
		emojiPanel.gameObject.SetActive(true);
		
		emojiPanel.Init();
		
		emojiPanel.clickEmoji = ClickEmoji;
	}
	/// <summary>
	/// hide emoji panel
	/// </summary>
	public void HideEmojiPanel()
	{
		emojiPanel.gameObject.SetActive(false);
	}
	/// <summary>
	/// On click emoji
	/// </summary>
	/// <param name="spriteName">Sprite name.</param>
	public void ClickEmoji(string spriteName)
	{
		txtContent.value = txtContent.value + spriteName;
	}
	/// <summary>
	/// On click translate
	/// </summary>
	/// <param name="data">Data.</param>
	public void ClickTranslation(string[] data)
	{
		if(OnTranslationMsgHandler != null)
		{
			OnTranslationMsgHandler(data);
		}
	}
	/// <summary>
	/// Updates the message height.
	/// </summary>
	public void UpdateMessageHeight()
	{
		listView.ReloadData();
	}
	/// <summary>
	/// Updates the translation.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="msg">Message.</param>
	public void UpdateTranslation(long id,string msg)
	{
		// The list view reloads even when no message has this id.
		MessageContentVO chat = privateList.Find(f=>f.id == id);
		if(chat != null)
			(chat as PrivateContent).translation_msg = msg;
		
		listView.ReloadData();
	}
}
