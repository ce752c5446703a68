/*
 * Acts as the client's network gateway. Most methods build a parameter dictionary, send one
 * numbered request through GKNet (usually to NetAPI.GAME_SERVER), and in the response handler pass
 * the returned parts to other proxies' singletons such as PlayerProxy, CityProxy and ItemProxy
 * before calling the caller's callback. Startup is a chain of nested callbacks. ConnectServer
 * opens the line server, and VerifyLineServer either redirects to another line server or stores
 * credentials and the game server address. The game-server steps then verify, check the player,
 * start the game and seed player, alliance, city and troop data; NetConnectOver ends the chain.
 * ReceiveServerBroadCast registers handlers for server pushes on one address, and OnRelocateCity
 * registers them again when the city moves to another world. Shared state sits in the static
 * NetAPI addresses, GKGameVO.kid and the AccountProxy fields, and most paid actions send nothing
 * when PlayerProxy.HasEnoughGold returns false.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using SELSAVIO.Net.ServerPacket;
using SELSAVIO.I18N;
using GKServer;
using GKView;
using UnityEngine;
using WelveLia;

/// <summary>
/// Apart from the cureTroops buffer, this proxy keeps no game state of its own; results are written
/// into other proxies, so the order of seeding calls inside a handler decides what listeners see
/// when each notification fires.
/// </summary>
public class NetProxy : Proxy
{
	/// <summary>
	/// Instance looks the proxy up under this key, while the constructor passes the same text as a
	/// literal, so the two must stay identical or Instance will not find this proxy.
	/// </summary>
	public const string NAME = "NetProxy";
	/// <summary>
	/// Scratch buffer owned by OnInstantHeal, which clears and refills it on each call and hands
	/// this same dictionary instance to the request as cure_troops.
	/// </summary>
	private Dictionary<string, int> cureTroops = new Dictionary<string, int>();

    public NetProxy() : base("NetProxy")
    {

    }

	public override void OnRegister ()
	{

	}

    /// <summary>
    /// Resolves the proxy from the Facade on every access instead of caching it; the "as" cast
    /// yields null if whatever is registered under NAME is not a NetProxy.
    /// </summary>
    public static NetProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as NetProxy;
        }
    }

	/// <summary>
	/// Opens a socket to the given line-server URL; the payload of the open callback is ignored and
	/// only serves as the signal to start verification.
	/// </summary>
	public void ConnectServer(string url) {
		// The loading step is written before the socket opens, so StartUpProxy reports the connect
		// phase for as long as the open is pending.
		StartUpProxy.Instance.LoadingStep = LoadingStep.CONNECT_LINESERVER;
		GKNet.Instance.Open<Dictionary<string, string>>(url, (payload) =>
		{
			VerifyLineServer();

		});
    }

	/// <summary>
	/// Verifies against the line server and branches on the reply: maintenance stops startup, succ
	/// 0 redirects to another line server, and succ 1 with a user id moves on to the game server.
	/// Any other combination leaves startup waiting at VERIFY_LINESERVER.
	/// </summary>
	public void VerifyLineServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_LINESERVER;
		// Sends request 10000 on the line-server socket using the account arguments built by
		// AccountProxy.LineSvrArgs.
		GKNet.Instance.Send<ReceiveVerifyLineServerVO>(NetAPI.LINE_SERVER,10000, AccountProxy.LineSvrArgs(), (obj) => {
			// The maintenance check comes first and returns, so during maintenance neither the
			// redirect nor the login branch runs even if succ is set.
			if(Utils.isMaintance( obj.maintaince_time))
			{
				SendNotification(new NetErrorNotication("server_maintance"));
				return;
			}
			// Redirect branch: the reply names another line server, and the loop ConnectServer →
			// VerifyLineServer repeats on it until a reply takes the login branch or reports
			// maintenance.
			if(obj.succ == 0)
			{
				// DelayClose must run before LINE_SERVER is overwritten on the next line, because
				// it is given the old address and would otherwise target the new server.
				GKNet.Instance.DelayClose(NetAPI.LINE_SERVER);
				NetAPI.LINE_SERVER = "ws://" + obj.ip + ":" + obj.port  + "/websocket";
				NetAPI.LINE_PORT = obj.port.ToString();
				ConnectServer(NetAPI.LINE_SERVER);
			}
			// Login branch: both conditions are needed, so a succ of 1 with a user id of 0 does
			// nothing and the chain stops here.
			if(obj.succ == 1 && obj.userid != 0)
			{
				// Clears the new-game flag that OnStartNewGame sets to 1, so a completed login
				// marks the account as no longer starting over.
				GKPrefs.SetNewGameFlag(0);
				PlayerProxy.Instance.UserId = obj.userid;
		    	AccountProxy.UserID = obj.userid;
			    
				AccountProxy.OrgMobileID = obj.org_mobile_id;
				
				AccountProxy.LOGIN_TOKEN = obj.token;
				// The line-server socket is closed with a delay, and the timer proxy is disposed
				// only once that close completes.
				GKNet.Instance.DelayClose(NetAPI.LINE_SERVER, ()=>{
					SimpleTimerInvokeProxy.Instance.OnDispose();
				});

				// The game server URL uses the same ip and port format as the line-server
				// redirect; bundle_url feeds both VERSION_SERVER and BUNDLE_SERVER.
				NetAPI.GAME_SERVER = "ws://" + obj.ip + ":" + obj.port  + "/websocket";
				NetAPI.GAME_SERVER_IP = obj.ip;
				NetAPI.GAME_PORT = obj.port.ToString();
				NetAPI.GDS_SERVER = obj.gds_url;
				NetAPI.VERSION_SERVER = obj.bundle_url;
				NetAPI.BUNDLE_SERVER = obj.bundle_url;
				NetAPI.UPGRADE_SERVER = obj.upgrade_url;

				// kid is copied from CurrentKid so that the game-server verification, which passes
				// GKGameVO.kid, targets the world the line server reported.
				GKGameVO.CurrentKid = obj.current_world;
				GKGameVO.kid = GKGameVO.CurrentKid;
				ConnectGameServer();
			}
			
		});
			
	}

	/// <summary>
	/// Opens the game-server socket at the address stored by VerifyLineServer, then continues with
	/// VerifyGameServer once the open callback fires.
	/// </summary>
	public void ConnectGameServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.CONNECT_GAMESERVER;
		GKNet.Instance.Open<Dictionary<string, string>>(NetAPI.GAME_SERVER, (obj) =>
		{
			VerifyGameServer();

		});
	}
	/// <summary>
	/// Verifies the session on the game server for world GKGameVO.kid; only code 1 stores the
	/// server clock and advances to VerifyPlayer, and any other code ends the chain silently.
	/// </summary>
	public void VerifyGameServer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_GAMESERVER;
		GKNet.Instance.Send<ReceiveVerifyGameServerVO>(NetAPI.GAME_SERVER,11000, AccountProxy.GameSvrArgs(GKGameVO.kid), (obj) => {
			if(obj.code == 1)
			{
				// Settings.ServerTime is set here, before any player or city data is seeded.
				Settings.ServerTime = obj.server_time;
				VerifyPlayer();
			}
			
		});
		
	}


	/// <summary>
	/// Sends request 11001 with an empty parameter set; succ 1 lets startup continue, and anything
	/// else stops it.
	/// </summary>
	public void VerifyPlayer()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.VERIFY_PLAYER;
		// An empty dictionary is still passed because Send takes a parameter dictionary for every
		// request.
		Dictionary<string,object> paramters = new Dictionary<string, object>();
		GKLog.Printf("---- #5 check player . ");
	    GKNet.Instance.Send<ReceiveCheckPlayerVO>(NetAPI.GAME_SERVER,11001, paramters, (obj) =>
		{
			if(obj.succ == 1)
			{

				// The kingdom list request is sent without waiting for its reply, so StartGame
				// runs in parallel and ServerProxy may receive the server list at any point
				// afterwards.
				OnGetKingdomList();
				StartGame();
			}
		});
	}

	/// <summary>
	/// Sends request 11002 with the start-game arguments; success seeds the player and then the
	/// alliance, and failure shows a ban error only when forbid_endtime marks a login ban.
	/// </summary>
	public void StartGame()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.START_GAME_SERVER;
		GKLog.Printf("---- #5 start game . ");
		GKNet.Instance.Send<ReceiveStartGameVO>(NetAPI.GAME_SERVER,11002, AccountProxy.StartGameArgs(), (obj) =>
		{
			GKLog.Printf("---- #6 start game receive. ");
			if(obj.succ == 1)
			{
				// InitAllianceInfo is passed as the callback because it reads
				// PlayerProxy.allianceID, which exists only after InitPlayerInfo has seeded the
				// player.
				InitPlayerInfo(InitAllianceInfo);
			}
			else
			{
				// Failures other than a login ban produce no notification and leave startup
				// stopped at START_GAME_SERVER.
				if(Utils.isForbidLogin(obj.forbid_endtime))
				{
					SendNotification(new NetErrorNotication(obj.forbid_endtime));
					return;
				}
			}
		});

	}

	/// <summary>
	/// Loads the player record (request 13001) and, when player_id is positive, seeds PlayerProxy,
	/// sets up analytics, stores the cache-breaker, runs the callback and then requests the server
	/// version. A non-positive id skips everything, including the callback.
	/// </summary>
	public void InitPlayerInfo(Action callback = null)
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_PLAYER_INFO;
		GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER,13001, new Dictionary<string, object>(), (obj) =>
		{
			GKLog.Printf("---- #7 init player. ");
			if(obj.player_id>0)
			{
				GKLog.Printf("---- #7 init player. ");
				// Seeding must precede the analytics setup, because the next lines read
				// PlayerProxy.Instance.playerId as the customer user id.
				PlayerProxy.Instance.Seed(obj);
				AppsFlyerProxy.Instance.InitAppsFlyer();
				AppsFlyer.setCustomerUserID(PlayerProxy.Instance.playerId.ToString());

				// An empty or missing cache-breaker keeps the previously stored value rather than
				// blanking it.
				if(!String.IsNullOrEmpty(obj.bundle_version_cachebreaker)){
				    GKGameVO.bundle_version_cachebreaker = obj.bundle_version_cachebreaker;
				}
					
				// The callback runs before RequestSvrVersion, so during startup the alliance and
				// city chain starts before the version request is sent.
				if(callback != null){
					callback();
				}

				VersionSystem.Instance.RequestSvrVersion();
			}
		});
	}

	/// <summary>
	/// Fetches the player's alliance only when allianceID is positive; either way the chain
	/// continues to InitCityInfo, after the alliance reply arrives in the first case.
	/// </summary>
	public void InitAllianceInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_ALLIANCE_INFO;
		//如果有联盟则取联盟信息
		if(PlayerProxy.Instance.allianceID > 0){
			// Because the id passed is the player's own alliance, OnGetAllianceInfo seeds
			// AllianceProxy with it; the AllianceVO handed back is not used here.
			Instance.OnGetAllianceInfo(PlayerProxy.Instance.allianceID, delegate(AllianceVO alliance) {
				InitCityInfo();

			});
		}else{
			InitCityInfo();
		}
	}
	
	/// <summary>
	/// Sends request 13002 and seeds the city before moving on to troops, so later steps can rely
	/// on CityProxy.Instance.City.
	/// </summary>
	public void InitCityInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_CITY_INFO;
		GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER,13002, new Dictionary<string, object>(), (obj) =>
		{
			GKLog.Printf("---- #8 init city. ");
			CityProxy.Instance.Seed(obj);
			InitTroopInfo();
		});
	}

	/// <summary>
	/// Loads troops and traps (request 13004), seeds both into CityProxy, then loads asset bundles;
	/// NetConnectOver runs only after the bundle load reports back.
	/// </summary>
	public void InitTroopInfo()
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_TROOPS_INFO;
		GKLog.Printf("#99999");
		GKNet.Instance.Send<ApiPlayerTroops>(NetAPI.GAME_SERVER,13004, new Dictionary<string, object>(), (objList) =>
		{
			CityProxy.Instance.SeedTroops(objList.troops);
			CityProxy.Instance.SeedTraps(objList.traps);
			AssetBundleProxy.Instance.LoadAssetBundle(() =>
			{
				NetConnectOver();
			});
		});
	}

	/// <summary>
	/// Last step of the startup chain: it sets the LOADING_GDS step and broadcasts
	/// loadGDSNotification, and the rest of loading is left to whoever handles that notification.
	/// </summary>
	public void NetConnectOver(){
        StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_GDS;
        SendNotification (new DefaultNotication("loadGDSNotification"));
	}

	/// <summary>
	/// Seeds the worker list (request 13006), then fetches the block list for the current player;
	/// the caller's callback runs only after both replies have arrived.
	/// </summary>
	public void InitJobInfo(Action callBack)
	{
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_JOB_INFO;
		GKNet.Instance.Send<ReceiveInitJobListVO>(NetAPI.GAME_SERVER,13006, new Dictionary<string, object>(), (objList) =>
		{
			CityProxy.Instance.SeedWorkers(objList.list);
			// The player proxy is fetched through the Facade by name here instead of
			// PlayerProxy.Instance, which requires it to be registered under "PlayerProxy".
			int id = ((PlayerProxy)Facade.RetrieveProxy("PlayerProxy")).playerId;
			BlockListProxy blockListProxy = (BlockListProxy)Facade.RetrieveProxy("BlockList");
			blockListProxy.OnGetBlackList(1, 0, id, delegate {
				callBack();
			});
		});
	}

	/// <summary>
	/// Asks for the highest message ids per channel and hands them to MessageProxy.CheckNewMessage;
	/// the error handler is empty, so a failed request leaves the message state as it was.
	/// </summary>
	public void InitMessageMaxId()
	{
		GKNet.Instance.Send<ReceiveMessageMaxID>(NetAPI.GAME_SERVER, 13130, new Dictionary<string, object>(), delegate(ReceiveMessageMaxID receive) {
			MessageProxy.Instance.CheckNewMessage(receive.channel_max, true);
		}, delegate(SELSAVIO.Net.ServerPacket.Error error) {
		});
	}

	/// <summary>
	/// Repeats line-server verification on the current LINE_SERVER socket; a login reply then runs
	/// the whole startup chain again, including game-server connect and all seeding.
	/// </summary>
	public void ReconnectLineServer(Action callback = null){
		VerifyLineServer();
	}

	/// <summary>
	/// Re-verifies the session (11000) and restarts the game (11002) over the existing GAME_SERVER
	/// socket without reopening it or reseeding player and city data. The reconnect_game
	/// notification and the callback follow only when both replies succeed.
	/// </summary>
	public void ReconnectGameServer(Action callback = null){
		GKNet.Instance.Send<ReceiveVerifyGameServerVO>(NetAPI.GAME_SERVER,11000, AccountProxy.GameSvrArgs(GKGameVO.kid), (obj) => {
			if(obj.code == 1)
			{
				Settings.ServerTime = obj.server_time;
				GKNet.Instance.Send<ReceiveStartGameVO>(NetAPI.GAME_SERVER,11002, AccountProxy.StartGameArgs(), (result) =>
				{
					if(result.succ == 1)
					{
						SendNotification (new DefaultNotication("reconnect_game"));
						if(callback != null){
							callback();
						}

					}
				 });
				
			}
		});
	}

	/// <summary>
	/// Opens an extra socket to another server and verifies it for the given kingdom id, leaving
	/// NetAPI.GAME_SERVER untouched; the callback runs only when verification returns code 1.
	/// </summary>
	public void OpenExtraSocket(string Address, int KingdomID, Action callback){
		GKNet.Instance.Open<Dictionary<string, string>>(Address, (obj) =>
		{
			GKNet.Instance.Send<ReceiveVerifyGameServerVO>(Address, 11000, AccountProxy.GameSvrArgs(KingdomID), (p) => {
				if(p.code == 1 && callback != null)
				{
					callback();
				}
			});
		});
	}

	/// <summary>
	/// Requests workers, city and player again after a reconnect. The three sends go out back to
	/// back and are not chained, so their replies may be seeded in any order.
	/// </summary>
	public void SendReconnectProtocol(){
		// The same empty dictionary is shared by all three requests, so adding a key here would
		// send it with each of them.
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		GKNet.Instance.Send<ReceiveInitJobListVO>(NetAPI.GAME_SERVER,13006, paramters, (objList) =>
		{
			CityProxy.Instance.SeedWorkers(objList.list);
		});
		
		GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER,13002, paramters, (obj) =>
		{
			CityProxy.Instance.Seed(obj);
		});
		
		GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER,13001, paramters, (obj) => {
			PlayerProxy.Instance.Seed(obj);
		});

		// The message reload and chat cache refresh start right away without waiting for the three
		// replies above.
		MessageProxy.Instance.ReloadMessage ();
		Instance.OnAssignChatCache ();
	}

	/// <summary>
	/// Registers push handlers on the given server address. Code 0 carries a combined state delta
	/// whose sections are each routed to their proxy; the other codes cover map objects, watchtower
	/// data, duplicate-login alerts and chat channels.
	/// </summary>
	public void ReceiveServerBroadCast(string svrAddress)
	{
		// The code-0 handler reads every section of ServerResponseVO; several sections may be
		// absent in a given push.
		GKNet.Instance.Reveive<ServerResponseVO>(svrAddress, 0, (receive) => {
			if(receive.job != null)
			{
				CityProxy.Instance.SeedWorker(receive.job);
				// A VIP job also refreshes the VIP worker view. The small FTE VIP flag is only
				// ever set to 1 here, never cleared.
				if(receive.job.type == (int)WorkerType.VIP){
					CityProxy.Instance.SendNotification(new DefaultNotication("vip_worker_update"));
					if(receive.sfte_vip_active == 1){
						VIPProxy.Instance.sfte_vip_active = 1;
						this.SendNotification(new DefaultNotication("SMALL_FTE_VIP_START"));
					}
				}
			}
			
			// From here down to Seed(city), sections are handed to the seeders without a null
			// check, so each of those seeders receives whatever the push carried, including null.
			// The sections after that are checked first.
			CityProxy.Instance.SeedBuilding(receive.building);
			CityProxy.Instance.SeedBuildings(receive.list);
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			
			CityProxy.Instance.SeedTroops(receive.troops);
			CityProxy.Instance.SeedTraps(receive.traps);
			// Map objects from a push are filed under GKGameVO.kid, the world this client
			// currently plays in.
			MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.kid);

			ItemProxy.Instance.ChangePlayerItems(receive.item);
			WatcherTowerProxy.Instapnce.SeedWatchNotify(receive.watchtower_notify_attack);
			
			CityProxy.Instance.SeedCityStates(receive.city_states);

			BuffProxy.Instance.changeBuff(receive.player_buff);

			CityProxy.Instance.Seed(receive.city);

			if (receive.alliance != null) {
				AllianceProxy.Instance.SeedAllianceVO (receive.alliance, 0, 0);
			}

			if (receive.update_message != null) {
				// The channel number is cast straight to MessageProxy.MAX_ID, so the server's
				// channel values must match that enum.
				MessageProxy.Instance.CheckNewMessage ((MessageProxy.MAX_ID) receive.update_message.channel, receive.update_message.max, true);
			}

			if (receive.techs != null) {
				ResearchProxy.Instance.SeedPlayerResearchs (receive.techs);
			}

			if (receive.being_marched_notify != null) {
				PlayerProxy.Instance.NotifyPlayerMarch (receive.being_marched_notify.player_name);
			}

			// Rally info can arrive as the object ui_notify_all or as the string ui_notify_one;
			// both go to the same NotifyRallyInfo method, and the string form is skipped when
			// empty.
			if (receive.ui_notify_all != null) {
				MarchProxy.Instance.NotifyRallyInfo (receive.ui_notify_all);
			}

			if (!string.IsNullOrEmpty (receive.ui_notify_one)) {
				MarchProxy.Instance.NotifyRallyInfo (receive.ui_notify_one);
			}

			if (receive.mission_list != null) {
				TaskProxy.Instance.updatePlayerTasks (receive.mission_list);
			}

			if (receive.notice != null) {
				SendNotification (new PushNoticeNotication (receive.notice.id, receive.notice.type, receive.notice.args));
			}

			if (receive.hold_troops != null) {
				HospitalProxy.Instance.SeedHospital (receive.hold_troops);
			}

			// A positive mission_finish_id triggers the task-complete toaster; 0 means no task
			// finished in this push.
			if (receive.mission_finish_id > 0) {
				TaskProxy.Instance.showTaskCompleteToaster (receive.mission_finish_id);
			}

			// Converts the drop dictionary of item id text to count into pairs for
			// MapDropNotication; for example {"1001":5,"2002":1} becomes [[1001,5],[2002,1]], in
			// the dictionary's enumeration order.
			if (receive.drop != null) {
				int[][] drop = new int[receive.drop.Count][];
				int i = 0;
				foreach (KeyValuePair<string, int> kv in receive.drop) {
					// Convert.ToInt32 throws a FormatException if a drop key is not numeric text,
					// which would abort the rest of this handler.
					int id = Convert.ToInt32 (kv.Key);
					drop [i++] = new int[2] {
						id,
						kv.Value
					};
				}
				SendNotification (new MapDropNotication ("map_drop", drop));
			}

			// inventory is applied after item, so when both are present the later
			// ChangePlayerItems call sees the state already changed by the first.
			if (receive.inventory != null) {
				ItemProxy.Instance.ChangePlayerItems (receive.inventory);
			}

			if (receive.view_delta != null) {
				MapFogProxy.Instance.UpdateViewPoint (receive.view_delta);
			}

			if (receive.forbid_info != null) {
				PlayerProxy.Instance.SeedBan (receive.forbid_info.type, receive.forbid_info.ornot, receive.forbid_info.endtime);
			}

			// When the server sends a minimum version and Utils.CompareVersion returns true for
			// the running GAME_VERSION against it, the client is flagged invalid with error_type
			// 4.
			if (!string.IsNullOrEmpty (receive.min_ver) && Utils.CompareVersion (GKVersion.GAME_VERSION, receive.min_ver)) {
				SendNotification (new NetErrorNotication (null, GKWebSocketErrors.CODE_ERROR_INVALID_CLIENT, new SELSAVIO.Net.ServerPacket.Error () { error_type = 4 }));
			}
        });
        // Push 15002 carries a single scene object, which is wrapped in a one-element list because
        // SeedMap takes a list.
        GKNet.Instance.Reveive<ServerResponseMap>(svrAddress, 15002, (receive) => {
        	MapProxy.Instance.SeedMap(new List<ApiSceneObj>() { receive.scene_obj }, GKGameVO.kid);
        });
        GKNet.Instance.Reveive<ServerResponseMap>(svrAddress, 15003, (receive) => {
            MapProxy.Instance.SeedDeleteObj(receive.scene_obj);
        });
        // Push 15004 arrives as an untyped dictionary and is passed on to MapProxy as is.
        GKNet.Instance.Reveive<Dictionary<string, object>>(svrAddress, 15004, (receive) => {
			MapProxy.Instance.SeedSceneObjStates(receive);
        });

        GKNet.Instance.Reveive<ServerResponseWatcherTowerObjVO>(svrAddress, 13060, (receive) => {
        	WatcherTowerProxy.Instapnce.Seed(receive);
		});
		
		// Push 11004 shows a crash-level alert; its confirm button broadcasts restart_game, and
		// the alert offers no other action.
		GKNet.Instance.Reveive<Dictionary<string, string>>(svrAddress, 11004, (receive) => {
			GKAlert.Show(I18n.T("another.login.warning"), I18n.T("common.warning"), WelveLia.ALERT_LEVEL.CRASH, 2, I18n.T("common.restart"), () =>
            {
				SendNotification(new DefaultNotication("restart_game"));
			},  null, string.Empty, NGUIText.Alignment.Center);
		});

		GKNet.Instance.Reveive<ChatServerVO>(svrAddress, 12000, (receive) =>{
			ChatProxy.Instance.SeedSystemMsg(receive);
		});
		GKNet.Instance.Reveive<ChatServerVO>(svrAddress, 12001, (receive) =>{
			ChatProxy.Instance.SeedKingdomMsg(receive);
		});
		GKNet.Instance.Reveive<ChatServerVO>(svrAddress, 12002, (receive) =>{
			ChatProxy.Instance.SeedAllianceMsg(receive);
		});
		// Push 12003 is fed to both the alliance dynamic list and the alliance message list, so
		// one push appears in two places.
		GKNet.Instance.Reveive<ChatServerVO>(svrAddress, 12003, (receive) =>{
			ChatProxy.Instance.SeedAllianceDynMsg(receive);
			ChatProxy.Instance.SeedAllianceMsg(receive);
		});
	}

	/// <summary>
	/// Reloads the player record like InitPlayerInfo but without the loading step, the analytics
	/// setup, the cache-breaker or the version request; the callback runs only when player_id is
	/// positive.
	/// </summary>
	public void getPlayerInfo(Action callback){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		GKNet.Instance.Send<ReceiveInitPlayerVO>(NetAPI.GAME_SERVER,13001, paramters, (obj) =>
		{
			Debug.Log("---- #7 init player. ");
			if(obj.player_id>0)
			{
				Debug.Log("---- #7 init player. ");
				PlayerProxy.Instance.Seed(obj);
				if(callback != null){
					callback();
				}
			}
		});
	}


	/// <summary>
	/// Changes the avatar for the given gold price (request 13101). If HasEnoughGold returns false
	/// nothing is sent and the callback never runs.
	/// </summary>
	public void OnChangePlayerAvatar(int avatar, int price, System.Action callback = null)
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("avatar", avatar);
		param.Add("gold", price);

		if(PlayerProxy.Instance.HasEnoughGold(price, true))
		{
			GKNet.Instance.Send<ReceiveChangePlayerConfigVO>(NetAPI.GAME_SERVER, 13101, param, (obj) => 
			{
				if(obj.player_config != null)
				{
					PlayerProxy.Instance.SeedConfig(obj.player_config);
					// The avatar-change notification is sent only when the reply carries
					// player_config, because that is when the new avatar has been seeded.
					PlayerProxy.Instance.sendAvatarChangeNotification();
				}
				
				if(obj.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(obj.player_resource);
				}
				
				if(obj.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(obj.item);
				}

				if(callback != null) {
					callback();
				}
			});
		}
	}

	/// <summary>
	/// Changes the player name for a gold price (request 13100), gated on HasEnoughGold; there is
	/// no callback, so callers learn of the result only through the seeded proxies.
	/// </summary>
	public void OnChangePlayerName(string name, int price)
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("name", name);
		param.Add("gold", price);

		if(PlayerProxy.Instance.HasEnoughGold(price, true))
		{
			GKNet.Instance.Send<ReceiveChangePlayerConfigVO>(NetAPI.GAME_SERVER, 13100, param, (obj) => 
			{
				if(obj.player_config != null)
				{
					PlayerProxy.Instance.SeedConfig(obj.player_config);
				}
				
				if(obj.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(obj.player_resource);
				}
				
				if(obj.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(obj.item);
				}
			});
		}
	}


	/// <summary>
	/// Levels a skill by one: level 3 sends to_level 4. The id text is parsed with Convert.ToInt64,
	/// which throws on non-numeric input before anything is sent.
	/// </summary>
	public void OnLevelUpSkill(string id, int level, Action callback){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("skill_id", Convert.ToInt64(id));
		param.Add("to_level", level+1);
		GKNet.Instance.Send<ReceiveLevelUpSkillVO>(NetAPI.GAME_SERVER, 13111, param,(obj) => {
			
			// The reply fields are used without null checks, and the callback runs after both the
			// config and the skill list have been seeded.
			PlayerProxy.Instance.SeedConfig(obj.player_config);
			
			SkillProxy.Instance.SeedPlayerSkills(obj.skills);
			if(callback != null){
				callback();
			}
			
		});
	}

	/// <summary>
	/// Resets skills for a gold price (request 13112); the callback is nested inside the skills
	/// check, so a reply without skills updates resources but never calls back.
	/// </summary>
	public void OnResetSkill(int type,int gold, Action callback = null){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("type", type);
		param.Add("gold", gold);

		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveResetSkillVO>(NetAPI.GAME_SERVER, 13112, param, (obj) => 
			{	if(obj.player_config != null)
				{
					PlayerProxy.Instance.SeedConfig(obj.player_config);
				}

				if(obj.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(obj.player_resource);
				}
				
				if(obj.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(obj.item);
				}

				if(obj.skills != null)
				{
					SkillProxy.Instance.ResetPlayerSkills(obj.skills);

					if(callback != null){
						callback();
					}
				}
			});
		}
	}

	/// <summary>
	/// Starts a research job on the given worker, sending tech_id as a number and to_level one
	/// above level. The callback runs both after a successful reply and right away when gold is
	/// short, so callers cannot tell those two cases apart.
	/// </summary>
	public void OnStudyResearch(string id, int level, long workerID, Dictionary<string, int> resources = null, Action callback = null){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("work_id", workerID);
		param.Add("tech_id", Convert.ToInt64(id));
		param.Add("to_level", level+1);
		// WrapResources is given resources by ref, so a null argument is replaced by a full
		// dictionary before the gold lookup below; a null resources gives "gold" 0.
		param.Add("resource", WrapResources(ref resources));

		// Only the gold entry is checked locally; food, wood, stone and ore amounts are left for
		// the server to judge.
		if(PlayerProxy.Instance.HasEnoughGold(resources["gold"], true))
		{
			GKNet.Instance.Send<ReceiveStudyResearchVO>(NetAPI.GAME_SERVER, 13121, param, (receive) => 
			{
				CityProxy.Instance.SeedWorker(receive.job);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				
				if (callback != null) {
					callback();
				}
			});
		}
		else
		{
			if (callback != null) {
				callback();
			}
		}
	}

	/// <summary>
	/// Finishes a research level instantly for gold (request 13122); like OnStudyResearch, the
	/// callback also runs when gold is short and no request is sent.
	/// </summary>
	public void OnInstantStudyResearch(string id, int level, int gold, Action callback){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("tech_id", Convert.ToInt64(id));
		param.Add("to_level", level+1);
		param.Add("gold", gold);

		if (PlayerProxy.Instance.HasEnoughGold(gold, true)) 
		{
			GKNet.Instance.Send<ReceiveInstantStudyResearchVO>(NetAPI.GAME_SERVER, 13122, param, (receive) => {
				if(receive.player_config != null)
				{
					PlayerProxy.Instance.SeedConfig(receive.player_config);
				}
				
				if(receive.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(receive.player_resource);
				}
				
				if(receive.techs != null)
				{
					ResearchProxy.Instance.SeedPlayerResearchs(receive.techs);
				}
				
				if (callback != null) {
					callback();
				}
			});
		}
		else if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Cancels the research job on a worker (request 13123) and seeds whatever config, resources
	/// and job the reply includes; there is no callback.
	/// </summary>
	public void OnCancelResearch(long workerID){
		Dictionary<string,object> paramters = new Dictionary<string, object>();
		paramters.Add("work_id", workerID);
		
		GKNet.Instance.Send<ReceiveCancelResearchVO>(NetAPI.GAME_SERVER, 13123, paramters, (receive) => {
			if(receive.player_config != null)
			{
				PlayerProxy.Instance.SeedConfig(receive.player_config);
			}
			
			if(receive.player_resource != null)
			{
				PlayerProxy.Instance.SeedResource(receive.player_resource);
			}

			if(receive.job != null) {
				CityProxy.Instance.SeedWorker(receive.job);
			}
		});
	}

	/// <summary>
	/// Fetches messages of one channel from maxId on; the error callback is passed straight to
	/// Send, and the success callback is optional.
	/// </summary>
	public void OnRequestMessage(int channel, long maxId, Action<ReceiveMessageVO> callBack, Action<SELSAVIO.Net.ServerPacket.Error> errorCallBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("message_id", maxId);
		parammeter.Add("channel", channel);

		GKNet.Instance.Send<ReceiveMessageVO>(NetAPI.GAME_SERVER, 13131, parammeter,
		                                      delegate(ReceiveMessageVO receive) {
			if (callBack != null) {
				callBack(receive);
			}
		}, errorCallBack);
	}

	/// <summary>
	/// Repairs the wall of the given city (request 13082); the reply has the city shape and only
	/// its wall part is seeded.
	/// </summary>
	public void OnRepairWall(long cityID)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("city_id", cityID);

		GKNet.Instance.Send<ReceiveInitCityVO>(NetAPI.GAME_SERVER, 13082, paramters, (obj) =>
		{
			CityProxy.Instance.SeedWall(obj);
		});
	}

	/// <summary>
	/// Sends a private message (request 13132). The title is always "o", and when the player is in
	/// an alliance the tag is appended after a marker: content "hi" with tag "ABC" becomes
	/// "hi{#&amp;tag&amp;#}ABC".
	/// </summary>
	public void OnSendMessage(int playerid, string content, bool hasToaster, NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["to_id"] = playerid;
		paramters["title"] = "o";

		if(AllianceProxy.Instance.alliance != null) {
			paramters["content"] = content + "{#&tag&#}" + AllianceProxy.Instance.alliance.tag;
		} else {

			paramters["content"] = content;
		}

		// The indicator is shown under the request code before sending, so it is keyed to 13132
		// like the request.
		NetIndicatorManager.Instance.ShowIndicator(13132, vo);
		GKNet.Instance.Send<ReceiveSendMessageVO>(NetAPI.GAME_SERVER, 13132, paramters, 
		                                          delegate(ReceiveSendMessageVO receive) {
			// update_message is read without a null check; the refresh flag false here differs
			// from the true used by OnSendMessageToAll.
			MessageProxy.Instance.CheckNewMessage( (MessageProxy.MAX_ID) receive.update_message.channel, receive.update_message.max, false);
			if (hasToaster) {
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.sendmessage.succ"));
			}
		}, null);
	}

	/// <summary>
	/// Fetches a page of chat for the given type; chat_id is always the player's alliance id, and
	/// the lists are seeded with the flag false, unlike OnAssignChatCache.
	/// </summary>
	public void OnGetChatList(int Type = 0, int Page = 0, NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["chat_type"] = Type;
		paramters["page"] = Page;
		paramters["chat_id"] = PlayerProxy.Instance.allianceID;
		GKNet.Instance.Send<ChatListVO>(NetAPI.GAME_SERVER, 12010, paramters,
		                                delegate(ChatListVO receive) {
			ChatProxy.Instance.SeedKingdomList(receive.world,receive.world_max_count,false);
			ChatProxy.Instance.SeedAllianceList(receive.alliance, receive.alliance_max_count,false);

			ChatProxy.Instance.SeedAllianceDynamic(receive.alliance_dyn, receive.alliance_dyn_max_count);
		});
	}

	/// <summary>
	/// Reloads the first page of chat (type 0, page 0) with the cache flag true and then asks the
	/// chat view to refresh; unlike OnGetChatList it does not seed the alliance dynamic list.
	/// </summary>
	public void OnAssignChatCache(){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["chat_type"] = 0;
		paramters["page"] = 0;
		paramters["chat_id"] = PlayerProxy.Instance.allianceID;
		GKNet.Instance.Send<ChatListVO>(NetAPI.GAME_SERVER, 12010, paramters,
		                                delegate(ChatListVO receive) {
			ChatProxy.Instance.SeedKingdomList(receive.world,receive.world_max_count,true);
			ChatProxy.Instance.SeedAllianceList(receive.alliance, receive.alliance_max_count,true);
			SendNotification(new ChatNotification("REFRESH_CHAT_MSG"));
		});
	}

	/// <summary>
	/// Sends one chat message using the request code the caller picks; the reply is an empty object
	/// and is ignored, and no error handler is set.
	/// </summary>
	public void OnSendChatMessage(int cmd, string msg, NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["msg"] = msg;
		GKNet.Instance.Send<EmptyClassVo>(NetAPI.GAME_SERVER, cmd, paramters,
		                                delegate(EmptyClassVo receive) {

		}, null);
	}

	/// <summary>
	/// Requests a translation (request 12100); the reply goes out as UPDATE_TRANSLATION_MSG
	/// together with the type and tag that were sent.
	/// </summary>
	public void OnTranslation(string msg, string target, string source="", string tag="", int type = 1, NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["tolang"] = target;
		paramters["source"] = source;
		paramters["msg"] = msg;
		paramters["type"] = type;
		paramters["tag"] = tag;
		// v is the MD5 of msg followed by a fixed suffix, so it covers only the message text and
		// not the target language, type or tag.
		paramters["v"] = Utils.Md5Sum(msg + "YOUR_SIGN_SALT");
		GKNet.Instance.Send<TranslationServerVO>(NetAPI.GAME_SERVER, 12100, paramters,
		                                delegate(TranslationServerVO receive) {
			SendNotification(new ChatNotification("UPDATE_TRANSLATION_MSG", receive.msg, receive.type, receive.tag));
		}, null);
	}

	/// <summary>
	/// Accepts a mission (request 13152). The callback runs before the task list, resources and
	/// inventory are seeded, so code in it still sees the state from before the accept.
	/// </summary>
	public void OnAcceptTask(int mission_id, Action callBack, Action<Error> error)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("mission_id", mission_id);
		
		GKNet.Instance.Send<AcceptTaskVO>(NetAPI.GAME_SERVER, 13152, parammeter,
		                                  delegate(AcceptTaskVO receive) {
			if (callBack != null) {
				callBack();
			}

			if (receive.mission_list != null) {
				TaskProxy.Instance.updatePlayerTasks(receive.mission_list);
			}

			if (receive.player_resource != null)
			{
				PlayerProxy.Instance.SeedResource(receive.player_resource);
			}
			
			if(receive.inventory != null)
			{
				ItemProxy.Instance.ChangePlayerItems(receive.inventory);
			}
		}, error);
	}

	/// <summary>
	/// Loads the alliance task list for a type; the refresh time is always overwritten, but a null
	/// list keeps the previous tasks in TaskProxy.
	/// </summary>
	public void GetAllianceTaskList(int type, Action callBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("type", type);

		GKNet.Instance.Send<GetAllianceTaskListVO>(NetAPI.GAME_SERVER, 16090, parammeter,
		                                  delegate(GetAllianceTaskListVO receive) {
			TaskProxy.Instance.allianceTaskRefreshTime = receive.refresh;
			
			if(receive.list != null)
			{
				TaskProxy.Instance.updatePlayerAllianceTasks(receive.list);
			}

			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Accepts an alliance task on a worker. As in OnAcceptTask, the callback fires before the job,
	/// task list, alliance and player data from the reply are seeded.
	/// </summary>
	public void OnAcceptAllianceTask(int type, int pos, long workerID, Action callBack, Action<Error> error)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("type", type);
		parammeter.Add("pos_id", pos);
		parammeter.Add("jw_id", workerID);
		
		GKNet.Instance.Send<AcceptAllianceTaskVO>(NetAPI.GAME_SERVER, 16092, parammeter,
		                                  delegate(AcceptAllianceTaskVO receive) {
			if (callBack != null) {
				callBack();
			}

			if (receive.job != null)
			{
				CityProxy.Instance.SeedWorker(receive.job);
			}
			
			TaskProxy.Instance.allianceTaskRefreshTime = receive.refresh;
			
			if(receive.list != null)
			{
				TaskProxy.Instance.updatePlayerAllianceTasks(receive.list);
			}

			if (receive.alliance != null)
			{
				AllianceProxy.Instance.SeedAllianceVO (receive.alliance, 0, 0);
			}

			if (receive.player_config != null)
			{
				PlayerProxy.Instance.SeedConfig (receive.player_config);
			}

			if (receive.player_resource != null)
			{
				PlayerProxy.Instance.SeedResource (receive.player_resource);
			}

		}, error);
	}

	/// <summary>
	/// Starts an alliance task; the error adapter drops the server Error and calls the plain error
	/// action, so callers learn only that it failed.
	/// </summary>
	public void OnStartAllianceTask(int type, int pos_id, Action callBack, Action error)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("type", type);
		parammeter.Add("pos_id", pos_id);
		
		GKNet.Instance.Send<StartAllianceTaskVO>(NetAPI.GAME_SERVER, 16091, parammeter,
		                                  delegate(StartAllianceTaskVO receive) {

			if (receive.job != null)
			{
				CityProxy.Instance.SeedWorker(receive.job);
			}

			TaskProxy.Instance.allianceTaskRefreshTime = receive.refresh;
			
			if(receive.list != null)
			{
				TaskProxy.Instance.updatePlayerAllianceTasks(receive.list);
			}

			if (callBack != null) {
				callBack();
			}
		}, delegate (SELSAVIO.Net.ServerPacket.Error obj) {
			if (error != null) {
				error();
			}
		});
	}
	
	/// <summary>
	/// Refreshes the alliance task list for gold; when gold is short errorCallBack runs right away,
	/// while a server-side failure calls neither callback.
	/// </summary>
	public void OnRefreshAllianceTaskList(int type, int gold, Action callBack, Action errorCallBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter.Add("type", type);
		parammeter.Add("gold", gold);
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<RefreshAllianceTaskListVO>(NetAPI.GAME_SERVER, 16093, parammeter,
		                                  delegate(RefreshAllianceTaskListVO receive) {
				TaskProxy.Instance.allianceTaskRefreshTime = receive.refresh;
				
				if(receive.list != null)
				{
					TaskProxy.Instance.updatePlayerAllianceTasks(receive.list);
				}
				
				if (receive.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(receive.player_resource);
				}
				
				if (callBack != null) {
					callBack();
				}
			}, null);
		}
		else if (errorCallBack != null) {
			errorCallBack();
		}
	}

	/// <summary>
	/// Answers an alliance invite; the callback receives alliance_invite.status from the reply
	/// rather than the status that was sent.
	/// </summary>
	public void ReplyInvite(long invite_id, int status, long message_id, Action<int> callback)
	{
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter["invite_id"] = invite_id;
		parameter["status"] = status;
		parameter["message_id"] = message_id;
		GKNet.Instance.Send<AllianceAcceptResponseVO>(NetAPI.GAME_SERVER, 16031, parameter, delegate(AllianceAcceptResponseVO receive) {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			if (callback != null) {
				callback(receive.alliance_invite.status);
			}
		}, null);
	}

	/// <summary>
	/// Looks up the target player's city (request 13160) and hands its x, y, city id and level to
	/// the callback in that order.
	/// </summary>
	public void RequestCheckMarket(int playerID, Action<int, int, long, int> callback)
	{
		Dictionary<string,object> paramters = new Dictionary<string, object>();

		paramters["target_pid"] = playerID;
		GKNet.Instance.Send<ApiResourceHelpCheck>(NetAPI.GAME_SERVER, 13160, paramters, (receive) => {
			if(callback != null)
			{
				callback(receive.city.xCoord, receive.city.yCoord, receive.city.city_id, receive.city.level);
			}
		});
	}

	public void RequestGetReinforceList()
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		GKNet.Instance.Send<ApiEmbassyReinforceList>(NetAPI.GAME_SERVER, 13033, parammeter, 
		                                  delegate(ApiEmbassyReinforceList receive) {
			CityProxy.Instance.SeedEmbassyReinforceList(receive);
		}, null);
	}

	/// <summary>
	/// Collects the reward attached to a message; the success callback always receives 1. On error,
	/// the server code is shown through NetRTS.HandleSvrCode before errorCallBack runs.
	/// </summary>
	public void CollectReward(long messageId, int channel, Action<int> callback, Action errorCallBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["message_id"] = messageId;
		parammeter["channel_id"] = channel;
		GKNet.Instance.Send<ReceiveInitItemVO>(NetAPI.GAME_SERVER, 13134, parammeter, 
		                                delegate(ReceiveInitItemVO receive) {
			ItemProxy.Instance.ChangePlayerItems(receive.inventory);

			if (callback != null) {
				callback(1);
			}
		}, 
		(Error err) => {
			NetRTS.HandleSvrCode(err.error_no, err.errStr);
			
			if (errorCallBack != null) {
				errorCallBack();
			}
		});
	}

	/// <summary>
	/// Fetches the VIP worker (request 13170) and seeds it as a regular worker into CityProxy.
	/// </summary>
	public void InitVIPConfig(){
		Dictionary<string,object> param = new Dictionary<string, object>();
		GKNet.Instance.Send<ReceiveVIPWorkerVO>(NetAPI.GAME_SERVER, 13170, param,(obj) => {
			CityProxy.Instance.SeedWorker(obj.job);
		});
	}

	/// <summary>
	/// Starts VIP with an item or gold, gated on HasEnoughGold. The vip_worker_update notification
	/// is sent only when the reply carries a job, after that job has been seeded.
	/// </summary>
	public void OnVIPStartItem(int item_id, int gold, Action callback = null){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("item_id", item_id);
		param.Add("gold", gold);
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveVIPStartVO>(NetAPI.GAME_SERVER, 13171, param, (receive) => {
				if(receive.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(receive.player_resource);
				}
				
				if(receive.job != null)
				{
					CityProxy.Instance.SeedWorker(receive.job);
					CityProxy.Instance.SendNotification(new DefaultNotication("vip_worker_update"));
				}
				
				if (receive.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(receive.item);
				}

				if(callback != null)
				{
					callback();
				}
			});
		}
	}

	/// <summary>
	/// Adds VIP points by using count items of item_id, or gold instead, gated on HasEnoughGold;
	/// the reply's resources, config and items are seeded before the callback.
	/// </summary>
	public void OnVIPPointItem(int item_id, int gold, int count, Action callback = null){
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("item_id", item_id);
		param.Add("gold", gold);
		param.Add("item_count", count);
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveVIPPointVO>(NetAPI.GAME_SERVER, 13172, param, (receive) => {
				if(receive.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(receive.player_resource);
				}

				if(receive.player_config != null) {
					PlayerProxy.Instance.SeedConfig(receive.player_config);
				}
				
				if (receive.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(receive.item);
				}

				if(callback != null)
				{
					callback();
				}
			});
		}
	}

    /// <summary>
    /// Sends a store receipt for iap_id (request 13200). The weekly and monthly card times are
    /// always reseeded from the reply, even when they are absent from it.
    /// </summary>
    public void OnPayment(string receipt_data, int iap_id, string transaction_id, Action callback, Action<Error> errorback)
    {
        var param = new Dictionary<string,object>(){
            {"receipt_data", receipt_data},
            {"iap_id", iap_id},
            {"transaction_id", transaction_id}
        };

        GKNet.Instance.Send<ReceivePaymentVO>(NetAPI.GAME_SERVER, 13200, param, (receive) =>{
            if (receive.player_resource != null){
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }

            PaymentProxy.Instance.seedMonthCardTime(
                 receive.weekly_card_draw_time,
                 receive.weekly_card_end_time,
                 receive.monthly_card_draw_time,
                 receive.monthly_card_end_time
            );

            if (callback != null){
                callback();
            }
        }, errorback);
    }

    /// <summary>
    /// Loads the in-app product list and the card times; the error callback is optional and
    /// receives no details.
    /// </summary>
    public void OnIapList(Action callback, Action error = null)
    {
        var param = new Dictionary<string,object>();
        GKNet.Instance.Send<AcceptIAPList>(NetAPI.GAME_SERVER, 13201, param, (receive) =>{
            PaymentProxy.Instance.seed(receive.product_ids);
            PaymentProxy.Instance.seedMonthCardTime(
                receive.weekly_card_draw_time,
                receive.weekly_card_end_time,
                receive.monthly_card_draw_time,
                receive.monthly_card_end_time
            );
            if (callback != null){
                callback();
            }

        }, (Error err) => {
            if  (error != null){
                error();
            }
        });
    }

    /// <summary>
    /// Claims gold from a weekly or monthly card for iap_id; the reply has the same shape as a
    /// payment, so resources and card times are updated the same way.
    /// </summary>
    public void OnDrawGoldByCard(int iap_id, Action callback, Action error = null)
    {
        var param = new Dictionary<string,object>();
        param["iap_id"] = iap_id;
        GKNet.Instance.Send<ReceivePaymentVO>(NetAPI.GAME_SERVER, 13202, param, (receive) =>{
            if (receive.player_resource != null){
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }

            PaymentProxy.Instance.seedMonthCardTime(
                    receive.weekly_card_draw_time,
                    receive.weekly_card_end_time,
                    receive.monthly_card_draw_time,
                    receive.monthly_card_end_time
                );

            if (callback != null){
                callback();
            }
        }, (Error err) => {
            if  (error != null){
                error();
            }
        });
    }

    /// <summary>
    /// Saves push-notification switches. -1 is the marker for leave unchanged: only values above -1
    /// are sent, so worldmap 1 with all others -1 sends just worldmap (plus end_point when not
    /// empty).
    /// </summary>
    public void OnSNSSettings(string end_point , int worldmap, int alliance, int alliance_war, int resource, int social, int events , Action callback = null)
    {
        var param = new Dictionary<string , object>();
        if (!string.IsNullOrEmpty(end_point)){
            param["end_point"] = end_point;
        }

        if (worldmap > -1){
            param["worldmap"] = worldmap;
        }

        if (alliance > -1){
            param["alliance"] = alliance;
        }

        if (alliance_war > -1){
            param["alliance_war"] = alliance_war;
        }

        if (resource > -1){
            param["resource"] = resource;
        }
 
        if (social > -1){
            param["social"] = social;
        }

        if (events > -1){
            // The events argument is sent under the key "event", matching the key the reply is
            // read back with.
            param["event"] = events;
        }
			
        GKNet.Instance.Send<System.Collections.Generic.Dictionary<string, int>>(NetAPI.GAME_SERVER, 13180, param, (receive) =>{
            // Each key in the reply maps to a fixed slot in snsSwitch, from worldmap at 0 to event
            // at 5; a null reply skips both the update and the callback.
            if (receive != null){
                if (receive.ContainsKey("worldmap")){
                    PushNotificationProxy.Instance.snsSwitch[0] = receive["worldmap"];
				}

                if (receive.ContainsKey("alliance")){
                    PushNotificationProxy.Instance.snsSwitch[1] = receive["alliance"];
				}

                if (receive.ContainsKey("alliance_war")){
                    PushNotificationProxy.Instance.snsSwitch[2] = receive["alliance_war"];
				}

                if (receive.ContainsKey("resource")){
                    PushNotificationProxy.Instance.snsSwitch[3] = receive["resource"];
				}

                if (receive.ContainsKey("social")){
                    PushNotificationProxy.Instance.snsSwitch[4] = receive["social"];
				}

                if (receive.ContainsKey("event")){
                    PushNotificationProxy.Instance.snsSwitch[5] = receive["event"];
				}


                if (callback != null){
                    callback();
                }
			}
        }, null);
    }

    /// <summary>
    /// Shows the indicator and loads the activity list into ActivityProxy; the three activity
    /// requests here seed the proxy and take no callback.
    /// </summary>
    public void OnGetActivityList(NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();

		NetIndicatorManager.Instance.ShowIndicator(13300, vo);
		GKNet.Instance.Send<ActivityListServerVO>(NetAPI.GAME_SERVER, 13300, paramters,
        (ActivityListServerVO obj) => {
			ActivityProxy.Instance.SeedActivity(obj.list);
		});
	}

    public void OnGetActivityInfo(long id,NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("id", id);
		
		NetIndicatorManager.Instance.ShowIndicator(13301, vo);
		GKNet.Instance.Send<Activity_PaymentDataServerVO>(NetAPI.GAME_SERVER, 13301, paramters,
			(receive) => {
			ActivityProxy.Instance.SeedActivityPaymentData(receive);
		});
	}

    public void OnGetActivityLog(long id, int page,NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("id", id);
		paramters.Add("page", page);
		
		NetIndicatorManager.Instance.ShowIndicator(13302, vo);
		GKNet.Instance.Send<Activity_PaymentListLogVO>(NetAPI.GAME_SERVER, 13302, paramters,
			(receive) => {
			ActivityProxy.Instance.SeedActivityPaymentLog(receive.list);
		});
	}

	/// <summary>
	/// Passes the alliance gift list straight to the callback, which is invoked without a null
	/// check.
	/// </summary>
	public void OnGetAllianceGiftList(Action<List<ApiAllianceGiftVO>> callBack){
		GKNet.Instance.Send<ReceiveAllianceGiftVO>(NetAPI.GAME_SERVER, 16100, new Dictionary<string, object>(),
		(receive) => {
			callBack(receive.list);
		});
	}
	/// <summary>
	/// Opens one alliance gift. Config and alliance are seeded before the callback, but inventory
	/// only after it, so the callback sees the items as they were before opening.
	/// </summary>
	public void OnOpenAllianceGift(long id, Action<ReceiveOpenAllianceGiftVO> callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["id"] = id;
		GKNet.Instance.Send<ReceiveOpenAllianceGiftVO>(NetAPI.GAME_SERVER, 16101, paramters,
		(receive) => {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0 ,0 );
			callBack(receive);
			ItemProxy.Instance.ChangePlayerItems(receive.inventory);
		});
	}

	/// <summary>
	/// Clears one alliance gift and passes the server's del_list to the callback as a plain object.
	/// </summary>
	public void OnClearAllianceGift(long id, Action<object> callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["id"] = id;
		GKNet.Instance.Send<ReceiveClearAllianceGiftVO>(NetAPI.GAME_SERVER, 16102, paramters,
		(receive) => {
			callBack(receive.del_list);
		});
	}
	public void OnClearAllAllianceGift(Action<object> callBack){
		GKNet.Instance.Send<ReceiveClearAllianceGiftVO>(NetAPI.GAME_SERVER, 16103, new Dictionary<string, object>(),
		(receive) => {
			callBack(receive.del_list);
		});
	}

	/// <summary>
	/// Loads all map view points (request 13402, sent with null parameters) into the fog proxy,
	/// then adds one view point for each marching worker.
	/// </summary>
	public void InitViewPoints()
	{
		GKNet.Instance.Send<MapViewPointVO>(
			NetAPI.GAME_SERVER, 
			13402, 
            null, 
			(MapViewPointVO receive) => 
		{
			// Lock player's vision when in FTE.
			if(!PlayerProxy.Instance.FTEComplete)
			{
                // Before the first-time flow is complete, the view point at the city's own
                // coordinates gets radius 0 before seeding, so no fog is cleared around the city.
                ApiMapViewPoint cityVp = receive.views.Find((ApiMapViewPoint v) => {
                    return v.x == CityProxy.Instance.City.xCoord && v.y == CityProxy.Instance.City.yCoord;
                });

                cityVp.radius = 0;
			}

            // The second argument true is passed for the full list; Explore passes false for a
            // single point.
            MapFogProxy.Instance.SeedViewPoints(receive.views, true);

            // 行军状态下，有一个视野伴随在行军单位身上
            List<Worker> marchWorkers = CityProxy.Instance.City.workers.FindAll((Worker w) => {
                return w.type == WorkerType.MARCH;
            });

            foreach (Worker worker in marchWorkers)
            {
                MapFogProxy.Instance.SeedViewPoint(worker);
            }
		});
	}


	/// <summary>
	/// Reads the bound social account ids for the current user id into AccountProxy.
	/// </summary>
	public void OnGetAccountInfo(Action callback = null)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["user_id"] = PlayerProxy.Instance.UserId;
		GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, 13503, param, 
			(AccountInfoServerVO receive) => {
			AccountProxy.GooglePlusID = receive.account.google_id;
			AccountProxy.FacebookID = receive.account.facebook_id;
			
			if (callback != null) {
				callback();
			}
		}, null);
	}
	
	/// <summary>
	/// Binds a Facebook account with caller-built arguments, then stores both social ids from the
	/// reply.
	/// </summary>
	public void OnBindFacebook(Dictionary<string, object> args, Action callback)
	{
		GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, 13504, args, (receive) => {
			AccountProxy.FacebookID = receive.account.facebook_id;
			AccountProxy.GooglePlusID = receive.account.google_id;
			
			if (callback != null) {
				callback();
			}
		});
	}
	
	/// <summary>
	/// Looks up the game account linked to the signed-in Facebook id and offers to switch to it.
	/// The AccountProxy ids are overwritten and the game restarted only when the player confirms;
	/// cancel changes nothing.
	/// </summary>
	public void OnGetOtherFBInfo()
	{
		GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, 13505, AccountProxy.GetFBInfoArgs(), (receive) => {
			string msg = I18n.T("alert.notice.switchaccount.step3", new Dictionary<string, object>(){
				{"kingdom_id", receive.account.current_world},
				{"name", receive.player_config.name},
				{"level", receive.player_config.level},
			});
			
			GKAlert.Show(msg, I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm"),  () =>
			{
				AccountProxy.FacebookID = receive.account.facebook_id;
				AccountProxy.GooglePlusID = receive.account.google_id;
				AccountProxy.UserID = receive.account.id;
				AccountProxy.OrgMobileID = receive.account.org_mobile_id;
				SendNotification(new DefaultNotication("restart_game"));
			},  () => {}, I18n.T("common.cancel"), NGUIText.Alignment.Left);
		});
	}
	
	/// <summary>
	/// Binds a Google account using AccountProxy.BindGPArgs and stores both social ids from the
	/// reply.
	/// </summary>
	public void OnBindGoogle(Action callback)
	{
		GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, 13506, AccountProxy.BindGPArgs(), (receive) => {
			AccountProxy.FacebookID = receive.account.facebook_id;
			AccountProxy.GooglePlusID = receive.account.google_id;
			
			if (callback != null) {
				callback();
			}
		});
	}
	
	/// <summary>
	/// Same switch flow as OnGetOtherFBInfo, but the account is looked up through the Google
	/// arguments.
	/// </summary>
	public void OnGetOtherGPInfo()
	{
		GKNet.Instance.Send<AccountInfoServerVO>(NetAPI.GAME_SERVER, 13507, AccountProxy.GetGPInfoArgs(), (receive) => {
			string msg = I18n.T("alert.notice.switchaccount.step3", new Dictionary<string, object>(){
				{"kingdom_id", receive.account.current_world},
				{"name", receive.player_config.name},
				{"level", receive.player_config.level},
			});
			
			GKAlert.Show(msg, I18n.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm"),  () =>
			{
				AccountProxy.FacebookID = receive.account.facebook_id;
				AccountProxy.GooglePlusID = receive.account.google_id;
				AccountProxy.UserID = receive.account.id;
				AccountProxy.OrgMobileID = receive.account.org_mobile_id;
				SendNotification(new DefaultNotication("restart_game"));
			},  () => {}, I18n.T("common.cancel"), NGUIText.Alignment.Left);
		});
	}


	/// <summary>
	/// Asks the server to start over for this device's mobile id, clears local account info, sets
	/// the new-game flag to 1 and restarts; VerifyLineServer sets the flag back to 0 after a
	/// successful login.
	/// </summary>
	public void OnStartNewGame(Action callback = null)
	{
		System.Collections.Generic.Dictionary<string, object> args = new Dictionary<string, object>();
		args["mid"] = AccountProxy.MobileID;
		GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, 13508, args, (receive) => {
			AccountProxy.ResetAccountInfo();
			GKPrefs.SetNewGameFlag (1);
			SendNotification(new DefaultNotication("restart_game"));
			if (callback != null) {
				callback();
			}
		});
	}
	
	/// <summary>
	/// Unbinds a social account of the given type. The id itself is not sent: only type, the Unix
	/// time t and v, the MD5 of id followed by t's decimal text and a fixed suffix (id "abc" with t
	/// 100 hashes "abc100" plus the suffix).
	/// </summary>
	public void OnUnbindAccount(string type, string id, Action callback = null)
	{
		int t = Utils.UnixTimeStamp();
		string v = Utils.Md5Sum(id + t + "YOUR_SIGN_SALT");
		Dictionary<string, object> args = new Dictionary<string, object>();
		args["type"] = type;
		args["t"] = t;
		args["v"] = v;
		GKNet.Instance.Send<BindIAccountServerVO>(NetAPI.GAME_SERVER, 13509, args, (receive) => {
			// A null reply skips the id update but still calls back, so the callback does not
			// confirm the unbind.
			if (receive != null) {
				AccountProxy.FacebookID = receive.account.facebook_id;
				AccountProxy.GooglePlusID = receive.account.google_id;
			}
			
			if (callback != null) {
				callback();
			}
		});
	}

	/// <summary>
	/// Loads the login chests into ActivityLoginProxy; failures are only logged as warnings, and
	/// the callback is not called.
	/// </summary>
	public void OnGetLoginChestList(Action callBack){
		GKNet.Instance.Send<ReceiveLoginChestVO>(NetAPI.GAME_SERVER, 13310, new Dictionary<string, object>(),
		(receive) => {
			ActivityLoginProxy.Instance.SeedChests(receive.chest_list);
			if (callBack != null) 
			{
				callBack();
			}
		}, 
		(SELSAVIO.Net.ServerPacket.Error error) => {
			Debug.LogWarning("error" + error);
		});
	}

	/// <summary>
	/// Opens a login chest: rewards are seeded and the chest updated before the callback gets the
	/// rewards; a server error is shown as an alert.
	/// </summary>
	public void OnOpenLoginChest(int chestType, Action<ApiReceiveRewardsVO> callBack){
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter["chest_type"] = chestType;
		GKNet.Instance.Send<ReceiveOpenChestVO>(NetAPI.GAME_SERVER, 13311, parameter, (receive) =>{
			GameRewardsProxy.Instance.SeedRewards(receive.rewards);
			ActivityLoginProxy.Instance.SeedChest(receive.daily_chest);
			callBack(receive.rewards);
		}, (SELSAVIO.Net.ServerPacket.Error error) => {
			GKAlert.Show(error.error_msg, string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
		});
	}

	/// <summary>
	/// Unlocks a login chest with an item, then updates inventory and that chest; the error
	/// callback receives no details.
	/// </summary>
	public void OnUnlockLoginChest(int chestType, int itemId, Action callback = null, Action errorCallback = null){
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter["chest_type"] = chestType;
		parameter["item_id"] = itemId;
		GKNet.Instance.Send<ReceiveUnLockChestVO>(NetAPI.GAME_SERVER, 13312, parameter, (receive) =>{
			ItemProxy.Instance.ChangePlayerItems(receive.inventory);
			ActivityLoginProxy.Instance.SeedChest(receive.daily_chest);
			if (callback != null) {
				callback();
			}
		}, (SELSAVIO.Net.ServerPacket.Error error) => {
			if (errorCallback != null) {
				errorCallback();
			}
		});
	}

	/// <summary>
	/// Loads the possible rewards of a chest; the error handler is empty, so on failure the
	/// callback never runs.
	/// </summary>
	public void OnGetChestRewardsList(int chestId, Action<ReceiveLoginRewardsVO> callBack){
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter["chest_id"] = chestId;
		GKNet.Instance.Send<ReceiveLoginRewardsVO>(NetAPI.GAME_SERVER, 13313, parameter, (receive) =>{
			if (callBack != null)
			{
				callBack(receive);
			}
		}, (SELSAVIO.Net.ServerPacket.Error error) => {
		});
	}

	/// <summary>
	/// Fetches one message by id and converts it through MessageProxy.GenerateData before calling
	/// back; the callback is not null-checked.
	/// </summary>
	public void GetReportById(string messageId, System.Action<MessageContentVO> callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("message_id", messageId);
		
		GKNet.Instance.Send<SingleMessageVO>(NetAPI.GAME_SERVER, 13135, paramters,
		                                     (SingleMessageVO receive) => {
			MessageContentVO data = MessageProxy.Instance.GenerateData(receive.message);
			callBack(data);
		});
	}

	/// <summary>
	/// Uses the same request 13800 as OnGetSevenDaysList, but only parses the reply for the
	/// callback without seeding SevenDaysLoginProxy.
	/// </summary>
	public void OnGetCanClaimSevenDay(System.Action<SevenDaysViewVO> callback){
		Dictionary<string, object> parameter = new Dictionary<string, object>();
		GKNet.Instance.Send<SevenDaysServerVO>(NetAPI.GAME_SERVER, 13800, parameter, (receive)=>{
			if (callback != null){
				callback(SevenDaysLoginProxy.Instance.Parse(receive));
			}
		}, null);
	}

	public void OnGetSevenDaysList(NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();

		NetIndicatorManager.Instance.ShowIndicator(13800, vo);
		GKNet.Instance.Send<SevenDaysServerVO>(NetAPI.GAME_SERVER, 13800, paramters,(receive)=>{
			SevenDaysLoginProxy.Instance.Seed7Days(receive);
		});
	}

	/// <summary>
	/// Claims the reward of one day; the reward inventory is applied before the callback receives
	/// the rewards.
	/// </summary>
	public void OnClaimSevenDaysItem(int day, Action<ApiReceiveRewardsVO> callback = null, NetIndicatorVO vo = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("day", day);

		NetIndicatorManager.Instance.ShowIndicator(13801, vo);
		GKNet.Instance.Send<SevenDaysClaimServerVo>(NetAPI.GAME_SERVER, 13801, paramters, (receive)=>{
			ItemProxy.Instance.ChangePlayerItems(receive.rewards.inventory);
			if (callback != null){
				callback(receive.rewards);
			}
		});
	}

	/// <summary>
	/// Loads a merchant's goods for the tapped map cell, seeding the merchant from the cell
	/// together with its sale list; the callback runs after seeding.
	/// </summary>
	public void OnGetMerchantItemList(MapCellVO vo, System.Action callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["monster_id"] = vo.obj_id;

		GKNet.Instance.Send<ReceiveMerchantItemListVO>(NetAPI.GAME_SERVER, 13700, paramters, 
		(receive) => {
			MapMerchantProxy.Instance.SeedMerchant(vo.merchant, receive.merchant_saled_list);
			callBack();
		});
	}

	/// <summary>
	/// Sends the same request as OnGetMerchantItemList but refreshes only the item list of the
	/// merchant already seeded.
	/// </summary>
	public void OnRefreshMerchantItemList(long obj_id, System.Action callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["monster_id"] = obj_id;
		
		GKNet.Instance.Send<ReceiveMerchantItemListVO>(NetAPI.GAME_SERVER, 13700, paramters, 
		(receive) => {
			MapMerchantProxy.Instance.SeedMerchantItems(receive.merchant_saled_list, true);
			callBack();
		});
	}

	/// <summary>
	/// Buys one merchant item. Inventory, config and resources come from the server, but the reward
	/// effect and toaster are built locally from itemId and count.
	/// </summary>
	public void OnExchangeMerchantItem(long monsterId, int id, int itemId, string itemName, int count, Vector3 position)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["monster_id"] = monsterId;
		paramters["merchant_item_id"] = id;

		GKNet.Instance.Send<ReceiveExchangeMerchantItemVO>(NetAPI.GAME_SERVER, 13701, paramters, (receive) =>
		{
			ItemProxy.Instance.SeedPlayerItems(receive.rewards.inventory);
			PlayerProxy.Instance.SeedConfig(receive.rewards.player_config);
			PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);
			MapMerchantProxy.Instance.SeedMerchantItems(receive.merchant_saled_list, true);
			ApiReceiveRewardsVO rewards = new ApiReceiveRewardsVO();
			rewards.inventory = new Dictionary<string, int>() { { itemId.ToString(), count } };
			SendNotification(new OpenRewardsEffectNotication(position, rewards, null));
			Dictionary<string, object> arg = new Dictionary<string, object>();
			arg["itemname"] = itemName;
			arg["count"] = count;
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.item.purchase.successfully", arg));
		}, delegate(SELSAVIO.Net.ServerPacket.Error error) {
			NetRTS.HandleSvrCode(error.error_no, error.errStr);
			SendNotification(new DefaultNotication("update_merchant_data"));
		});
	}

	/// <summary>
	/// Reads the alliance leader's position and a recommended position; each coordinate is
	/// converted with Convert.ToInt32, and is_leader is true only when it equals 1.
	/// </summary>
	public void OnGetAllianceLeaderPos(System.Action callBack){
		GKNet.Instance.Send<ReceiveAllianceLeaderPOS>(NetAPI.GAME_SERVER, 16105, new Dictionary<string, object>(),
		(receive) => {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			AllianceProxy.Instance.LeaderX = Convert.ToInt32(receive.leader_pos["x"]);
			AllianceProxy.Instance.LeaderY = Convert.ToInt32(receive.leader_pos["y"]);
			AllianceProxy.Instance.RecommendX = Convert.ToInt32(receive.recommend_pos["x"]);
			AllianceProxy.Instance.RecommendY = Convert.ToInt32(receive.recommend_pos["y"]);
			AllianceProxy.Instance.isLeader = receive.is_leader == 1;
			if (callBack != null) {
				callBack();
			}
		});
	}

	public void GetAllianceMemberListMapPos(Action<List<AllianceMemberMapPosVO>> callBack){
		GKNet.Instance.Send<AllianceMemberListMapPosVO>(NetAPI.GAME_SERVER, 16016, new Dictionary<string, object>(),
		(receive) => {
			if (callBack != null) {
				callBack(receive.member_pos_list);
			}
		});
	}

	/// <summary>
	/// Saves a new bookmark; the type enum is sent as its integer value and the bookmark in the
	/// reply is seeded.
	/// </summary>
	public void SaveBookMarkInfo(BookMarkVO vo){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["world_id"] = vo.kingdomId;
		paramters["x"] = vo.x;
		paramters["y"] = vo.y;
		paramters["name"] = vo.name;
		paramters["type"] = (int)vo.type;
		
		GKNet.Instance.Send<ReceiveBookmarkVO>(NetAPI.GAME_SERVER, 13404, paramters,
		(receive) => {
			BookmarkProxy.Instance.SeedBookmark(receive.bookmark_info);
		});
	}

	/// <summary>
	/// Updates an existing bookmark by id and broadcasts updatebookmarklist, which saving a new
	/// bookmark does not.
	/// </summary>
	public void UpdateBookMarkInfo(BookMarkVO vo){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["id"] = vo.id;
		paramters["x"] = vo.x;
		paramters["y"] = vo.y;
		paramters["name"] = vo.name;
		paramters["type"] = (int)vo.type;

		GKNet.Instance.Send<ReceiveBookmarkVO>(NetAPI.GAME_SERVER, 13405, paramters,
		(receive) => {
			BookmarkProxy.Instance.SeedBookmark(receive.bookmark_info);
			SendNotification(new DefaultNotication("updatebookmarklist"));
		});
	}

	/// <summary>
	/// Seeds each bookmark of the reply one at a time; bookmarks already in BookmarkProxy are not
	/// cleared first.
	/// </summary>
	public void GetBookMarkInfoList(){
		GKNet.Instance.Send<ReceiveBookmarkListVO>(NetAPI.GAME_SERVER, 13403, new Dictionary<string, object>(),
		(receive) => {
			foreach(var tmpBookmark in receive.bookmark_list){
				BookmarkProxy.Instance.SeedBookmark(tmpBookmark);
			}
		});
	}

	/// <summary>
	/// Deletes a bookmark. The local copy is removed by id only after the server replies, and
	/// removal matches every entry with that id.
	/// </summary>
	public void DeleteBookMarkInfo(BookMarkVO vo){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["id"] = vo.id;

		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, 13406, paramters,
		(receive) => {
			BookmarkProxy.Instance.BookMarkList.RemoveAll(b =>{
				return b.id == vo.id;
			});
			SendNotification(new DefaultNotication("updatebookmarklist"));
		});
	}
    
	public override void OnRemove ()
	{

	}
    /// <summary>
    /// Loads a page of comments for an alliance into CityProxy; the indicator is keyed to 16040
    /// like the request.
    /// </summary>
    public void OnGetAllianceCommentList(long allianceid, int Page = 0, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["allianceid"] = allianceid;
		paramters["page"] = Page;
        NetIndicatorManager.Instance.ShowIndicator(16040, vo);
        GKNet.Instance.Send<ApiAllianceCommentVo>(NetAPI.GAME_SERVER, 16040, paramters,
                                        delegate (ApiAllianceCommentVo receive) {

                                            CityProxy.Instance.SeedAllianceCommentList (receive);
		}, null);
    }

    /// <summary>
    /// Adds a comment; the callback runs before the returned comment list is seeded.
    /// </summary>
    public void OnAddAllianceComment(long allianceid, string Content, Action callback = null, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["allianceid"] = allianceid;
        paramters["content"] = Content;
        NetIndicatorManager.Instance.ShowIndicator(16041, vo);
        GKNet.Instance.Send<ApiAllianceCommentVo>(NetAPI.GAME_SERVER, 16041, paramters,
                                        delegate (ApiAllianceCommentVo receive) {
            if (callback != null)
            {
                callback();
            }
            CityProxy.Instance.SeedAllianceCommentList (receive);
        }, null);
    }

    public void OnChangeAllianceComment(long allianceid, int number, int Attr, int Page, NetIndicatorVO vo = null)
    {
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["allianceid"] = allianceid;
		paramters["number"] = number;
        paramters["attr"] = Attr;
        paramters["page"] = Page;
		NetIndicatorManager.Instance.ShowIndicator(16041, vo);
        GKNet.Instance.Send<AllianceCommentVO>(NetAPI.GAME_SERVER, 16042, paramters,
                                        delegate (AllianceCommentVO receive) {
		    CityProxy.Instance.SeedAllianceComment (receive);
        }, null);
	}

	/// <summary>
	/// Creates an alliance, with the badge sent as "icon"; the new alliance and the player's config
	/// are seeded before the callback.
	/// </summary>
	public void OnCreateAlliance(string name, string tag, string lang, string badge, Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["name"] = name;
		paramters["tag"] = tag;
		paramters["lang"] = lang;
		paramters["icon"] = badge;
		GKNet.Instance.Send<CreateAllianceInfoVO>(NetAPI.GAME_SERVER, 16003, paramters, 
		(CreateAllianceInfoVO receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Loads an alliance. When it is the player's own, it is seeded into AllianceProxy with its
	/// apply and comment counts, and that stored VO is returned. Any other alliance is built into a
	/// fresh AllianceVO with both counts set to -1 and is not stored.
	/// </summary>
	public void OnGetAllianceInfo(long alliance_id, Action<AllianceVO> callBack = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, 16002, paramters, 
		(AllianceInfoResponseVO receive) => {
			AllianceVO alliance = null;
			if (PlayerProxy.Instance.allianceID == receive.alliance.id) {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance, receive.apply_count, receive.comment_count);
				alliance = AllianceProxy.Instance.alliance;
			} else {
				alliance = new AllianceVO();
				alliance.Seed(receive.alliance, -1, -1);
			}
			if (callBack != null) {
				callBack(alliance);
			}
		}, null);
	}

	/// <summary>
	/// Searches alliances by page and text; the indicator is shown only when a VO is given.
	/// </summary>
	public void OnGetAllianceRecommentList(int page, string search, Action<AllianceRecommentResponseVO> callBack, NetIndicatorVO vo = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["page"] = page;
		paramters["search"] = search;

		if (vo != null) {
			NetIndicatorManager.Instance.ShowIndicator(16001, vo);
		}
		GKNet.Instance.Send<AllianceRecommentResponseVO>(NetAPI.GAME_SERVER, 16001, paramters, 
		(AllianceRecommentResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	/// <summary>
	/// A null list clears the stored applications, while a non-null one replaces the dictionary
	/// reference in AllianceProxy.
	/// </summary>
	public void OnGetPlayerAllianceAppliedList(Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		GKNet.Instance.Send<PlayerAllianceAppliedResponseVO>(NetAPI.GAME_SERVER, 16023, paramters, 
		(PlayerAllianceAppliedResponseVO receive) => {
			if (receive.list == null) {
				AllianceProxy.Instance.AppliedDictionary.Clear();
			} else {
				AllianceProxy.Instance.AppliedDictionary = receive.list;
			}
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	public void OnCancelAllianceApplied(long apply_id, Action<CancelAllianceAppliedResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["apply_id"] = apply_id;
		GKNet.Instance.Send<CancelAllianceAppliedResponseVO>(NetAPI.GAME_SERVER, 16024, paramters, 
		(CancelAllianceAppliedResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	/// <summary>
	/// This and the member requests below pass the reply straight to the optional callback and seed
	/// nothing, so any state change is left to the caller.
	/// </summary>
	public void OnGetAllianceMemberList(long alliance_id, Action<AllianceMemberResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		GKNet.Instance.Send<AllianceMemberResponseVO>(NetAPI.GAME_SERVER, 16010, paramters, 
		(AllianceMemberResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnKickAllianceMember(long alliance_id, long target_id, Action<AllianceKickMemberResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["target_id"] = target_id;
		GKNet.Instance.Send<AllianceKickMemberResponseVO>(NetAPI.GAME_SERVER, 16011, paramters, 
		(AllianceKickMemberResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnPromoteAllianceMember(long alliance_id, long target_id, Action<AlliancePromoteMemberResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["target_id"] = target_id;
		GKNet.Instance.Send<AlliancePromoteMemberResponseVO>(NetAPI.GAME_SERVER, 16012, paramters, 
		(AlliancePromoteMemberResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnDemoteAllianceMember(long alliance_id, long target_id, Action<AllianceDemoteMemberResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["target_id"] = target_id;
		GKNet.Instance.Send<AllianceDemoteMemberResponseVO>(NetAPI.GAME_SERVER, 16013, paramters, 
		(AllianceDemoteMemberResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnTransferAllianceMember(long alliance_id, long to_id,  Action<AllianceTransferResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["to_id"] = to_id;
		 
		GKNet.Instance.Send<AllianceTransferResponseVO>(NetAPI.GAME_SERVER, 16015, paramters, 
		(AllianceTransferResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnApplyAllianceMember(long apply_id, int status,  Action<AllianceApplyReplyResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["apply_id"] = apply_id;
		paramters["status"] = status;
		GKNet.Instance.Send<AllianceApplyReplyResponseVO>(NetAPI.GAME_SERVER, 16022, paramters, 
		(AllianceApplyReplyResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnJoinAlliance(long alliance_id, Action<AllianceJoinResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		GKNet.Instance.Send<AllianceJoinResponseVO>(NetAPI.GAME_SERVER, 16021, paramters, 
		(AllianceJoinResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	public void OnGetAllianceApplyList(long alliance_id, Action<AllianceApplyResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		GKNet.Instance.Send<AllianceApplyResponseVO>(NetAPI.GAME_SERVER, 16020, paramters, 
		(AllianceApplyResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	/// <summary>
	/// Renames the alliance for gold, gated on HasEnoughGold. The alliance and resources from the
	/// reply are seeded and a success toaster is shown; there is no callback.
	/// </summary>
	public void OnChangeAllianceName(long alliance_id, int gold, string name)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["name"] = name;
		paramters["gold"] = gold;
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<AllianceChangeVO>(NetAPI.GAME_SERVER, 16004, paramters, 
			                                      (AllianceChangeVO receive) => {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);

				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancename.ok"));
			}, null);
		}
	}

	/// <summary>
	/// Same flow as the rename, for the alliance tag.
	/// </summary>
	public void OnChangeAllianceTag(long alliance_id, int gold, string tag)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["tag"] = tag;
		paramters["gold"] = gold;
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<AllianceChangeVO>(NetAPI.GAME_SERVER, 16005, paramters, 
			                                      (AllianceChangeVO receive) => {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancetag.ok"));
			}, null);
		}
	}

	/// <summary>
	/// Same flow as the rename, for the badge, which is sent under "icon".
	/// </summary>
	public void OnChangeAllianceBadge(long alliance_id, int gold, string badge)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["icon"] = badge;
		paramters["gold"] = gold;
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<AllianceChangeVO>(NetAPI.GAME_SERVER, 16006, paramters, 
			                                      (AllianceChangeVO receive) => {
				AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancebadge.ok"));
			}, null);
		}
	}

	/// <summary>
	/// Changes the alliance language; there is no gold gate here, but resources from the reply are
	/// still seeded.
	/// </summary>
	public void OnChangeAllianceLanguage(long alliance_id, string lan)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["lang"] = lan;
		GKNet.Instance.Send<AllianceChangeVO>(NetAPI.GAME_SERVER, 16009, paramters, 
		(AllianceChangeVO receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
			
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancelan.ok"));
		}, null);
	}
	
	/// <summary>
	/// Sets whether joining needs approval, sent as "status"; like the language change it has no
	/// gold gate.
	/// </summary>
	public void OnChangeAllianceRecruitment(long alliance_id, int needCheck)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["status"] = needCheck;
		GKNet.Instance.Send<AllianceChangeVO>(NetAPI.GAME_SERVER, 16007, paramters, 
		(AllianceChangeVO receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
			
			PlayerProxy.Instance.SeedResource(receive.player_resource);

			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.changealliancerecruit.ok"));
		}, null);
	}

	/// <summary>
	/// Changes the alliance description and broadcasts the new text with its alliance id; the error
	/// handler discards the server Error and calls errCallBack.
	/// </summary>
	public void OnChangeAllianceDesc(long alliance_id, string desc, System.Action errCallBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters ["alliance_id"] = alliance_id;
		paramters ["desc"] = desc;
		GKNet.Instance.Send<AllianceChangeVO> (NetAPI.GAME_SERVER, 16008, paramters, (AllianceChangeVO receive) => {
			AllianceProxy.Instance.SeedAllianceVO (receive.alliance, 0, 0);
			PlayerProxy.Instance.SeedResource (receive.player_resource);

			SendNotification (new AllianceDescNotification (alliance_id, desc));
			ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.allidesc.ok"));
		}, (Error arg) => {
			errCallBack ();
		});
	}

	public void OnGetHallofwarRallyList(Action<HallofwarRallyListResponseVO> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		GKNet.Instance.Send<HallofwarRallyListResponseVO>(NetAPI.GAME_SERVER, 13035, paramters,
		(HallofwarRallyListResponseVO receive) => {
			if (callBack != null) {
				callBack(receive);
			}
		}, null);
	}

	/// <summary>
	/// Requests the rally troop list for a job; the reply is only logged, and the callback runs
	/// after it arrives.
	/// </summary>
	public void OnGetRallyTroopList(long job_id, Action callBack = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["jw_id"] = job_id;
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, 13037, paramters, 
		(ServerResponseVO receive) => {
			Debug.Log ("onGetRally");
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Unlocks a rally slot with items or gold. On success the typed callback gets the reply first,
	/// then the plain callback runs; when gold is short neither runs.
	/// </summary>
	public void OnWarRallyUnlockSlot(int item_id, int item_count, long jw_id, long march_id, int self_reserve, int gold, Action<WarRallUnlockSlotResponseVO> callback, Action callback1)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["item_id"] = item_id;
		paramters["item_count"] = item_count;
		paramters["jw_id"] = jw_id;
		paramters["march_id"] = march_id;
		paramters["self_reserve"] = self_reserve;
		paramters["gold"] = gold;
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<WarRallUnlockSlotResponseVO>(NetAPI.GAME_SERVER, 13036, paramters,
		    (WarRallUnlockSlotResponseVO receive) => {

				if(callback != null)
					callback(receive);

				if(callback1 != null)
					callback1();
			}, null);
		}
	}

	/// <summary>
	/// Invites a player into the alliance; the callback runs before the success toaster.
	/// </summary>
	public void InvitesPlayer(long alliance_id, int playerid, Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["to_id"] = playerid;
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, 16030, paramters,
		(ServerResponseVO receive) => {
			if(callBack != null)
				callBack();
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.allianceinvite.succ"));
		}, null);
	}

	/// <summary>
	/// Searches players by name. Each result's short-named fields are copied into a PlayerVO, and a
	/// null list calls back with an empty list and count 0.
	/// </summary>
	public void SearchPlayer(string playerName, int page, Action<List<PlayerVO>, int> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["s_name"] = playerName;
		paramters["page"] = page;
		GKNet.Instance.Send<SearchPlayerVO>(NetAPI.GAME_SERVER, 13103, paramters,
		(SearchPlayerVO receive) => {
			List<PlayerVO> list = new List<PlayerVO>();
			int searchCount = 0;
			if(receive.list != null) {
				foreach(ApiSearchPlayerVO search in receive.list) {
					PlayerVO vo = new PlayerVO();
					vo.id = search.id;
					vo.avatar = search.ic;
					vo.name = search.na;
					vo.power = search.po;
					list.Add(vo);
				}
				searchCount = receive.count;
			}
			callBack(list, searchCount);
		}, null);

	}

	/// <summary>
	/// Leaves the alliance. player_id is used only for the exit notification; afterwards alliance
	/// tips are cleared and the chat cache reloaded without alliance chat.
	/// </summary>
	public void QuitAlliance(int player_id, long alliance_id)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, 16014, paramters, 
		(receive)=>{
			PlayerProxy.Instance.QuitAlliance();
			SendNotification(new ExitAllianceNotication(player_id));
			AllianceTipProxy.Instance.ClearTips();
			Instance.OnAssignChatCache();
		}, null);
	}

	/// <summary>
	/// Posts the alliance notice, seeds the returned alliance and broadcasts the new text.
	/// </summary>
	public void EditNotice(long alliance_id, string notice)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = alliance_id;
		paramters["notice"] = notice;
		GKNet.Instance.Send<AllianceInfoResponseVO>(NetAPI.GAME_SERVER, 16050, paramters, 
		(receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
			SendNotification(new AllianceNoticeNotification(alliance_id, notice));
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliannouncement.ok"));
		}, null);
	}

	/// <summary>
	/// Mails every member of an alliance with an empty title; the message refresh flag is true
	/// here, while OnSendMessage passes false.
	/// </summary>
	public void OnSendMessageToAll(long alliance_id, string content)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["to_alliance_id"] = alliance_id;
		paramters["title"] = "";
		paramters["content"] = content;

		GKNet.Instance.Send<ReceiveSendMessageVO>(NetAPI.GAME_SERVER, 13133, paramters,
		delegate(ReceiveSendMessageVO receive) {
			MessageProxy.Instance.CheckNewMessage( (MessageProxy.MAX_ID) receive.update_message.channel, receive.update_message.max, true);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.sendmessage.succ"));
		}, null);
	}

	/// <summary>
	/// Wraps the embassy capacity reply in an EmbassyCapacityVO carrying the capacity, used
	/// capacity, x, y and city id.
	/// </summary>
	public void GetReinforceCapacity(int playerId, Action<EmbassyCapacityVO> callBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["target_player_id"] = playerId;

		GKNet.Instance.Send<ServerResponseEmbassyCapacityVO>(NetAPI.GAME_SERVER, 13034, parammeter, 
		(receive) => {
			callBack(new EmbassyCapacityVO(receive.capacity, receive.used_capacity, receive.x, receive.y, receive.city_id));
		}, null);
	}

	/// <summary>
	/// Asks the alliance to help with a job; the updated job is seeded and a toaster shown before
	/// the callback.
	/// </summary>
	public void RequestAllianceHelp(long workerId, long allianceId, Action callback = null, Action errorCallback = null)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["job_id"] = workerId;
		parammeter["alliance_id"] = allianceId;
		
		GKNet.Instance.Send<ReceiveAllianceHelpVO>(NetAPI.GAME_SERVER, 16063, parammeter, 
		(receive) => {
			CityProxy.Instance.SeedWorker(receive.job);
			
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliancehelp.requesthelp"), "common_help", 0);
			if (callback != null) {
				callback();
			}
		}, (Error obj) => {
			if (errorCallback != null) {
				errorCallback();
			}
		});
	}

	public void GetAllianceHelpList(long allianceId, Action<ReceiveAllianceHelpListVO> callBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["alliance_id"] = allianceId;
		
		GKNet.Instance.Send<ReceiveAllianceHelpListVO>(NetAPI.GAME_SERVER, 16064, parammeter, 
		(receive) => { 
			callBack(receive);
		}, null);
	}

	/// <summary>
	/// Helps one alliance member's job; the reply is ignored apart from triggering the callback.
	/// </summary>
	public void HelpAllianceMembers(long job_id, Action callBack)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["job_id"] = job_id;
		GKNet.Instance.Send<ReceiveAllianceHelpListVO>(NetAPI.GAME_SERVER, 16062, parammeter,
		(receive) => {
			callBack();
		}, null);
	}

	public void HelpAll(long allianceId, Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, 16065, paramters, 
		(receive) => {
			callBack();
		}, null);
	}

	/// <summary>
	/// Buys catalog items into the alliance shop with alliance points, then seeds the alliance and
	/// the shop item from the reply.
	/// </summary>
	public void BuyCatalogToAllianceShop(long allianceId, int itemId, int count, int point, Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		paramters["item"] = itemId;
		paramters["count"] = count;
		paramters["point"] = point;
		GKNet.Instance.Send<ReceiveAllianceCataLogBuyVO>(NetAPI.GAME_SERVER, 16082, paramters,
		(receive) => {
			AllianceProxy.Instance.SeedAllianceVO(receive.alliance, 0, 0);
			AllianceStoreProxy.Instance.SeedAllianceStoreItem(receive.shop_item);
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Buys from the alliance shop for the player; config and items are seeded before the callback.
	/// </summary>
	public void BuyAllianceShopItem(long allianceId, int itemId, int count, int point, Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		paramters["item"] = itemId;
		paramters["count"] = count;
		paramters["point"] = point;
		
		GKNet.Instance.Send<ReceiveAllianceStoreBuyVO>(NetAPI.GAME_SERVER, 16081, paramters,
		(receive) => {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			ItemProxy.Instance.ChangePlayerItems(receive.item);
			
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	public void GetAllianceStoreList(long allianceId, Action<List<ApiShopItemVO>> callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		GKNet.Instance.Send<ReceiveAllianceStoreListVO>(NetAPI.GAME_SERVER, 16080, paramters, 
		(receive) => {
			if (callBack != null) {
				callBack(receive.list);
			}
		}, null);
	}

	/// <summary>
	/// On error the callback receives null, so it must handle a null list; the buy-history request
	/// below has no error path.
	/// </summary>
	public void GetAllianceStoreTotalHistoryList(long allianceId, Action<List<ApiAllianceShopVO>> callback)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		
		GKNet.Instance.Send<ReceiveAllianceShopPointListVO>(NetAPI.GAME_SERVER, 16083, paramters, 
		(receive) => {

			callback(receive.list);
		}, (Error error) => {
			
			callback(null);
		});
	}

	public void GetAllianceStoreBuyHistoryList(long allianceId, Action<List<ApiAllianceShopBuyVO>> callback)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["alliance_id"] = allianceId;
		GKNet.Instance.Send<ReceiveAllianceShopBuyListVO>(NetAPI.GAME_SERVER, 16084, paramters, 
			(receive) => {
			callback(receive.list);
		}, null);
	}

	public void GetTipList(long allianceId)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["alliance_id"] = allianceId;
		GKNet.Instance.Send<AllianceTipListVO>(NetAPI.GAME_SERVER, 16071, parammeter, 
		(receive) => {
			AllianceTipProxy.Instance.SeedAllianceTip(receive.tip_list);
		}, null);
	}

	/// <summary>
	/// The reply is a plain dictionary of tip counts, seeded as is.
	/// </summary>
	public void GetTipByType(long allianceId, int type)
	{
		Dictionary<string, object> parammeter = new Dictionary<string, object>();
		parammeter["alliance_id"] = allianceId;
		parammeter["type_id"] = type;
		
		GKNet.Instance.Send<Dictionary<string, int>>(NetAPI.GAME_SERVER, 16072, parammeter, 
		(receive) => {
			AllianceTipProxy.Instance.SeedAllianceTip(receive);
		}, null);
	}

	/// <summary>
	/// Explores a fog cell. The single view point is seeded with flag false, and the fog
	/// notification gets its position, radius and rewards before the rewards themselves are seeded.
	/// </summary>
	public void Explore(int localX, int localY)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["x"] = localX;
		paramters["y"] = localY;

		GKNet.Instance.Send<ExploreInfoVO>(NetAPI.GAME_SERVER, 13401, paramters, 
		(receive) => {
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			MapFogProxy.Instance.SeedViewPoint(receive.explore_info, false);
			
			PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);

            SendNotification(new ExploreMapFogNotification(receive.explore_info.x, receive.explore_info.y, receive.explore_info.radius, receive.rewards));

			GameRewardsProxy.Instance.SeedRewards(receive.rewards);
		});
	}

	/// <summary>
	/// Clears a server-side notification; the rallyType text is sent as notify_id, and the reply is
	/// ignored.
	/// </summary>
	public void ClearNotify(string rallyType){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["notify_id"] = rallyType;
		GKNet.Instance.Send<ServerResponseVO>(NetAPI.GAME_SERVER, 13104, paramters, 
		(ServerResponseVO receive) => {
		}, null);
	}

	/// <summary>
	/// Builds or upgrades a building with a worker; the request describes the target slot, type and
	/// level, and carries the cost dictionary completed by WrapResources.
	/// </summary>
	public void OnBuildingConstruct(long workerId, BuildingVO obj, Dictionary<string, int> resources = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("city_id", CityProxy.Instance.City.id);
		paramters.Add("building_id", obj.id);
		paramters.Add("slot_id", obj.slot);
		paramters.Add("building_type", obj.type_id);
		paramters.Add("to_level", obj.level);
		paramters.Add("jw_id", workerId);
		paramters.Add("resource", WrapResources(ref resources));

		if(PlayerProxy.Instance.HasEnoughGold(resources["gold"], true))
		{
			GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, 13011, paramters, (receive) => 
			{
				CityProxy.Instance.SeedWorker(receive.job);
				CityProxy.Instance.SeedBuilding(receive.building);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				PlayerProxy.Instance.SeedConfig(receive.player_config);

				if(receive.inventory != null)
				{
					ItemProxy.Instance.ChangePlayerItems(receive.inventory);
				} 
			});
		}
	}

    /// <summary>
    /// Fills in the seven keys the server's resource parameter expects, adding 0 for each missing
    /// one, e.g. {"gold":50} becomes food, wood, stone, ore 0, gold 50, item_id 0, item_count 0.
    /// Because the parameter is ref, a null caller variable is replaced with the new dictionary,
    /// which later resources["gold"] lookups rely on.
    /// </summary>
    private Dictionary<string, int> WrapResources(ref Dictionary<string, int> resources)
    {
        if (resources == null) {
            resources = new Dictionary<string, int>();
        }
        if (!resources.ContainsKey("food")) {
            resources.Add("food", 0);
        }
        if (!resources.ContainsKey("wood")) {
            resources.Add("wood", 0);
        }
        if (!resources.ContainsKey("stone")) {
            resources.Add("stone", 0);
        }
        if (!resources.ContainsKey("ore")) {
            resources.Add("ore", 0);
        }
        if (!resources.ContainsKey("gold")) {
            resources.Add("gold", 0);
        }
        if (!resources.ContainsKey("item_id")) {
            resources.Add("item_id", 0);
        }
        if (!resources.ContainsKey("item_count")) {
            resources.Add("item_count", 0);
        }
        return resources;
    }
	
	/// <summary>
	/// Demolishes a building with a worker; resources, the job and the config from the reply are
	/// seeded.
	/// </summary>
	public void OnBuildingDestruct(long workerId, BuildingVO obj)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("city_id", CityProxy.Instance.City.id);
		paramters.Add("building_id", obj.id);
		paramters.Add("jw_id", workerId);
		
		GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, 13013, paramters, (receive) => 
		{
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			CityProxy.Instance.SeedWorker(receive.job);
			PlayerProxy.Instance.SeedConfig(receive.player_config);
		});
	}

	/// <summary>
	/// Sends the same request 13011 as OnBuildingConstruct with the same fields, so construction
	/// and upgrade differ only in the level and slot data inside obj.
	/// </summary>
	public void OnBuildingLevelup(long workerId, BuildingVO obj, Dictionary<string, int> resources = null)
	{
		System.Collections.Generic.Dictionary<string, object> paramters = new System.Collections.Generic.Dictionary<string, object>();
		paramters.Add("city_id", CityProxy.Instance.City.id);
		paramters.Add("building_id", obj.id);
		paramters.Add("slot_id", obj.slot);
		paramters.Add("building_type", obj.type_id);
		paramters.Add("to_level", obj.level);
		paramters.Add("jw_id", workerId);
        paramters.Add ("resource", WrapResources(ref resources));

		if(PlayerProxy.Instance.HasEnoughGold(resources["gold"], true))
		{
			GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, 13011, paramters, (receive) => 
			{
				CityProxy.Instance.SeedWorker(receive.job);
				CityProxy.Instance.SeedBuilding(receive.building);
				
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				PlayerProxy.Instance.SeedConfig(receive.player_config);

				if(receive.inventory != null)
				{
					ItemProxy.Instance.ChangePlayerItems(receive.inventory);
				}
			});
		}
	}

	/// <summary>
	/// Asks for confirmation first; the cancel request is built only inside the yes handler, and no
	/// does nothing.
	/// </summary>
	public void OnBuildingCancelJob(Worker worker, BuildingVO obj)
	{
		GKAlert.Show(I18n.T("confirm.notice.building.cancel"), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 6, I18n.T("common.yes"),  () =>
			{
			   	Dictionary<string, object> paramters = new Dictionary<string, object>();
				paramters.Add("building_id", obj.id);
			   paramters.Add("jw_id", worker.id);
			   paramters.Add("type", worker.type);
			   paramters.Add("sub_type", worker.sub_type);

			   GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, 13014, paramters, (receive) => {
			     // The cancel notification goes out before the job and building are seeded, so
			     // listeners still see the state from before the cancel.
			     SendNotification(new WorkerNotication(WorkerNotication.WORKER_CANCEL, worker));
			     CityProxy.Instance.SeedWorker(receive.job);
			      CityProxy.Instance.SeedBuilding(receive.building);
			      
			      PlayerProxy.Instance.SeedResource(receive.player_resource);
			      PlayerProxy.Instance.SeedConfig(receive.player_config);
			   });
			}, () => { 
				}, I18n.T ("common.no"), NGUIText.Alignment.Center);
	}

	/// <summary>
	/// Finishes a building instantly for gems, gated on HasEnoughGold; afterwards it shows a finish
	/// toaster and sends BUILDING_INSTANT_FINISH with the updated building.
	/// </summary>
	public void OnBuildingInstantConstruct(BuildingVO obj, int Gems)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("building_id", (obj.id));
		args.Add("slot_id", obj.slot);
		args.Add("building_type", obj.type_id);
		args.Add("to_level", obj.level);
		args.Add("gems", Gems);

		if(PlayerProxy.Instance.HasEnoughGold(Gems, true))
		{
			GKNet.Instance.Send<ReceiveBuildingInstantConstructVO>(NetAPI.GAME_SERVER, 13016, args, (receive) => 
			{
				CityProxy.Instance.SeedBuilding(receive.building);
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				PlayerProxy.Instance.SeedConfig(receive.player_config);
				CityProxy.Instance.Seed(receive.city);
				if(receive.inventory != null)
				{
					ItemProxy.Instance.ChangePlayerItems(receive.inventory);
				}
				// The same args dictionary is reused to fill the toaster text, so "buildname" is
				// added only after the request has been sent.
				args["buildname"] = I18n.T("building." + obj.type_name + ".name");
				
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.finished", args));

				// The building is looked up again after seeding, so the notification carries the
				// updated object rather than obj.
				BuildingVO building = CityProxy.Instance.City.FindBuildingById(receive.building.building_id);
				SendNotification(new BuildingInstantNotication("BUILDING_INSTANT_FINISH", building));
			});
		}
	}

	/// <summary>
	/// Collects resources from a building and seeds the building and the player's resources before
	/// the callback.
	/// </summary>
	public void OnResourceCollect(BuildingVO obj, Action callback, Action<Error> error)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("building_id", obj.id);
		
		GKNet.Instance.Send<ReceiveResourceCollectVO>(NetAPI.GAME_SERVER, 13015, paramters, 
		delegate (ReceiveResourceCollectVO receive) {
			CityProxy.Instance.SeedBuilding(receive.building);
			PlayerProxy.Instance.SeedResource(receive.player_resource);

			if(callback != null)
			{
				callback();
			}
		}, error);
	}

	/// <summary>
	/// Speeds up a job with items or gold. Afterwards it refreshes the job, raises task or hospital
	/// notices, updates rallies and applies resource and item changes. A null worker returns at
	/// once.
	/// </summary>
	public void OnJobWorkerSpeedupByItems(Worker jobWorker, int ItemID, int ItemCount, int gold, Action callback = null, Action error = null)
	{
		if(jobWorker == null)
			return;
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters.Add("jw_id", jobWorker.id);
		paramters.Add("item_id", ItemID);
		paramters.Add("item_count", ItemCount);
		paramters.Add("gold", gold);

		if(PlayerProxy.Instance.HasEnoughGold(gold, true)) {
			GKNet.Instance.Send<ReceiveMarchSpeedupByItems>(NetAPI.GAME_SERVER, 13050, paramters, 
			                                             (receive) => {
				if(receive.job != null) {

                    // The current worker is fetched before SeedWorker so its type and heal data
                    // can be read below; nothing of that part runs when the job is not in the
                    // city.
                    Worker w = CityProxy.Instance.City.FindWorker(receive.job.id);

                    if ( w != null) {
                        CityProxy.Instance.SeedWorker(receive.job);

                        if (w.type == WorkerType.ALLIANCE_QUEST) {
                            SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
                        } else if (w.type == WorkerType.HOSPITAL && w.IsFinish ) {
							int totalCount = 0;
							if (w.healTroops != null) {
								foreach ( KeyValuePair<string, int> kv in w.healTroops.troop_list) {
									totalCount += kv.Value;
								}
								w.healTroops = null;
							}

							SendNotification(new ShowToasterNotification("show_hospital_finish_toaster", totalCount));
                        } 
                    }

					// Sub-types 9, 12, 3 and 11 each send the same rally update; other sub-types
					// send none.
					if(receive.job.sub_type == 9 || receive.job.sub_type == 12) {
						SendNotification(new RallyStatusNotication("update_rally_march", null, null));
					} else if(receive.job.sub_type == 3 || receive.job.sub_type == 11) {
						SendNotification(new RallyStatusNotication("update_rally_march", null, null));
					}
				}
				
				if(receive.player_resource != null) {
					PlayerProxy.Instance.SeedResource(receive.player_resource);
				}
				
				if (receive.item != null) {
					ItemProxy.Instance.ChangePlayerItems(receive.item);
				}

				if (callback != null) {
					callback();
				}
			}, 
			(Error r) => {
				Utils.showServerErrorAlert(r);
				if (error != null) {
					error();
				}
			});
		}
	}

	/// <summary>
	/// Finishes a job instantly for gems and seeds the job, building, city, config, resources and
	/// research from the reply. When gold is short the error callback is called with null instead
	/// of an Error.
	/// </summary>
	public void OnInstantJob(Worker jobWorker, int time, int gems, Action callBack = null, Action<Error> error = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", jobWorker.id);
		paramters.Add("time", time);
		paramters.Add("gems", gems);

		if(PlayerProxy.Instance.HasEnoughGold(gems, true)) {
	      	GKNet.Instance.Send<ReceiveInstantJobVO>(NetAPI.GAME_SERVER, 13051, paramters, (receive) => {
				if(receive.job != null) {
					Worker w = CityProxy.Instance.City.FindWorker(receive.job.id);
					CityProxy.Instance.SeedWorker(receive.job);

					// The worker is looked up before SeedWorker replaces it.
					if(receive.job.type == (int)WorkerType.ALLIANCE_QUEST) {
						SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
					} else if (receive.job.type == (int)WorkerType.HOSPITAL && w != null) {
						int totalCount = 0;
						if (w.healTroops != null) {
							foreach ( KeyValuePair<string, int> kv in w.healTroops.troop_list) {
								totalCount += kv.Value;
							}
							w.healTroops = null;
						}
						
						SendNotification(new ShowToasterNotification("show_hospital_finish_toaster", totalCount));
					}
				}
				CityProxy.Instance.SeedBuilding(receive.building);
				CityProxy.Instance.Seed(receive.city);
				PlayerProxy.Instance.SeedConfig(receive.player_config);
				PlayerProxy.Instance.SeedResource(receive.player_resource);
			
				if(receive.techs != null){
					ResearchProxy.Instance.SeedPlayerResearchs(receive.techs);
				}

				if (callBack != null) {
					callBack();
				}
			}, error);
		} else if (error != null) {
			error(null);
		}
	}

	public void OnGetWaterTowerMarchInfo(System.Action callBack)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		
		GKNet.Instance.Send<ReceiveWatcherTowerVO>(NetAPI.GAME_SERVER, 13060, paramters, 
		delegate (ReceiveWatcherTowerVO receive) {
			WatcherTowerProxy.Instapnce.Seed(receive.march_infos);

			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Refills city durability for gold; the city and items from the reply are seeded before the
	/// callback.
	/// </summary>
	public void OnFillUpDurability(long cityID, int gold, Action callback = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("city_id", cityID);
		paramters.Add("gold", gold);

		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveFillUpDurability>(NetAPI.GAME_SERVER, 13083, paramters, (receive) => {
				CityProxy.Instance.Seed(receive.city);
				ItemProxy.Instance.ChangePlayerItems(receive.item);
				
				if(callback != null) {
					callback();
				} 
			});
		}
	}

	/// <summary>
	/// Like the durability refill, but for defense, and failures show the server error and then
	/// call the error action.
	/// </summary>
	public void OnFillUpDefense(long cityID, int gold, Action callback = null, Action error = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("city_id", cityID);
		paramters.Add("gold", gold);
		
		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveFillUpDefense>(NetAPI.GAME_SERVER, 13084, paramters, (receive) => {
				CityProxy.Instance.Seed(receive.city);
				ItemProxy.Instance.ChangePlayerItems(receive.item);
				
				if(callback != null) {
					callback();
				} 
			}, 
			(Error r) => {
				Utils.showServerErrorAlert(r);
				if (error != null) {
					error();
				}
			});
		}
	}

	public void OnGetWishInfo()
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();

		GKNet.Instance.Send<WishTreeResultVO>(NetAPI.GAME_SERVER, 13106, paramters,
		delegate (WishTreeResultVO receive) {
			WishingTreeProxy.Instance.Seed(receive.player_wish, receive.reward_rate);
		});
	}

	/// <summary>
	/// Makes a wish for gold, gated on HasEnoughGold, showing the indicator only when the request
	/// is actually sent.
	/// </summary>
	public void OnRequestWish(int Type , int Gold, NetIndicatorVO indicator = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("type", Type);

		paramters.Add("gold", Gold);
		
		if(PlayerProxy.Instance.HasEnoughGold(Gold, true))
		{
			NetIndicatorManager.Instance.ShowIndicator(13105, indicator);
			GKNet.Instance.Send<WishTreeResultVO>(NetAPI.GAME_SERVER, 13105, paramters,
			delegate (WishTreeResultVO receive) {
				WishingTreeProxy.Instance.Seed(receive.player_wish, receive.reward_rate);
                PlayerProxy.Instance.SeedResource(receive.player_resource);
			});
		}
	}

	public void OnGetRankList(int Type , NetIndicatorVO indicator = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("type", Type);

		NetIndicatorManager.Instance.ShowIndicator(14001, indicator);
		GKNet.Instance.Send<RankListServerVO>(NetAPI.GAME_SERVER, 14001, paramters,
		delegate (RankListServerVO receive) {
			RankProxy.Instance.SeedRankList(receive);
		});

	}

    /// <summary>
    /// Unlocks a field slot; the reply has the market-check shape, and only its city part is seeded
    /// before the toaster and unlockFieldNotification.
    /// </summary>
    public void UnLockSlot(int slotId)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        parammeter["slot_pos"] = slotId;
        GKNet.Instance.Send<ApiResourceHelpCheck>(NetAPI.GAME_SERVER, 13085, parammeter,
                       delegate(ApiResourceHelpCheck receive) {
                           CityProxy.Instance.Seed(receive.city);
                           ToasterProxy.Instance.ShowToaster(I18n.T("toaster.unlock.slot"));
                           SendNotification(new DefaultNotication("unlockFieldNotification"));
					   }, null);
    }

    /// <summary>
    /// Loads all owned equipment; a null list leaves EquipProxy as it was, but the callback still
    /// runs.
    /// </summary>
    public void OnEquipmentList(Action callback = null)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        
        GKNet.Instance.Send<ApiEquipmentListVO>(NetAPI.GAME_SERVER,
        13621, parammeter, (ApiEquipmentListVO receive) => {
            if(receive.equip_list != null){
                EquipProxy.Instance.InitPlayerEquip(receive.equip_list);
            }

            if (callback != null) {
                callback();
            }
        });
    }

    public void OnEquipmentOnList()
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        
        GKNet.Instance.Send<ApiEquipmentOnListVO>(NetAPI.GAME_SERVER,
        13620, parammeter, (ApiEquipmentOnListVO receive) => {
            EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
        });
    }

    /// <summary>
    /// Starts crafting an equipment template with four extra parameters, then seeds the job,
    /// resources, equipment and inventory that the reply contains.
    /// </summary>
    public void OnEquipmentCraft(int et_id, int p0, int p1, int p2, int p3)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        parammeter["et_id"] = et_id;
        parammeter["p0"] = p0;
        parammeter["p1"] = p1;
        parammeter["p2"] = p2;
        parammeter["p3"] = p3;
        GKNet.Instance.Send<ApiEquipmentCraftVO>(NetAPI.GAME_SERVER,
        13622, parammeter, (ApiEquipmentCraftVO receive) => {

            if(receive.job != null) {
                CityProxy.Instance.SeedWorker(receive.job);
            }
            
            if(receive.player_resource != null) {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            
            if(receive.equip_info != null) {
                EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
            }
            
            if(receive.inventory != null){
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            }
        });

    }

    /// <summary>
    /// Crafts instantly for gems; the callback receives the new equipment id and is skipped when
    /// the reply has no equip_info.
    /// </summary>
    public void OnEquipmentInstantCraft(int et_id, int p0, int p1, int p2, int p3, int gems, Action<long> callback)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        parammeter["et_id"] = et_id;
        parammeter["p0"] = p0;
        parammeter["p1"] = p1;
        parammeter["p2"] = p2;
        parammeter["p3"] = p3;
        parammeter["gems"] = gems;

        if(PlayerProxy.Instance.HasEnoughGold(gems, true))
        {
            GKNet.Instance.Send<ApiEquipmentInstantCraftVO>(NetAPI.GAME_SERVER,
            13623, parammeter, (ApiEquipmentInstantCraftVO receive) => {

                if(receive.equip_info != null) {
                    EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);

                    if (callback != null) {
                        callback(receive.equip_info.id);
                    }
                }
                
                if(receive.player_resource != null) {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }
                
                if(receive.inventory != null){
                    ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                }
            });
        }
    }

    public void OnEquipmentCancelCraft(long job_id)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        parammeter["job_id"] = job_id;

        GKNet.Instance.Send<ApiEquipmentCancelCraftVO>(NetAPI.GAME_SERVER,
        13624, parammeter, (ApiEquipmentCancelCraftVO receive) => {

            if(receive.player_resource != null) {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }

            if(receive.inventory != null){
                ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            }

            if(receive.job != null) {
                CityProxy.Instance.SeedWorker(receive.job);
                // The craft worker is read again after seeding so the cancelWorker notification
                // carries its current state.
                Worker execludeTroubleWorker = CityProxy.Instance.getEquipCraftWorker();
                SendNotification(new WorkerNotication("cancelWorker", execludeTroubleWorker));
            }
        });

    }

    public void OnEquipmentCollect(long job_id, Action<long> callback = null, Action<Error> error = null)
    {
        Dictionary<string, object> parammeter = new Dictionary<string, object>();
        parammeter.Add("job_id", job_id);
        
        GKNet.Instance.Send<ApiEquipmentCollectVO>(NetAPI.GAME_SERVER, 
        13630, parammeter, (ApiEquipmentCollectVO obj) => {

            if (obj.equip_info != null) {
                EquipProxy.Instance.ChangePlayerEquip(obj.equip_info);
            }

            if (obj.job != null) {
                CityProxy.Instance.SeedWorker(obj.job);
            }

            // The callback needs both a callback and equip_info, so a collect that returns no
            // equipment calls back nothing.
            if (callback != null && obj.equip_info != null) {
                callback(obj.equip_info.id);
            }
             
        }, error);
    }

    /// <summary>
    /// Breaks equipment down; the sound, the obtain view and the reward seeding all depend on
    /// rewards being present.
    /// </summary>
    public void OnEquipmentDecompose(long EquipmentID, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["e_id"] = EquipmentID;
        NetIndicatorManager.Instance.ShowIndicator(13625, vo);
        GKNet.Instance.Send<ApiEquipmentDecomposeVO>(NetAPI.GAME_SERVER,
        13625, paramters, (ApiEquipmentDecomposeVO receive) => {
            if(receive.equip_info != null) {
                EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
            }

            if (receive.rewards != null) {

				SoundManager.Instance.PlaySound("building_levelup");

                GameRewardsProxy.Instance.NotifyBreakObtainView(receive.rewards);
                GameRewardsProxy.Instance.SeedRewards(receive.rewards);
            }
        });
    }

    /// <summary>
    /// Equips an item, but first compares the item's level requirement with the player's level and
    /// alerts without sending when it is higher. An id unknown to EquipProxy skips the check and is
    /// sent anyway.
    /// </summary>
    public void OnEquipItem(long EquipmentID, NetIndicatorVO vo = null)
    {
        EquipVO equip = EquipProxy.Instance.getPlayerEquipVO(EquipmentID);
        if (equip != null && equip.equipmentGDS.EQUIP_LV > PlayerProxy.Instance.Level) {
            GKAlert.Show(I18n.T("alert.notice.equipment.not_reach_level"),
			                                 string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            return;
        }
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["e_id"] = EquipmentID;

        NetIndicatorManager.Instance.ShowIndicator(13626, vo);
        GKNet.Instance.Send<ApiEquipmentEquipVO>(NetAPI.GAME_SERVER,
        13626, paramters, (ApiEquipmentEquipVO receive) => {
            EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
            if (receive.player_config != null) {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
        });
    }

    public void OnUnEquipItem(long e_id, int e_pos, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["e_id"] = e_id;
        paramters["e_pos"] = e_pos;

        NetIndicatorManager.Instance.ShowIndicator(13627, vo);
        GKNet.Instance.Send<ApiEquipmentUnequipVO>(NetAPI.GAME_SERVER,
        13627, paramters, (ApiEquipmentUnequipVO receive) => {
            EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
            if (receive.player_config != null) {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
        });
    }

    public void OnMaterialCombine(int ItemID, NetIndicatorVO indicator)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["m_id"] = ItemID;

        NetIndicatorManager.Instance.ShowIndicator(13628, indicator);
        GKNet.Instance.Send<MaterialCombineVO>(NetAPI.GAME_SERVER,
        13628, paramters, (MaterialCombineVO receive) =>
        {
            ItemProxy.Instance.ChangePlayerItems(receive.inventory);
            
            SendNotification(new ItemNotication("material_combine_update"));
        });
    }

    /// <summary>
    /// Unlocks an equipment slot with no local gold gate; the callback runs first, before config,
    /// resources and inventory are seeded.
    /// </summary>
    public void OnUnLockEquipmentSlot(int ItemID, int ItemCount, int price, Action callback = null)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["item_id"] = ItemID;
        paramters["item_count"] = ItemCount;
        paramters["gold"] = price;

        GKNet.Instance.Send<ApiUnlockBoxVO>(NetAPI.GAME_SERVER,
        13629, paramters, (ApiUnlockBoxVO receive) =>
        {
            if (callback != null) {
                callback();
            }

            if (receive.player_config != null) {
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }

            if(receive.player_resource != null) {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }

            ItemProxy.Instance.ChangePlayerItems(receive.inventory);

            SendNotification(new StorageBoxNotification("update_equipment_slot"));

        });
    }

    //SystemLogic
    public void OnGetKingdomList(){
		// Loads the kingdom list into ServerProxy; during startup this runs next to StartGame.
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		GKNet.Instance.Send<ReceiveKingDomVO>(NetAPI.GAME_SERVER,
		11006, paramters, (receive) => {
			ServerProxy.Instance.SeedServers(receive);
		});
	}

	/// <summary>
	/// The callback receives true only when the world's state is 2, and false for any other value.
	/// </summary>
	public void OnGetKingdomState(int world, Action<bool> callback){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["world_id"] = world;

		GKNet.Instance.Send<ApiKingdomState>(NetAPI.GAME_SERVER, 15006, paramters, (receive) => {
			callback(receive.state == 2 ? true : false);
        });
	}

	// 连接其它服务器
    public void OnGetOtherKingDomMapData(string Address, List<Dictionary<string, int>> cells) {
		// Clamps negative cell coordinates to 0 in the caller's own dictionaries, e.g. x -3, y 7
		// becomes x 0, y 7. It then loads them from another server through Address and files the
		// objects under GKGameVO.CurrentKid.
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		foreach(Dictionary<string, int> cell in cells){
			int x = cell["x"];
			int y = cell["y"];
			x = x < 0 ? 0 : x;
			y = y < 0 ? 0 : y;
			cell["x"] = x;
			cell["y"] = y;
		}
        paramters["cells"] = cells;
		// loadMapStart and loadMapEnd bracket the request, but a failed request never sends
		// loadMapEnd because no error handler is given.
		SendNotification(new DefaultNotication("loadMapStart"));
		GKNet.Instance.Send<ReceiveMapVO>(Address, 11007, paramters, (receive)=>{
            MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.CurrentKid);
			SendNotification(new DefaultNotication("loadMapEnd"));
		});
	}

	// 连接同一服务器
	public void OnGetMapData(List<Dictionary<string, int>> cells){
		// Same clamping as OnGetOtherKingDomMapData, but sent on GAME_SERVER with request 15001
		// and filed under GKGameVO.kid.
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		foreach(Dictionary<string, int> cell in cells){
			int x = cell["x"];
			int y = cell["y"];
			x = x < 0 ? 0 : x;
			y = y < 0 ? 0 : y;
			cell["x"] = x;
			cell["y"] = y;
		}
		paramters["cells"] = cells;
		SendNotification(new DefaultNotication("loadMapStart"));
		GKNet.Instance.Send<ReceiveMapVO>(NetAPI.GAME_SERVER, 15001, paramters, (receive)=>{
			MapProxy.Instance.SeedMap(receive.scene_objs, GKGameVO.kid);
			SendNotification(new DefaultNotication("loadMapEnd"));
		});
	}

	/// <summary>
	/// Sends a march with its route (start, corner, end), troops, resources and target. Afterwards
	/// it seeds the player, the job and the remaining troops, then raises notifications by
	/// sub-type.
	/// </summary>
	public void OnCreateMarch(Worker worker, MarchSubType subType, MarchLineVO line, MapCellVO cell, Dictionary<int, int> troops, int do_break_peaceshield = 0, int loop = 0, Dictionary<int, int> resources = null, int rallyTime = 0, long targetJobId = 0, int towerID = 0)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", worker.id);
		paramters.Add("march_type", (int)subType);
		paramters.Add("start_x", line.startX);
		paramters.Add("start_y", line.startY);
		paramters.Add("corner_x", line.cornerX);
		paramters.Add("corner_y", line.cornerY);
		paramters.Add("end_x", line.endX);
		paramters.Add("end_y", line.endY);
		paramters.Add("troops", troops);
		paramters.Add("resources", resources);
		paramters.Add("target_objtype", cell.obj_type);
		paramters.Add("target_objid", cell.obj_id);
		paramters.Add("is_loop", loop);
		paramters.Add("do_break_peaceshield", do_break_peaceshield);
        paramters.Add("rally_time", rallyTime);
        paramters.Add("target_job_id", targetJobId);
		paramters.Add("tower_id", towerID);
		GKNet.Instance.Send<ReceiveMarchJob>(NetAPI.GAME_SERVER,
		13031, paramters, (receive) => {
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			CityProxy.Instance.SeedWorker(receive.job);
			CityProxy.Instance.SeedTroops(receive.troops);
			
            // Sub-type 4 sends a market help notice with the player's own name, and sub-type 15
            // reports a built tower; the rally check below is separate and may also fire.
            if (receive.job.sub_type == 4) {
	            SendNotification(new MarketNotification("RESOURCE_HELP_NOTICE",receive.player_config.name));
            } else if (receive.job.sub_type == 15) {
				SendNotification(new DefaultNotication("build_tower_successed"));
			}

			if(receive.job.sub_type == 9 || receive.job.sub_type == 12)
			{
				SendNotification(new RallyStatusNotication("update_rally_march", null, null));
			}
			else if(receive.job.sub_type == 3 || receive.job.sub_type == 11) 
			{
				SendNotification(new RallyStatusNotication("update_rally_march", null, null));
			}
		});
	}

	/// <summary>
	/// Recalls a march with items or gold. A null worker returns at once, and when gold is short
	/// nothing is sent.
	/// </summary>
	public void OnMarchCallBack(Worker worker, int itemID = 0, int itemCount = 0, int gold = 0, Action callback = null)
	{
		if(worker == null)
			return;
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", worker.id);
		paramters.Add("item_id", itemID);
		paramters.Add("item_count", itemCount);
		paramters.Add("gold", gold);

		if(PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveMarchRecallByItems>(NetAPI.GAME_SERVER, 13032, paramters, (receive) => {
				// A job owned by another player (non-zero and not this player's id) is a
				// reinforcement stationed here, so only the embassy is notified and nothing is
				// seeded.
				if (PlayerProxy.Instance.playerId != receive.job.player_id && receive.job.player_id != 0) {
					SendNotification(new EmbassyNotification("RECALL_PLAYER_REINFORCE", receive.job.id));
				} else {
					CityProxy.Instance.SeedWorker(receive.job);
					if(receive.player_resource != null)
					{
						PlayerProxy.Instance.SeedResource(receive.player_resource);
					}
					
					if(receive.item != null)
					{
						ItemProxy.Instance.ChangePlayerItems(receive.item);
					}
				}
				
				if (callback != null) {
					callback();
				}
			});
		}
	}

	/// <summary>
	/// Moves the city to a random spot; the relocate notification carries true here and false for
	/// the targeted move.
	/// </summary>
	public void OnRandomRelocateCity(long cityid, int itemID, int item_count, int gold, Action callback = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["city_id"] = cityid;
		paramters["item_id"] = itemID;
		paramters["item_count"] = item_count;
		paramters["gold"] = gold;

		if (PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveRelocateCityVO>(NetAPI.GAME_SERVER, 13081, paramters, (receive) => {
				PlayerProxy.Instance.SeedResource(receive.player_resource);
	            CityProxy.Instance.Seed(receive.city);
				
				if (receive.item != null) {
					ItemProxy.Instance.ChangePlayerItems(receive.item);
				}
				if(callback != null) {
					callback();
				}
				
				SendNotification(new RelocateCityNotication(true));
				MapFogProxy.Instance.UpdateCityPoint();
			});
		}
	}

    /// <summary>
    /// Moves the city to given coordinates and possibly another world; worldid 0 means the current
    /// world.
    /// </summary>
    public void OnRelocateCity(long cityid, int toX, int toY, int itemID, int item_count, int gold, Action callback = null, int worldid = 0)
    {
        Dictionary<string, object> paramters = new Dictionary<string, object>();
        paramters["city_id"] = cityid;
        paramters ["to_x"] = toX;
        paramters ["to_y"] = toY;
        paramters["item_id"] = itemID;
        paramters["item_count"] = item_count;
		paramters["gold"] = gold;
        paramters["to_world"] = worldid;
		
		if (PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			NetIndicatorManager.Instance.ShowIndicator(13080, null);
			GKNet.Instance.Send<ReceiveRelocateCityVO>(NetAPI.GAME_SERVER, 13080, paramters, (receive) => {
				// For a move to another world, kid and CurrentKid are switched before any reply,
				// then the game is started on that world's server. Only a successful start makes
				// it the game server, closes the other sockets, registers push handlers there and
				// reloads chat and messages.
				if (worldid > 0 && worldid != GKGameVO.kid) {
					GKGameVO.kid = GKGameVO.CurrentKid = worldid;

					string moveServerAddress = ServerProxy.Instance.GetAddressByKid(worldid);

                    GKNet.Instance.Send<ReceiveStartGameVO>(moveServerAddress, 11002, AccountProxy.StartGameArgs(), (result) =>
			        {
						if(result.succ == 1)
						{
							NetAPI.GAME_SERVER = moveServerAddress;
							GKWebSocketManager.Instance.CloseOthers(moveServerAddress);
                            ReceiveServerBroadCast(moveServerAddress);
							OnAssignChatCache();
                            MessageProxy.Instance.ChangeDB();
							SendNotification(new DefaultNotication("force_refresh_map"));
						}
			        });
                }
                // This seeding runs in the same handler without waiting for the nested start-game
                // reply, so the city and fog update before the world switch completes.
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                CityProxy.Instance.Seed(receive.city);
                
                if (receive.item != null) {
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                }

                if(callback != null) {
                    callback();
                }
                
                SendNotification(new RelocateCityNotication(false));
				MapFogProxy.Instance.UpdateCityPoint();
            });
        }
    }

	/// <summary>
	/// Loads extra information about a map tile; the same request 15005 is used by
	/// OnGetHeroAttackStreakInfo, which seeds a different part of the reply.
	/// </summary>
	public void OnGetSceneTileInfo(int x, int y, System.Action callBack){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["x"] = x;
		paramters["y"] = y;
		GKNet.Instance.Send<ServerResponseTileInfo>(NetAPI.GAME_SERVER, 15005, paramters, 
		(receive) => {
			MapProxy.Instance.SeedSceneExtraInfo(receive);
			if (callBack!= null) {
				callBack();
			}
		}, null);
	}

	/// <summary>
	/// Loads another player's profile and opens the player info dialog with it before calling back.
	/// </summary>
	public void OnGetOtherPlayerInfo(int playerID, Action callBack = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("player_id", playerID);
		GKNet.Instance.Send<ServerResponseOtherPlayerInfo>(NetAPI.GAME_SERVER, 13102, paramters, 
		(receive) => {
		    ApiPlayerInfoVO vo = PlayerProxy.Instance.getOtherPlayerInfo(receive);
			GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", vo, "popbigwindow");
			if (callBack != null) {
				callBack();
			}
		}, null);
	}

	public void OnGetHeroAttackStreakInfo(int x, int y){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters["x"] = x;
		paramters["y"] = y;
		GKNet.Instance.Send<ServerResponseTileInfo>(NetAPI.GAME_SERVER, 15005, paramters, 
		(receive) => {
			MapProxy.Instance.SeedHeroAttackStreakInfo(receive);
		}, null);
	}

	/// <summary>
	/// Trains troops of obj's type with a worker; WrapResources makes the gold check safe when
	/// resources is null.
	/// </summary>
	public void OnTrain(long workerId, int trainNum, TroopVO obj, Dictionary<string, int> resources = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", workerId);
		paramters.Add("troop_type", obj.type_id);
		paramters.Add("troop_count", trainNum);
		paramters.Add("resource", WrapResources(ref resources));

		if (PlayerProxy.Instance.HasEnoughGold(resources["gold"], true))
		{
			GKNet.Instance.Send<ReceiveTrainVO>(NetAPI.GAME_SERVER, 13021, paramters, (receive) => {
				PlayerProxy.Instance.SeedResource(receive.player_resource);
				CityProxy.Instance.SeedWorker(receive.job);
			});
		}
	}

	public void OnTrainCollect(long workerId, Action callback, Action<Error> error)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", workerId);
		
		GKNet.Instance.Send<ReceiveTrainCollectVO>(NetAPI.GAME_SERVER, 13024, paramters, (receive) => {
			CityProxy.Instance.SeedWorker(receive.job);
			CityProxy.Instance.SeedTroops(receive.troops);
			CityProxy.Instance.SeedTraps(receive.traps);
			
			if(receive.player_config != null) {
				PlayerProxy.Instance.SeedConfig(receive.player_config);
			}
			if(callback != null) {
				callback();
			}

		}, error);
	}

	/// <summary>
	/// Trains instantly for gems. The finish toaster is built from a local TroopWorker with the
	/// requested count and type, not from the reply.
	/// </summary>
	public void OnInstantTrain(int trainNum, TroopVO obj, int gems, NetIndicatorVO _Vo = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("troop_type", obj.type_id);
		paramters.Add("troop_count", trainNum);
		paramters.Add("gems", gems);
		if (PlayerProxy.Instance.HasEnoughGold(gems, true))
		{
			NetIndicatorManager.Instance.ShowIndicator(13022, _Vo);
			GKNet.Instance.Send<ReceiveInstantTrainVO>(NetAPI.GAME_SERVER, 13022, paramters, (receive) => {
				CityProxy.Instance.SeedTroops(receive.troops);
				CityProxy.Instance.SeedTraps(receive.traps);
				
				PlayerProxy.Instance.SeedConfig(receive.player_config);
				PlayerProxy.Instance.SeedResource(receive.player_resource);
			
				TroopProxy.Instance.ShowTrainFinishToaster(new TroopWorker{  t_count = trainNum, t_type = obj.type_id});
			});
		}
	}

	/// <summary>
	/// Cancels training. The job's start and end times are zeroed before seeding, and the cancelled
	/// worker is then found among the train workers by id for the notification.
	/// </summary>
	public void OnTrainCancel(long workerId)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", workerId);

		GKNet.Instance.Send<ReceiveTrainCancelVO>(NetAPI.GAME_SERVER, 13023, paramters, (receive) => {
			receive.job.start_time = 0;
			receive.job.end_time = 0;
			
			CityProxy.Instance.SeedWorker(receive.job);
			PlayerProxy.Instance.SeedConfig(receive.player_config);
			PlayerProxy.Instance.SeedResource(receive.player_resource);
			List<Worker> workerList = CityProxy.Instance.GetTrainWorkers();
			Worker execludeTroubleWorker = workerList.Find(w => { return w.id == workerId; });
			SendNotification(new WorkerNotication("cancelWorker", execludeTroubleWorker));
		});
	}


	/// <summary>
	/// Uses items; any exception from applying the reply is caught and logged so the callback still
	/// runs.
	/// </summary>
	public void OnUseItem(int itemId, int count, Action callback = null, Action error = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("item_id", itemId);
		paramters.Add("item_count", count);
		GKNet.Instance.Send<ReceiveUseItemVO>(NetAPI.GAME_SERVER, 13041, paramters,
		(obj) => {
			try {
				ReceiveUseItem(obj);
			} catch {
				Debug.LogError("----use ReceiveUseItemVO error!");
			}

			if (callback != null) {
				callback();
			}
		}, 
		(Error result) => {
			Utils.showServerErrorAlert(result);
			if (error != null) {
				error();
			}
		});
	}

	/// <summary>
	/// Buys items; a null reply returns from the handler inside the try, so in that case the
	/// callback is not called.
	/// </summary>
	public void OnBuyItem(int itemId, int count, Action callback = null, Action error = null){
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("item_id", itemId);
		paramters.Add("item_count", count);
		GKNet.Instance.Send<ReceiveBuyItemVO>(NetAPI.GAME_SERVER, 13040, paramters,
		(obj) => {
			try {
				if(obj == null)
				{
					return;
				}
				if(obj.item != null)
				{
					ItemProxy.Instance.ChangePlayerItems(obj.item);
				}
				if(obj.player_resource != null)
				{
					PlayerProxy.Instance.SeedResource(obj.player_resource);
				}
			} catch {
				Debug.LogError("----ReceiveBuyItemVO error!");
			}

			if (callback != null) {
				callback();
			}
		}, 
		(Error result) => {
			Utils.showServerErrorAlert(result);
			if (error != null) {
				error();
			}
		});
	}

	/// <summary>
	/// Buys and uses in one request (13042); the reply is applied through ReceiveUseItem, as in
	/// OnUseItem.
	/// </summary>
	public void OnBuyAndUseItem(int itemId, int count = 1, Action callback = null, Action error = null)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("item_id", itemId);
		paramters.Add("item_count", count);
		GKNet.Instance.Send<ReceiveUseItemVO>(NetAPI.GAME_SERVER, 13042, paramters,
		(obj) => {
			try {
				ReceiveUseItem(obj);
			} catch {
				Debug.LogError("----buy and use ReceiveUseItemVO error!");
			}
			
			if (callback != null) {
				callback();
			}
		}, 
		(Error result) => {
			Utils.showServerErrorAlert(result);
			if (error != null) {
				error();
			}
		});
	}

	/// <summary>
	/// Applies a use-item reply to every proxy it touches; each part is optional, and a null reply
	/// does nothing.
	/// </summary>
	private void ReceiveUseItem(ReceiveUseItemVO obj) {
		if(obj == null)
		{
			return;
		}

		if(obj.player_resource != null)
		{
			PlayerProxy.Instance.SeedResource(obj.player_resource);
		}

		if(obj.item != null)
		{
			ItemProxy.Instance.ChangePlayerItems(obj.item);
		}

		if(obj.player_buff != null)
		{
			// Buff workers are set only when changeBuff returns a buff for the new data.
			BuffVO buff = BuffProxy.Instance.changeBuff(obj.player_buff);
			if(buff != null)
			{
				BuffProxy.Instance.setBuffWorkers(buff);
			}
		}
		
		if(obj.player_config != null)
		{
			PlayerProxy.Instance.SeedConfig(obj.player_config);
		}
		
		if(obj.player_wish != null)
		{
			// A wish seeded from an item use passes 0 as the reward rate.
			WishingTreeProxy.Instance.Seed(obj.player_wish, 0);
		}
		
		if(obj.rewards != null)
		{
			GameRewardsProxy.Instance.NotifyChestObtainView(obj.rewards);
			GameRewardsProxy.Instance.SeedRewards(obj.rewards);
		}

		// Both item and inventory are applied when present, in that order.
		if(obj.inventory != null)
		{
			ItemProxy.Instance.ChangePlayerItems(obj.inventory);
		}
	}

	/// <summary>
	/// Starts healing with an idle hospital worker. WrapResources runs first so the gold lookup
	/// works for a null resources; then an empty troop list or no idle worker returns without
	/// sending.
	/// </summary>
	public void OnHeal(List<HospitalTroopVO> hospitalTroops, Dictionary<string, int> resources = null)
	{
        resources = WrapResources(ref resources);
		if ( PlayerProxy.Instance.HasEnoughGold(resources["gold"], true))
		{
			if(hospitalTroops == null || hospitalTroops.Count == 0)
			{
				return;
			}

			Worker w = CityProxy.Instance.FindIdleWorkers(hospitalTroops);
			if(w == null)
			{
				return;
			}
			
			Dictionary<string, object> paramters = new Dictionary<string, object>();
			paramters.Add("jw_id", w.id);
			// The troops sent are those held by the worker FindIdleWorkers returned, not the
			// hospitalTroops list itself.
			paramters.Add("cure_troops", w.hospitalWorker.troops);
			paramters.Add("resource", resources);
			
			GKNet.Instance.Send<ReceiveHealTroopVO>(NetAPI.GAME_SERVER, 13071, paramters, (obj) => {
				PlayerProxy.Instance.SeedResource(obj.player_resource);
				CityProxy.Instance.SeedWorker(obj.job);
				HospitalProxy.Instance.SeedHospital(obj.hold_troops, obj.cure_troops);
			});
		}
	}

	/// <summary>
	/// Heals instantly for gems. Only troop types with a positive cure count go into the request,
	/// e.g. type 1 with 5 and type 2 with 0 sends {"1":5}.
	/// </summary>
	public void OnInstantHeal(List<HospitalTroopVO> hospitalTroops, int gold) {
		if(hospitalTroops == null ||  hospitalTroops.Count == 0)
		{
			return;
		}
		cureTroops.Clear();
		foreach(HospitalTroopVO t in hospitalTroops) {
			if (t.cure_count > 0) {
				// Each type_id may appear only once in hospitalTroops, since Dictionary.Add throws
				// on a repeated key.
				cureTroops.Add(t.type_id.ToString(), t.cure_count);
			}
		}
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("gems", gold);
		paramters.Add("cure_troops", cureTroops);
		if (PlayerProxy.Instance.HasEnoughGold(gold, true))
		{
			GKNet.Instance.Send<ReceiveInstantHealTroopVO>(NetAPI.GAME_SERVER, 13074, paramters, (obj) => {
				PlayerProxy.Instance.SeedResource(obj.player_resource);
				HospitalProxy.Instance.SeedHospital(obj.hold_troops, obj.cure_troops);
				HospitalProxy.Instance.CollectHospital(obj.cure_troops);

				if (obj.troops != null) {
					// The toaster count is the change in total city troops across seeding, e.g.
					// 100 before and 115 after shows 15.
					int oTotalCount = CityProxy.Instance.getTotalCityTroop();
					CityProxy.Instance.SeedTroops(obj.troops);
					int nTotalCount = CityProxy.Instance.getTotalCityTroop();

					HospitalProxy.Instance.showHospitalFinishToaster(nTotalCount - oTotalCount);
				}

				if (obj.player_config != null) {
					PlayerProxy.Instance.SeedConfig(obj.player_config);
				}
			});
		}
	}
	
	/// <summary>
	/// Collects healed troops from a hospital job, then seeds troops and the job before the
	/// callback.
	/// </summary>
	public void OnHospitalCollect(long workerId, Action callback, Action<Error> error)
	{
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("jw_id", workerId);
		
		GKNet.Instance.Send<ReceiveHospitalCollectVO>(NetAPI.GAME_SERVER, 13073, paramters, (obj) => {
			HospitalProxy.Instance.CollectHospital(obj.cure_troops);
			CityProxy.Instance.SeedTroops(obj.troops);
			CityProxy.Instance.SeedWorker(obj.job);
			if(obj.player_config != null) {
				PlayerProxy.Instance.SeedConfig(obj.player_config);
			}
			
			if(callback != null)
			{
				callback();
			}
		}, error);
	}

	/// <summary>
	/// Dismisses troops of one type from the city; troops, traps and resources are refreshed from
	/// the reply.
	/// </summary>
	public void OnDismissTroopInCity(int utype, int ucount) {
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("utype", utype);
		paramters.Add("ucount", ucount);
		
		GKNet.Instance.Send<ReceiveDismissTroopInCityVO>(NetAPI.GAME_SERVER, 13025, paramters, (obj) => {
			CityProxy.Instance.SeedTroops(obj.troops);
			CityProxy.Instance.SeedTraps(obj.traps);
			PlayerProxy.Instance.SeedResource(obj.player_resource);
			if(obj.player_config != null) {
				PlayerProxy.Instance.SeedConfig(obj.player_config);
			}
		});
	}

	/// <summary>
	/// Dismisses wounded troops of one type; only the hospital's held troops are reseeded.
	/// </summary>
	public void OnDismissTroopWounded(int utype, int ucount) {
		Dictionary<string, object> paramters = new Dictionary<string, object>();
		paramters.Add("utype", utype);
		paramters.Add("ucount", ucount);
		
		GKNet.Instance.Send<ReceiveDismissTroopWoundedVO>(NetAPI.GAME_SERVER, 13072, paramters, (obj) => {
			HospitalProxy.Instance.SeedHospital(obj.hold_troops);
		});
	}
}
