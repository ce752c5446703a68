/*
 * Drives a chat screen by feeding a GKListView through three callbacks set in Awake. Live messages
 * go to the front of _ChatList, fetched pages are appended at the end, and both pass through the
 * block-list filter. A load-more row is added while totalCount exceeds currentCount. Subclasses
 * supply SendMsg, ShowAndHide and paging. OnSend locks the send button behind a repeating label
 * animation until AddChatMsg or CancelDoSearching unlocks it.
 */
using SELSAVIO.I18N;
using GKView;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ChatView : MonoBehaviour
{
	public Chat chat;

	/// <summary>
	/// Message count compared with currentCount to decide whether more pages exist.
	/// </summary>
	protected int totalCount;

	/// <summary>
	/// Messages received so far, including ones the block filter then dropped.
	/// </summary>
	protected int currentCount;

	protected const int Limit = 10;

	private IosNativeInput iosNativeInput;

	private const int CHAT_LENGTH = 500;

	private List<ChatVO> _ChatList = new List<ChatVO>();

	private bool isButtonDoing;

	/// <summary>
	/// Original local x of the send label, kept so doSearching can put the label back after the
	/// animation.
	/// </summary>
	private float resButtonLocalPosX;

	private void Awake()
	{
		chat.lblSendText.text = I18n.T("common.send", null);
		// The list pulls row height, row view and row count from these callbacks on every
		// ReloadData.
		chat.listview.heightForRowAtIndexPath = GetHeight;
		chat.listview.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		chat.listview.numOfRows = GetTotalNum;
		// The native iOS input starts switched off; InitIOSInput still takes the component and
		// hooks its keyboard events.
		chat.inputTxt.gameObject.GetComponent<IosNativeInput>().enabled = false;
		InitIOSInput();
		resButtonLocalPosX = chat.lblSendText.transform.localPosition.x;
	}

	/// <summary>
	/// Indexes below _ChatList.Count are messages; the single extra row that GetTotalNum may add is
	/// the load-more item.
	/// </summary>
	private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		if (index < _ChatList.Count)
		{
			ChatVO chatVO = _ChatList[index];
			ChatMessageListItem chatMessageListItem = null;
			if (chatVO.isSelf)
			{
				// Own messages and others' messages use separate reuse keys (TypeName plus 1 or
				// 0), so a recycled view always comes from the matching prefab.
				chatMessageListItem = (listView.DequeueReusableItem(ChatMessageListItem.TypeName + 1) as ChatMessageListItem);
				if (chatMessageListItem == null)
				{
					chatMessageListItem = (listView.CreateNewItem(chat.selfCellPrefabs) as ChatMessageListItem);
				}
			}
			else
			{
				chatMessageListItem = (listView.DequeueReusableItem(ChatMessageListItem.TypeName + 0) as ChatMessageListItem);
				if (chatMessageListItem == null)
				{
					chatMessageListItem = (listView.CreateNewItem(chat.cellPrefabs) as ChatMessageListItem);
				}
			}
			chatMessageListItem.Data = chatVO;
			return chatMessageListItem;
		}
		// The template is active only while a load-more item may be cloned from it, and it is
		// turned off again before returning.
		chat.itemMoreTemplate.gameObject.SetActive(true);
		ListViewItemMoreLoading listViewItemMoreLoading = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
		if (listViewItemMoreLoading == null)
		{
			listViewItemMoreLoading = (listView.CreateNewItem(chat.itemMoreTemplate) as ListViewItemMoreLoading);
			listViewItemMoreLoading.SetLoadingPositionX(500f);
			listViewItemMoreLoading.panel = listView.dragPanel.panel;
			// The click handler is attached only when the item is created, so a reused item does
			// not gain a second subscription.
			listViewItemMoreLoading.clickItemHandler += new EventHandler<ViewListItem.ItemEventArgs>(OnClickLoadMoreHandler);
		}
		// Every reuse resets the item to the Normal state.
		listViewItemMoreLoading.state = ListViewItemMoreLoading.State.Normal;
		chat.itemMoreTemplate.gameObject.SetActive(false);
		return listViewItemMoreLoading;
	}

	private void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e)
	{
		OnLoadMore(((ListViewItemMoreLoading)sender).gameObject);
	}

	private float GetHeight(GKListView listView, int index)
	{
		if (index < _ChatList.Count)
		{
			// Heights for both own and others' messages come from the others' prefab.
			return chat.cellPrefabs.GetItemHeight(_ChatList[index]);
		}
		return 120f;
	}

	/// <summary>
	/// Example: with totalCount 25, currentCount 20 and 20 listed messages, this returns 21 rows,
	/// and the last row is load-more.
	/// </summary>
	private int GetTotalNum(GKListView listView)
	{
		if (totalCount <= currentCount)
		{
			return _ChatList.Count;
		}
		return _ChatList.Count + 1;
	}

	/// <summary>
	/// Pages still to fetch: totalCount 35 and currentCount 10 give ceil(25 / 10) = 3.
	/// </summary>
	public int GetPage()
	{
		return Mathf.CeilToInt((float)(totalCount - currentCount) / Limit);
	}

	public string vipstr
	{
		get
		{
			if (VIPProxy.Instance.isVipActive())
			{
				return "{#&vip&#}";
			}
			return string.Empty;
		}
	}

	public string sendMsg
	{
		get
		{
			return this.vipstr + chat.inputTxt.value;
		}
	}

	public void ClickHead(int PlayerID)
	{
		NetProxy.Instance.OnGetOtherPlayerInfo(PlayerID, null);
	}

	public virtual void OnSend()
	{
		// Emoji are stripped first, so a message made only of emoji counts as blank and nothing is
		// sent.
		chat.inputTxt.value = Utils.FilterEmoji(chat.inputTxt.value);
		if (chat.inputTxt.value.Trim().Length == 0)
		{
			return;
		}
		// The button is locked before the subclass sends and stays locked until AddChatMsg or
		// CancelDoSearching.
		doSearching(true);
		SendMsg(chat.sendButton.gameObject);
		OnClear();
	}

	public virtual void OnClear()
	{
		chat.inputTxt.value = string.Empty;
		// When the native text field is in use, its text is cleared too and the native input is
		// closed.
		if (TextField.enable)
		{
			TextField.setText(string.Empty);
			iosNativeInput.CloseNativeInput();
		}
	}

	public abstract void SendMsg(GameObject trigger);

	public abstract void ShowAndHide(bool isVisible);

	public virtual void OnLoadMore(GameObject trigger)
	{
	}

	public virtual void OnUpdate(List<ChatVO> srcList, int maxCount)
	{
		totalCount = Math.Abs(totalCount - maxCount);
		// currentCount grows by the unfiltered page size, so blocked messages still count as
		// loaded.
		currentCount += srcList.Count;
		_ChatList.AddRange(FilterBlockedPlayers(srcList));
		chat.listview.ReloadData();
	}

	public virtual void AddChatMsg(ChatVO data)
	{
		// The counters rise before filtering, so a blocked message is counted but not shown.
		totalCount++;
		currentCount++;
		// Any incoming message unlocks the send button.
		doSearching(false);
		if (FilterBlockedPlayers(data) == null)
		{
			return;
		}
		_ChatList.Insert(0, data);
		// Scrolls back to the top, where the new message now sits at index 0.
		chat.listview.ResetPosition();
		chat.listview.ReloadData();
	}

	public virtual void Translation(string md5, string msg)
	{
		// Only the first message whose md5Key matches is updated; the list reloads whether or not
		// one was found.
		ChatVO chatVO = _ChatList.Find((ChatVO f) => f.md5Key == md5);
		if (chatVO != null)
		{
			chatVO.translation_msg = msg;
		}
		chat.listview.ReloadData();
	}

	public void UpdateMessageHeight()
	{
		chat.listview.ReloadData();
	}

	protected void RefreshView()
	{
		// Reapplies the block filter to the messages already held.
		_ChatList = FilterBlockedPlayers(_ChatList);
		chat.listview.ReloadData();
	}

	protected List<ChatVO> FilterBlockedPlayers(List<ChatVO> src)
	{
		return BlockListProxy.Instance.FilterBlockedPlayers(src);
	}

	protected ChatVO FilterBlockedPlayers(ChatVO src)
	{
		return BlockListProxy.Instance.FilterBlockedPlayers(src);
	}

	public void CancelDoSearching()
	{
		doSearching(false);
	}

	public void updateButtonDoing()
	{
		if (isButtonDoing)
		{
			Utils.updateDoingText(chat.lblSendText);
		}
	}

	private void doSearching(bool isButtonDoing)
	{
		this.isButtonDoing = isButtonDoing;
		if (this.isButtonDoing)
		{
			Utils.disabledButton(chat.sendButton);
			// The method is invoked by name every 0.5 s, so renaming updateButtonDoing stops the
			// animation.
			InvokeRepeating("updateButtonDoing", 0f, 0.5f);
		}
		else
		{
			if (base.IsInvoking())
			{
				// CancelInvoke with no arguments stops every pending invoke on this component.
				CancelInvoke();
			}
			Utils.enabledButton(chat.sendButton);
			Utils.resetDoingText(chat.lblSendText, I18n.T("common.send", null), resButtonLocalPosX);
		}
	}

	private void InitIOSInput()
	{
		IosNativeInput component = chat.inputTxt.gameObject.GetComponent<IosNativeInput>();
		// The iosNativeInput check keeps the handlers from being added twice.
		if (component != null && iosNativeInput == null)
		{
			iosNativeInput = component;
			component.mKeyboardWillHideHandler += OnKeyboardHide;
			component.mKeyboardWillShowHandler += OnKeyboardShow;
			// Keyboard size changes reuse the show handler.
			component.mKeyboardChangeHandler += OnKeyboardShow;
		}
	}

	public void OnKeyboardShow(float keyboardHeight)
	{
	}

	public void OnKeyboardHide()
	{
	}

	public void DisplayEmojiPanel()
	{
		chat.emojiPanel.gameObject.SetActive(true);
		chat.emojiPanel.Init();
		// The callback is reassigned on each display; ClickEmoji appends the sprite name to the
		// input text.
		chat.emojiPanel.clickEmoji = ClickEmoji;
	}

	public void HideEmojiPanel()
	{
		chat.emojiPanel.gameObject.SetActive(false);
	}

	public void ClickEmoji(string spriteName)
	{
		chat.inputTxt.value += spriteName;
	}
}
