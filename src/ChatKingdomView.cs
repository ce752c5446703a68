/*
 * Kingdom chat tab: it forwards send and load-more requests up the hierarchy by message name, with
 * the kingdom command code and chat type, and shows or hides itself without any membership check.
 */
using UnityEngine;

public class ChatKingdomView : ChatView
{
    private ChatKingdomView()
    {

    }

    public override void SendMsg(GameObject trigger)
    {
        SendMessageUpwards("SendChatMsg", new _chatSendVO(){CMD = Constant.Code.CHAT_MSG, chatMSG = sendMsg, target = trigger});
    }

    public override void OnLoadMore(GameObject trigger)
    {

        SendMessageUpwards("LoadMoreChatList", new _chatLoadMoreVO(){ChatType = (int)CHAT_TYPE.KINGDOM, Page = this.GetPage(), target = trigger});
    }

    public override void ShowAndHide(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive (true);
        }
        else
        {
            gameObject.SetActive (false);
        }
    }

    public void Refresh() {
        RefreshView ();
    }
}
