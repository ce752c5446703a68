/*
 * Presents a monster attack report. ParseContent normalizes the JSON and deserializes it into a
 * private MonsterJson, and the getters turn that into localized titles, summaries, hit counts,
 * health ratios and a loot list. The monster name and avatar are looked up in GDSManager's
 * monsterGDS by typeid, which becomes 101 when no value was set. Item data for the loot comes from
 * ItemProxy.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace WelveLia
{
    public class MonsterContent:MessageContentVO
    {
        
        MonsterJson details;

        public MonsterContent()
        {
        }
            
		public override string msgIco
        { 
            get 
            { 
                return "Textures/msg/ico/ico_mail_monster"; 
            }
        }

        public override string SummaryTitle
        {
            get
            {
                return I18n.T("dialogs.message.monster.summarytitle");
            }
        }

		public override string summary
        {
            get
            {
                string tempStr = string.Empty;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param[ "level" ] = level;
				param[ "name" ] = monsterName;


				// Critical hits take precedence. Any critical hit gives the critical text, which
				// takes no level or name, even if the monster died. For example, critical_hits 2
				// with hp 0 still shows the critical text.
				if (isCriticalHit)
				{
					tempStr = I18n.T ("common.criticalmonster");
				}
				else 
				{
					if (isKilled)
					{
						tempStr = I18n.T("common.killmonster", param);
					}
					else
					{
						tempStr = I18n.T("common.attackmonster", param); 
					}
				}
                

                return tempStr;
            }
        }

		public override string title
		{
			get
			{
				string tempStr = string.Empty;
				Dictionary<string, object> param = new Dictionary<string, object>();
				param[ "level" ] = level;
				param[ "name" ] = monsterName;
				// Unlike summary, the title ignores critical hits and depends only on whether the
				// monster's health reached zero.
				if (isKilled)
				{
					tempStr = I18n.T ("dialogs.message.killmonster", param);
				}
				else
				{
					tempStr = I18n.T ("dialogs.message.attackmonster", param);
				}
				return tempStr;
			}
			set
			{
				base.title = value;
			}
		}

		bool isCriticalHit
		{
			get
			{
				return details.critical_hits > 0;
			}
		}

		bool isKilled
		{
			get
			{
				// Current health of zero or below counts as killed.
				return details.monster_hp_current <= 0;
			}
		}


		public string monsterName
		{
			get
			{
				return I18n.T ("monster.name." + GDSManager.Instance.monsterGDS [ details.typeid ].NAME);
			}
		}

		public bool hasDisappear
		{
			get
			{
				return false;
			}
		}

		public int xp
		{
			get
			{
				return details.exp;
			}
		}

		public int x
		{
			get
			{
				return  details.x;
			}
		}

		public int y
		{
			get
			{
				return  details.y;
			}
		}

		public string level
		{
			get
			{
				return details.monster_level.ToString();
			}
		}

		public int monsterLevel
		{
			get
			{
				return details.monster_level;
			}
		}

		public float percent
		{
			get
			{
				// Gives the damage of this attack as a fraction of maximum health; the 1f factor
				// forces float division. A delta of 250 against a max of 1000 gives 0.25, and a
				// zero maximum gives Infinity or NaN rather than an exception.
				return details.monster_hp_delta *1f/ details.monster_hp_max; 
			}

		}

		public float hppercent
		{
			get
			{
				// Remaining health as a fraction; current 750 of max 1000 gives 0.75.
				return details.monster_hp_current * 1f / details.monster_hp_max;
			}
		}

		public string normalHit
		{
			get
			{
				Dictionary<string, object> param = new Dictionary<string, object> ();
				param[ "num" ] = details.normal_hits;
				return I18n.T("common.attackmonster.normal", param);
			}
		}

		public string criticalHit
		{
			get
			{
				Dictionary<string, object> param = new Dictionary<string, object> ();
				param[ "num" ] = details.critical_hits;
				return I18n.T("common.attackmonster.critial", param);
			}
		}

		public List<RewardVO> rewardList
		{
			get
			{
				// A new list is built on each read. Each loot key is parsed as an int item id, and
				// ItemProxy supplies the icon, name and description while the dictionary value
				// becomes the count. Null loot yields an empty list.
				List<RewardVO> _rewards = new List<RewardVO> ();
				if (details.looted_items != null)
				{
					foreach (KeyValuePair<string, int> item in details.looted_items)
					{
						RewardVO rewardData = new RewardVO ();
						ItemVO itemvo = ItemProxy.Instance.getGdsItemVO (Convert.ToInt32 (item.Key));
						rewardData.item_ico = itemvo.getIcoPath ();
						rewardData.itemCount = item.Value;
						rewardData.itemName = itemvo.name;
						rewardData.itemDesc = itemvo.desc;
						rewardData.item = itemvo;
						_rewards.Add (rewardData);
					}
				}
				return _rewards;

			}
		}

		public bool hasLoot
		{
			get
			{
				return details.looted_items != null && details.looted_items .Count>0;
			}
		}

		public int ico
		{
			get
			{
				return GDSManager.Instance.monsterGDS [ details.typeid ].AVATAR;
			}
		}

		public string attackBuff
		{
			get
			{
				// An attack_bonus of 15 gives "+15% " followed by the localized attack label.
				return "+" + details.attack_bonus + "% " + I18n.T( "common.attack");
			}
		}

		public string attack
		{
			get
			{
				return I18n.T( "common.streaklevel") + details.streak_level;
			}
		}

		public string resType
		{
			get
			{
				return string.Empty;
			}
		}

		public string PlayerName
		{
			get
			{
				string str = string.Empty;
				// An empty player_name means the local player's own name is shown, bracketed with
				// their alliance tag when they have an alliance.
				if (string.IsNullOrEmpty(details.player_name))
				{
					if (AllianceProxy.Instance.alliance != null)
					{
						str = Utils.AddBrackets(AllianceProxy.Instance.alliance.tag, PlayerProxy.Instance.Name);
					}
					else
					{
						str = PlayerProxy.Instance.Name;
					}
				}
				else
				{
					str = Utils.AddBrackets(details.alliance_tag, details.player_name);
				}

				return str;
			}
		}


        protected override void ParseContent(string content)
        {
            // Every "[]" becomes "{}" before deserializing, so an empty looted_items array arrives
            // as an empty dictionary rather than failing to bind.
            content = content.Replace("[]", "{}");
            details = JsonFx.Json.JsonReader.Deserialize<MonsterJson>(content);
        }

        class MonsterJson
        {
            public int x;
			public int y;
			private int _typeid = -1;
			public string player_name;
			public string alliance_tag;

            public int monster_level;
			public int monster_hp_max;
			public int monster_hp_delta;
			public int monster_hp_current;
			public int normal_hits;
			public int critical_hits;
			public int streak_level;
			public int attack_bonus;//连杀buff

            public int exp;
			public int done_time;
            public Dictionary<string, int> looted_items;
			/// <summary>
			/// -1 is the unset marker. Reading while it holds -1 stores and returns 101, so the
			/// fallback also applies when -1 is assigned explicitly.
			/// </summary>
			public int typeid
			{
				get
				{
					if (_typeid == -1)
					{
						_typeid = 101;
					}
					return _typeid;
				}
				set
				{
					_typeid = value;
				}
			}
        }
    }
}
