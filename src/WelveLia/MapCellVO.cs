/*
 * Models one map cell: its terrain type, the scene object on it (seeded from a server
 * ApiSceneObj), its owner and alliance, and gathering or march figures. Coordinates are stored
 * local to a kingdom. worldx and worldy add that kingdom's offset, which is fetched from
 * ServerProxy whenever kid is set, so the two-argument constructor, Seed or UpdateMapCoord must
 * run before world coordinates are read. Most queries are computed on each read, either by
 * comparing obj_type, playerId or alliance_id with constants and with the current player from
 * PlayerProxy, or by looking terrain and decoration types up in MapConstants sets. An obj_type of
 * -1 marks an empty cell, and ToNormalTile resets the object fields to that state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GKServer;
using SELSAVIO.I18N;

namespace WelveLia
{
	public class MapCellVO : WelveLiaVO
	{
		/// <summary>
		/// Keyed by terrain type; isTile treats a cell as plain tile only when the value is 0. A
		/// type missing from this table is not treated as a plain tile.
		/// </summary>
		public static Dictionary<int , int> MAPTILE = new Dictionary<int, int>()
		{
			 {1,0 },
			 {2,1 },
			 {3,0 },
			 {4,1 },
			 {5,1 }
		};

		/// <summary>
		/// The five resource object types that isResource checks obj_type against.
		/// </summary>
		public static List<int> MAPRESOURCES = new List<int>()
		{
			(int)MapTypeConstants.GOLD,
			(int)MapTypeConstants.ORE,
			(int)MapTypeConstants.STONE,
			(int)MapTypeConstants.WOOD,
			(int)MapTypeConstants.FOOD
		};

		public int kid;
		public int type;
		public long obj_id;
		/// <summary>
		/// -1 means no object is on the cell; IsEmpty, isTile, objTypeName and Clear test for it.
		/// </summary>
		public int obj_type = -1;
		public int obj_typeid = -1;
		public int localX;
		public int localY;
		public int level;
		public int city_level;
		public List<int> states;
		public Vector3 worldPos;
		/// <summary>
		/// Gathering and march figures for the cell; Seed does not fill any of them.
		/// </summary>
		public class ExtraInfo{
			public ExtraInfo() 
			{
			}

			public int total;
			public int load;
			public int speed;
			public int speed_base;
			public int start_time;
			public int end_time;

			public Dictionary<string, int> troops;
			public int hp;
			public int attackTime;
			public int streakLevel; 

			//采集相关信息
			public int res_amount;
			public int res_amount_got;
			/// <summary>
			/// Remaining amount plus amount already taken; for example, 600 + 400 gives 1000.
			/// </summary>
			public int res_total{
				get{
					return this.res_amount + this.res_amount_got;
				}
			}

			//行进相关信息
			public int duration{
				get{
					return this.end_time - this.start_time;
				}
			}

			/// <summary>
			/// When troops are present, the amount gathered so far is subtracted, which MarchProxy
			/// derives from speed and start_time; for example, total 1000 with 300 gathered gives
			/// 700. With no troops, the whole total is returned.
			/// </summary>
			public int leftRes{
				get{
					int retValue = total;
					if (troops != null && troops.Count > 0){
						retValue = total - haveGethed;
					}
					return retValue;
				}
			}

			int haveGethed{
				get{
					return MarchProxy.Instance.GetGethed(speed, start_time);
				}
			}

		}

		public ExtraInfo extraInfo = new ExtraInfo();
		public MapCellVO()
		{
		}

		public MapCellVO(int localX,int localY, int kid)
		{
			this.kid = kid;
			// The kingdom offset is cached here for worldx and worldy.
			offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
			this.localX = localX;
			this.localY = localY;
		}

		private string _playerName;
		public string playerName{
			get{
				// The current player's own cell shows the localized castle name instead of the
				// stored name.
				if(playerId == PlayerProxy.Instance.playerId)
				{
					return I18n.T("common.mycastle");
				}
				else
				{
					return _playerName;
				}
			}
			set{
				_playerName = value;
			}
		}

		public int playerId;
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		public MapMerchantVO merchant;


		public void Seed(ApiSceneObj obj, int kid)
		{
			this.kid = kid;
			offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
			obj_id = obj.obj_id;
			obj_type = obj.obj_type;
			obj_typeid = obj.obj_typeid;
			localX = obj.x;
			localY = obj.y;
			playerId = obj.player_id;
			playerName = obj.player_name;
			level = obj.level;
			city_level = obj.city_level;
			states = obj.states;
			alliance_id = obj.alliance_id;
			alliance_name = obj.alliance_name;
			alliance_tag = obj.alliance_tag;
			alliance_icon = obj.alliance_icon;
			// IsMapMerchant reads obj_type and obj_typeid, so it has to come after they are copied
			// above. A cell that is not a merchant drops any earlier merchant.
			if(this.IsMapMerchant)
			{
				merchant = new MapMerchantVO();
				merchant.id = obj.gen_id;
				merchant.coc_id = obj.coc_id;
				merchant.obj_id = obj_id;
				merchant.status = (MapMerchantStatus)obj.status;
				merchant.buyRadius = obj.buy_radius;
				merchant.startTime = obj.start_time;
				merchant.endTime = obj.end_time;
			}
			else
			{
				merchant = null;
			}
		}


		private MapCoord offsetCoord;
		public void UpdateMapCoord(int kid)
		{
			this.kid = kid;
			offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid(kid);
		}

		public bool IsFog{
			get{
				return !IsView;
			}
		}

		public bool IsView{
			get{
				return MapFogProxy.Instance.IsView(this);
			}
		}

		public int worldx{
			get{
				return localX + offsetCoord.x;
			}
		}

		public int worldy{
			get{
				return localY + offsetCoord.y;
			}
		}

		public bool IsEmpty{
			get{
				return obj_type == -1;
			}
		}

		public bool IsMarching{
			get;
			set;
		}

		public bool IsPlayerMarch{
			get;
			set;
		}

		/// <summary>
		/// Tests for non-zero, while OccupyPlayer tests for greater than zero, so a negative
		/// playerId counts here but not there.
		/// </summary>
		public bool IsOccupy{
			get{
				return playerId != 0;
			}
		}

		public bool isCity{
			get{
				return obj_type == (int)MapTypeConstants.CITY;
			}
		}

		public bool isTile{
			get{
				int tileValue;
				// Example: an empty cell of type 1 or 3 is a tile, but type 2 is not.
				return (obj_type == -1) && MAPTILE.TryGetValue(type, out tileValue) && (tileValue == 0);
			}
		}

		public bool IsBlock{
			//获取当前位置的类型。返回true代表不可穿越，false代表可以穿越
			get{
				// Stone is judged from the decoration layer, while lake and fire are judged from
				// the terrain type.
				return this.IsStore || IsLake || MapConstants.IsFire(this.type);
			}
		}

		public bool IsLake{
			get{
				// The water, snow and sand checks use only the thousands part of the type, so type
				// 3012 is looked up as 3.
				int tempType = this.type / 1000;
				return MapConstants.watertypes.Contains(tempType);
			}
		}

		public bool IsStore{
			get{
				var tempType = this.dectype;
				// Decoration types above 100 are reduced to their hundreds part, so 512 becomes 5;
				// types of 100 or less are used as they are.
				tempType = tempType > 100 ? tempType / 100 : tempType;
				return MapConstants.stonetypes.Contains(tempType);
			}
		}

		public bool IsTree{
			get{
				return MapConstants.treeTypes.Contains(this.dectype);
			}
		}

		public bool IsGrass{
			get{
				return MapConstants.grassTypes.Contains(this.type);
			}
		}

		public bool IsSnow{
			get{
				int tempType = this.type / 1000;
				return MapConstants.snowTypes.Contains(tempType);
			}
		}

		public bool IsSand{
			get{
				int tempType = this.type / 1000;
				return MapConstants.sandTypes.Contains(tempType);
			}
		}

		public bool IsIce{
			get{
				return MapConstants.IsIce(type);
			}
		}

		public bool IsFire{
			get{
				return MapConstants.IsFire(this.type);
			}
		}

		public bool isResource{
			get{
				return MAPRESOURCES.Contains(this.obj_type);
			}
		}

		public bool isMonster{
			get{
				return obj_type == (int)MapTypeConstants.MONSTER;
			}
		}

		public bool OccupyPlayer{
			get{
				return playerId > 0;
			}
		}

		public bool IsByOtherPlayerOccupy{
			get{
				return IsOccupy && playerId != PlayerProxy.Instance.playerId;
			}
		}

		public bool IsBySelfOccupy{
			get{
				return IsOccupy && playerId == PlayerProxy.Instance.playerId;
			}
		}

		public bool IsSameAlliance{
			get{
				// Requires the player to be in an alliance, so a cell with alliance_id 0 never
				// matches.
				return PlayerProxy.Instance.allianceID > 0 && PlayerProxy.Instance.allianceID == alliance_id;
			}
		}

		public bool HaveAlliance{
			get{
				return alliance_id > 0;
			}
		}

		public string objTypeName{
			get{
				string result = string.Empty;
				if(obj_type != -1)
				{
					result = I18n.T("common." + ((MapTypeConstants)obj_type).ToString().ToLower() + ".name");
				}
				return result;
			}
		}

		/// <summary>
		/// A city reports its own level; any other object reports city_level.
		/// </summary>
		public int soutLevel{
			get{
				if(obj_type == (int)MapTypeConstants.CITY)
				{
					return level;
				}else
				{
					return city_level;
				}
			}
		}

		public bool IsFogTower{
			get{
				if(obj_type == (int)MapTypeConstants.MONSTER)
				{
					return MonsterProxy.Instance.isFogTower(this.obj_typeid);
				}
				return false;
			}
		}

		//是否是地图商人的驻地
		public bool IsMapMerchant{
			get{
				if(obj_type == (int)MapTypeConstants.MONSTER)
				{
					return MonsterProxy.Instance.isMapMerchant(this.obj_typeid);
				}
				return false;
			}
		}

		public bool isSelfTower{
			get{
				if(IsFogTower && playerId == PlayerProxy.Instance.playerId)
				{
					return true;
				}
				return false;
			}
		}

		public string objTypeSpriteName{
			get{
				string result = string.Empty;
				switch((MapTypeConstants)obj_type)
				{
				case MapTypeConstants.FOOD:
					result = "ico_food";
					break;
				case MapTypeConstants.WOOD:
					result = "ico_wood";
					break;
				case MapTypeConstants.STONE:
					result = "ico_stone";
					break;
				case MapTypeConstants.ORE:
					result = "ico_ore";
					break;
				case MapTypeConstants.GOLD:
					result = "ico_gold";
					break;
				}
				return result;
			}
		}

		public int dectype{
			get{
				// Looked up by local coordinates, which GetDecType normalizes again.
				return MapProxy.Instance.MapVO.GetDecType(localX, localY);
			}
		}

		public Color FogColor{
			get{
				return MapFogProxy.Instance.GetFogColor(this.localX, this.localY);
			}
		}

		public int Distance(int xCoord, int yCoord)
		{
			// Measured between local coordinates, without the kingdom offset.
			MapCoord coord = new MapCoord(localX, localY);
			MapCoord targetCoord = new MapCoord(xCoord, yCoord);
			return coord.Distance(targetCoord);
		}

		/// <summary>
		/// Only a cell holding an object is reset. Its kingdom is set to 1 before the object fields
		/// are cleared.
		/// </summary>
		public void Clear()
		{
			if (obj_type!= -1) 
			{
				this.UpdateMapCoord(1);
				ToNormalTile();
			}

		}

		/// <summary>
		/// Leaves terrain type, coordinates, city_level, the alliance fields and merchant
		/// untouched.
		/// </summary>
		public void ToNormalTile()
		{

			obj_id = 0;
			obj_type = -1;
			obj_typeid = -1;
			level = -1;
			playerName = string.Empty;
			playerId = 0;
			states = null;
			worldPos = Vector3.zero;


		}

		/// <summary>
		/// Only terrain, object id and type, local position and level are compared.
		/// </summary>
		public override bool Equals (object obj)
		{
			bool isEqual = false;

			if (obj is MapCellVO) {
				MapCellVO cell = obj as MapCellVO;
				isEqual = (cell.type == this.type)
					&& (cell.obj_id == this.obj_id)
					&& (cell.obj_type == this.obj_type)
					&& (cell.localX == this.localX)
					&& (cell.localY == this.localY)
					&& (cell.level == this.level);
				//state and ownerName comparison are not implemented.
			}

			return isEqual;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Only an empty cell or a march object can count, and then only when playerId is non-zero.
		/// </summary>
		public bool isOccupyTile()
		{
			if (obj_type == -1 || obj_type == (int)MapTypeConstants.MARCH)
			{
				return IsOccupy;
			}
			return false;
		}


	}
}
