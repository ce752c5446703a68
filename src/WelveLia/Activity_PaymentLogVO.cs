/*
 * Models logs of payment-event results: a list of events, each holding player entries and a time
 * window formatted by Utils. Each player entry gives a display name with the alliance tag in
 * parentheses in front. It also turns its item dictionary into a single
 * Activity_PaymentRewardViewVO for reward views.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using SELSAVIO;
using GKServer;
using GKView;

namespace WelveLia
{
    public class Activity_PaymentLogSubVO : WelveLiaVO
    {
        public int order;
        public long p_id;
        public string name;
        public string alliance_tag;
        public Dictionary<string, int> items;

        public string title_name
        {
            get
            {
                // A tag T with name N gives "(T)N"; an empty or null tag leaves the name alone.
                return string.IsNullOrEmpty(alliance_tag) ? name : "(" + alliance_tag + ")" + name;
            }
        }

        public List<Activity_PaymentRewardViewVO> rewards
        {
            get
            {
                // Built fresh on every read. Each dictionary key is parsed with Convert.ToInt32
                // and paired with its value as one row, and notice carries the order value as
                // text.
                Activity_PaymentRewardViewVO item = new Activity_PaymentRewardViewVO();
                item.rewards = new int[items.Count][];
                item.notice = order.ToString();
                int index = 0;
                foreach (KeyValuePair<string,int> kvp in items)
                {
                    item.rewards[index] = new int[] { Convert.ToInt32(kvp.Key), kvp.Value };
                    index += 1;
                }
                return new List<Activity_PaymentRewardViewVO>() { item };
            }
        }
    }

    public class Activity_PaymentLogVO : WelveLiaVO
    {
        public List<Activity_PaymentLogSubVO> list;
        public long id;
        public int event_date;
        public int start_time;
        public int end_time;

        public Activity_PaymentLogVO()
        {
            list = new List<Activity_PaymentLogSubVO>();
        }

        public string StartTime
        {
            get { return Utils.formatterTimestamp(start_time); }
        }

        public string EndTime
        {
            get { return Utils.formatterTimestamp(end_time); }
        }
    }

    public class Activity_PaymentLogListVO : WelveLiaVO
    {
        public List<Activity_PaymentLogVO> list;

        public Activity_PaymentLogListVO()
        {
            list = new List<Activity_PaymentLogVO>();
        }
    }
}
