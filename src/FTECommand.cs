/*
 * Runs the first-time tutorial as a command that reacts to named notifications. A start-up
 * notification registers START_FTE to this class. OnStartFTE then registers every name in
 * m_NotificationInterests and starts the tutorial task, and Execute routes each later notification
 * to a handler. The handlers stage scripted scenes on the map and city: a scripted enemy march,
 * intro troops on the city cell, fog exploration and highlight markers; several answer with a
 * follow-up notification when they finish. OnStopTutorial reports completion to the game server
 * and removes the registrations. Map, city and player data are fetched from the facade on each
 * access rather than stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using SELSAVIO.Net;

public class FTECommand : SimpleCommand
{
	/// <summary>
	/// Notification names raised or handled by the tutorial. Handlers match on the string values,
	/// which do not always match the constant names letter for letter (START_FTE is "StartFTE"), so
	/// compare against the constants rather than retyping the strings.
	/// </summary>
	public static class NotificationNames
	{
		public const string CREATE_DUMMY_MARCHING_LINE		= "createDummyMarchingLine";
		public const string SPEEDUP_DUMMY_MARCHING_LINE		= "speedupDummyMarchingLine";
		public const string FOCUS_BUILDINGS_LIST_ON_COLLEGE	= "focusBuildingsListOnCollege";
		public const string HIGHLIGHT_NEAREST_OUTPOST		= "highlightNearesOutpost";
		public const string NEAREST_OUTPOST_READY_FOR_HIGHLIGHT = "nearestOutpostReadyForHighlight";
		public const string START_FTE						= "StartFTE";
		public const string ENEMY_ATTACK_COMPLETE 			= "enemeyAttackComplete";
		public const string SHOW_RED_ALERT 					= "showRedAlert";
		public const string SHOW_RED_ALERT_COMPLETE 		= "showRedAlertComplete";
		public const string INTRO_READY 					= "introReady";
		public const string INIT_INTRO 						= "initializeIntro";
		public const string CREATE_CITY 					= "createCity";
		public const string CITY_CREATED 					= "cityCreated";
		public const string GOTO_EXPLORE_FOG_CELL			= "gotoExploreFogCell";
		public const string GOTO_EXPLORE_FOG_CELL_OK		= "gotoExploreFogCellOk";
		public const string REFOCUS_ON_CITY					= "refocusOnCity";
		public const string OPEN_CASTLE_MENU				= "openCastleMenu";
	}

	/// <summary>
	/// When this is true as START_FTE arrives, OnStartFTE reports the tutorial as completed at once
	/// and starts no task; being static, it applies to every instance.
	/// </summary>
	public static bool SkipFTE = false;
	/// <summary>
	/// Serves both as the Resources path the intro troops are loaded from and as the child name
	/// HighlightCity looks up to destroy them.
	/// </summary>
	private const string INTRO_TROOPS_PREFAB_NAME = "FTEIntroTroops";

	/// <summary>
	/// Values assigned to the ID of markers added to map cells: the nearest outpost, the city and
	/// the fog cell to explore.
	/// </summary>
	public struct HighlightMarkerID {
		public const string OUTPOST_CELL		= "OutpostCell";
		public const string CITY_CELL			= "CityCell";
		public const string SMOG_TO_EXPLORE_CELL = "ExploreSmogCell";
	}

	/// <summary>
	/// Names routed to this command while the tutorial runs; OnStartFTE registers each one and
	/// OnStopTutorial removes each one. Names with no case in Execute, such as
	/// "explore_map_fog_ok", reach the default branch and do nothing here.
	/// </summary>
	private List<string> m_NotificationInterests = new List<string>() 
	{
		"StopTutorial",
		NotificationNames.CREATE_DUMMY_MARCHING_LINE,
		NotificationNames.SPEEDUP_DUMMY_MARCHING_LINE,
		NotificationNames.FOCUS_BUILDINGS_LIST_ON_COLLEGE,
		NotificationNames.HIGHLIGHT_NEAREST_OUTPOST,
		NotificationNames.ENEMY_ATTACK_COMPLETE,
		NotificationNames.SHOW_RED_ALERT,
		NotificationNames.INIT_INTRO,
		"hide_cloud",
		"cityAdjustCameraComplete",
		NotificationNames.CREATE_CITY,
		NotificationNames.GOTO_EXPLORE_FOG_CELL,
		NotificationNames.GOTO_EXPLORE_FOG_CELL_OK,
		"explore_map_fog_ok",
		NotificationNames.REFOCUS_ON_CITY,
		NotificationNames.OPEN_CASTLE_MENU,
	};

	
	/// <summary>
	/// Each case calls one handler; INIT_INTRO and "hide_cloud" share IntroSetup, which tells them
	/// apart by name again.
	/// </summary>
	public override void Execute (INotification notification)
	{
		base.Execute (notification);

		switch (notification.Name)
		{			
			case "startUpNotification":
				// Only START_FTE is registered here, so the other tutorial notifications reach
				// this class only after OnStartFTE has registered them.
				Facade.RegisterCommand(NotificationNames.START_FTE, typeof(FTECommand));
				break;
			
			case NotificationNames.START_FTE:
				OnStartFTE();
				break;

			case "StopTutorial":
				OnStopTutorial();
				break;

			case NotificationNames.CREATE_DUMMY_MARCHING_LINE:
				// Long march: the end time is 86400 seconds after the current server time.
				SetEnemyAttackMarchLine(86400);
				break;

			case NotificationNames.SPEEDUP_DUMMY_MARCHING_LINE:
				// Same march object with an end time 3 seconds ahead; at server time 5000 it ends
				// at 5003 instead of 91400.
				SetEnemyAttackMarchLine(3);
				break;

			case NotificationNames.FOCUS_BUILDINGS_LIST_ON_COLLEGE:
				FocusBuildingsListOnCollege();
				break;

			case NotificationNames.HIGHLIGHT_NEAREST_OUTPOST:
				HighlightNearestOutpost();
				break;

			case NotificationNames.ENEMY_ATTACK_COMPLETE:
				EnemyAttackComplete();
				break;
			case NotificationNames.SHOW_RED_ALERT: 
				// The coroutine runs on TutorialView.Instance, and Unity stops a coroutine when
				// its host object is destroyed or deactivated, so the timed steps depend on that
				// view staying active.
				TutorialView.Instance.StartCoroutine(ShowRedAlert());
				break;

			case NotificationNames.INIT_INTRO:
			case "hide_cloud":
				IntroSetup(notification);
				break;

			case NotificationNames.CREATE_CITY:
				HighlightCity();
				break;

			case NotificationNames.GOTO_EXPLORE_FOG_CELL:
				GotoToExploreFogCell();
				break;

			case NotificationNames.REFOCUS_ON_CITY:
				RefocusOnCity();
				break;

			case NotificationNames.OPEN_CASTLE_MENU:
				OpenCastleMenu();
				break;

			default:
				break;
		}
	}
	
	/// <summary>
	/// Has three outcomes: FTEStep 100 returns with nothing registered, SkipFTE reports completion
	/// at once, and otherwise the interests are registered before the task starts so every handler
	/// is in place first.
	/// </summary>
	private void OnStartFTE()
	{
		if (PlayerProxy.FTEStep == 100)
		{
			// This player already finished the FTE
			return;
		}

		if (SkipFTE)
		{
			//NO tutorial, just set completed as true
			OnStopTutorial();        
            return;
		}
	
		foreach (string interest in m_NotificationInterests)
		{
		    Facade.RegisterCommand(interest, typeof(FTECommand)); 	
		}

		TutorialProxy tutorials = Facade.RetrieveProxy("Tutorial") as TutorialProxy;

		// Starts a fresh NewFTETutorialTask each time OnStartFTE gets this far.
		tutorials.StartTask(new NewFTETutorialTask(), false);
	}
	
	/// <summary>
	/// Sends an empty payload to SAVE_FTE_COMPLETE. Only in the reply does it apply the returned
	/// inventory and player config, raise "finishFTE" and record the completion event. The
	/// registrations are removed right after sending without waiting for that reply, so tutorial
	/// notifications stop reaching this class even while the reply is pending.
	/// </summary>
	private void OnStopTutorial()
	{
		System.Collections.Generic.IDictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();

		SELSAVIO.Net.GKNet.Instance.Send<FTEServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SAVE_FTE_COMPLETE, dic, (FTEServerVO receive) => {
			ItemProxy.Instance.ChangePlayerItems(receive.inventory);
			global::PlayerProxy.Instance.SeedConfig(receive.player_config );
			SendNotification(new DefaultNotication("finishFTE"));
			AppsFlyer.trackTutorialCompletionEvent("1",receive.player_config.id.ToString());
		},null);
		
		
		foreach (string interest in m_NotificationInterests)
		{
			// START_FTE is not in the list, so it stays registered.
			Facade.RemoveCommand(interest);
		}
		
	}


	/// <summary>
	/// Fetched from the facade on every access, not cached.
	/// </summary>
	PlayerProxy PlayerProxy
	{
		get { return (Facade.RetrieveProxy("PlayerProxy") as PlayerProxy); }
	}

	/// <summary>
	/// Reads the city's stored coordinates on each access, so it always reflects the city's current
	/// values.
	/// </summary>
	Vector2 CityCoords
	{
		get {
			var cityProxy = (Facade.RetrieveProxy("CityProxy") as CityProxy);
			var cityVO = cityProxy.City;
			return new Vector2(cityVO.xCoord, cityVO.yCoord);
		}
	}

	/// <summary>
	/// Walks from the map mediator to its view component and then to the hex layer on every access.
	/// </summary>
	HexLayer HexLayer
	{
		get {
			var mediator = Facade.RetrieveMediator("MapMediator") as MapMediator;
			var map = mediator.ViewComponent as Map;
			return map.hexLayer;
		}
	}

	/// <summary>
	/// Convert.ToInt32 rounds a float to the nearest integer, with halves going to the even
	/// neighbour (4.5 gives 4, 5.5 gives 6), while the (int) casts elsewhere drop the fraction; for
	/// whole-number coordinates both agree.
	/// </summary>
	HexCell FindHexCell(Vector2 coords)
	{
		return HexLayer.FindCell(Convert.ToInt32(coords.x), Convert.ToInt32(coords.y));
	}

	/// <summary>
	/// Builds one scripted march object running from two cells east of the city (x + 2, same y) to
	/// the city. It starts at the current server time, ends marchDuration seconds later and is
	/// seeded into the map proxy; both callers use the same obj_id and job_id of 22.
	/// </summary>
	void SetEnemyAttackMarchLine(int marchDuration)
	{
		int currServerTime = Settings.ServerTime;
		Vector2 cityCoords = CityCoords;

		Vector2 marchStart = new Vector2(cityCoords.x + 2, cityCoords.y);

		var marchLineMole = new ApiSceneObj();
		marchLineMole.obj_type = 9;
		marchLineMole.march_type = 1;
		
		marchLineMole.target_player_id = PlayerProxy.playerId;
		marchLineMole.target_objtype = 2;
		marchLineMole.troops = new Dictionary<string, int>{{"101", 1000}, {"201", 1000}};
		marchLineMole.obj_id = 22;
		marchLineMole.job_id = 22;      
		marchLineMole.start_time = currServerTime;
		marchLineMole.end_time = currServerTime + marchDuration; 
		marchLineMole.speed_t = currServerTime;
		marchLineMole.end_x = Convert.ToInt32(cityCoords.x);
		marchLineMole.end_y = Convert.ToInt32(cityCoords.y);
		marchLineMole.start_x = Convert.ToInt32(marchStart.x);
		marchLineMole.start_y = Convert.ToInt32(marchStart.y);
		marchLineMole.speed_x = marchStart.x;
		marchLineMole.speed_y = marchStart.y;
		
		MapProxy map = Facade.RetrieveProxy("MapProxy") as MapProxy;
		map.SeedMap(new List<ApiSceneObj> {marchLineMole}, GKGameVO.kid);
	}

	void EnemyAttackComplete()
	{
		// Turns off the watch tower glow that ShowRedAlert switched on with WARNING.
		Facade.SendNotification(new CityStateNotification("hide_watch_tower_glow", CityStatesConstants.NONE));
	}

	void FocusBuildingsListOnCollege()
	{
		// FindObjectOfType returns whichever active GKListView Unity finds first in the loaded
		// scenes, and that list is the one scrolled.
		GKListView buildingListView = UnityEngine.Object.FindObjectOfType<GKListView>();
		BuildListMediator medi = Facade.RetrieveMediator("BuildListMediator") as BuildListMediator;
		if(medi != null)
		{
			// The list is scrolled left by 199 pixels per item, so the building with type_id COLLEGE at
			// index 3 moves the panel by -597. If no building matches, FindIndex gives -1 and the
			// panel moves 199 pixels the other way.
			int collIndex = medi.BuildingVOList.FindIndex(arg=> {return arg.type_id == (int)BuildingConstants.COLLEGE;});
			float pixelSpacing = 199f;
			buildingListView.dragPanel.MoveRelative(new Vector3(- pixelSpacing * collIndex,0f,0f));
		}
	}

	/// <summary>
	/// Asks the server for the nearest outpost with no payload and reads x and y from the reply's
	/// "fte_pos" entry. The reply handler centres the map there, adds an OUTPOST_CELL marker to the
	/// matching hex cell and only then raises NEAREST_OUTPOST_READY_FOR_HIGHLIGHT, so listeners run
	/// after the marker exists.
	/// </summary>
	void HighlightNearestOutpost()
	{
		SELSAVIO.Net.GKNet.Instance.Send<Dictionary<string,object>>(NetAPI.GAME_SERVER, NetAPI.SendAPI.RETRIEVE_NEAREST_OUTPOST_POSITION, null,
            (System.Collections.Generic.Dictionary<string, object> receive) => {
				Dictionary<string,object> resultDic = receive["fte_pos"] as Dictionary<string,object>;
				Vector2 outpostCoords = new Vector2(Convert.ToInt32(resultDic["x"]), Convert.ToInt32(resultDic["y"]));
				// MapCellVO turns the cell coordinates and GKGameVO.kid into the world position
				// that RecenterMap takes.
				MapCellVO mapCell = new MapCellVO(Convert.ToInt32(resultDic["x"]), Convert.ToInt32(resultDic["y"]), GKGameVO.kid);
				HexLayer.RecenterMap(mapCell.worldx, mapCell.worldy, false, null, true);

				HexCell outpostCell = FindHexCell(outpostCoords);

				TutorialHighlightTargetMarker marker = outpostCell.gameObject.AddComponent<TutorialSlotTargetMarker>();
				marker.ID = HighlightMarkerID.OUTPOST_CELL; 
				Facade.SendNotification(new Notification(NotificationNames.NEAREST_OUTPOST_READY_FOR_HIGHLIGHT));			
			},null);
	}

	
	/// <summary>
	/// Logs the city coordinates on each read, then finds the city's hex cell.
	/// </summary>
	HexCell CityMapCell
	{
		get {
			Debug.Log("CITY coorDS : " + CityCoords);
			return FindHexCell(CityCoords);
		}
	}

	/// <summary>
	/// TutorialProxy.initFTE is set only at the end of the "hide_cloud" branch, so INIT_INTRO can
	/// switch to the map scene again until the intro troops have been placed, and both names do
	/// nothing after that.
	/// </summary>
	void IntroSetup(INotification note)
	{
		if(TutorialProxy.initFTE) return;
		if(note.Name == NotificationNames.INIT_INTRO)
		{
			SendNotification(new SwitchSceneNotication(SceneState.MAP, false));

		}else if(note.Name == "hide_cloud")
		{
			HexCell cityCell = CityMapCell;

			HexCellDataLayer dataLayer = cityCell.dataLayer;
			dataLayer.ForceInactive = true;// This cell's visibility MUST NOT be affected by map camera!!!
			dataLayer.gameObject.SetActive(false);

			// Create "INTRO_TROOPS_PREFAB_NAME" child for cityCell, center on city cell, set position relative to cell.
			GameObject troopsPrefab = (UnityEngine.GameObject) GameObject.Instantiate(Resources.Load<GameObject>(INTRO_TROOPS_PREFAB_NAME));
			// Instantiate gives the copy a "(Clone)" suffix; resetting the name lets HighlightCity
			// find the child by INTRO_TROOPS_PREFAB_NAME.
			troopsPrefab.name = INTRO_TROOPS_PREFAB_NAME;
			troopsPrefab.transform.parent = cityCell.transform;
			troopsPrefab.transform.localPosition = new Vector3(0, 0, -45);

			SendNotification(new Notification(NotificationNames.INTRO_READY));
			TutorialProxy.initFTE = true;
		}
	}

	/// <summary>
	/// Reverses the intro: it shows the city's data layer again, removes the intro troops and
	/// slides the layer from y -20 back to its place over one second. When the tween ends it sets
	/// the city view-point radius to 1, explores radius 1 around the city and raises CITY_CREATED
	/// only after that exploration calls back.
	/// </summary>
	void HighlightCity()
	{
		HexCell cityCell = CityMapCell;
		
		HexCellDataLayer dataLayer = cityCell.dataLayer;
		// The layer is reactivated before the tween starts, so the slide plays on a visible
		// object.
		dataLayer.gameObject.SetActive(true);
		dataLayer.ForceInactive = false;//show data from now
		//destroy intro troops
		GameObject.Destroy(cityCell.transform.Find(INTRO_TROOPS_PREFAB_NAME).gameObject);

		dataLayer.transform.localPosition = new Vector3(0, -20, 0);
		Go.to( dataLayer.transform, 1, new GoTweenConfig().localPosition(Vector3.zero, false).setIterations(1))
			.setOnCompleteHandler((tween)=>{
				Vector2 cityCoords = CityCoords;
				MapFogProxy mapFogProxy = Facade.RetrieveProxy("MapFogProxy") as MapFogProxy;
				mapFogProxy.UpdateCityViewPointRadius(1);
				MainGame.Instance.map.Explore((int)cityCoords.x,(int)cityCoords.y,1,()=>{
					SendNotification(new Notification(NotificationNames.CITY_CREATED));
				}, 0f);
				
			});

	}

	/// <summary>
	/// Picks a random in-bounds cell on the edge of the city's view and centres the map on it with
	/// the third argument true. Once centring finishes, it marks that cell with
	/// SMOG_TO_EXPLORE_CELL and raises GOTO_EXPLORE_FOG_CELL_OK.
	/// </summary>
	void GotoToExploreFogCell()
	{
        Vector2 cityCoord = CityCoords;
        int x = (int)cityCoord.x;
        int y = (int)cityCoord.y;
        int visibleRadius = 10;

        // These starting values are replaced by the randomly chosen ring cell below.
        int exploreX = x + visibleRadius;
        int exploreY = y;

        List<int[]> exploreCoords = new List<int[]>{};
        // Scans the 21 by 21 square from x - 10 to x + 10 and y - 10 to y + 10; with the city at x
        // = 3, i runs from -7 to 13 and the negative columns are skipped.
        for (int i = x - visibleRadius; i <= x + visibleRadius ; i++)
        {
            for (int j = y - visibleRadius; j <= y + visibleRadius ; j++)
            {
                if (i < 0 || i > MapConstants.MAX_X
                    || j < 0 || j > MapConstants.MAX_Y)
                {
                    continue;
                }

                // Keeps the ring of cells that are in view at radius 10 but not at radius 9.
                if (MapFogProxy.Instance.IsInViewPoint(x, y, i, j, visibleRadius) 
                    && !MapFogProxy.Instance.IsInViewPoint(x, y, i, j, visibleRadius - 1))
                {
                    exploreX = i;
                    exploreY = j;
                    exploreCoords.Add(new int[]{exploreX,exploreY});
                }
            }
        }

        // Random.Range with int arguments excludes its upper bound, so idx runs from 0 to Count -
        // 1.
        int idx = UnityEngine.Random.Range(0,exploreCoords.Count);
        exploreX = exploreCoords[idx][0];
        exploreY = exploreCoords[idx][1];

		MapCellVO mapCell = new MapCellVO(exploreX, exploreY, GKGameVO.kid);
        HexLayer.RecenterMap(mapCell.worldx, mapCell.worldy, true , 
            ()=>{

				// The marker cell is looked up by the MapCellVO's local coordinates, not by the
				// raw exploreX and exploreY.
				TutorialSlotTargetMarker marker = FindHexCell(new Vector2(mapCell.localX, mapCell.localY)).gameObject.AddComponent<TutorialSlotTargetMarker>();
				marker.ID = HighlightMarkerID.SMOG_TO_EXPLORE_CELL; 
				SendNotification(new Notification(NotificationNames.GOTO_EXPLORE_FOG_CELL_OK));
			}
            , false);
	}

	/// <summary>
	/// Centres the map on the city and adds a CITY_CELL marker to its hex cell; unlike
	/// HighlightNearestOutpost, it raises no follow-up notification.
	/// </summary>
	void RefocusOnCity()
	{
		MapCellVO cityMapCell = new MapCellVO((int)CityCoords.x, (int)CityCoords.y, GKGameVO.kid);
		HexLayer.RecenterMap(cityMapCell.worldx, cityMapCell.worldy, false, null, true);
		TutorialHighlightTargetMarker marker = CityMapCell.gameObject.AddComponent<TutorialSlotTargetMarker>();
		marker.ID = HighlightMarkerID.CITY_CELL;
	}

	void OpenCastleMenu()
	{
		// Calls the city mediator's slot-click handler for slot 0 with the second argument true.
		var medi = Facade.RetrieveMediator("CityMediator") as CityMediator;
		medi.OnClickSlot(0,true);
	}

	/// <summary>
	/// Waits 2 seconds, turns the watch tower glow on with WARNING, waits 3 more seconds and raises
	/// SHOW_RED_ALERT_COMPLETE 5 seconds after the start; EnemyAttackComplete later turns the glow
	/// off with NONE.
	/// </summary>
	private IEnumerator ShowRedAlert() 
	{
		yield return new WaitForSeconds(2f);
		Facade.SendNotification(new CityStateNotification("show_watch_tower_glow", CityStatesConstants.WARNING));
		yield return new WaitForSeconds(3);
		Facade.SendNotification(new Notification(NotificationNames.SHOW_RED_ALERT_COMPLETE));
	}
}
