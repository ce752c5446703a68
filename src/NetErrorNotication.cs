/*
 * Carries network and login error details; each constructor fixes its own notification name and
 * fills only its own group of fields, leaving the rest at their defaults.
 */
using SELSAVIO.MVC;
using SELSAVIO.Net;

public class NetErrorNotication : SELSAVIO.MVC.Notification
{
    public const string NET_ERROR = "netErrorNotification";
    public const string SERVER_MAINTANCE = "server_maintance";
    public const string FORBID_LOGIN = "forbid_login";
    public const string START_UP_NET_ERROR = "start_up_net_error";
    public const string HIDE_START_UP_NET_ERROR = "hide_start_up_net_error";

    public GKWebSocket socket;
    public GKWebSocketErrors state;
    public ServerPacket.Error error;
    public AlertInfo info;
    public int level;
    public int forbid_time;

    public NetErrorNotication(GKWebSocket socket, GKWebSocketErrors state, ServerPacket.Error packet = null) : base(NET_ERROR)
    {
        this.socket = socket;
        this.state = state;
        this.error = packet;
    }

    public NetErrorNotication(AlertInfo _info, int level = 0) : base(START_UP_NET_ERROR)
    {
        this.info = _info;
        this.level = level;
    }

    /// <summary>
    /// Sets no payload field, so only the given name is carried.
    /// </summary>
    public NetErrorNotication(string noti) : base(noti) { }

    /// <summary>
    /// Stores the int as forbid_time under the FORBID_LOGIN name.
    /// </summary>
    public NetErrorNotication(int time) : base(FORBID_LOGIN)
    {
        this.forbid_time = time;
    }
}
