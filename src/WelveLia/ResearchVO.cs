/*
 * Wraps one research at one level. setGDS fetches the base row by id and the level row by id and
 * level. The constructor and Seed both call it, so one instance can be reused. Level-dependent
 * costs, rewards and requirements come from the level row, while type, max level, name and icon
 * come from the base row. Cost, name and desc are built lazily and cached until Seed clears them.
 */
using System.Collections.Generic;
using SELSAVIO;

namespace WelveLia
{
    public class ResearchVO : WelveLiaVO
    {
        private ResearchGDS _researchGDS;
		private ResearchLevelGDS _researchLevelGDS;
		private Dictionary<CostConstants, int> _cost;

		private string _name;
		private string _desc;
		public ResearchVO (string id, int level)
		{
			this.id = id;
			this.level = level;
			setGDS ();
		}

		/// <summary>
		/// Reseeding clears the cached cost, name and desc so they are read again for the new
		/// research.
		/// </summary>
		public void Seed (string id, int level)
		{
			this.id = id;
			this.level = level;
			_cost = null;
			_name = null;
			_desc = null;
			// setGDS runs last because it reads the id and level assigned just above.
			setGDS ();
		}

		/// <summary>
		/// The id and level pair must exist in config. The public id and level setters do not call
		/// this, so assigning them directly keeps the old rows and caches in use.
		/// </summary>
		private void setGDS ()
		{
			_researchGDS = GDSManager.Instance.researchGDS [id];
			_researchLevelGDS = GDSManager.Instance.researchLevelGDS [id] [level];
		}

		public Dictionary<CostConstants, int> cost
		{
			// Parsed from the level row on first read and reused until Seed resets it.
			get
			{
				if(_cost == null)
				{
					_researchLevelGDS.ParseCost (out _cost);
				}
				return _cost;
			}
		}

		public string id { get; set; }

		public int level { get; set; }

        public int researchType { get { return _researchGDS.TYPE; } }

        public int maxLevel { get { return _researchGDS.MAX_LEVEL; } }

        public string name
		{
			// The base row's NAME is used as the translation key on first read, and the result is
			// reused until Seed.
			get
			{
				if(_name == null)
				{
					_name = SELSAVIO.I18N.I18n.T (_researchGDS.NAME );
				}
				return _name;
			}
		}

		public string desc
		{
			// The key is NAME with ".desc" appended, for example "x" becomes "x.desc".
			get
			{
				if(_desc == null)
				{
					_desc = SELSAVIO.I18N.I18n.T (_researchGDS.NAME + ".desc");
				}
				return _desc;
			}
		}

        public int instantBuild { get{ return _researchLevelGDS.INSTANT_BUILD; } }

        public int costTime { get { return _researchLevelGDS.COST_TIME; } }

        public int costFood { get { return _researchLevelGDS.COST_FOOD; } }

        public int costWood { get { return _researchLevelGDS.COST_WOOD; } }

        public int costStone { get { return _researchLevelGDS.COST_STONE; } }

        public int costOre { get { return _researchLevelGDS.COST_ORE; } }

        public int rewardXP { get { return _researchLevelGDS.REWARD_XP; } }

        public int rewardPower { get { return _researchLevelGDS.REWARD_POWER; } }

        public int reqBuilding1 { get { return _researchLevelGDS.REQ_BUILDING1; } }

        public int reqBuilding1LV { get { return _researchLevelGDS.REQ_BUILDING1_LV; } }

        public int reqScience1 { get { return _researchLevelGDS.REQ_SCIENCE1; } }

        public int reqScience1LV { get { return _researchLevelGDS.REQ_SCIENCE1_LV; } }

        public int reqScience2 { get { return _researchLevelGDS.REQ_SCIENCE2; } }

        public int reqScience2LV { get { return _researchLevelGDS.REQ_SCIENCE2_LV; } }

        public int reqScience3 { get { return _researchLevelGDS.REQ_SCIENCE3; } }

        public int reqScience3LV { get { return _researchLevelGDS.REQ_SCIENCE3_LV; } }

        public int reqEffect1 { get { return _researchLevelGDS.EFFECT_1; } }

        public float reqEffect1Value { get { return _researchLevelGDS.EFFECT_1_VALUE; } }

        public ResearchGDS ResearchGDS { get { return _researchGDS; } }

        /// <summary>
        /// The icon uses the base row's ID, so ID 7 gives "Textures/research/ico/research_ico_7" at
        /// every level.
        /// </summary>
        public string getIcoPath()
        {
            return string.Format("Textures/research/ico/research_ico_{0}", _researchGDS.ID);
        }
    }
}
