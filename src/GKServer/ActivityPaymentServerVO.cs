/*
 * Server-side shapes for the payment activity: demand rows, reward id lists, alliance point rows,
 * and log entries that each hold a per-player leaderboard. The log entries sit inside a list
 * wrapper. All fields are public and none of the types holds logic.
 */
using System;
using System.Collections.Generic;

namespace GKServer {
    public class Activity_PaymentDemandeServerVO : GKServerVO {
        public int type;
        public int id;
        public int count;
        public int point;
    }

    /// <summary>
    /// Has no base class, so unlike its neighbours it is not a GKServerVO. It appears here as the
    /// element type of alliance_list.
    /// </summary>
    public class Activity_PaymentAlliancePointServerVO {
        public int order;
        public int player_id;
        public string player_name;
        public int point;
    }

    public class Activity_PaymentDataServerVO : GKServerVO {
        public List<Activity_PaymentDemandeServerVO> demande;
        public List<int> reward;
        public List<int> order_reward;
        public Int64 id;
        public List<Activity_PaymentAlliancePointServerVO> alliance_list;
    }

    public class Activity_PaymentPlayerServerVO : GKServerVO {
        public int order;
        public Int64 p_id;
        public string name;
        public string tag;
        public Dictionary<string, int> items;
    }

    public class Activity_PaymentLogServerVO : GKServerVO {
        public Int64 id;
        public int event_date;
        public int start_time;
        public int end_time;
        public List<Activity_PaymentPlayerServerVO> leaderboard;
    }

    public class Activity_PaymentListLogVO : GKServerVO {
        public List<Activity_PaymentLogServerVO> list;
    }
}
