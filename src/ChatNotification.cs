/*
 * Carries chat data in one of four shapes under a name the caller chooses. Each constructor fills
 * only its own fields and leaves the rest at their defaults. The constants sit above the fields
 * they go with: a single ChatVO, a list with maxCount, or a message with type and tag.
 */
using SELSAVIO.MVC;
using GKView;
using System.Collections.Generic;

public class ChatNotification : Notification
{
    public const string ADD_CHAT_MSG = "ADD_CHAT_MSG";
    public const string ADD_ALLIANCE_DYNAMIC = "ADD_ALLIANCE_DYNAMIC";
    public ChatVO vo;

    public const string UPDATE_CHAT_KINGDOM = "UPDATE_CHAT_KINGDOM";
    public const string UPDATE_CHAT_ALLIANCE = "UPDATE_CHAT_ALLIANCE";
    public const string UPDATE_ALLIANCE_DYNAMIC = "UPDATE_ALLIANCE_DYNAMIC";
    public List<ChatVO> chatList;
    public int maxCount;

    public const string REFRESH_CHAT_MSG = "REFRESH_CHAT_MSG";
    public const string UPDATE_TRANSLATION_MSG = "UPDATE_TRANSLATION_MSG";
    public string msg;
    public int type;//type 1语音推送 2文字推送
    public string tag;

    /// <summary>
    /// In this name-only form every payload field stays null or zero.
    /// </summary>
    public ChatNotification(string notiName)
        : base(notiName)
    {
    }

    public ChatNotification(string notiName, ChatVO data)
        : base(notiName)
    {
        vo = data;
    }

    public ChatNotification(string notiName, List<ChatVO> _ChatList, int _maxCount)
        : base(notiName)
    {
        chatList = _ChatList;
        maxCount = _maxCount;
    }

    public ChatNotification(string notiName, string msg, int type, string tag)
        : base(notiName)
    {
        this.msg = msg;
        this.type = type;
        this.tag = tag;
    }
}
