/*
 * Holds one march line seeded from a server ApiSceneObj: the marching player and alliance, the
 * target, the start, corner and end points, the troops, speed and timing. Points are stored local
 * to a kingdom. The world-coordinate properties add the offset that Seed caches from ServerProxy,
 * so Seed must run before they are read. Relation checks compare the march's player and alliance
 * ids with the current player from PlayerProxy. Timing queries compare start_time and end_time
 * with Settings.ServerTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GKServer;

namespace WelveLia
{
	public class MarchLineVO : WelveLiaVO
	{
		public int kid;
		public int obj_type;
		public long obj_id;
		public long job_id;

		public int player_id;
		public string player_name;

		public int start_time;
		public int end_time;

		public int startX;
		public int startY;
		private int _cornerX;
		private int _cornerY;
		public int endX;
		public int endY;

		public Dictionary<string, int> troops;

		/// <summary>
		/// Used in place of march_type while a march is returning, so a returning attack or scout
		/// still counts as one.
		/// </summary>
		public int last_march_type;
		public int march_type;

		public int target_objtype;
		public int target_objtypeid;
		public long target_objid;

		public int target_player_id;
		public string target_player_name;

		public long target_alliance_id;
		public string target_alliance_name;
		public string target_alliance_tag;
		public string target_alliance_icon;

		public float speed_x;
		public float speed_y;
		public int speed_t;

		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		public int avatar;

		public MarchLineVO()
		{
		}

		public int cornerX{
			get{
				return _cornerX;
			}
			set{
				_cornerX = value;
			}
		}

		public int cornerY{
			get{
				return _cornerY;
			}
			set{
				_cornerY = value;
			}
		}

		/// <summary>
		/// kid and the offset are set first; the remaining fields are copied one to one, with
		/// player_avatar stored as avatar.
		/// </summary>
		public void Seed(ApiSceneObj scene_obj, int kid)
		{
			this.kid = kid;
			offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid (kid);

			this.obj_id = scene_obj.obj_id;
			this.obj_type = scene_obj.obj_type;
			this.job_id = scene_obj.job_id;
			this.player_id = scene_obj.player_id;
			this.player_name = scene_obj.player_name;
			this.start_time = scene_obj.start_time;
			this.end_time = scene_obj.end_time;
			this.startX = scene_obj.start_x;
			this.startY = scene_obj.start_y;
			this.cornerX = scene_obj.corner_x;
			this.cornerY = scene_obj.corner_y;
			this.endX = scene_obj.end_x;
			this.endY = scene_obj.end_y;

			this.last_march_type = scene_obj.last_march_type;
			this.march_type = scene_obj.march_type;

			this.target_objid = scene_obj.target_objid;
			this.target_objtype = scene_obj.target_objtype;
			this.target_objtypeid = scene_obj.target_objtypeid;
			this.target_player_id = scene_obj.target_player_id;
			this.target_player_name = scene_obj.target_player_name;
			this.target_alliance_id = scene_obj.target_alliance_id;
			this.target_alliance_name = scene_obj.target_alliance_name;
			this.target_alliance_tag = scene_obj.target_alliance_tag;
			this.target_alliance_icon = scene_obj.target_alliance_icon;

			this.troops = scene_obj.troops;

			this.speed_x = scene_obj.speed_x;
			this.speed_y = scene_obj.speed_y;
			this.speed_t = scene_obj.speed_t;

			this.alliance_id = scene_obj.alliance_id;
			this.alliance_name = scene_obj.alliance_name;
			this.alliance_tag = scene_obj.alliance_tag;
			this.alliance_icon = scene_obj.alliance_icon;
			this.avatar = scene_obj.player_avatar;

		}

		private  MapCoord offsetCoord;

		public int startWorldX{
			get{
				return startX + offsetCoord.x;
			}
		}

		public int startWorldY{
			get{
				return startY + offsetCoord.y;
			}
		}

		public int cornerWorldX{
			get{
				return cornerX + offsetCoord.x;
			}
		}

		public int cornerWorldY{
			get{
				return cornerY + offsetCoord.y;
			}
		}

		public int endWorldX{
			get{
				return endX + offsetCoord.x;
			}
		}

		public int endWorldY{
			get{
				return endY + offsetCoord.y;
			}
		}

		/// <summary>
		/// The kingdom offset is added to the speed values just as it is to the points.
		/// </summary>
		public float speedWorldX{
			get{
				return speed_x + offsetCoord.x;
			}
		}

		public float speedWorldY{
			get{
				return speed_y + offsetCoord.y;
			}
		}

		public bool self{
			get{
				return player_id == PlayerProxy.Instance.playerId;
			}
		}
		public bool isSameAlliance{
			get{
				return PlayerProxy.Instance.allianceID > 0 && PlayerProxy.Instance.allianceID == alliance_id;
			}
		}

		public bool attackSelf{
			get{
				// True only when another player's attack or scout march targets the current
				// player.
				return !self && target_player_id == PlayerProxy.Instance.playerId && (IsAttackType || IsSpyType);
			}
		}

		public bool attackAlliance{
			get{
				// Excludes marches from the player's own alliance and requires the player to be in
				// an alliance, so a target_alliance_id of 0 never matches.
				return !self && !isSameAlliance && PlayerProxy.Instance.allianceID > 0 && target_alliance_id == PlayerProxy.Instance.allianceID && (IsAttackType || IsSpyType);
			}
		}

		private bool IsSpyType{
			get{
				MarchSubType march_type = (MarchSubType)this.march_type;
				// A returning march is judged by its previous type.
				if(march_type == MarchSubType.BACK)
				{
					march_type = (MarchSubType)last_march_type;
				}
				return march_type == MarchSubType.SPY;
			}
		}

		private bool IsAttackType{
			get{
				MarchSubType march_type = (MarchSubType)this.march_type;
				if(march_type == MarchSubType.BACK)
				{
					march_type = (MarchSubType)last_march_type;
				}
				return march_type == MarchSubType.ATTACK || march_type == MarchSubType.RALLY_ATTACK_MASTER || march_type == MarchSubType.RALLY_ATTACK_SLAVE || march_type == MarchSubType.RALLY_ATTACK_DONE;
			}
		}

		public float RemainingTime()
		{
			// Clamped to 0..duration. For example, start 100, end 160 and server time 130 give 30;
			// before the start it stays at 60.
			return Mathf.Max(0, Mathf.Min(duration, end_time - Settings.ServerTime));
		}

		/// <summary>
		/// Seconds from start to end; zero or negative when end_time is not after start_time.
		/// </summary>
		public int duration { get{ return end_time - start_time; } }

		public bool IsComplete() 
		{
			// The comparison is strict, so at exactly end_time the march is not yet complete.
			return Settings.ServerTime > end_time;
		}

		public static int MarchTime(int length, float Speed = 10f)
		{
			// Length times SECONDS_BASE_PER_TILE divided by Speed, rounded down; the default speed
			// of 10 gives a tenth of the base time per tile.
			return Mathf.FloorToInt(length * MarchConstants.SECONDS_BASE_PER_TILE * 1f / Speed );
		}

		/// <summary>
		/// Same clamp as RemainingTime, returned as an int.
		/// </summary>
		public int Lefttime { get{ return Mathf.Max(0, Mathf.Min(duration, end_time - Settings.ServerTime)); } }

		/// <summary>
		/// Example: start 100, end 200 and server time 150 give 50. Only the upper end is capped,
		/// so before start_time the value is negative.
		/// </summary>
		public float Progress { 
			get { 
				if (IsComplete () || duration <= 0)
					return 100;
				// A percentage from 0 to 100, not a 0..1 fraction, and the completed case
				// returns 100. A march with no duration counts as complete.
				return (Settings.ServerTime - start_time) * 100f / duration; } }

	}
}
