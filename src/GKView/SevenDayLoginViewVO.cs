/*
 * Holds seven-day login state: a claim flag stored as an int, the current day, and the list of
 * reward items.
 */
using SELSAVIO;
using WelveLia;
using System;
using System.Collections.Generic;

namespace GKView
{
    public class SevenDaysViewVO : GKViewVO
    {
        public int can_cliam;
        public int day;
        public List<SevenDayItemVO> list;

        public SevenDaysViewVO()
        {
        }

        public bool canClaim
        {
            get
            {
                // Any nonzero can_cliam reads as true.
                return Convert.ToBoolean(this.can_cliam);
            }
        }

        /// <summary>
        /// Advances day, clears the claim flag, and passes the cleared value, which is always 0, to
        /// the proxy.
        /// </summary>
        public void OnClaim()
        {
            this.day++;
            this.can_cliam = 0;
            SevenDaysLoginProxy.Instance.setSevenDaysLoginClaimed(this.can_cliam);
        }
    }

    public class SevenDayItemVO
    {
        public int type;
        public int item_id;
        public int item_count;
        public int tag;

        public SevenDayItemVO()
        {
        }
    }
}
