/*
 * Turns one PvP battle report, received as a JSON string, into the values a mail view shows:
 * title, subtitle, icon, header background, loot, troop totals and per-player troop rows.
 * ParseContent deserializes the string into the private PvpReportJson object, and every other
 * member reads that object, so none of them can be used before parsing has run. Most display
 * members first classify the report with GetPvPReportType, which picks the side by checking
 * whether the current player's id is in the attacking list. GetSinglePVPReportType does the same
 * job for a side the caller names. That classification plus the target's map type then picks
 * localization keys or background names through parallel switch statements.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace WelveLia
{
    /// <summary>
    /// Mail content for a PvP report; the overridden members supply the text and art that the base
    /// message type displays, all computed on demand from the parsed report rather than stored.
    /// </summary>
    public class ReportContent : MessageContentVO
    {

        public List<ReportResourceVO> resources;
        public ReportPlayerVO attacker;
        public ReportPlayerVO defender;

        /// <summary>
        /// Backing store shared by the headbg property and singleheadbg; each of them overwrites it
        /// whenever the report type matches a case, so a value given to the setter lasts only until
        /// the next such read.
        /// </summary>
        private string _headbg = String.Empty;
        /// <summary>
        /// Parsed report, assigned only by ParseContent; it is null until then, and every member
        /// below dereferences it without a check.
        /// </summary>
        private PvpReportJson details;

        /// <summary>
        /// Nothing is initialized here; the report data arrives later through ParseContent.
        /// </summary>
        public ReportContent()
        {

        }

        /// <summary>
        /// Subtitle for the current player's own view of the report, built without target
        /// coordinates; summary calls the same builder with coordinates turned on.
        /// </summary>
        public string subTitle
        {
            get
            {
                return getSubTitle(false, GetPvPReportType()); ;
            }

        }

        /// <summary>
        /// Same subtitle as subTitle, but for a side the caller picks, so the report can be shown
        /// from either side whichever list holds the current player.
        /// </summary>
        public string singleSubTitle(bool isAttacker)
        {
            return getSubTitle(false, GetSinglePVPReportType(isAttacker));
        }

        /// <summary>
        /// Builds a localized line naming the opposing side's first player, combined with that
        /// side's alliance tag by Utils.AddBrackets. Defense types name the attacking side and
        /// attack types name the defending side. A city target uses the ...city key; any other
        /// target uses the ...res key plus a "coord" parameter. Types outside the listed cases
        /// return an empty string.
        /// </summary>
        private string getSubTitle(bool haveCoord, PvPReportTypeConstants type)
        {
            string subTitle = string.Empty;
            // target_objtype is cast straight to the enum, so a value that is not CITY, known or
            // not, takes the non-city branch.
            MapTypeConstants targetType = (MapTypeConstants)this.details.target_objtype;
            // A fresh parameter dictionary is built per call, so the entries set for one type
            // never leak into another call.
            Dictionary<string, object> param = new Dictionary<string, object>();
            switch (type)
            {
                case PvPReportTypeConstants.DEFENSE_SUCCEED:
                case PvPReportTypeConstants.DEFENSE_FAILED:
                    // Only index 0 of the attacking names is used, even when several players took
                    // part; an empty name list throws here.
                    param["player"] = Utils.AddBrackets(this.details.a_alliance_tag, this.details.a_player_name[0]);
                    if (targetType == MapTypeConstants.CITY)
                    {
                        subTitle = I18n.T("dialogs.pvpreport.defensecity", param);
                    }
                    else
                    {
                        // The "coord" entry is set in both cases, as an empty string when
                        // haveCoord is false; with x 120 and y 45 and haveCoord true it becomes
                        // "x:120 y:45".
                        param["coord"] = haveCoord ? String.Format("x:{0} y:{1}", this.details.x, this.details.y) : string.Empty;
                        subTitle = I18n.T("dialogs.pvpreport.defenseres", param); ;
                    }
                    break;
                case PvPReportTypeConstants.ATTACK_SUCCEED:
                case PvPReportTypeConstants.ATTACK_FAILED:
                case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                    // Attack types name the defending side's first player with the defending
                    // alliance tag.
                    param["player"] = Utils.AddBrackets(this.details.d_alliance_tag, details.d_player_name[0]);
                    if (targetType == MapTypeConstants.CITY)
                    {
                        subTitle = I18n.T("dialogs.pvpreport.attackcity", param);
                    }
                    else
                    {
                        param["coord"] = haveCoord ? String.Format("x:{0} y:{1}", this.details.x, this.details.y) : string.Empty;
                        subTitle = I18n.T("dialogs.pvpreport.attackres", param); ;
                    }
                    break;
                // PROTECTION_FAILED reuses the attack-on-city text for every target type and never
                // adds coordinates, even when haveCoord is true.
                case PvPReportTypeConstants.PROTECTION_FAILED:
                    param["player"] = Utils.AddBrackets(details.d_alliance_tag, details.d_player_name[0]);
                    subTitle = I18n.T("dialogs.pvpreport.attackcity", param);
                    break;
            }
            return subTitle;
        }

        /// <summary>
        /// Title chosen from the report type and whether the target is a city: city targets get
        /// siege or defense wording, other targets get the generic battle wording, which both sides
        /// share. The setter passes the value to the base class, but this getter never reads it
        /// back, so assigning a title does not change what is shown here.
        /// </summary>
        override public string title
        {
            get
            {
                string str = string.Empty;
                // The type comes from the current player's side, so the same report gets different
                // titles for its two participants.
                PvPReportTypeConstants type = GetPvPReportType();
                MapTypeConstants targetType = (MapTypeConstants)this.details.target_objtype;
                switch (type)
                {
                    case PvPReportTypeConstants.ATTACK_FAILED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            str = I18n.T("dialogs.pvpreport.siegefailed");
                        }
                        else
                        {
                            str = I18n.T("dialogs.pvpreport.battlefailed");
                        }
                        break;
                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            str = I18n.T("dialogs.pvpreport.siegefailedcompletely");
                        }
                        else
                        {
                            str = I18n.T("dialogs.pvpreport.battlefailedcompletely");
                        }
                        break;
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            str = I18n.T("dialogs.pvpreport.siegesucceed");
                        }
                        else
                        {
                            str = I18n.T("dialogs.pvpreport.battlesucceed");
                        }
                        break;
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            str = I18n.T("dialogs.pvpreport.defensefailed");
                        }
                        else
                        {
                            str = I18n.T("dialogs.pvpreport.battlefailed");
                        }
                        break;
                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            str = I18n.T("dialogs.pvpreport.defensesucceed");
                        }
                        else
                        {
                            str = I18n.T("dialogs.pvpreport.battlesucceed");
                        }
                        break;
                    // PROTECTION_FAILED always shows the failed-siege title, whatever the target
                    // type.
                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        str = I18n.T("dialogs.pvpreport.siegefailed");
                        break;
                }
                return str;
            }
            set { base.title = value; }
        }

        /// <summary>
        /// Same builder as subTitle but with haveCoord true, so non-city targets get the "x:… y:…"
        /// text; city and PROTECTION_FAILED lines are unaffected.
        /// </summary>
        public override string summary
        {
            get
            {
                return getSubTitle(true, GetPvPReportType());
            }
        }

        /// <summary>
        /// True when grade equals 6, succ is 0, or the attacking side has no surviving troops; both
        /// classifiers turn it into PROTECTION_FAILED or ATTACK_FAILED_COMPLETELY. The tests
        /// short-circuit, so a_troops_after is only summed when the first two are false.
        /// </summary>
        private bool noReport
        {
            get { return this.details.grade == 6 || this.details.succ == 0 || aTroopsAllDied; }
        }
        private bool aTroopsAllDied
        {
            // A zero or negative total after the battle counts as wiped out, e.g. after-counts
            // {"1":0,"2":0} sum to 0 and make this true.
            get { return this.survivedATroops <= 0; }
        }

        /// <summary>
        /// Raw target_objtype cast to the enum, with no range check.
        /// </summary>
        public MapTypeConstants TargetType
        {
            get { return (MapTypeConstants)details.target_objtype; }
        }

        /// <summary>
        /// Classifies the report for a side the caller gives. Attacking side: succ 0 gives
        /// PROTECTION_FAILED; otherwise grade 6 or no survivors give ATTACK_FAILED_COMPLETELY;
        /// otherwise winner 0 means success and any other value failure. Defending side: winner 1
        /// is success, any other value failure. Example: succ 1, grade 2, 40 survivors, winner 0
        /// gives ATTACK_SUCCEED.
        /// </summary>
        public PvPReportTypeConstants GetSinglePVPReportType(bool isAttacker)
        {
            // The starting value is always replaced by one of the branches below.
            PvPReportTypeConstants result = PvPReportTypeConstants.ATTACK_FAILED;

            if (isAttacker)
            {
                if (this.noReport)
                {
                    if (this.details.succ == 0)
                    {
                        result = PvPReportTypeConstants.PROTECTION_FAILED;
                    }
                    else
                    {
                        result = PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY;
                    }
                }
                else if (this.details.winner == 0)
                {
                    result = PvPReportTypeConstants.ATTACK_SUCCEED;
                }
                else
                {
                    result = PvPReportTypeConstants.ATTACK_FAILED;
                }
            }
            else
            {
                // The defending branch ignores succ, grade and survivors; only winner decides it.
                if (this.details.winner == 1)
                {
                    result = PvPReportTypeConstants.DEFENSE_SUCCEED;
                }
                else
                {
                    result = PvPReportTypeConstants.DEFENSE_FAILED;
                }
            }

            return result;
        }

        /// <summary>
        /// Same rules as GetSinglePVPReportType, with the side taken from the current player: being
        /// in a_player_id selects the attacking branch, anything else, including appearing in
        /// neither list, selects the defending branch. Each method carries its own copy of the
        /// rules, so a rule change has to be made in both to keep the two views consistent.
        /// </summary>
        public PvPReportTypeConstants GetPvPReportType()
        {
            PvPReportTypeConstants result = PvPReportTypeConstants.ATTACK_FAILED;

            // PlayerProxy.Instance supplies the logged-in player's id; a_player_id must be present
            // for this test.
            if (this.details.a_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                if (this.noReport)
                {
                    if (this.details.succ == 0)
                    {
                        result = PvPReportTypeConstants.PROTECTION_FAILED;
                    }
                    else
                    {
                        result = PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY;
                    }
                }
                else if (this.details.winner == 0)
                {
                    result = PvPReportTypeConstants.ATTACK_SUCCEED;
                }
                else
                {
                    result = PvPReportTypeConstants.ATTACK_FAILED;
                }
            }
            else
            {
                if (this.details.winner == 1)
                {
                    result = PvPReportTypeConstants.DEFENSE_SUCCEED;
                }
                else
                {
                    result = PvPReportTypeConstants.DEFENSE_FAILED;
                }
            }

            return result;
        }

        /// <summary>
        /// Same membership test that GetPvPReportType uses to choose the attacking branch.
        /// </summary>
        public bool isAttacker
        {
            get
            {
                return this.details.a_player_id.Contains(PlayerProxy.Instance.playerId);
            }
        }


        /// <summary>
        /// Alliance id of the attacking side; the defending side's alliance is stored under
        /// guild-named fields in PvpReportJson instead.
        /// </summary>
        public long attackerAllianceId
        {
            get
            {
                return this.details.a_alliance_id;
            }
        }


        /// <summary>
        /// 记录报告中我是谁，如果出现在进攻方返回0，如果出现在防御方返回1
        /// </summary>
        public int GetRoleByPlayerId()
        {
            // The result stays -1 when the current player is in neither list; if the id were in
            // both lists the attacking check runs first, so 0 wins.
            int result = -1;
            if (this.details.a_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                result = 0;
            }
            else if (this.details.d_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                result = 1;
            }
            else
            {
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Texture path under Textures/msg/ico/: only the two defense types get the defend icon,
        /// and every other type, including unexpected ones through the default case, gets the
        /// attack icon.
        /// </summary>
        public override string msgIco
        {
            get
            {
                string result = "Textures/msg/ico/";
                switch (GetPvPReportType())
                {
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                    case PvPReportTypeConstants.ATTACK_FAILED:
                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        result += "ico_mail_attack";
                        break;
                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        result += "ico_mail_defend";
                        break;
                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        result += "ico_mail_attack";
                        break;
                    default:
                        result += "ico_mail_attack";
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Avatar of the first attacking player only, turned into a path by PlayerProxy.getIcoPath;
        /// an empty avatar list throws.
        /// </summary>
        public string attackerico
        {
            get
            {
                return PlayerProxy.Instance.getIcoPath(this.details.a_player_avatar[0]);
            }
        }

        /// <summary>
        /// Avatar of the first defending player only, by the same rule as attackerico.
        /// </summary>
        public string defenderico
        {
            get
            {
                return PlayerProxy.Instance.getIcoPath(this.details.d_player_avatar[0]);
            }
        }

        /// <summary>
        /// Display name of the first attacking player with the attacking alliance tag, the same
        /// text the subtitle puts in "player".
        /// </summary>
        public string attackername
        {
            get
            {
                return Utils.AddBrackets(this.details.a_alliance_tag, this.details.a_player_name[0]);
            }
        }

        /// <summary>
        /// Display name of the first defending player with the defending alliance tag.
        /// </summary>
        public string defendername
        {
            get
            {
                return Utils.AddBrackets(this.details.d_alliance_tag, this.details.d_player_name[0]);
            }
        }

        /// <summary>
        /// Header background name from the same type and target tests as title; city and non-city
        /// targets get different names, e.g. ATTACK_SUCCEED gives "msg_5" on a city and "msg_11"
        /// elsewhere. The result is also stored in _headbg, so a type outside the cases returns
        /// whatever was stored last.
        /// </summary>
        override public string headbg
        {
            get
            {
                PvPReportTypeConstants type = GetPvPReportType();
                MapTypeConstants targetType = (MapTypeConstants)this.details.target_objtype;
                switch (type)
                {
                    case PvPReportTypeConstants.ATTACK_FAILED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            _headbg = "msg_8";
                        }
                        else
                        {
                            _headbg = "msg_12";
                        }
                        break;
                    // Complete failure shares the plain failure backgrounds; only the title tells
                    // the two apart.
                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            _headbg = "msg_8";
                        }
                        else
                        {
                            _headbg = "msg_12";
                        }
                        break;
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            _headbg = "msg_5";
                        }
                        else
                        {
                            _headbg = "msg_11";
                        }
                        break;
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            _headbg = "msg_10";
                        }
                        else
                        {
                            _headbg = "msg_12";
                        }
                        break;
                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                        if (targetType == MapTypeConstants.CITY)
                        {
                            _headbg = "msg_9";
                        }
                        else
                        {
                            _headbg = "msg_11";
                        }
                        break;
                    // PROTECTION_FAILED uses the failed-siege background for every target type,
                    // matching its title.
                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        _headbg = "msg_8";
                        break;
                }
                return _headbg;
            }
            set { _headbg = value; }
        }

        /// <summary>
        /// Background for a caller-chosen side with the same mapping as headbg; it writes into the
        /// same _headbg field, so the two share one stored value.
        /// </summary>
        public string singleheadbg(bool isAttacker)
        {
            PvPReportTypeConstants type = GetSinglePVPReportType(isAttacker);
            MapTypeConstants targetType = (MapTypeConstants)this.details.target_objtype;
            switch (type)
            {
                case PvPReportTypeConstants.ATTACK_FAILED:
                    if (targetType == MapTypeConstants.CITY)
                    {
                        _headbg = "msg_8";
                    }
                    else
                    {
                        _headbg = "msg_12";
                    }
                    break;
                case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                    if (targetType == MapTypeConstants.CITY)
                    {
                        _headbg = "msg_8";
                    }
                    else
                    {
                        _headbg = "msg_12";
                    }
                    break;
                case PvPReportTypeConstants.ATTACK_SUCCEED:
                    if (targetType == MapTypeConstants.CITY)
                    {
                        _headbg = "msg_5";
                    }
                    else
                    {
                        _headbg = "msg_11";
                    }
                    break;
                case PvPReportTypeConstants.DEFENSE_FAILED:
                    if (targetType == MapTypeConstants.CITY)
                    {
                        _headbg = "msg_10";
                    }
                    else
                    {
                        _headbg = "msg_12";
                    }
                    break;
                case PvPReportTypeConstants.DEFENSE_SUCCEED:
                    if (targetType == MapTypeConstants.CITY)
                    {
                        _headbg = "msg_9";
                    }
                    else
                    {
                        _headbg = "msg_11";
                    }
                    break;
                case PvPReportTypeConstants.PROTECTION_FAILED:
                    _headbg = "msg_8";
                    break;
            }
            return _headbg;
        }

        /// <summary>
        /// The summary title is just the title, so it follows the current player's side.
        /// </summary>
        public override string SummaryTitle
        {
            get
            {
                return title;
            }
        }

        /// <summary>
        /// Builds a new ReportResourceVO on each read from the localized name and the first entry
        /// of wood_looted, or 0 when the list is missing or empty; food, stone and ore below follow
        /// the same rule.
        /// </summary>
        public ReportResourceVO wood
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.wood.name"), (this.details.wood_looted != null && this.details.wood_looted.Count > 0) ? this.details.wood_looted[0] : 0);
            }
        }
        public ReportResourceVO food
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.food.name"), (this.details.food_looted != null && this.details.food_looted.Count > 0) ? this.details.food_looted[0] : 0);
            }
        }
        public ReportResourceVO stone
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.stone.name"), (this.details.stone_looted != null && this.details.stone_looted.Count > 0) ? this.details.stone_looted[0] : 0);
            }
        }
        public ReportResourceVO ore
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.ore.name"), (this.details.ore_looted != null && this.details.ore_looted.Count > 0) ? this.details.ore_looted[0] : 0);
            }
        }
        /// <summary>
        /// Raw first name of the defending side, without the alliance tag that defendername adds;
        /// an empty list throws.
        /// </summary>
        public string defensePlayerName
        {
            get
            {
                return this.details.d_player_name[0]; ;
            }
        }
        /// <summary>
        /// Target coordinates of the battle, the values the summary line formats into "coord".
        /// </summary>
        public int x
        {
            get
            {
                return this.details.x;
            }
        }
        public int y
        {
            get
            {
                return this.details.y;
            }
        }
        /// <summary>
        /// Defending city location, kept separately from the battle target in x and y; the
        /// a-prefixed pair below is the attacking side's city.
        /// </summary>
        public int dCityX
        {
            get
            {
                return this.details.d_city_x;
            }
        }
        public int dCityY
        {
            get
            {
                return this.details.d_city_y;
            }
        }
        public int aCityX
        {
            get
            {
                return this.details.a_city_x;
            }
        }
        public int aCityY
        {
            get
            {
                return this.details.a_city_y;
            }
        }
        /// <summary>
        /// a_power_delta returned unchanged, with no sign conversion; dLostPower does the same for
        /// the defending side.
        /// </summary>
        public int aLostPower
        {
            get
            {
                return this.details.a_power_delta;
            }
        }
        public int dLostPower
        {
            get
            {
                return this.details.d_power_delta;
            }
        }
        /// <summary>
        /// Sum over troop types of the attacking side's counts before the battle; key "0" was
        /// already removed by the PvpReportJson setter, and a missing dictionary throws.
        /// </summary>
        public int totalATroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.a_troops_before)
                {
                    result += value.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Defending side's total before the battle, summed the same way.
        /// </summary>
        public int totalDTroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.d_troops_before)
                {
                    result += value.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Attacking side's wounded total, summed across troop types.
        /// </summary>
        public int woundedATroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.a_troops_wounded)
                {
                    result += value.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Defending side's wounded total, summed across troop types.
        /// </summary>
        public int woundedDTroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.d_troops_wounded)
                {
                    result += value.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Derived rather than sent: before minus after minus wounded, e.g. 100 before, 60 after
        /// and 25 wounded give 15 killed.
        /// </summary>
        public int killedATroops
        {
            get
            {
                return totalATroops - survivedATroops - woundedATroops;
            }
        }
        /// <summary>
        /// Same derivation for the defending side; traps are not included in any of these totals.
        /// </summary>
        public int killedDTroops
        {
            get
            {
                return totalDTroops - survivedDTroops - woundedDTroops;
            }
        }
        /// <summary>
        /// Attacking troops left after the battle; this total also feeds noReport through
        /// aTroopsAllDied.
        /// </summary>
        public int survivedATroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.a_troops_after)
                {
                    result += value.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Defending troops left after the battle, summed across troop types.
        /// </summary>
        public int survivedDTroops
        {
            get
            {
                int result = 0;
                foreach (KeyValuePair<string, int> value in this.details.d_troops_after)
                {
                    result += value.Value;
                }
                return result;
            }
        }

        /// <summary>
        /// Always 0; only the defending side has trap dictionaries in this report.
        /// </summary>
        public int lostATraps
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Before-minus-after trap count, computed by PvpReportJson.d_trap_lost.
        /// </summary>
        public int lostDTraps
        {
            get
            {
                return this.details.d_trap_lost;
            }
        }

        /// <summary>
        /// Looks up a boost by the property enum's integer times ten, as a string key: a property
        /// with value 3 is looked up as "30". When present, the result is "+ " followed by
        /// Utils.getPropertyName of that number; the boost amount itself is never shown. Otherwise
        /// the result is empty, and boost must not be null.
        /// </summary>
        private string GetBuffFromBoost(PropertyConstants property, Dictionary<string, int> boost)
        {
            string result = string.Empty;
            int index = (int)property;
            string key = (index * 10) + string.Empty;
            if (boost.ContainsKey(key))
            {
                result = "+ " + Utils.getPropertyName(Convert.ToInt32(key));
            }
            return result;
        }

        /// <summary>
        /// The A and D suffixes pick the attacking or defending side's boost dictionary; the
        /// troopDDefenseBoost pair tests TROOP_DEFENSE instead of TROOP_ATTACK.
        /// </summary>
        public string troopAttackBoostA
        {
            get
            {
                return GetBuffFromBoost(PropertyConstants.TROOP_ATTACK, this.details.a_troop_boost);
            }
        }

        public string troopDDefenseBoostA
        {
            get
            {
                return GetBuffFromBoost(PropertyConstants.TROOP_DEFENSE, this.details.a_troop_boost);
            }
        }

        public string troopAttackBoostD
        {
            get
            {
                return GetBuffFromBoost(PropertyConstants.TROOP_ATTACK, this.details.d_troop_boost);
            }
        }

        public string troopDDefenseBoostD
        {
            get
            {
                return GetBuffFromBoost(PropertyConstants.TROOP_DEFENSE, this.details.d_troop_boost);
            }
        }

        /// <summary>
        /// Returns the report's own list, not a copy, so changes made by the caller alter what
        /// later calls see.
        /// </summary>
        public List<int> GetPlayerIds(bool isAttacker)
        {
            return isAttacker ? this.details.a_player_id : this.details.d_player_id;
        }

        /// <summary>
        /// 获取军队参与方玩家名
        /// </summary>
        public List<string> GetPlayerNames(bool isAttacker)
        {
            List<string> resultList = new List<string>();
            // Every name on a side gets that side's single alliance tag, since the report holds
            // one tag per side.
            List<string> playerNames = isAttacker ? this.details.a_player_name : this.details.d_player_name;

            foreach (string m in playerNames)
            {
                if (isAttacker)
                {
                    resultList.Add(Utils.AddBrackets(this.details.a_alliance_tag, m));
                }
                else
                {
                    resultList.Add(Utils.AddBrackets(this.details.d_alliance_tag, m));
                }
            }

            return resultList;
        }

        /// <summary>
        /// 获取军队参与方玩家头像
        /// </summary>
        public List<int> GetPlayerAvatars(bool isAttacker)
        {
            // Also the underlying list itself, so the caller shares it with the report.
            return isAttacker ? this.details.a_player_avatar : this.details.d_player_avatar;
        }

        /// <summary>
        /// Builds troop rows per player, keyed by player id. The i-th id pairs with the i-th
        /// entries of the rest and dead detail lists, so those lists need at least as many entries
        /// as there are ids or the indexing throws. Rows carry survived and killed per type;
        /// wounded counts and trap rows are added only for the defending side's first player.
        /// </summary>
        public Dictionary<int, List<ReportTroop>> GetReportTroops(bool isAttacker)
        {
            // 返回结果数据先保存玩家1的数据，如果有玩家2再保存玩家2的数据
            Dictionary<int, List<ReportTroop>> result = new Dictionary<int, List<ReportTroop>>();

            Dictionary<string, int> before = isAttacker ? this.details.a_troops_before : this.details.d_troops_before;
            Dictionary<string, int> after = isAttacker ? this.details.a_troops_after : this.details.d_troops_after;
            Dictionary<string, int> wounded = isAttacker ? this.details.a_troops_wounded : this.details.d_troops_wounded;
            // The detail getters build new lists on every read, so they are read once here and
            // reused for all players.
            List<Dictionary<string, int>> survied = isAttacker ? this.details.A_detail_troops_rest : this.details.D_detail_troops_rest;
            List<Dictionary<string, int>> killed = isAttacker ? this.details.A_detail_troops_dead : this.details.D_detail_troops_dead;

            List<int> playerIds = isAttacker ? this.details.a_player_id : this.details.d_player_id;

            for (int playerNum = 0; playerNum < playerIds.Count; playerNum++)
            {
                bool isFirstPlayer = playerNum == 0;
                Dictionary<string, int> survivedSingleDic = survied[playerNum];
                Dictionary<string, int> killedSingleDic = killed[playerNum];
                List<ReportTroop> rtListSingle = new List<ReportTroop>();
                // Rows are merged by type: a type seen in both the survived and killed maps shares
                // one row, and troop rows keep before and after at 0.
                foreach (KeyValuePair<string, int> pair in survivedSingleDic)
                {
                    var troopType = pair.Key;
                    // Key "0" is skipped here because these per-player maps come from the untyped
                    // detail lists and never pass through the "0"-stripping setters.
                    if (troopType != "0")
                    {
                        // Convert.ToInt32 on the key means a non-numeric troop key throws
                        // FormatException.
                        ReportTroop rt = rtListSingle.Find(t => t.type == Convert.ToInt32(troopType));
                        if (rt == null)
                        {
                            rt = new ReportTroop();
                            rt.type = Convert.ToInt32(troopType);
                            rt.before = 0;
                            rt.after = 0;
                            rtListSingle.Add(rt);
                        }
                        rt.survied = survivedSingleDic[troopType];
                    }
                }
                foreach (KeyValuePair<string, int> pair in killedSingleDic)
                {
                    var troopType = pair.Key;
                    if (troopType != "0")
                    {
                        ReportTroop rt = rtListSingle.Find(t => t.type == Convert.ToInt32(troopType));
                        if (rt == null)
                        {
                            rt = new ReportTroop();
                            rt.type = Convert.ToInt32(troopType);
                            rt.before = 0;
                            rt.after = 0;
                            rtListSingle.Add(rt);
                        }
                        rt.killed = killedSingleDic[troopType];
                    }
                }

                // 防守方并只处理第一玩家
                if (!isAttacker && isFirstPlayer)
                {
                    // This is the side-wide d_troops_wounded total, not a per-player split, and it
                    // is attached only to the first player's rows.
                    foreach (KeyValuePair<string, int> pair in wounded)
                    {
                        var troopType = pair.Key;
                        if (troopType != "0")
                        {
                            ReportTroop rt = rtListSingle.Find(t => t.type == Convert.ToInt32(troopType));
                            if (rt == null)
                            {
                                rt = new ReportTroop();
                                rt.type = Convert.ToInt32(troopType);
                                rt.before = 0;
                                rt.after = 0;
                                rtListSingle.Add(rt);
                            }
                            rt.wounded = pair.Value;
                        }
                    }

                    Dictionary<string, int> beforeTraps = this.details.d_traps_before;
                    Dictionary<string, int> afterTraps = this.details.d_traps_after;
                    // Trap rows are skipped entirely unless both trap dictionaries exist.
                    if (beforeTraps != null && afterTraps != null)
                    {
                        foreach (KeyValuePair<string, int> beforeTrap in beforeTraps)
                        {
                            var trapType = beforeTrap.Key;
                            if (trapType != "0")
                            {
                                // Trap rows are always new rather than merged, so a trap type
                                // equal to a troop type gives two rows with the same type.
                                ReportTroop rt = new ReportTroop();
                                rt.type = Convert.ToInt32(trapType);
                                rt.before = beforeTrap.Value;
                                rt.after = afterTraps.ContainsKey(trapType) ? afterTraps[trapType] : 0;
                                // Trap rows set wounded to -1 and derive killed as before minus
                                // after: 50 before and 30 after give 20 killed and 30 survived,
                                // and a type absent from afterTraps counts as all lost.
                                rt.wounded = -1;
                                rt.killed = rt.before - rt.after;
                                rt.survied = rt.after;

                                rtListSingle.Add(rt);
                            }
                        }
                    }
                }
                // Dictionary.Add throws ArgumentException if the same player id appears twice in a
                // side's list.
                result.Add(playerIds[playerNum], rtListSingle);
            }

            return result;
        }

        /// <summary>
        /// Lists the requested side's bonuses, each compared against the opposing side by passing
        /// the two dictionaries to SetBonus in swapped order.
        /// </summary>
        public List<ReportBonus> GetReportBonus(bool isAttacker)
        {
            List<ReportBonus> result = new List<ReportBonus>();

            Dictionary<string, int> aBonus = this.details.a_troop_bonus;
            Dictionary<string, int> dBonus = this.details.d_troop_bonus;

            if (isAttacker)
            {
                this.SetBonus(aBonus, dBonus, result);
            }
            else
            {
                this.SetBonus(dBonus, aBonus, result);
            }

            return result;
        }

        /// <summary>
        /// 设置bonus，当对方没有bonus或bonus小于本方时显示向上箭头
        /// </summary>
        private void SetBonus(Dictionary<string, int> aBonus, Dictionary<string, int> dBonus, List<ReportBonus> list)
        {
            // A null own dictionary leaves the list unchanged, and a null opposing dictionary
            // counts as having none of the keys. Equal values show no arrow, e.g. 15 against 15,
            // while 20 against 15 shows it.
            if (aBonus != null)
            {
                foreach (KeyValuePair<string, int> pair in aBonus)
                {
                    ReportBonus rb = new ReportBonus();
                    // The row keeps only the property name from the numeric key; the bonus amount
                    // is not copied into it.
                    rb.BonusName = Utils.getPropertyName(Convert.ToInt32(pair.Key));
                    if (dBonus != null && dBonus.ContainsKey(pair.Key))
                    {
                        rb.displayArrow = pair.Value > dBonus[pair.Key];
                    }
                    else
                    {
                        rb.displayArrow = true;
                    }
                    list.Add(rb);
                }
            }
        }

        /// <summary>
        /// True only for ATTACK_SUCCEED or DEFENSE_FAILED with a RESOURCE target; a city target or
        /// any other type gives false.
        /// </summary>
        public bool HaveResource
        {
            get
            {
                bool result = false;
                switch (GetPvPReportType())
                {
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        if (details.target_objtype == (int)MapTypeConstants.RESOURCE)
                        {
                            result = true;
                        }
                        break;
                }
                return result;
            }
        }


        /// <summary>
        /// Replaces the whole parsed report with a new deserialization; the reader fills public
        /// fields and property setters by name, which is how the "0"-stripping setters below run.
        /// If the JSON is invalid, the reader throws before the assignment, so details keeps its
        /// previous value.
        /// </summary>
        protected override void ParseContent(string content)
        {
            details = JsonFx.Json.JsonReader.Deserialize<PvpReportJson>(content);
        }

        /// <summary>
        /// Shape of the server's report JSON; member names must match the JSON keys for the reader
        /// to fill them. a_ members describe the attacking side and d_ members the defending side.
        /// The nested per-player details arrive untyped and are converted by the A_ and D_
        /// properties.
        /// </summary>
        private class PvpReportJson
        {
            public int succ;
            public int winner;
            public int grade;
            public long target_objid;
            public int target_objtype;
            public int x;
            public int y;
            public int done_time;
            /// <summary>
            /// Player ids, names and avatars are parallel lists per side; the display members read
            /// index 0, while GetReportTroops walks every index.
            /// </summary>
            public List<int> a_player_id;
            public List<string> a_player_name;
            public List<int> a_player_avatar;
            public long a_alliance_id;
            public string a_alliance_name;
            public string a_alliance_tag;
            public int a_city_x;
            public int a_city_y;
            public int a_power_delta;
            /// <summary>
            /// Untyped per-player lists, read by index alongside a_player_id through
            /// A_detail_troops_rest and A_detail_troops_dead.
            /// </summary>
            public List<object> a_detail_troops_rest;
            public List<object> a_detail_troops_dead;

            public List<int> d_player_id;
            public List<string> d_player_name;
            public List<int> d_player_avatar;
            /// <summary>
            /// The defending side's alliance id and name use guild naming while the attacking side
            /// uses alliance; each must match its JSON key as written.
            /// </summary>
            public int d_guild_id;
            public string d_guild_name;
            public string d_alliance_tag;
            public int d_city_x;
            public int d_city_y;
            public int d_power_delta;
            public List<object> d_detail_troops_rest;
            public List<object> d_detail_troops_dead;

            /// <summary>
            /// Only index 0 of each looted list is read by ReportContent.
            /// </summary>
            public List<int> food_looted;
            public List<int> wood_looted;
            public List<int> stone_looted;
            public List<int> ore_looted;
            public List<object> detail_food_looted;
            public List<object> detail_wood_looted;
            public List<object> detail_stone_looted;
            public List<object> detail_ore_looted;
            /// <summary>
            /// Each dictionary property below strips the "0" key when it is assigned, before
            /// storing, so totals, trap counts and boost lookups never count it. A null value would
            /// throw at ContainsKey.
            /// </summary>
            private Dictionary<string, int> _a_troops_before;
            public Dictionary<string, int> a_troops_before
            {
                get { return _a_troops_before; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _a_troops_before = value;
                }
            }
            private Dictionary<string, int> _a_troops_after;
            public Dictionary<string, int> a_troops_after
            {
                get { return _a_troops_after; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _a_troops_after = value;
                }
            }
            private Dictionary<string, int> _a_troops_wounded;
            public Dictionary<string, int> a_troops_wounded
            {
                get { return _a_troops_wounded; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _a_troops_wounded = value;
                }
            }
            private Dictionary<string, int> _a_troop_boost;
            public Dictionary<string, int> a_troop_boost
            {
                get { return _a_troop_boost; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _a_troop_boost = value;
                }
            }
            private Dictionary<string, int> _a_troop_bonus;
            public Dictionary<string, int> a_troop_bonus
            {
                get { return _a_troop_bonus; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _a_troop_bonus = value;
                }
            }
            /// <summary>
            /// Turns each untyped element, expected to be a string-to-object map from the reader,
            /// into a string-to-int map with Convert.ToInt32, which accepts any numeric type the
            /// reader produces. A new list is built on every read; null or empty input gives an
            /// empty list. An element that is not such a map becomes null through the as cast, and
            /// the inner foreach then throws.
            /// </summary>
            public List<Dictionary<string, int>> A_detail_troops_rest
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if (a_detail_troops_rest != null && a_detail_troops_rest.Count > 0)
                    {
                        foreach (object o in a_detail_troops_rest)
                        {
                            Dictionary<string, object> dic = o as Dictionary<string, object>;
                            Dictionary<string, int> newDic = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in dic)
                            {
                                newDic.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(newDic);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for the attacking side's per-player killed counts.
            /// </summary>
            public List<Dictionary<string, int>> A_detail_troops_dead
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if (a_detail_troops_dead != null && a_detail_troops_dead.Count > 0)
                    {
                        foreach (object o in a_detail_troops_dead)
                        {
                            Dictionary<string, object> dic = o as Dictionary<string, object>;
                            Dictionary<string, int> newDic = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in dic)
                            {
                                newDic.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(newDic);
                        }
                    }
                    return list;
                }
            }

            private Dictionary<string, int> _d_troops_before;
            public Dictionary<string, int> d_troops_before
            {
                get { return _d_troops_before; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_troops_before = value;
                }
            }
            private Dictionary<string, int> _d_troops_after;
            public Dictionary<string, int> d_troops_after
            {
                get { return _d_troops_after; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_troops_after = value;
                }
            }
            private Dictionary<string, int> _d_troops_wounded;
            public Dictionary<string, int> d_troops_wounded
            {
                get { return _d_troops_wounded; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_troops_wounded = value;
                }
            }
            /// <summary>
            /// Sum of traps before minus sum after, with a null dictionary counting as 0: before
            /// {"1":40,"2":10} and after {"1":25} give 25.
            /// </summary>
            public int d_trap_lost
            {
                get
                {
                    int beforeNum = 0;
                    int afterNum = 0;
                    if (d_traps_before != null)
                    {
                        foreach (KeyValuePair<string, int> pair in d_traps_before)
                        {
                            beforeNum += pair.Value;
                        }
                    }
                    if (d_traps_after != null)
                    {
                        foreach (KeyValuePair<string, int> pair in d_traps_after)
                        {
                            afterNum += pair.Value;
                        }
                    }
                    return beforeNum - afterNum;
                }
            }
            private Dictionary<string, int> _d_traps_before;
            public Dictionary<string, int> d_traps_before
            {
                get { return _d_traps_before; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_traps_before = value;
                }
            }
            private Dictionary<string, int> _d_traps_after;
            public Dictionary<string, int> d_traps_after
            {
                get { return _d_traps_after; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_traps_after = value;
                }
            }
            private Dictionary<string, int> _d_troop_boost;
            public Dictionary<string, int> d_troop_boost
            {
                get { return _d_troop_boost; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_troop_boost = value;
                }
            }
            private Dictionary<string, int> _d_troop_bonus;
            public Dictionary<string, int> d_troop_bonus
            {
                get { return _d_troop_bonus; }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    _d_troop_bonus = value;
                }
            }

            /// <summary>
            /// Same conversion as A_detail_troops_rest for the defending side's per-player
            /// survivors.
            /// </summary>
            public List<Dictionary<string, int>> D_detail_troops_rest
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if (d_detail_troops_rest != null && d_detail_troops_rest.Count > 0)
                    {
                        foreach (object o in d_detail_troops_rest)
                        {
                            Dictionary<string, object> dic = o as Dictionary<string, object>;
                            Dictionary<string, int> newDic = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in dic)
                            {
                                newDic.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(newDic);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for the defending side's per-player killed counts.
            /// </summary>
            public List<Dictionary<string, int>> D_detail_troops_dead
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if (d_detail_troops_dead != null && d_detail_troops_dead.Count > 0)
                    {
                        foreach (object o in d_detail_troops_dead)
                        {
                            Dictionary<string, object> dic = o as Dictionary<string, object>;
                            Dictionary<string, int> newDic = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in dic)
                            {
                                newDic.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(newDic);
                        }
                    }
                    return list;
                }
            }
        }
    }
}
