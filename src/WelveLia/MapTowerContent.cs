/*
 * Turns a map tower report into mail content for two message kinds, attacked and destroyed, and
 * uses the inherited type field to pick the JSON shape. ParseContent fills either attackJson or
 * destroyJson. The coordinate, title, subtitle and description getters then branch on msgType the
 * same way, so each reads only the object that was filled. For attack reports, resource_types and
 * getGathered_amountByType expose the gathered resources by checking the same four amount fields.
 * All display text comes from I18n keys, and some keys take named parameters.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace WelveLia
{
	public class MapTowerContent : MessageContentVO
	{
		List<ItemVO> _items;

		MapAttackedTowerJson attackJson;

		MapDestroyedTowerJson destroyJson;

		public MapTowerContent ()
		{
		}

		/// <summary>
		/// SummaryTitle and summary return title and subTitle, so the list row shows the same
		/// localized text as the detail view.
		/// </summary>
		public override string SummaryTitle {
			get { return title;	}
		}

		public override string summary {
			get { return subTitle; }
		}

		public override string msgIco {
			get 
			{ 
				return "Textures/msg/ico/ico_mail_gether"; 
			}
		}

		public int x
		{
			// Any type other than the attacked constant, including the destroyed one, reads its
			// coordinate from destroyJson; y below does the same.
			get
			{
				if (msgType == (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					return attackJson.x;
				}
				else
				{
					return destroyJson.x;
				}
			}
		}

		public int y
		{
			get
			{
				if (msgType == (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					return attackJson.y;
				}
				else
				{
					return destroyJson.y;
				}
			}
		}

		public long msgType
		{
			get
			{
				return type;
			}
		}

		public override string title
		{
			get
			{
				if (msgType == (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					return I18n.T ("common.viewtowerattacked");
				}
				else
				{
					return I18n.T ("common.viewtowerdestory");
				}
			}

			set
			{
				base.title = value;
			}
		}

		public string subTitle
		{
			get
			{
				if (msgType == (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					// Only a destroyed value of exactly 1 gives the destroy wording. Any other
					// value, such as 0 or 2, gives the attack wording.
					if (attackJson.destroyed == 1)
					{
						return I18n.T ("common.destorytowerget");
					}
					else
					{
						return I18n.T ("common.attacktowerget");
					}
				}
				else
				{
					// A positive att_player_id selects the text for a tower brought down by a
					// player. Zero or below selects the other key.
					if (destroyJson.att_player_id > 0)
					{
						return I18n.T ("common.towerbedestoryed");
					}
					else
					{
						return I18n.T ("common.towerarrivedtime");
					}
				}
			}
		}

		public string getResIcoByType(MapTypeConstants resource_type)
		{
			return ResourceManager.Instance.GetMapResourceIco (resource_type);
		}

		public string getResDescByType(MapTypeConstants resource_type)
		{
            // The key comes from the enum name in lower case; for example, MapTypeConstants.FOOD
            // gives "common.food.name".
            string key1 = "common." + resource_type.ToString().ToLower() + ".name";
			return I18n.T (key1);
		}

		public string resDesc
		{
			get
			{
				Dictionary<string, object> param = new Dictionary<string, object> ();
				// view_radius is passed to the localized text under the parameter name "count".
				param[ "count" ] = destroyJson.view_radius;
				return I18n.T ("common.lostview", param);
			}
		}


		public string desc
		{
			get
			{
				// Attacked reports describe the stamina spent. Destroyed reports show the
				// attacker's level only when it is positive, and otherwise return an empty string.
				Dictionary<string, object> param = new Dictionary<string, object> ();
				// attackTower
				if (msgType == (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					param [ "power" ] = attackJson.stamina;
					return I18n.T ("common.costpower", param);
				}

				if (destroyJson.att_player_level > 0)
				{
					param[ "level" ] = destroyJson.att_player_level;
					return I18n.T ("common.herolevel", param);
				}
				return string.Empty;
				
			}
		}

		public int getGathered_amountByType(MapTypeConstants resource_type)
		{
			// Amounts of zero or below report 0, as does any resource type outside the four cases;
			// an attackJson.wood of -5 gives 0.
			int gathered_amount = 0;
			switch (resource_type)
			{
			case MapTypeConstants.FOOD:
				if (attackJson.food > 0)
				{
					gathered_amount = attackJson.food;
				}
				break;
			case MapTypeConstants.WOOD:
				if (attackJson.wood > 0)
				{
					gathered_amount = attackJson.wood;
				}
				break;
			case MapTypeConstants.STONE:
				if (attackJson.stone > 0)
				{
					gathered_amount = attackJson.stone;
				}
				break;
			case MapTypeConstants.ORE:
				if (attackJson.ore > 0)
				{
					gathered_amount = attackJson.ore;
				}
				break;
			}
			return gathered_amount;
		}

		public List<MapTypeConstants> resource_types
		{
			get
			{
				// Types are added in the fixed order FOOD, WOOD, STONE, ORE, skipping any amount
				// of zero or below. With food 0, wood 120, stone 0 and ore 30, the result is
				// [WOOD, ORE]. Non-attack messages get an empty list.
				List<MapTypeConstants> resTypes = new List<MapTypeConstants> ();
				if (msgType != (long)MESSAGE.MSG_TOWER_ATTACKED)
				{
					return resTypes;
				}
				if (attackJson.food > 0)
				{
					resTypes.Add (MapTypeConstants.FOOD);
				}
				if (attackJson.wood > 0)
				{
					resTypes.Add (MapTypeConstants.WOOD);
				}
				if (attackJson.stone > 0)
				{
					resTypes.Add (MapTypeConstants.STONE);
				}
				if (attackJson.ore > 0)
				{
					resTypes.Add (MapTypeConstants.ORE);
				}
				return resTypes;
			}
		}


		protected override void ParseContent(string content)
		{
			// This reads the inherited type, so type has to hold its value before the content
			// setter runs. While type is still 0, the text is parsed as a destroyed-tower payload.
			if (type == (long)MESSAGE.MSG_TOWER_ATTACKED)
			{
				attackJson = JsonFx.Json.JsonReader.Deserialize<MapAttackedTowerJson> (content);
			}
			else
			{
				destroyJson = JsonFx.Json.JsonReader.Deserialize<MapDestroyedTowerJson> (content);
			}
		}


		/// <summary>
		/// 消息类型MSG_TOWER_ATTACKED，标题：途经迷雾城一塔，攻塔一次，获得以下资源：
		/// </summary>
		class MapAttackedTowerJson
		{
			public int x;//目标迷雾城格子X坐标
			public int y;//目标迷雾城格子Y坐标
			public int stamina;//消耗体力
			public int destroyed;
			public int food;
			public int wood;
			public int stone;
			public int ore;
			public int done_time;
		}

		class MapDestroyedTowerJson 
		{
			public int x;//目标迷雾城格子X坐标
			public int y;//目标迷雾城格子Y坐标
			public int att_player_id;//如果此id>0：此消息内容需要包含：被[玩家名]完全击毁
			public int att_player_level;
			public int view_radius;
			public int done_time;
		}



	
	}
}
