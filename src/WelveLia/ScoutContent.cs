/*
 * Turns a scout report message's JSON into values for display. ParseContent rewrites the text and
 * deserializes it into ScoutJson, and every getter reads details, so ParseContent must run before
 * any of them. A succ of exactly 1 selects the success titles and text, and any other value
 * selects the failure ones. Reinforcement data stays as loosely typed object lists until it is
 * asked for: GetReinforcePlayers gives each entry its list position, and
 * GetReinforceTroopsByPlayerId takes that position to find the matching entry in
 * reinforce_troops_list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.I18N;
using JsonFx.Json;
using UnityEngine;

namespace WelveLia
{
	public class ScoutContent : MessageContentVO
	{
        #region struct

        /// <summary>
        /// Field names must match the JSON keys, because JsonReader maps them by name.
        /// </summary>
        private class ScoutJson
        {
            public int succ;
            public int x;
            public int y;
            public ScoutJsonInfo info;
            public int done_time;
        }

        /// <summary>
        /// Troop, building and bonus dictionaries are keyed by type id written as a string. The
        /// rough_num fields are shown with a "~" prefix, while the dictionaries give exact entries.
        /// </summary>
        private class ScoutJsonInfo
        {
            public int self_watch_tower_level;
            public long target_objid;
            public int target_objtype;
            public int player_id;
            public string player_name;
            public int player_avatar;
            public int player_level;
            public long alliance_id;
            public string alliance_name;
            public int food;
            public int wood;
            public int stone;
            public int ore;
            public int gold;
            public int food_nc;
            public int wood_nc;
            public int stone_nc;
            public int ore_nc;

            public int city_defense_total;
            public int city_defense;

            public int defense_troops_rough_num;
            public int defense_buildings_rough_num;
            public int reinforce_troops_rough_num;

            public Dictionary<string, int> defense_troops;
            public Dictionary<string, int> defense_buildings;
            /// <summary>
            /// Both lists stay as plain objects. Each reinforce_players entry is read as a
            /// dictionary holding a "reinforce_player" sub-dictionary, and each
            /// reinforce_troops_list entry is read as a dictionary of type id to count.
            /// </summary>
            public List<object> reinforce_players;
            public List<object> reinforce_troops_list;
            public Dictionary<string, int> troops_bonus;
            public Dictionary<string, int> self_troops_bonus;

            public int last_logout_time;
        }

        #endregion

        private ScoutJson details;

        public int oreNotCollect { get { return details.info.ore_nc; } }
        public int stoneNotCollect { get { return details.info.stone_nc; } }
        public int foodNotCollect { get { return details.info.food_nc; } }
        public int woodNotCollect { get { return details.info.wood_nc; } }
        public int oreheld { get { return details.info.ore; } }
        public int stoneheld { get { return details.info.stone; } }
        public int foodheld { get { return details.info.food; } }
        public int woodheld { get { return details.info.wood; } }

        /// <summary>
        /// True when the target object type is MapTypeConstants.CITY.
        /// </summary>
        public bool isCity { get { return details.info.target_objtype == (int)MapTypeConstants.CITY; } }

        /// <summary>
        /// Each of these prefixes "~" to the rough count as formatted by
        /// ExtraMethods.FormatWithComma.
        /// </summary>
        public string roughTroopCount { get { return "~" + ExtraMethods.FormatWithComma(details.info.defense_troops_rough_num); } }
        public string roughTrapCount { get { return "~" + ExtraMethods.FormatWithComma(details.info.defense_buildings_rough_num); } }
        public string roughReinforceCount { get { return "~" + ExtraMethods.FormatWithComma(details.info.reinforce_troops_rough_num); } }

        public override string msgIco
        {
			get { return "Textures/msg/ico/ico_mail_scout"; }
        }

        public override string SummaryTitle
        {
            // Only succ == 1 counts as success, so 0 or any other value picks the failure key.
            get {
                if (details.succ == 1)
                {
					return I18n.T("dialogs.message.scoutsucc.summarytitle");
                }
                else
                {
					return I18n.T("dialogs.message.scoutfailed.summarytitle");
                }
            }
        }

        public override string summary
        {
            get { return title; }
        }

        public override string title
        {
            get
            {
                // playerName is passed under the key "player" for the translation text to use, and
                // the succ check chooses between the two keys.
                string str = string.Empty;
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["player"] = playerName;
                if (details.succ == 1)
                {
					str = I18n.T("common.scoutsuccess", dict);
                }
                else
                {
					str = I18n.T("common.socutfail", dict);
                }
                return str;
            }
        }

        public override string headbg
        {
            get
            {
                // Both branches give "msg_0". The setter writes base.headbg, which this getter
                // does not read back.
                string str = string.Empty;
                if (details.succ == 1)
                {
                    str = "msg_0";
                }
                else
                {
                    str = "msg_0";
                }
                return str;
            }
            set
            {
                base.headbg = value;
            }
        }

        public int x
        {
            get
            {
                return details.x;
            }
        }

        public int y
        {
            get
            {
                return details.y;
            }
        }

        public string skills
        {
            get
            {
				return string.Empty;
            }
        }

        public string science
        {
            get
            {
				return string.Empty;
            }
        }

        public string reinforcecount
        {
            get
            {
                // Uses the same rough number as roughReinforceCount, but as a plain integer string
                // with no "~" and no comma formatting.
                return details.info.reinforce_troops_rough_num.ToString();
            }
        }

        public string troopCount
        {
            get
            {
                // Sums every value, including any under key "0", whereas defenseTroops skips that
                // key. {"0":5,"12":100} gives "105" here but only one TroopVO there. A null
                // dictionary throws.
                return details.info.defense_troops.Values.Sum().ToString();
            }
        }

        public string trapCount
        {
            get
            {
                // Sums defense_buildings the same way, key "0" included.
                return details.info.defense_buildings.Values.Sum().ToString();
            }
        }

        public List<TroopVO> defenseTroops
        {
			// Builds a new list on every read. Key "0" is skipped, and every other key becomes a
			// fresh TroopVO with its type id and count.
			get {
				List<TroopVO> list = new List<TroopVO>();
				foreach(KeyValuePair<string, int> kv in details.info.defense_troops)
				{
					if(kv.Key != "0")
					{
						TroopVO vo = new TroopVO();
						vo.type_id = Convert.ToInt32(kv.Key);
						vo.count = kv.Value;
						list.Add(vo);
					}
				}
				return list;
			}
        }

        public List<TroopVO> defenseTraps
        {
			// Uses the same shape as defenseTroops, but reads defense_buildings, so traps also
			// come back as TroopVO.
			get {
				List<TroopVO> list = new List<TroopVO>();
				foreach(KeyValuePair<string, int> kv in details.info.defense_buildings)
				{
					if(kv.Key != "0")
					{
						TroopVO vo = new TroopVO();
						vo.type_id = Convert.ToInt32(kv.Key);
						vo.count = kv.Value;
						list.Add(vo);
					}
				}
				return list;
			}
        }

        public string totalDefense
        {
            get { return ExtraMethods.FormatWithComma(details.info.city_defense_total); }
        }

        public string currentDefense
        {
			get { return ExtraMethods.FormatWithComma(details.info.city_defense); }
        }

        public string level
        {
			get { return details.info.player_level.ToString(); }
        }
        public string playerName
        {
			// Combines the alliance name and the player name through Utils.AddBrackets. title uses
			// this value as the "player" text.
			get { return Utils.AddBrackets(details.info.alliance_name,details.info.player_name); }
        }

        public string playerico
        {
			get { return PlayerProxy.Instance.getIcoPath(details.info.player_avatar); }
        }

        public bool scoutSuccess { get { return details.succ == 1; } }
        public int scoutFail { get { return details.succ; } }

        public int watchTowerLevel
        {
			get { return details.info.self_watch_tower_level; }
        }

        /// <summary>
        /// Returns an empty list when reinforce_players is null or empty. For each entry, index
        /// records its list position for GetReinforceTroopsByPlayerId. Names are bracketed with the
        /// scouted player's alliance_name, not with a field from the entry. An entry that is not a
        /// Dictionary&lt;string, object&gt; becomes null through "as", and the indexer on it then
        /// throws, as a missing "reinforce_player", "player_id", "player_level" or "player_name"
        /// key does.
        /// </summary>
        public List<ReinforcePlayer> GetReinforcePlayers()
        {
            List<ReinforcePlayer> list = new List<ReinforcePlayer>();
            if (this.details.info.reinforce_players != null && this.details.info.reinforce_players.Count > 0)
            {
                for (int i = 0; i < this.details.info.reinforce_players.Count; i++)
                {
                    Dictionary<string, object> dictionary = this.details.info.reinforce_players[i] as Dictionary<string, object>;
                    dictionary = dictionary["reinforce_player"] as Dictionary<string, object>;
                    ReinforcePlayer item = new ReinforcePlayer();
                    item.index = i;
                    item.player_id = Convert.ToInt32(dictionary["player_id"]);
                    item.player_level = Convert.ToInt32(dictionary["player_level"]);
					item.player_name = Utils.AddBrackets(details.info.alliance_name, dictionary["player_name"].ToString());
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// player_index is used as a list position, normally ReinforcePlayer.index. A position at
        /// or past Count, or a null entry, yields an empty list, while a negative value passes the
        /// check and the List indexer throws.
        /// </summary>
        public List<TroopVO> GetReinforceTroopsByPlayerId(int player_index)
        {
            List<TroopVO> list = new List<TroopVO>();
            if (this.details.info.reinforce_troops_list != null && this.details.info.reinforce_troops_list.Count > 0)
            {
                int index = player_index;
                if (index < this.details.info.reinforce_troops_list.Count)
                {
                    object reinforceTroops = this.details.info.reinforce_troops_list[index];
                    if (reinforceTroops != null)
                    {
                        Dictionary<string, object> dictionary = reinforceTroops as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> pair in dictionary)
                        {
                            // Key "0" is skipped, as in defenseTroops. The values are stored as
                            // object, so both the key and the value go through Convert.ToInt32.
                            if (pair.Key != "0")
                            {
                                TroopVO item = new TroopVO();
                                item.type_id = Convert.ToInt32(pair.Key);
                                item.count = Convert.ToInt32(pair.Value);
                                list.Add(item);
                            }
                        }
                    }
                }
            }
            return list;
        }

        public List<ReportBonus> GetScoutBonus
        {
            get
            {
                // Lists every troops_bonus key except "0", named by Utils.getPropertyName.
                // displayArrow is set only when the scouted value is strictly greater than the
                // scout's own value for the same key: 15 against 10 gives true, and 10 against 10
                // gives false. A missing own key or a null self_troops_bonus gives false.
                List<ReportBonus> list = new List<ReportBonus>();
                if (this.details.info.troops_bonus != null)
                {
                    foreach (KeyValuePair<string, int> kv in this.details.info.troops_bonus)
                    {
                        if (kv.Key != "0")
                        {
                            ReportBonus item = new ReportBonus();
                            item.BonusName = Utils.getPropertyName(Convert.ToInt32(kv.Key));
                            if ((this.details.info.self_troops_bonus != null) && details.info.self_troops_bonus.ContainsKey(kv.Key))
                            {
                                item.displayArrow = kv.Value > details.info.self_troops_bonus[kv.Key];
                            }
                            else
                            {
                                item.displayArrow = false;
                            }
                            list.Add(item);
                        }
                    }
                }
                return list;
            }
        }

        public string lastonline
        {
            get {
                // Passes last_logout_time to Utils.FormatTime.
                return Utils.FormatTime(details.info.last_logout_time);
            }
        }

        protected override void ParseContent(string content)
        {
            // Every "[]" in the whole string becomes "{}" before parsing, so an empty JSON array
            // arrives as an empty object. The replacement works on the raw text, not per field.
            content = content.Replace("[]", "{}");
            details = JsonReader.Deserialize<ScoutJson>(content);
        }
    }
}
