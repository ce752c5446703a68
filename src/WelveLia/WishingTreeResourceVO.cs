/*
 * Computes the wish tree numbers for one resource type: the wish count, the chest cost, the base
 * amount from the wishing table row for level, and the amount a wish yields.
 */
using UnityEngine;

namespace WelveLia
{
    public class WishingTreeResourceVO
    {
        public int type;
        public int free;
        public int item;
        public int gold;
        public int level;
        public int left_free_times;     //剩余免费次数

        /// <summary>
        /// 自身许愿中 占用的 许愿次数
        /// </summary>
        public int self_wish_count
        {
            get
            {

                return free + gold;
            }
        }

        /// <summary>
        /// 自身许愿中 消耗的 宝箱个数
        /// </summary>
        public int self_glod_count
        {
            get
            {
                // Costs nothing while free tries remain; otherwise it costs (gold + 1) * 2, so
                // with gold 2 a wish costs 6.
                if (left_free_times > 0)
                {
                    return 0;
                }
                else {
                    return (gold + 1) * 2;
                }
            }
        }

        /// <summary>
        /// 基础值
        /// </summary>
        public int gds_value
        {
            get
            {
                // Searches the table on every read. Returns 0 when no row matches level or when
                // type isn't one of the five cases.
                ResourceConstants key = (ResourceConstants)type;

                WishingTreeGDS wishGDS = GDSManager.Instance.wishingGDS.Find(f => f.LEVEL == level);

                int value = 0;
                if (wishGDS != null)
                {
                    switch (key)
                    {
                        case ResourceConstants.WOOD:
                            value = wishGDS.WISH_WOOD;
                            break;
                        case ResourceConstants.FOOD:
                            value = wishGDS.WISH_FOOD;
                            break;
                        case ResourceConstants.STONE:
                            value = wishGDS.WISH_STONE;
                            break;
                        case ResourceConstants.ORE:
                            value = wishGDS.WISH_ORE;
                            break;
                        case ResourceConstants.SLIVER:
                            value = wishGDS.WISH_SILVER;
                            break;
                        default:
                            value = 0;
                            break;
                    }
                }
                return value;
            }
        }


        /// <summary>
        /// 自身许愿所得
        /// </summary>
        public int self_resource_count
        {
            get
            {
                // Adds 0.3 percent of the base per counted wish, rounded up. With base 500, free 1
                // and gold 2, the count is 3, so the result is 500 + ceil(4.5) = 505. Each read
                // runs the table search twice.
                return gds_value + Mathf.CeilToInt(gds_value * 0.003f * self_wish_count);
            }
        }

    }
}
