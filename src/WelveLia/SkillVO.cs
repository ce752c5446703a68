/*
 * Wraps one skill at one level. setGDS fetches the base row by id and the level row by id and
 * level. The constructor and Seed both call it, so one instance can be reused. Requirements and
 * effects come from the level row, while type, max level, name and icon come from the base row.
 * Name and desc are translated lazily and cached until Seed.
 */
using SELSAVIO.I18N;

namespace WelveLia
{
    public class SkillVO : WelveLiaVO
    {
        private SkillGDS _skillGDS;
		private SkillLevelGDS _skillLevelGDS;
		private string _name;
		private string _desc;

		public SkillVO (string id, int level)
		{
			this.id = id;
			this.level = level;
			setGDS ();
		}

		/// <summary>
		/// Reseeding clears the cached name and desc from the previous skill.
		/// </summary>
		public void Seed (string id, int level)
		{
			_name = null;
			_desc = null;
			this.id = id;
			this.level = level;
			// setGDS runs after the assignments because it reads id and level.
			setGDS ();
		}

		/// <summary>
		/// The id and level pair must exist in config. The public setters do not call this, so
		/// changing id or level directly keeps the old rows and the cached name and desc.
		/// </summary>
		private void setGDS ()
		{
			_skillGDS = GDSManager.Instance.skillGDS [id];
			_skillLevelGDS = GDSManager.Instance.skillLevelGDS [id] [level];
		}

		public string id { get; set; }

		public int level { get; set; }

	    public int skillType { get { return _skillGDS.TYPE; } }

	    public int maxLevel { get { return _skillGDS.MAX_LEVEL; } }

	    /// <summary>
	    /// The base row's NAME is the translation key, and desc uses NAME with ".desc" appended.
	    /// </summary>
	    public string name
		{
			get
			{
				if(_name == null)
				{
					_name = I18n.T (_skillGDS.NAME);
				}
				return _name;
			}
		}

		public string desc
		{
			get
			{
				if(_desc == null)
				{
					_desc = I18n.T (_skillGDS.NAME + ".desc");
				}
				return _desc;
			}
		}

	    public int reqSkill1 { get { return _skillLevelGDS.REQ_SKILL1; } }

        public int reqSkill1Lv { get { return _skillLevelGDS.REQ_SKILL_LV1; } }

        public int reqSkill2 { get { return _skillLevelGDS.REQ_SKILL2; } }

        public int reqSkill2Lv { get { return _skillLevelGDS.REQ_REQ_SKILL2_LV; } }

        public int effect1 { get { return _skillLevelGDS.EFFECT_1; } }

        public float effect1Value { get { return _skillLevelGDS.EFFECT_1_VALUE; } }

        public SkillGDS SkillGDS { get { return _skillGDS; } }

        /// <summary>
        /// The icon uses the base row's ID, so ID 3 gives "Textures/skill/ico/skill_ico_3" at every
        /// level.
        /// </summary>
        public string getIcoPath()
        {
            return string.Format("Textures/skill/ico/skill_ico_{0}", _skillGDS.ID);
        }
    }
}
