/*
 * Keeps the player's chat block list and sends block and unblock requests to the game server, with
 * a separate request that hands an alliance black list to CityProxy. Player entries (channel 1)
 * are held locally in playerBlockList and changed in the response callbacks, while channel 2
 * changes only raise a refresh notification carrying the response. Chat messages are filtered
 * against the local list. OnGetBlackList must complete before any query, add or filter, because
 * that is where the list is first assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using WelveLia;
using BlackListAllianceVO = GKServer.ApiBlackListAlliance;
using SELSAVIO.I18N;

public class BlockListProxy : Proxy
{
	public new const string NAME = "BlockList";

    List<PlayerVO> playerBlockList;
	public List<PlayerVO> PlayerBlockList
	{
		// Returns a copy, so callers cannot change the cached list.
		get{return new List<PlayerVO>(playerBlockList);}
	}

	public static BlockListProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(NAME) as BlockListProxy; }
	}
	
	int PlayerID{
		// Looks up PlayerProxy through the facade on every read; BlockPlayer and UnBlockPlayer
		// send this id as pk_id.
		get{ return (Facade.RetrieveProxy("PlayerProxy") as PlayerProxy).playerId; }
	}

	public bool IsPlayerBlocked(int playerID)
	{
		// True when any entry has this id, because Find returns null when none matches.
		return !(playerBlockList.Find (arg => arg.id == playerID) == null);
	}
		
	public BlockListProxy() : base(NAME)
	{}

	/// <summary>
	/// Replaces the whole local list with the server's reply. Each item of receive["player"] must
	/// be a dictionary whose blockid, player_power and player_icon parse as integers; otherwise the
	/// callback throws before onComplete runs.
	/// </summary>
	public void OnGetBlackList(int channel, int subchannel, int PkID, Action onComplete = null)
	{
			var content = new Dictionary<string, object>();		
			content["pk_id"] = PkID;		
			content["channel"] = channel;		
			content["subchannel"] = subchannel;		

			GKNet.Instance.Send<Dictionary<string,object>>(NetAPI.GAME_SERVER,  
				                               13141,  
				                               content,
					delegate(Dictionary<string,object> receive) 
					{
						playerBlockList = (receive["player"] as System.Collections.IList)
							.Cast<System.Collections.Generic.IDictionary<string, object>>()
							.Select(arg => new WelveLia.PlayerVO(){id = int.Parse(arg["blockid"].ToString()),
							name = (arg["player_name"].ToString()),
							power = int.Parse(arg["player_power"].ToString()),
							avatar = int.Parse(arg["player_icon"].ToString())})
								.ToList();					

						if(onComplete != null)
						onComplete();
					});
	}

	/// <summary>
	/// Shows a network indicator, then passes the server's alliance black list to
	/// CityProxy.SeedAllianceBlackList; nothing is stored here.
	/// </summary>
	public void OnGetAllianceBlackList(long allianceid, NetIndicatorVO vo = null)
	{
		var content = new Dictionary<string, object>();		
		content["allianceid"] = allianceid;	

		NetIndicatorManager.Instance.ShowIndicator(16041, vo);
		GKNet.Instance.Send<BlackListAllianceVO>(NetAPI.GAME_SERVER,  
		                                         13145,  
		                                         content,
		                                         delegate(BlackListAllianceVO receive) 
		                                         {
			CityProxy.Instance.SeedAllianceBlackList(receive);
		});
	}

	/// <summary>
	/// Blocks on channel 1, subchannel 0, and passes a localized toaster naming the player, which
	/// is shown when the server replies.
	/// </summary>
	public void BlockPlayer(int playerIDToBlock, string playerNameToBlock)
	{
		string toasterMessage = I18n.T("toaster.settings.blocklist.player-blocked", new Dictionary<string, object>{{"player-name", playerNameToBlock}});
		OnAddBlackList(playerIDToBlock, 1, 0, PlayerID, null, toasterMessage);
	}

	public void UnBlockPlayer(int playerIDToUnBlock, string playerNameToUnBlock)
	{	
		string toasterMessage = I18n.T("toaster.settings.blocklist.player-unblocked", new Dictionary<string, object>{{"player-name", playerNameToUnBlock}});
		OnDeleteBlackList(playerIDToUnBlock, 1, 0, PlayerID, null, toasterMessage);
	}

	void ShowToaster(string message)
	{		
		// Null or empty means no toaster, which is the default when OnAddBlackList or
		// OnDeleteBlackList is called directly.
		if (String.IsNullOrEmpty(message))
			return;

		ToasterProxy toasterProxy = Facade.RetrieveProxy("ToasterProxy") as ToasterProxy;
		toasterProxy.ShowToaster(message, "common_tanhao", 0.0f);
	}

	/// <summary>
	/// On reply, channel 1 appends a player built from the response, with no check for an existing
	/// entry, so a repeated block gives two entries, then asks views to refresh the message black
	/// list. Channel 2 forwards the response for the alliance list, and other channels only show
	/// the toaster.
	/// </summary>
	public void OnAddBlackList(long BlockID, 
	                                         int channel,
	                                         int subchannel,
	                                         long PkID,
	                                         NetIndicatorVO vo = null,
	                                         string toasterMessage = null)
	{
		var content = new Dictionary<string, object>();
		content["blockid"] = BlockID;		
		content["pk_id"]= PkID;		
		content["channel"] = channel;		
		content["subchannel"] = subchannel;		
		
		GKNet.Instance.Send<GKServer.ApiAddOrDeleteBlackResponse>(NetAPI.GAME_SERVER,  
		                                                             13140,  
		                                                             content,
		                                                             
                                                                        delegate(GKServer.ApiAddOrDeleteBlackResponse receive) 
		                                                             {
			ShowToaster(toasterMessage);

			if (channel == 1)
			{
				PlayerVO temp = new PlayerVO();
				// blockid from the response is converted to int to match PlayerVO.id, which
				// IsPlayerBlocked compares against.
				temp.id = Convert.ToInt32(receive.blockid);
				temp.power = receive.player_power;
				temp.name = receive.player_name;
				temp.avatar = receive.player_icon;

				playerBlockList.Add(temp);

				SendNotification(new BlackListNotification("REFRESH_MESSAGE_BLACK_LIST"));
			}
			else if (channel == 2) 
			{
				SendNotification(new BlackListNotification("REFRESH_ALLIANCE_BLACK_LIST", receive));
			}
        });	
	}

	/// <summary>
	/// Mirror of OnAddBlackList for removal; channel 1 removes every entry with the returned id, so
	/// duplicates all go.
	/// </summary>
	public void OnDeleteBlackList(long BlockID, 
	                                            int channel,
	                                            int subchannel,
	                                            long PkID,		
	                                            NetIndicatorVO vo = null,
	                                            string toasterMessage = null)
	{
		var content = new Dictionary<string, object>();
		content["blockid"] = BlockID;		
		content["pk_id"] = PkID;		
		content["channel"] = channel;		
		content["subchannel"] = subchannel;
		
		GKNet.Instance.Send<GKServer.ApiAddOrDeleteBlackResponse>(NetAPI.GAME_SERVER,  
		                                                             13142,  
		                                                             content,
		                                                             
		                                                             delegate(GKServer.ApiAddOrDeleteBlackResponse receive) 
		                                                             {
			ShowToaster(toasterMessage);

			if (channel == 1)
			{
				playerBlockList.RemoveAll (arg => arg.id == Convert.ToInt32(receive.blockid));

				SendNotification(new BlackListNotification("REFRESH_MESSAGE_BLACK_LIST"));
			}
			else if (channel == 2) 
			{
				SendNotification(new BlackListNotification("REFRESH_ALLIANCE_BLACK_LIST", receive));
			}
		});
	}

	public List<GKView.ChatVO> FilterBlockedPlayers(List<GKView.ChatVO> src)
	{	
		// FindAll returns a new list that keeps message order and drops messages whose sender is
		// blocked.
		var result = src.FindAll(arg => !IsPlayerBlocked(arg.player_id));
		if (result == null)
			return new List<GKView.ChatVO>();
		else
			return result;
	}
	/// <summary>
	/// Returns null for a blocked sender so callers can skip the message.
	/// </summary>
	public GKView.ChatVO FilterBlockedPlayers(GKView.ChatVO src)
	{
		return IsPlayerBlocked(src.player_id) ? null : src;
	}
}
