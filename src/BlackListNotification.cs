/*
 * Carries block-list data for alliances and messages under a name the caller chooses. The
 * name-only constructor leaves every payload null. The list constructor fills both lists and
 * leaves BlackInfo null. The response constructor fills only BlackInfo. A listener must therefore
 * know which shape goes with each name.
 */
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using System.Collections.Generic;

public class BlackListNotification : Notification
{
    public const string REFRESH_ALLIANCE_BLACK_LIST = "REFRESH_ALLIANCE_BLACK_LIST";
    public const string REFRESH_MESSAGE_BLACK_LIST = "REFRESH_MESSAGE_BLACK_LIST";
    public const string GET_ALLIANCE_BLACK_LIST = "GET_ALLIANCE_BLACK_LIST";

    public List<ApiBlackList_player> playerlist;
    public List<ApiBlackList_alliance> alliancelist;
    public ApiAddOrDeleteBlackResponse BlackInfo;
    public BlackListNotification(string notiName)
        : base(notiName)
    {

    }

    public BlackListNotification(string notiName, List<ApiBlackList_player> _Playerlist, List<ApiBlackList_alliance> _Alliancelist)
        : base(notiName)
    {
        playerlist = _Playerlist;
        alliancelist = _Alliancelist;
    }

    public BlackListNotification(string notiName, ApiAddOrDeleteBlackResponse response)
        : base(notiName)
    {
        BlackInfo = response;
    }
}
