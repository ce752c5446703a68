/*
 * Describes what an action needs: food, wood, stone and ore amounts, an optional item id and
 * count, the busy worker and a callback. Each Diff property reads the player's current stock
 * through PlayerProxy or ItemProxy on every get. Their results therefore follow resource changes,
 * with no stored values kept.
 */
using System;

namespace GKView
{
    public class QuickShopVO : GKViewVO
    {
		public Action<QuickShopVO, int> callback;

		public WelveLia.Worker busyWorker;

        public int needFood;
        public int needWood;
        public int needStone;
        public int needOre;
        public int itemId;
        public int itemCount;

        /// <summary>
        /// The parameterless form leaves every amount at zero and the worker and callback null.
        /// </summary>
        public QuickShopVO()
        {
        }

        /// <summary>
        /// The needStore argument is stored in the needStone field.
        /// </summary>
        public QuickShopVO(WelveLia.Worker busyWorker, int needFood, int needWood, int needStore, int needOre, Action<QuickShopVO, int> callBack = null, int itemId = 0, int itemCount = 0)
        {
            this.busyWorker = busyWorker;
            this.needFood = needFood;
            this.needWood = needWood;
            this.needStone = needStore;
            this.needOre = needOre;
            this.callback = callBack;
            this.itemId = itemId;
            this.itemCount = itemCount;
        }

        /// <summary>
        /// Returns the shortfall, clamped at zero. With needWood 500 and 320 wood held it returns
        /// 180; with 600 held it returns 0. The other Diff properties follow the same rule.
        /// </summary>
        public int DiffWood
        {
            get
            {
                int diff = this.needWood - PlayerProxy.Instance.Wood;
                return diff > 0 ? diff : 0;
            }
        }

        public int DiffFood
        {
            get
            {
                int diff = this.needFood - PlayerProxy.Instance.Food;
                return diff > 0 ? diff : 0;
            }
        }

        public int DiffStore
        {
            get
            {
                int diff = this.needStone - PlayerProxy.Instance.Stone;
                return diff > 0 ? diff : 0;
            }
        }

        public int DiffOre
        {
            get
            {
                int diff = this.needOre - PlayerProxy.Instance.Ore;
                return diff > 0 ? diff : 0;
            }
        }

        /// <summary>
        /// Compares against the player's count of itemId. With itemCount 5 and 2 held it returns 3.
        /// </summary>
        public int DiffItemCount
        {
            get
            {
                int diff = this.itemCount - ItemProxy.Instance.getPlayerItemCount(this.itemId);
                return diff > 0 ? diff : 0;
            }
        }

        public string GetItemPath
        {
            get
            {
                // An itemId of 0 means no item, so the property returns an empty path without
                // doing a lookup.
                if (this.itemId != 0)
                {
                    return ItemProxy.Instance.getGdsItemVO(this.itemId).getIcoPath();
                }
                return string.Empty;
            }
        }
    }
}
