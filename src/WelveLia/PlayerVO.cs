/*
 * Holds the local player's profile, resources, combat statistics and alliance membership as plain
 * public fields. Only allianceID has logic: it refreshes the alliance tip list when membership
 * starts or ends.
 */
using System.Collections.Generic;
using SELSAVIO;

namespace WelveLia
{
    public class PlayerVO : WelveLiaVO
    {
        public int id = 0;
        public string name;
        public int avatar = 0;
        public int level = 0;
		public int totalExp = 0; // total experience
		public long power = 0;
		public int vip = 0;

		public int vip_continu_day = 1;

        public int gold = 0;
		public int food = 0;
        public int wood = 0;
        public int stone = 0;
        public int ore = 0;
        public int silver = 0;
		public int status = 0;
		public int monsterLevel = 0;
		public int skillPointNormal = 0;
		public int skillPointMonster = 0;
		public int stamina = 0;
		public int staminaTime = 0;
		private long _allianceID = 0;
		public int alliancePos = 0;
		public int loyalty = 0;

        public int fte_step;

		public int attacks_won = 0;
		public int attacks_lost = 0;
		public int defenses_won = 0;
		public int defenses_lost = 0;
		public int scout_count = 0;
		public int troops_killed = 0;
		public int troops_lost = 0;
		public int troops_healed = 0;
		public int traps_detroyed = 0;
		public int traps_lost = 0;
		public int monsters_killed = 0;

		public int vip_exp = 0;

		public int currentViewPoint = 0;
		public int last_view_update_time = 0;

		public List<int> states;

		public int equip_max_slot;
		public bool haveInvite;
		public long allianceID
		{
			get { return _allianceID; }
			// Values of 0 or less count as no alliance. The tip list is refreshed only when the
			// value crosses that line: 0 to 42 triggers it and 42 to 0 triggers it, but 42 to 57
			// or -1 to 0 does not.
			set
			{
				long oldID = _allianceID;
				_allianceID = value;
				if((oldID <= 0 && _allianceID > 0) || (oldID > 0 && _allianceID <= 0))
				{
					AllianceTipProxy.Instance.GetTipList();
				}
			}
		}
    }
}
