/*
 * Exposes one monster's config data for display. Setting typeId looks up the MonsterGDS row and
 * clears the cached description and cost, and most getters read that row on every call. The
 * constructor and Seed both assign id and typeId, so an instance can be reused for another monster
 * without being rebuilt.
 */
using SELSAVIO.I18N;
using UnityEngine;

namespace WelveLia
{
    public class MonsterVO : WelveLiaVO
    {
        private MonsterGDS _monstergds;
		private int _typeId;
		private string _desc;
		private System.Collections.Generic.Dictionary<CostConstants, int> _cost;

		public MonsterVO (long id, int typeId)
		{
			this.id = id;
			this.typeId = typeId;
		}

		public void Seed (long id, int typeId)
		{
			this.id = id;
			this.typeId = typeId;
		}

		public long id { get; set; }

		public int typeId
		{
			get { return _typeId; }
			// The lookup and cache reset run only when the value changes, so reseeding with the
			// same type keeps the cached desc and cost, which depend only on the type. Because
			// _typeId starts at 0, passing 0 to a new instance skips the lookup and leaves
			// _monstergds null.
			set
			{
				if(_typeId != value)
				{
					_typeId = value;
					_monstergds = GDSManager.Instance.monsterGDS[_typeId];
					_desc = null;
					_cost = null;
				}
			}
		}

		public string name
		{
			get { return I18n.T ("monster.name." + _monstergds.NAME); }
		}

		public string desc
        {
            get
            {
                if (_desc == null)
				{
					_desc = I18n.T (_monstergds.NAME + ".desc");
				}
				return _desc;
            }
        }

		public int level { get { return _monstergds.LEVEL; } }
		public int type { get { return _monstergds.TYPE; } }
		public int maxHP { get { return _monstergds.HP_MAX; } }
		public int avatar { get { return _monstergds.AVATAR; } }
        public int lifeTime { get { return _monstergds.LIFE_TIME; } }
        public int defense { get { return _monstergds.DEFENSE; } }
        public int staminaCost { get { return _monstergds.STAMINA_COST; } }
        public string itemDrop { get { return _monstergds.ITEM_DROP; } }

        /// <summary>
        /// When endTime is 0, the end is taken as startTime plus lifeTime, otherwise endTime is
        /// used, and the result is clamped at 0. For example, startTime 1000, lifeTime 600 and
        /// server time 1300 give 300, while endTime 2000 at 1300 gives 700.
        /// </summary>
        public int getLeftTime(int startTime, int endTime)
		{
			return Mathf.Max(0, endTime == 0 ? startTime + lifeTime - Settings.ServerTime : endTime - Settings.ServerTime);
		}

		/// <summary>
		/// Parsed from config on first read and cached until typeId changes.
		/// </summary>
		public System.Collections.Generic.Dictionary<CostConstants, int> cost
		{
			get
			{
				if(_cost == null)
				{
					_monstergds.ParseCost (out _cost);
				}
				return _cost;
			}
		}

		/// <summary>
		/// Fog towers and merchants are told apart by their MonsterType.
		/// </summary>
		public bool isFogTower { get { return type == (int)MonsterType.FOG_TOWER; } }
		public bool isMerchant { get { return type == (int)MonsterType.MERCHANT; } }
    }
}
