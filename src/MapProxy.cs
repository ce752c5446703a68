/*
 * Holds the client-side world map state for the MVC facade: a lazily created MapVO of cells, a
 * layout built at registration, and two march line dictionaries keyed by object id. Server scene
 * data enters through the Seed methods, which update existing cells or march lines in place and
 * then send notifications carrying the changed cells. SeedDeleteObj only queues march lines for
 * deletion; UpdateMarchLines later removes queued and completed lines. The other methods are
 * helpers for zone levels, chunk indices, costs, labels, atlas regions, navigation and city
 * relocation prompts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

using GKServer;

public class MapProxy: Proxy
{
	public const string NAME = "MapProxy";
	
	/// <summary>
	/// Active march lines keyed by the server obj_id; SeedMarchLine creates or reuses entries here,
	/// so a repeated seed updates a line in place.
	/// </summary>
	public Dictionary<long,MarchLineVO> marchLineLib=new Dictionary<long,MarchLineVO>();
	/// <summary>
	/// Lines marked for deletion by SeedDeleteObj; they stay in marchLineLib until UpdateMarchLines
	/// removes both entries.
	/// </summary>
	public Dictionary<long,MarchLineVO> marchLineDeleteLib=new Dictionary<long, MarchLineVO>();
	
	/// <summary>
	/// Created on first access through the MapVO property, so callers never see null.
	/// </summary>
	private MapVO _map;
	
	/// <summary>
	/// Stays null until OnRegister runs, so Layout must not be read before the proxy is registered.
	/// </summary>
	private MapLayout _layout;
	
	private Vector2 tileSize=new Vector2(100,100);
	
	private float tileBorder=1;
	
	/// <summary>
	/// Cell whose monster was attacked; collectDropItems reads it to place the drop animation and
	/// clears it once the items are shown.
	/// </summary>
	public MapCellVO beAttackMonsterMapCellVO;
	
	public MapProxy():base(NAME)
	{
	}
	
	public override void OnRegister()
	{
		// Builds the layout from the 100x100 tile size, a zero origin and the 1-unit border.
		_layout=new MapLayout(tileSize,Vector2.zero,tileBorder);
	}
	
	public override void OnRemove()
	{		
	}
	
	public MapVO MapVO{
		get{
			if (_map == null){
				_map = new MapVO();
			}

			return _map;
		}
	}
	
	public MapLayout Layout{
		get{return _layout;}
	}
	
	/// <summary>
	/// Looks the proxy up in the facade on each call; the as-cast gives null if the registered
	/// object is not a MapProxy.
	/// </summary>
	public static MapProxy Instance
	{
		get{return Facade.Instance.RetrieveProxy(NAME) as MapProxy;}
	}
	
	
	/// <summary>
	/// Keys are collected first and removed in a second pass because a Dictionary cannot be changed
	/// while it is being enumerated.
	/// </summary>
	public void UpdateMarchLines()
	{
		List<long> toRemoveKeys = new List<long>();
		foreach(KeyValuePair<long,MarchLineVO> d in marchLineLib)
		{
			bool isDelete=marchLineDeleteLib.ContainsKey(d.Key);
			if(d.Value.IsComplete() || isDelete)
			{
				toRemoveKeys.Add(d.Key);
				if(isDelete)
					marchLineDeleteLib.Remove(d.Key);
			}
		}

		foreach(long t_key in toRemoveKeys)
		{
			if (marchLineLib.ContainsKey(t_key))
			{
				// The notification is sent before the entry is removed, so listeners still receive
				// the line object.
				SendNotification(new UpdateMarchLineNotication(marchLineLib[t_key]));
				marchLineLib.Remove(t_key);
			}
		}

		// Sends one update_march_line notification for each line still present after the removals.
		for (int i = 0; i < marchLineLib.Count; i++)
		{
			SendNotification(new DefaultNotication("update_march_line"));
		}
	}
	
	/// <summary>
	/// Maps a local coordinate to a level from five nested squares, tested from the innermost
	/// outward. Example: (400,400) gives 5, (100,700) fails the 160 test but passes the 80 test and
	/// gives 2, and (50,400) gives 1.
	/// </summary>
	public int GetResourceBound(int localX,int localY)
	{
		int bound_num=0;
		if((localX>=320 && localY>=320) &&( localX<480 && localY<480))
		{
			bound_num=5;
		}
		else if((localX>=240 && localY>=240) &&( localX<560 && localY<560))
		{
			bound_num=4;
		}
		else if((localX>=160 && localY>=160) &&( localX<640 && localY<640))
		{
			bound_num=3;
		}
		else if((localX>=80 && localY>=80) &&( localX<720 && localY<720))
		{
			bound_num=2;
		}else
		{
			bound_num=1;
		}
		return bound_num;
	}
	
	/// <summary>
	/// Get the chunk index of the specified coordinate
	/// </summary>
	/// <returns>The grid index.</returns>
	/// <param name="coord">Coordinate.</param>
	public Vector2 GetGridIndex(Vector2 coord)
	{
		// Integer division truncates toward zero, so negative coordinates are shifted down one
		// chunk below. Example: (25,-5) gives (2,0) here and then (2,-1).
		Vector2 ret = new Vector2(
			(int)coord.x / 10,
			(int)coord.y / 10
			);		
		
		if(coord.x < 0)
		{
			ret.x--;
		}
		
		if(coord.y < 0)
		{
			ret.y--;
		}
		return ret;
	}
	
	/// <summary>
	/// Get scout food cost by level
	/// </summary>
	/// <returns>The scout cost.</returns>
	/// <param name="level">Level.</param>
	public int GetScoutCost(int level)
	{
		// Finds the first scout cost entry whose LEVEL equals the given level and returns its food
		// amount.
		return GDSManager.Instance.scoutCostList.Find(delegate(ScoutCostGDS cost) {
			return cost.LEVEL == level ;
		}).FOOD;
	}
	
	public float GetGatheringSpeed(int resourceType)
	{
		int num=GDSManager.Instance.gatheringResource[(ResourceConstants)resourceType].BASE_HOURLY_GETHERING_SPEED; 
		// Converts the hourly base rate to a per-second rate; multiplying by 1.0f avoids integer
		// division, so 3600 per hour becomes 1.0.
		return num*1.0f/3600;
	}
	
	public void GoToMap(int localX,int localY,int kid=-1,bool isShowMenu=true)
	{
		// A kid of -1 stands for the player's own kingdom.
		kid = kid ==-1?GKGameVO.kid:kid;
		
		// While the game is still loading, the map command form of the notification is sent, which
		// carries no kingdom or menu flag.
		if(MainGame.state == MainGameState.LOADING)//第一次加载数据
			SendNotification(new SearchMapNotification("mapCommand",localX,localY));
		else
			SendNotification(new SearchMapNotification(localX,localY,kid,isShowMenu));
	}
	
	public void GoToMap1(int localX,int localY,int kid = -1)
	{
		kid = kid ==-1?GKGameVO.kid:kid;
		// Unlike GoToMap, this sends through the facade directly, ignores the loading state and
		// always asks for the menu.
		Facade.Instance.SendNotification(new SearchMapNotification(localX,localY,kid,true));
	}
	
	public string getBookmarkName(MapCellVO mapcell)
	{
		string label = string.Empty;
		// Cells outside the player's view are labelled as fog. Visible cells are checked in order,
		// and the first match wins: castle or occupied tile, monster, resource, then terrain
		// flags, falling back to blank.
		if(mapcell.IsView)
		{
			if(mapcell.obj_type == (int)MapTypeConstants.CASTLE || mapcell.isOccupyTile())
			{
				label = Utils.AddBrackets(mapcell.alliance_tag,mapcell.playerName);				
			}
			else if(mapcell.obj_type == (int)MapTypeConstants.MONSTER)
			{
				MonsterVO monster = MonsterProxy.Instance.getMonster(mapcell.obj_id,mapcell.obj_typeid);
				label = string.Format("{0} {1}", monster.name, I18n.T("common.lv") + monster.level);
			}
			else if(mapcell.obj_type == (int)MapTypeConstants.WOOD || mapcell.obj_type == (int)MapTypeConstants.FOOD || mapcell.obj_type == (int)MapTypeConstants.STONE
			    || mapcell.obj_type == (int)MapTypeConstants.ORE ||mapcell.obj_type == (int)MapTypeConstants.GOLD) 
			{	
				// Resource labels use the enum member name, not an I18n lookup, followed by the
				// localized level prefix.
				label = string.Format("{0} {1}",((MapTypeConstants)mapcell.obj_type).ToString(), I18n.T("common.lv") + mapcell.level);
			}
			else if(mapcell.IsLake)
			{
				label = I18n.T("common.lake");
			}
			else if(mapcell.IsStore)
			{
				label = I18n.T("common.hill");
			}
			else if(mapcell.IsTree)
			{
				label = I18n.T("common.tree");
			}
			else if(mapcell.IsGrass)
			{
				label = I18n.T("common.grass");
			}
			else if(mapcell.IsSnow)
			{
				label = I18n.T("common.snow");
			}
			else if(mapcell.IsSand)
			{
				label = I18n.T("common.sand");
			}
			else if(mapcell.IsIce)
			{
				label = I18n.T("common.ice");
			}
			else if(mapcell.IsFire)
			{
				label = I18n.T("common.fire");
			}
			else
			{
				label = I18n.T("common.blank");
			}
		}
		else
		{
			label = I18n.T("common.fog");
		}
		return label;
	}
	
	public void setMapResMaterial(UITexture tex,int objtype)
	{
		MapTypeConstants tileType=(MapTypeConstants)objtype;
		
		Material mat = tex.material;	
		// The city tile is not loaded from the shared atlas here.
		if(tileType != MapTypeConstants.CITY)//城市单独用一张大图
			tex.mainTexture=Resources.Load<Texture2D>(MapResPath);
		// Passes false so the material's own texture is not reloaded, because the texture was
		// already assigned on the UITexture above.
		setMapResMaterial(mat,tileType,false);
	}
	
	public void setMapResMaterial(Material mat,MapTypeConstants type,bool matTexture = true)
	{//地图资源类型用图片展示部分		
		// The offset and scale in each case select a sub-rectangle of the atlas in UV space; any
		// type without a case keeps the material's current offset and scale.
		if(matTexture && type !=MapTypeConstants.CITY)//城市单独用一张大图
			mat.mainTexture=Resources.Load<Texture2D>(MapResPath);
		switch (type)
		{
		case MapTypeConstants.WOOD:
			mat.mainTextureOffset=new UnityEngine.Vector2(0.33398f,0.72266f);
			mat.mainTextureScale=new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;
			
		case MapTypeConstants.FOOD:
			mat.mainTextureOffset=new UnityEngine.Vector2(0f,0.72266f);
			mat.mainTextureScale=new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;	
			
		case MapTypeConstants.STONE:
			mat.mainTextureOffset=new UnityEngine.Vector2(0.66797f,0.72266f);
			mat.mainTextureScale=new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;
			
		case MapTypeConstants.ORE:
			mat.mainTextureOffset = new UnityEngine.Vector2(0f,0.44531f);
			mat.mainTextureScale = new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;
			
		case MapTypeConstants.RESIDE:
			mat.mainTextureOffset = new UnityEngine.Vector2(0.33398f,0.44531f);
			mat.mainTextureScale = new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;
			
		case MapTypeConstants.GOLD:
			mat.mainTextureOffset = new UnityEngine.Vector2(0,0.16797f);
			mat.mainTextureScale = new UnityEngine.Vector2(0.33203f,0.27734f);			
			break;
		}
	}
	/// <summary>
	/// Tests substrings in a fixed order, so the first matching name decides the type; a path
	/// matching none returns NONE.
	/// </summary>
	public MapTypeConstants getMapTypeConstantsbyPath(string tilePath){
		MapTypeConstants type = MapTypeConstants.NONE;
		
		if(tilePath.Contains("map_reside")){
			type = MapTypeConstants.RESIDE;
		}else if(tilePath.Contains("map_wood")){
			type = MapTypeConstants.WOOD;
		}else if(tilePath.Contains("map_food")){
			type = MapTypeConstants.FOOD;
		}else if(tilePath.Contains("map_stone")){
			type = MapTypeConstants.STONE;
		}else if(tilePath.Contains("map_ore")){
			type = MapTypeConstants.ORE;
		}else if(tilePath.Contains("map_gold")){
			type = MapTypeConstants.GOLD;
		}else if(tilePath.Contains("map_city")){
			type = MapTypeConstants.CITY;
		}
		return type;
	}
	public string MapResPath{
		get{
			return "Textures/Map/map_reses";
		}
	}
	
	public void OnGetMapData(List<Dictionary<string, int>> cells)
	{
		// The kingdom is entered asynchronously. In the callback, the player's own kingdom uses
		// the default map request, and any other kingdom is queried at that kingdom's address.
		ServerProxy.Instance.EnterKingDom(GKGameVO.CurrentKid, (ServerVO kingdom)=>{
			if(GKGameVO.CurrentKid ==GKGameVO.kid)
			{
				NetProxy.Instance.OnGetMapData(cells);
			}else
			{
				NetProxy.Instance.OnGetOtherKingDomMapData(kingdom.Address,cells);
			}
		});
	}

    /// <summary>
    /// Determines whether the given worker has a march line in progress.
    /// </summary>
    /// <returns><c>true</c> if the input worker has marchline; otherwise, <c>false</c>.</returns>
    /// <param name="worker">Worker.</param>
    public bool HasMarchLine(Worker worker)
	{
		bool has_marchline=false;
		// A worker without a marchWorker is treated as having no march line. Otherwise this is a
		// linear scan that matches each line's job_id against the worker id.
		if(worker!=null && worker.marchWorker!=null && Instance.marchLineLib != null)
		{
			foreach(KeyValuePair<long,MarchLineVO> line in Instance.marchLineLib)
			{
				if(line.Value.job_id == worker.id)
				{
					has_marchline=true;
					break;
				}
			}
		}
		return has_marchline;
	}
	
	/// <summary>
	/// 是否是高等级区域
	/// </summary>
	public bool is_high_level_zone(int localX,int localY)
	{
		// Uses the same innermost square as level 5 in GetResourceBound.
		if((localX>=320 && localY>=320) &&( localX<480 && localY<480))
		{
			return true;
		}
		return false;	
	}
	
	/// <summary>
	/// 收集掉落物品物品
	/// </summary>
	/// <param name="dropItems">Drop items.</param>
	public void collectDropItems(int[][] dropItems)
	{
		if(beAttackMonsterMapCellVO != null)
		{
			// Returns without clearing beAttackMonsterMapCellVO when the cell is not found or lies
			// off screen.
			HexCell tile = MainGame.Instance.map.hexLayer.FindCell(beAttackMonsterMapCellVO.localX,beAttackMonsterMapCellVO.localY);
			
			if(tile == null)
				return;
			
			Camera cam=MainGame.Instance.map.hexLayer.curCamera;
			
			Vector3 pos=cam.WorldToScreenPoint(tile.transform.position);
			
			//不在可视范围内
			if(pos.x < -35 || pos.x > Screen.width + 35 || pos.y < -40 || pos.y > Screen.height + 40)
			{
				return;
			}			
			Vector3 convertPos=Utils.convert3D2NGUIPosition(tile.transform.position,cam);
			
			float gapX=0;			
			if(dropItems.Length>1)
			{
				gapX=139f*Utils.getChromeUIRootScale();
				// Centres the row of icons on the tile: the first icon moves left by half the
				// total spacing. Example: three items shift it by one gap, giving positions -gap,
				// 0 and +gap.
				convertPos.x=convertPos.x-(dropItems.Length-1)*0.5f*gapX;
			}
			int gameItemType=0;				
			string icon_path=null;
			Texture2D icon_tex=null;
			foreach(int[] item in dropItems)
			{				
				// The first element of each drop entry is used as the item id for the icon lookup.
				icon_path=ItemProxy.Instance.getGdsItemVO(item[0]).getIcoPath();					
				icon_tex=Resources.Load<Texture2D>(icon_path);					
				Utils.collectionItems(convertPos,icon_tex);					
				convertPos.x=convertPos.x+gapX;
			}			
			beAttackMonsterMapCellVO=null;
		}
	}
	
	public void RelocateCityRules(MapCellVO mapcell,bool isSameServer = true,bool showWarning = true)
	{
		int ItemID=0;
		// Item 20003 is preferred whenever the player holds it. Without it, item 20002 is used
		// only for a same-server move, and a cross-server move returns silently.
		if(ItemProxy.Instance.getPlayerItemVO(20003)!=null)
		{
			ItemID=20003;
		}
		else
		{
			if(!isSameServer)
			{
				return;
			}
			
			ItemID=20002;
		}
		// Blocked cells only show a notice. Ice cells ask for confirmation before the use-item
		// window opens. Other cells open it at once with the cell's local coordinates and a
		// trailing 0.
		Action callback=()=>{
			if(mapcell.IsBlock)
			{
				GKAlert.Show(I18n.T("alert.notice.not.teleport"),string.Empty,ALERT_LEVEL.NOTICE,2,string.Empty,null,null,string.Empty,NGUIText.Alignment.Center);
			}
			else if(mapcell.IsIce)
			{				
				GKAlert.Show(I18n.T("alert.warning.relocate.ice"),I18n.T("common.warning"),ALERT_LEVEL.WARNING,6,I18n.T("common.continue"),
				             ()=>{
								GetAndUseItemData useItemDataJS=new GetAndUseItemData(new int[]{ItemID},new int[]{mapcell.localX,mapcell.localY,0},string.Empty,null,null,null,showWarning);
								QuickWindow.instance.Show(QuickWindowType.getanduse_item_content,useItemDataJS);
					
							 }
							 ,()=>{return;},I18n.T("common.cancel"),NGUIText.Alignment.Center);
			}else
			{
				GetAndUseItemData useItemDataJS=new GetAndUseItemData(new int[]{ItemID},new int[]{mapcell.localX,mapcell.localY,0},string.Empty,null,null,null,showWarning);
				QuickWindow.instance.Show(QuickWindowType.getanduse_item_content,useItemDataJS);
			}
		};
		// Fogged cells need a confirmation first, so the callback then runs only from the alert's
		// confirm action.
		if(mapcell.IsFog)
		{
			GKAlert.Show(I18n.T("alert.notice.relocate.mapfog"),I18n.T("common.notice"),ALERT_LEVEL.NOTICE,6,I18n.T("common.confirm"),()=>{
				callback();
			},null,I18n.T("common.cancel"),NGUIText.Alignment.Center);
		}else
		{
			callback();
		}
	}
	
	public void SeedMap(List<ApiSceneObj> scene_objs,int kid)
	{
		if(scene_objs==null)
			return;
		List<MapCellVO> updateCell=new List<MapCellVO>();

		// March line objects are split out because they go to marchLineLib rather than to map
		// cells.
		List<ApiSceneObj> normal_scene_objs = scene_objs.FindAll( s => s.obj_type != (int)MapTypeConstants.MARCH_LINE);
		
		List<ApiSceneObj> marchLine_scene_objs = scene_objs.FindAll( s => s.obj_type == (int)MapTypeConstants.MARCH_LINE);

		foreach(ApiSceneObj scene_obj in normal_scene_objs)
		{			
			MapCellVO mapcell_json_info = new MapCellVO(scene_obj.x, scene_obj.y, kid);
			// Updates the existing MapVO cell for that world position instead of storing the
			// temporary cell built from the raw coordinates.
			MapCellVO cur_mapcell = MapVO.GetCell(mapcell_json_info.worldx, mapcell_json_info.worldy);
			
			cur_mapcell.Seed(scene_obj, kid);
			
			if(cur_mapcell.isMonster)
			{
				cur_mapcell.obj_typeid = scene_obj.obj_typeid;
				cur_mapcell.extraInfo.start_time=scene_obj.start_time;
				cur_mapcell.extraInfo.end_time=scene_obj.end_time;

				if(cur_mapcell.IsMapMerchant)
				{
					// Map merchants get int.MaxValue hp and are also seeded into the merchant
					// proxy, with their own status notification.
					cur_mapcell.extraInfo.hp=int.MaxValue;
					MapMerchantProxy.Instance.SeedMerchantVO(cur_mapcell.merchant);
					SendNotification(new UpdateMapNotication("update_merchant_status", cur_mapcell));
				}else
				{
					cur_mapcell.extraInfo.hp=scene_obj.hp;
				}
			}							
			updateCell.Add(cur_mapcell);
		}
		// March lines are seeded after all cells, and all changed cells then go out in one batched
		// notification, which is skipped when nothing changed.
		SeedMarchLines(marchLine_scene_objs,kid);
		
		if(updateCell.Count > 0)
			SendNotification(new UpdateMapNotication("update_map_data", updateCell));		
	}
	
	
	private void SeedMarchLines(List<ApiSceneObj> scene_objs,int kid)
	{
		if(scene_objs==null)
			return;
		
		foreach(ApiSceneObj scene_obj in scene_objs)
		{
			SeedMarchLine(scene_obj,kid);
		}
	}
	
	private void SeedMarchLine(ApiSceneObj scene_obj,int kid)
	{
		// Because of the early return, defensive lines never enter marchLineLib.
		if(scene_obj.job_id==-1 || scene_obj.obj_id==0)//这两种情况表示防守的行军线条，由于行军线条用job_id存着Worker的id，所以用job_id作为判断标识
			return;
		MarchLineVO marchLine;
		if(!marchLineLib.ContainsKey(scene_obj.obj_id))
		{
			marchLine=new MarchLineVO();
			marchLineLib[scene_obj.obj_id]=marchLine;
		}else
		{
			marchLine=marchLineLib[scene_obj.obj_id];
		}	
		marchLine.Seed(scene_obj,kid);
	}


	public void SeedSceneObjStates(Dictionary<string,object> receive)
	{
		if(receive==null)
			return;
		
		List<MapCellVO> updateCell=new List<MapCellVO>();
		
		// The x and y values are unboxed with a direct int cast, so they must arrive boxed as int;
		// other ids go through Convert.
		MapCellVO mapcell_json_info=new MapCellVO((int)receive["x"],(int)receive["y"],GKGameVO.kid);
		
		MapCellVO cur_mapcell = MapVO.GetCell(mapcell_json_info.worldx,mapcell_json_info.worldy);
		
		long obj_id=Convert.ToInt64(receive["obj_id"]);
		// Each key present in the message updates its matching field, and keys without a case are
		// ignored.
		if(cur_mapcell!=null && cur_mapcell.obj_id==obj_id)//貌似有可能出现不同的cur_mapcell，所以加多个条件判断   
		{
			foreach(KeyValuePair<string,object> d in receive)
			{
				switch(d.Key)
				{
				case "obj_type":
					cur_mapcell.obj_type=Convert.ToInt32(receive["obj_type"]);
					break;
				case "states":
					// A states value that is not an int array clears the list to null.
					if(receive["states"] is int[])
					{
						cur_mapcell.states=new List<int>(receive["states"] as int[]);
					}else
					{
						cur_mapcell.states=null;
					}
					break;
				case "hp":
					if(cur_mapcell.isMonster)
						cur_mapcell.extraInfo.hp=Convert.ToInt32(receive["hp"]);
					break;
				case "player_id":
					cur_mapcell.playerId=Convert.ToInt32(receive["player_id"]);
					break;	
				case "player_name":
					cur_mapcell.playerName=(string)receive["player_name"];
					break;
				case "level":
					cur_mapcell.level=Convert.ToInt32(receive["level"]);
					break;	
				case "alliance_id":
					cur_mapcell.alliance_id=Convert.ToInt64(receive["alliance_id"]);
					break;
				}
			}
			updateCell.Add(cur_mapcell);
		}
		// The notification is sent even when the cell did not match, in which case it carries an
		// empty list.
		SendNotification(new UpdateMapNotication("update_map_data", updateCell));		
	}
	
	public void SeedDeleteObj(ApiSceneObj scene_obj)
	{
		if(scene_obj.obj_type == (int)MapTypeConstants.MARCH_LINE)//行军线条
		{
			// The line is only queued here; UpdateMarchLines removes it and notifies listeners.
			if(marchLineLib.ContainsKey(scene_obj.obj_id))
			{
				marchLineDeleteLib.Add(scene_obj.obj_id,marchLineLib[scene_obj.obj_id]);
			}
		}
		else//地图块
		{
			List<MapCellVO> updateCell=new List<MapCellVO>();
			
			MapCellVO mapcell_json_info=new MapCellVO(scene_obj.x, scene_obj.y,GKGameVO.kid);
			
			MapCellVO cur_mapcell = MapVO.GetCell(mapcell_json_info.worldx,mapcell_json_info.worldy);
			if(cur_mapcell!=null)
			{
				#region  Monster map cell logic
				if(cur_mapcell.obj_type == (int)MapTypeConstants.MONSTER)
				{
					cur_mapcell.extraInfo.hp=scene_obj.hp;
					// A monster cell reverts to a normal tile when the reported hp is non-zero or
					// the cell is a map merchant; with hp 0 it keeps its monster type with the new
					// hp.
					if(cur_mapcell.extraInfo.hp != 0 
					   || cur_mapcell.IsMapMerchant) // 增加地图商人的处理
					{
						cur_mapcell.ToNormalTile();
					}
				}else
				{					
					cur_mapcell.ToNormalTile();
				}
				#endregion
				
				updateCell.Add(cur_mapcell);
			}
			
			SendNotification(new UpdateMapNotication("update_map_data", updateCell));	
		}
	}

	public void SeedSceneExtraInfo(ServerResponseTileInfo receive)
	{
		if(receive==null)
			return;
		
		List<MapCellVO> updateCell=new List<MapCellVO>();

		MapCellVO mapcell_info=new MapCellVO((int)receive.x,(int)receive.y,GKGameVO.kid);
		
		MapCellVO cur_mapcell = MapVO.GetCell(mapcell_info.worldx,mapcell_info.worldy);
		
		// Requires the stored cell to still hold the same object; otherwise nothing is copied and
		// an empty list is sent.
		if(cur_mapcell!=null&&cur_mapcell.obj_id==receive.obj_id)//貌似有可能出现不同的cur_mapcell，所以加多个条件判断   
		//今天发现obj_id等于0国王的城堡由于草图显示成资源地，导致了没找到cur_mapcell，所以这里加上 cur_mapcell.obj_id==receive.obj_id 来击破这个假象  
		{
			cur_mapcell.obj_type=receive.obj_type;
			cur_mapcell.playerId=receive.player_id;
			cur_mapcell.playerName=receive.player_name;
			cur_mapcell.extraInfo.total=receive.total;
			cur_mapcell.extraInfo.load=receive.load;
			cur_mapcell.extraInfo.speed=receive.speed;
			cur_mapcell.extraInfo.speed_base=receive.speed_base;
			cur_mapcell.extraInfo.start_time=receive.start_time;
			cur_mapcell.extraInfo.end_time=receive.end_time;
			cur_mapcell.extraInfo.troops=receive.troops;

			cur_mapcell.extraInfo.res_amount=receive.res_amount;
			cur_mapcell.extraInfo.res_amount_got=receive.res_amount_got;

			// The hp, attack time and streak level fields are copied only for monster cells.
			if(cur_mapcell.isMonster)
			{
				cur_mapcell.extraInfo.hp=receive.hp;
				cur_mapcell.extraInfo.attackTime=receive.attack_time;
				cur_mapcell.extraInfo.streakLevel=receive.streak_level;
			}
			updateCell.Add(cur_mapcell);
		}
		
		SendNotification(new UpdateMapNotication("update_map_data", updateCell));		
	}

	public void SeedHeroAttackStreakInfo(ServerResponseTileInfo receive)
	{
		if(receive == null)	return;

		MapCellVO mapcell= new MapCellVO((int)receive.x,(int)receive.y,GKGameVO.kid);
		
		MapCellVO cur_mapcell = MapVO.GetCell(mapcell.worldx,mapcell.worldy);

		// Updates the stored cell in place and sends no notification, so views refresh only on a
		// later update.
		if(cur_mapcell!=null&&cur_mapcell.obj_id==receive.obj_id)	
		{
			cur_mapcell.obj_type= receive.obj_type;
			if(cur_mapcell.isMonster)
			{
				cur_mapcell.extraInfo.attackTime= receive.attack_time;
				cur_mapcell.extraInfo.streakLevel= receive.streak_level;
			}
		}
	}
}
