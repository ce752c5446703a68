/*
 * Holds the wish tree state: counters, level, experience and one resource entry per type.
 * total_exp reads the experience needed for the current level from the wishing table.
 */
using System.Collections.Generic;

namespace WelveLia
{
    public class WishingTreeVO
    {
        public int item_count;
        public int free_count;
        public int last_wish_time;

        public int wish_exp;

        /// <summary>
        /// 许愿树 经验
        /// </summary>
        public int total_exp
        {
            get
            {
                WishingTreeGDS wishGDS = GDSManager.Instance.wishingGDS.Find(f => f.LEVEL == wish_level);
                if (wishGDS != null) return wishGDS.XP_REQUIRED;
                // Falls back to 1, not 0, when no row matches wish_level.
                return 1;

            }
        }

        public int wish_level;

        public List<WishingTreeResourceVO> resource_list;

        /// <summary>
        /// 资源波动*1000的值
        /// </summary>
        public int reward_rate;

        public WishingTreeVO()
        {
            resource_list = new List<WishingTreeResourceVO>();

            // A new tree always starts with five entries, types 1 through 5, each otherwise
            // zeroed.
            resource_list.Add(new WishingTreeResourceVO() { type = 1 });
            resource_list.Add(new WishingTreeResourceVO() { type = 2 });
            resource_list.Add(new WishingTreeResourceVO() { type = 3 });
            resource_list.Add(new WishingTreeResourceVO() { type = 4 });
            resource_list.Add(new WishingTreeResourceVO() { type = 5 });
        }

        /// <summary>
        /// 总免费次数
        /// </summary>
        public int total_free_count
        {
            get
            {
                return free_count + item_count;
            }
        }

        /// <summary>
        /// 是否消耗黄金宝箱
        /// </summary>
        /// <returns></returns>
        public bool isConsumedGold()
        {
            // True as soon as any entry has gold above zero; an empty list gives false.
            foreach (WishingTreeResourceVO e in resource_list)
            {
                if (e.gold > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
