/*
 * Caches recent kingdom and alliance messages newest-first with a per-channel count, and turns
 * server chat records into ChatVO objects sent to views as notifications. Single messages go
 * through PushChatCacheList. Full lists from the Seed*List methods are always sent, but replace
 * the cache only when isCache is true. Only kingdom and alliance have dictionary entries, so cache
 * or count lookups for any other type throw KeyNotFoundException. Alliance dynamic messages are
 * sent but not cached, and system messages are ignored.
 */
using System.Collections.Generic;
using GKView;
using GKServer;

public class ChatProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "ChatProxy";

    /// <summary>
    /// PushChatCacheList enforces the cap; lists stored by the Seed*List methods are kept as given
    /// and can be longer.
    /// </summary>
    private const int CACHE_CAPACITY = 20;

    private Dictionary<int, List<ChatVO>> cacheList;

    /// <summary>
    /// Rises by one per pushed message regardless of trimming, or is set to the server total when a
    /// list is cached.
    /// </summary>
    private Dictionary<int, int> chatCount;

    public CHAT_TYPE currentChatType = CHAT_TYPE.KINGDOM;

    public CHAT_TYPE notifyChatType = CHAT_TYPE.NONE;

    public ChatProxy() : base(NAME)
    {
        cacheList = new Dictionary<int, List<ChatVO>>();
        cacheList.Add((int)CHAT_TYPE.KINGDOM, new List<ChatVO>());
        cacheList.Add((int)CHAT_TYPE.ALLIANCE, new List<ChatVO>());

        chatCount = new Dictionary<int, int>();
        chatCount.Add((int)CHAT_TYPE.KINGDOM, 0);
        chatCount.Add((int)CHAT_TYPE.ALLIANCE, 0);
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static ChatProxy Instance
    {
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as ChatProxy;
        }
    }

    public int system
    {
        get
        {
            return (int)CHAT_TYPE.SYSTEM;
        }
    }

    public int kingdom
    {
        get
        {
            return (int)CHAT_TYPE.KINGDOM;
        }
    }

    public int alliance
    {
        get 
        {
            return (int)CHAT_TYPE.ALLIANCE;
        }
    }

    public List<ChatVO> GetChatCacheList(int type)
    {
        return cacheList[type];
    }

	public int GetMsgCount(int type)
	{
		return chatCount[type];
	}

    /// <summary>
    /// Any type other than KINGDOM is sent under the alliance update name, but still reads the
    /// cache for its own type.
    /// </summary>
    public void GetChatCacheList(CHAT_TYPE type)
    {
        if (type == CHAT_TYPE.KINGDOM)
        {
            SendNotification(new ChatNotification("UPDATE_CHAT_KINGDOM", cacheList[(int)type], chatCount[(int)type]));
        }
        else
        {
            SendNotification(new ChatNotification("UPDATE_CHAT_ALLIANCE", cacheList[(int)type], chatCount[(int)type]));
        }
    }

    public void PushChatCacheList(int chat_type, ChatVO vo)
    {
        chatCount[chat_type]++;
        int count = cacheList[chat_type].Count;
        // count+1 is the size after insertion. At 20 items, index 19 is removed and the new
        // message is inserted at 0, keeping 20. A longer cached list loses only index 19.
        if(++count > CACHE_CAPACITY)
        {
            cacheList[chat_type].RemoveAt(CACHE_CAPACITY-1);
        }
        cacheList[chat_type].Insert(0, vo);
        
        SendNotification(new ChatNotification("ADD_CHAT_MSG", vo));
    }

    public void SeedSystemMsg(ChatServerVO _vo)
    {
        // Returns at once, so system messages are neither cached nor sent.
        return;
    }

    public void SeedKingdomMsg(ChatServerVO _vo)
    {
        ChatVO _newVO = new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.KINGDOM,_vo.alliance_name);
        PushChatCacheList((int)CHAT_TYPE.KINGDOM, _newVO);
    }

    public void SeedAllianceMsg(ChatServerVO _vo)
    {
        // Alliance messages carry an empty alliance name, while kingdom messages keep the
        // sender's.
        ChatVO _newVO = new ChatVO(_vo.player_id, _vo.player_name, _vo.msg, _vo.avatar, _vo.vip_level, _vo.time, (int)CHAT_TYPE.ALLIANCE, string.Empty);
        PushChatCacheList((int)CHAT_TYPE.ALLIANCE, _newVO);
    }

    public void SeedKingdomList(List<ChatServerVO> _kingdomList, int kingdomCount, bool isCache = false)
    {
        if (_kingdomList == null)
        {
            return;
        }

        List<ChatVO> _vo = new List<ChatVO>();
        foreach (ChatServerVO item in _kingdomList)
        {
            _vo.Add(new ChatVO(item.player_id, item.player_name, item.msg, item.avatar, item.vip_level, item.time, (int)CHAT_TYPE.KINGDOM,item.alliance_name));
        }
        SendNotification(new ChatNotification("UPDATE_CHAT_KINGDOM", _vo, kingdomCount));

        if (isCache)
        {
            // The cache takes the same list instance that was just sent in the notification.
            cacheList[(int)CHAT_TYPE.KINGDOM] = _vo;
            chatCount[(int)CHAT_TYPE.KINGDOM] = kingdomCount;
        }
    }

    public void SeedAllianceList(List<ChatServerVO> _allianceList, int allianceCount, bool isCache = false)
    {
        if (_allianceList == null)
        {
            return;
        }

        List<ChatVO> _vo = new List<ChatVO>();
        foreach (ChatServerVO item in _allianceList)
        {
            _vo.Add(new ChatVO(item.player_id, item.player_name, item.msg, item.avatar, item.vip_level, item.time, (int)CHAT_TYPE.ALLIANCE, string.Empty));
        }
        SendNotification(new ChatNotification("UPDATE_CHAT_ALLIANCE", _vo, allianceCount));

        if (isCache)
        {
            cacheList[(int)CHAT_TYPE.ALLIANCE] = _vo;
            chatCount[(int)CHAT_TYPE.ALLIANCE] = allianceCount;
        }
    }

    public void ResetPartionData()
    {
        // ResetData is called on every cached message of both channels; the lists themselves are
        // kept.
        List<ChatVO> kingdomList = cacheList[(int)CHAT_TYPE.KINGDOM];
        for (int i = 0; i < kingdomList.Count; i++)
        {
            kingdomList[i].ResetData();
        }

        List<ChatVO> allianceList = cacheList[(int)CHAT_TYPE.ALLIANCE];
        for (int j = 0; j < allianceList.Count; j++)
        {
            allianceList[j].ResetData();
        }
    }

    public void SeedAllianceDynMsg(GKServer.ChatServerVO _vo)
    {
        // Dynamic entries have player id -1, an empty name, zero avatar and VIP level, and are not
        // cached.
        SendNotification(new ChatNotification("ADD_ALLIANCE_DYNAMIC", new ChatVO(-1, string.Empty, _vo.msg, 0, 0, _vo.time, (int)CHAT_TYPE.ALLIANCE_DYN)));
    }

    public void SeedAllianceDynamic(List<ChatServerVO> _dynamicList, int dynamicCount)
    {
        if (_dynamicList == null)
        {
            return;
        }

        List<ChatVO> _vo = new List<ChatVO>();
        foreach (ChatServerVO item in _dynamicList)
        {
            _vo.Add(new ChatVO(-1, string.Empty, item.msg, 0, 0, item.time, (int)CHAT_TYPE.ALLIANCE_DYN));
        }
        SendNotification(new ChatNotification("UPDATE_ALLIANCE_DYNAMIC", _vo, dynamicCount));
    }
}
