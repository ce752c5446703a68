/*
 * Holds the data shown in battle and message reports: per-troop counts, bonus rows, one side's
 * summary strings, and a lost or carried resource amount. ReportBonus is filled by
 * ScoutContent.GetScoutBonus, and ReportResourceVO is built by TransportContent.
 */
using System.Collections.Generic;
using SELSAVIO;
namespace WelveLia
{
    public class ReportTroop
    {
        public int type;
        public int before;
        public int after;
        public int wounded;
        public int killed;
        public int survied;
        /// <summary>
        /// Both getters look up the TroopVO by type through TroopProxy on every read, with no
        /// caching.
        /// </summary>
        public int troopLevel { get { return TroopProxy.Instance.GetTroopVOById(type).Level; } }
        public string troopico { get { return TroopProxy.Instance.GetTroopVOById(type).getTroopIcoPath(); } }
    }

    public class ReportBonus
    {
        public string BonusName;
        public bool displayArrow;
    }

    public class ReportPlayerVO
    {
        public List<ReportTroop> troops { get; set; }
        public string defenseboost { get; set; }
        public string attackboost { get; set; }

        public string lostTraps { get; set; }
        public string survivedTroops { get; set; }
        public string killedTroops { get; set; }
        public string woundedTroops { get; set; }
        public string totalTroops { get; set; }
        public string lostPower { get; set; }
        public object y { get; set; }
        public object x { get; set; }
        public string name { get; set; }
        public string ico { get; set; }
        public bool isAttacker { get; set; }

    }

    public class ReportResourceVO
    {
        public int lost;
        public string title;

        public ReportResourceVO(string title, int lost)
        {
            this.title = title;
            this.lost = lost;
        }
    }
}
