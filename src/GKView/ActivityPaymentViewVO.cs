/*
 * View-side types for the payment activity. Activity_PaymentDemandVO turns a numeric demand type
 * plus an id and a count into a localized sentence through I18n.T. Activity_PaymentRewardViewVO
 * localizes the rank label for one block of rewards. Both compute their text from plain fields on
 * every read, so the result follows the current field values with no caching.
 */
using System.Collections.Generic;
using JsonFx;
using SELSAVIO.I18N;
namespace GKView {
	/// <summary>
	/// Same fields as the server alliance point row, plus alliance_tag.
	/// </summary>
	public class Activity_PaymentAlliancePointVO {
		public int order;
		public int player_id;
		public string player_name;
		public int point;
		public string alliance_tag;
	}

	public class Activity_PaymentDemandVO {
		public int type;
		public int id;
		public int count;
		public int point;

		/// <summary>
		/// Casts type to ACTIVITY_DEMAND_TYPE and picks one localization key. Troop and trap
		/// demands pass count as num and id as name. Research, building, wish, quest and VIP
		/// demands pass only num, and monster demands pass only name. KING_WAR, and any value not
		/// listed, leave the empty string.
		/// </summary>
		public string desc {
			get {
				var tmp = string.Empty;
				switch ((ACTIVITY_DEMAND_TYPE)type) {
				case ACTIVITY_DEMAND_TYPE.KILL_TROOPS:
					tmp = I18n.T ("event.demande.kill.troops", new Dictionary<string, object> { { "num", count }, { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.DESTORY_TRAPS:
					tmp = I18n.T ("event.demande.destory.traps", new Dictionary<string, object> { { "num", count }, { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.TRAIN_TROOPS:
					tmp = I18n.T ("event.demande.train.troops", new Dictionary<string, object> { { "num", count }, { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.MAKE_TRAPS:
					tmp = I18n.T ("event.demande.make.traps", new Dictionary<string, object> { { "num", count }, { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.TREAT_TROOPS:
					tmp = I18n.T ("event.demande.treat.troops", new Dictionary<string, object> { { "num", count }, { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.REAEARCH_TECHNOLOGY:
					tmp = I18n.T ("event.demande.research.technology", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.BUILD_AND_UPGRADE:
					tmp = I18n.T ("event.demande.build.and.upgrade", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.ACQUIRE_RESOURCE:
					// Here id is a resource type, so it is converted to its display name first,
					// unlike the troop cases, which pass the raw id.
					tmp = I18n.T ("event.demande.acquire.resource", new Dictionary<string, object> { { "name", Utils.getResourceTypeName (id) }, { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.USE_SPEED_ITEM:
					// The only case that passes null instead of a parameter dictionary.
					tmp = I18n.T ("event.demande.use.speeditems", null);
					break;
				case ACTIVITY_DEMAND_TYPE.ATTACK_MONSTERS:
					tmp = I18n.T ("event.demande.attack.monsters", new Dictionary<string, object> { { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.KILL_MONSTERS:
					tmp = I18n.T ("event.demande.attack.kill.monsters", new Dictionary<string, object> { { "name", id } });
					break;
				case ACTIVITY_DEMAND_TYPE.KING_WAR:
					break;
				case ACTIVITY_DEMAND_TYPE.MERCHANT:
					tmp = I18n.T ("event.demande.merchant", new Dictionary<string, object> { { "name", Utils.getResourceTypeName (id) }, { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.FREE_WISH:
					tmp = I18n.T ("event.demande.freewish", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.GOLD_WISH:
					tmp = I18n.T ("event.demande.goldwish", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.TIME_QUEST:
					tmp = I18n.T ("event.demande.timequest", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.ACTIVE_TIP:
					tmp = I18n.T ("event.demande.activevip", new Dictionary<string, object> { { "num", count } });
					break;
				case ACTIVITY_DEMAND_TYPE.MORE_VIP:
					tmp = I18n.T ("event.demande.morevip", new Dictionary<string, object> { { "num", count } });
					break;
				}
				return tmp;
			}
		}
	}

	public class Activity_PaymentRewardViewVO {
		public int[][] rewards;
		public string notice;

		/// <summary>
		/// Localizes the rank label held in notice, such as "1" or "11~25" from order_view_rewards,
		/// under the number parameter.
		/// </summary>
		public string number {
			get {
				return I18n.T ("event.rewardlist.number", new Dictionary<string, object> { { "number", notice } });
			}
		}
	}
}
