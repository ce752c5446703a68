/*
 * Alliance chat tab: it forwards send and load-more requests up the hierarchy by message name,
 * with the alliance command code and chat type. It also switches between the chat list and a
 * join-alliance tip depending on whether the player has an alliance.
 */
using UnityEngine;

public class ChatAllianceView : ChatView
{
    public GameObject tipGroup;

    private ChatAllianceView()
    {

    }

    public override void SendMsg(GameObject trigger)
    {
        SendMessageUpwards("SendChatMsg", new _chatSendVO(){CMD = Constant.Code.CHAT_ALLINACE, chatMSG = sendMsg, target = trigger});
    }

    public override void OnLoadMore(GameObject trigger)
    {

        SendMessageUpwards("LoadMoreChatList", new _chatLoadMoreVO(){ChatType = (int)CHAT_TYPE.ALLIANCE, Page = this.GetPage(), target = trigger});
    }

    public void OnJoinAlliance()
    {
        // Closes the chat dialog and restores the bottom chat bar before opening the join-alliance
        // window.
        GKFrameManager.Instance.Hide("chat_navigation_dialog");
        SendMessageUpwards("OnShowBottomChat");
        GKFrameManager.Instance.Show("joinallianceview_dialog", "joinallianceview_content", null, "popbigwindow");
    }

    public override void ShowAndHide(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive (true);
            // Membership is checked each time the tab becomes visible, so joining or leaving takes
            // effect on the next show.
            if (AllianceProxy.Instance.HasAlliance) {
                this.chat.gameObject.SetActive (true);
                this.tipGroup.gameObject.SetActive (false);
            } else {
                this.chat.gameObject.SetActive (false);
                this.tipGroup.gameObject.SetActive (true);
            }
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
