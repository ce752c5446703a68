using System.Collections.Generic;
using UnityEngine;
using GKView;

/// <summary>
/// The chat line at the bottom of the chrome: the newest message of the chat the player last
/// looked at (alliance while in an alliance, else kingdom). A tap opens the chat.
/// </summary>
public class BottomChatView : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblMsg;

	private ChatVO shown;

	public void Display(bool show)
	{
		gameObject.SetActive(show);
		if (show) Refresh();
	}

	void Update()
	{
		Refresh();
	}

	private void Refresh()
	{
		ChatProxy chat = ChatProxy.Instance;
		if (chat == null) return;
		bool alliance = chat.currentChatType == CHAT_TYPE.ALLIANCE && AllianceProxy.Instance.HasAlliance;
		List<ChatVO> list = chat.GetChatCacheList(alliance ? chat.alliance : chat.kingdom);
		ChatVO vo = list.Count > 0 ? list[0] : null;
		if (vo == shown) return;
		shown = vo;
		lblName.text = vo == null || vo.isSystem ? string.Empty : vo.player_name;
		lblMsg.text = vo == null ? string.Empty : vo.chatMSG;
	}

	public void OnClick()
	{
		SendMessageUpwards("OnChat");
	}
}
