/*
 * Describes one timed event and works out its phase from the server clock. The left-time and
 * show-time properties subtract Settings.ServerTime from the stored timestamps: positive values
 * count down and negative ones mean the moment has passed. isStarted, isEnd and isSettlement read
 * those signs. The text properties build localization keys from label or event_id, and tips_state
 * reads a PlayerPrefs int keyed by the activity id.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using GKView;

namespace WelveLia
{
    public class ActivityVO : WelveLiaVO
    {
        public int event_type;//活动类型
        public int event_floor;
        public int event_group;
        public int event_id;
        public string asset_name;//补充资源
        public int event_date;

        public int show_time;//显示时间
        public int start_time;//开始时间
        public int end_time;//结束时间
        public int show_end_time;//结算界面关闭时间

        public int label;
        public int access_leadboard;
        public long id;//id

        public int event_point;
        public int self_point;

        public int order;
        public List<int> requirement;

        public int end_left_time
        {
            get
            {
                int left = end_time - Settings.ServerTime;
                return left;
            }
        }

        public int start_left_time
        {
            get
            {
                int left = start_time - Settings.ServerTime;
                return left;
            }
        }

        public int start_show_time
        {
            get
            {
                int left = show_time - Settings.ServerTime;
                return left;
            }
        }

        public int end_show_time
        {
            get
            {
                int left = show_end_time - Settings.ServerTime;
                return left;
            }
        }

        public bool isStarted
        {
            get
            {
                // The test is strictly below zero, so at the exact start second the activity is
                // not yet started; isEnd works the same way.
                bool ok = start_left_time < 0 ? true : false;
                return ok;
            }
        }

        public bool isEnd
        {
            get
            {
                bool ok = end_left_time < 0 ? true : false;
                return ok;
            }
        }

        public bool isSettlement
        {
            get 
            {
                // True only between end_time and show_end_time. For example, with end 1000, show
                // end 1600 and server time 1200, end_left_time is -200 and end_show_time is 400,
                // so the result is true.
                return end_left_time < 0 && end_show_time > 0;
            }
        }

        public int total_point
        {
            get 
            {
                int total = 0;
                // Sums every requirement entry and throws if requirement is null.
                foreach(int point in requirement)
                {
                    total += point;
                }
                return total;
            }
        }


        public bool tips_state
        {
            get
            {
                // Any nonzero stored int reads true; a key never written reads PlayerPrefs'
                // default of 0, which is false.
                return Convert.ToBoolean(PlayerPrefs.GetInt(id.ToString()));
            }
        }

        public string activity_title
        {
            // The title is keyed by label, while the name and description below are keyed by
            // event_id.
            get { return I18n.T("event." + label + ".title"); }
        }

        public string activity_name
        {
            get { return I18n.T("event." + event_id + ".name"); }
        }

        public string activity_desc
        {
            get { return I18n.T("event." + event_id + ".desc"); }
        }
    }
}
