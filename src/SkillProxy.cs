/*
 * Keeps the player's skill levels in two maps, split by the TYPE field of
 * GDSManager.Instance.skillGDS: type 1 goes to the normal map and type 2 to the monster map, and
 * ids missing from the config count as normal. It also caches a SkillVO for each skill id and
 * level, built once from skillLevelGDS by SeedGdsSkills. SeedPlayerSkills and ResetPlayerSkills
 * pass each change through SeedPlayerSkill, which updates PropertyProxy effects when a level
 * changes. Both then recount the point totals as sums of levels and send "player_skill_change".
 * isSkillLock compares a skill's level-1 requirements against the player's current levels.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

public class SkillProxy : Proxy
{
	public const string NAME = "SkillProxy";
	public const int SKILLTYPE_NORMAL = 1; //怒气技能
	public const int SKILLTYPE_MONSTER = 2; //宠物技能

	//所有技能缓存
	private Dictionary<string, Dictionary<int, SkillVO>> _gdsSkills;

	//角色普通技能
	private Dictionary<string, int> _playerNormalSkills;

	//宠物技能
	private Dictionary<string, int> _playerMonsterSkills;

	//角色技能总点数
	public int normalSkillPoints;

	//宠物技能总点数
	public int monsterSkillPoints;

	public SkillProxy() : base(NAME)
	{
		this._gdsSkills = new Dictionary<string, Dictionary<int, SkillVO>>();
		this._playerNormalSkills = new Dictionary<string, int>();
		this._playerMonsterSkills = new Dictionary<string, int>();
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static SkillProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(SkillProxy.NAME) as SkillProxy; }
	}

	/// <summary>
	/// A null or empty input clears both maps, while any other input is merged, so skills absent
	/// from it keep their levels. The totals are then recounted from the maps: normal skills at
	/// levels 2 and 3 give normalSkillPoints 5.
	/// </summary>
	public void SeedPlayerSkills(Dictionary<string, int> skills)
	{
		if (skills == null || skills.Count == 0)
		{
			this._playerNormalSkills.Clear();
			this._playerMonsterSkills.Clear();
		}
		else
		{
			foreach (KeyValuePair<string, int> item in skills)
			{
				this.SeedPlayerSkill(item.Key, item.Value);
			}
		}
		this.normalSkillPoints = 0;
		this.monsterSkillPoints = 0;
		foreach (int skillLv in this._playerNormalSkills.Values)
		{
			this.normalSkillPoints += skillLv;
		}
		foreach (int skillLv in this._playerMonsterSkills.Values)
		{
			this.monsterSkillPoints += skillLv;
		}
		this.SendNotification(new DefaultNotication("player_skill_change"));
	}

	//添加玩家技能
	public void SeedPlayerSkill(string id, int level)
	{
		int skillType = this.getSkillType(id);
		Dictionary<string, int> skillMap = null;
		if (skillType == SkillProxy.SKILLTYPE_NORMAL)
		{
			skillMap = this._playerNormalSkills;
		}
		else if (skillType == SkillProxy.SKILLTYPE_MONSTER)
		{
			skillMap = this._playerMonsterSkills;
		}
		// oldLevel stays 0 for a new skill, so the effect update below runs only when the stored
		// level actually changes.
		int oldLevel = 0;
		if (skillMap.ContainsKey(id))
		{
			oldLevel = skillMap[id];
			if (level == 0) //移除技能
			{
				skillMap.Remove(id);
			}
			else
			{
				skillMap[id] = level;
			}
		}
		else
		{
			// An unknown skill sent with level 0 is ignored and is not stored.
			if (level != 0)
			{
				oldLevel = 0;
				skillMap.Add(id, level);
			}
		}

		// A non-zero new level adds or updates the effect, and dropping to 0 removes the effect at
		// the old level: going from 2 to 0 calls removeEffect(id, 2). Convert.ToInt32 throws a
		// FormatException for ids that are not numeric.
		if (oldLevel != level)
		{
			if (level != 0)
			{
				PropertyProxy.Instance.addUpdateEffect(Convert.ToInt32(id), level, PropertySourceConstants.SKILL);
			}
			else
			{
				if (oldLevel != 0)
				{
					PropertyProxy.Instance.removeEffect(Convert.ToInt32(id), oldLevel, PropertySourceConstants.SKILL);
				}
			}
		}
	}

	//重置玩家技能,主要更新天赋符文，升级被动技能等时会影响
	public void ResetPlayerSkills(Dictionary<string, int> skills)
	{
		// skills must not be null, since ContainsKey is called on it. Skills held now but missing
		// from it are collected and later set to 0, so their effects are removed.
		List<string> removes = new List<string>();
		foreach (KeyValuePair<string, int> item in new List<KeyValuePair<string, int>>(this._playerNormalSkills))
		{
			if (skills.ContainsKey(item.Key))
			{
				int level = skills[item.Key];
				if (level != item.Value)
				{
					// A copy is enumerated, since updating an existing key's value while enumerating
					// the same dictionary can throw on Mono.
					this.SeedPlayerSkill(item.Key, level);
				}
			}
			else
			{
				removes.Add(item.Key);
			}
		}
		foreach (KeyValuePair<string, int> item in new List<KeyValuePair<string, int>>(this._playerMonsterSkills))
		{
			if (skills.ContainsKey(item.Key))
			{
				int level = skills[item.Key];
				if (level != item.Value)
				{
					this.SeedPlayerSkill(item.Key, level);
				}
			}
			else
			{
				removes.Add(item.Key);
			}
		}
		// Removals run only after both maps have been walked, so neither map changes while its
		// copy is still being compared.
		foreach (string id in removes)
		{
			this.SeedPlayerSkill(id, 0);
		}
		// Skills the player did not have yet are added; the ones already set above are unchanged.
		foreach (KeyValuePair<string, int> item in skills)
		{
			this.SeedPlayerSkill(item.Key, item.Value);
		}

		// The totals are recounted from scratch after every change, as in SeedPlayerSkills.
		this.normalSkillPoints = 0;
		this.monsterSkillPoints = 0;
		foreach (int skillLv in this._playerNormalSkills.Values)
		{
			this.normalSkillPoints += skillLv;
		}
		foreach (int skillLv in this._playerMonsterSkills.Values)
		{
			this.monsterSkillPoints += skillLv;
		}
		this.SendNotification(new DefaultNotication("player_skill_change"));
	}

	//获取角色所有普通技能
	public Dictionary<string, int> getPlayerNormalSkills()
	{
		return this._playerNormalSkills;
	}

	//判断是否是角色普通技能
	public bool isPlayerNormalSkill(string id)
	{
		return this._playerNormalSkills.ContainsKey(id);
	}

	//获取角色技能点数
	public int getPlayerNormalSkillLevel(string id)
	{
		if (this._playerNormalSkills.ContainsKey(id))
		{
			return this._playerNormalSkills[id];
		}
		else
		{
			return 0;
		}
	}

	//获取宠物所有技能
	public Dictionary<string, int> getPlayerMonsterSkills()
	{
		return this._playerMonsterSkills;
	}

	//判断是否是宠物技能
	public bool isPlayerMonsterSkill(string id)
	{
		return this._playerMonsterSkills.ContainsKey(id);
	}

	//获取宠物技能等级
	public int getPlayerMonsterSkillLevel(string id)
	{
		if (this._playerMonsterSkills.ContainsKey(id))
		{
			return this._playerMonsterSkills[id];
		}
		else
		{
			return 0;
		}
	}

	//获取任意技能等级
	public int getPlayerSkillLevel(string id)
	{
		int skillType = this.getSkillType(id);
		if (skillType == SKILLTYPE_NORMAL)
		{
			return Instance.getPlayerNormalSkillLevel(id);
		}
		else if (skillType == SKILLTYPE_MONSTER)
		{
			return Instance.getPlayerMonsterSkillLevel(id);
		}
		return 0;
	}

	//初始化缓存所有技能配置
	public void SeedGdsSkills()
	{
		// Each skill id gets its own level-to-SkillVO map. Calling this a second time throws,
		// because _gdsSkills is never cleared and Add rejects an existing id.
		Dictionary<string, Dictionary<int, SkillLevelGDS>> GDS = GDSManager.Instance.skillLevelGDS;
		Dictionary<int, SkillVO> skillLevelMap = null;
		foreach (KeyValuePair<string, Dictionary<int, SkillLevelGDS>> oneLvGDS in GDS)
		{
			skillLevelMap = new Dictionary<int, SkillVO>();
			foreach (KeyValuePair<int, SkillLevelGDS> levelGDS in oneLvGDS.Value)
			{
				SkillVO skillVO = new SkillVO(oneLvGDS.Key, levelGDS.Key);
				skillLevelMap.Add(levelGDS.Key, skillVO);
			}
			this._gdsSkills.Add(oneLvGDS.Key, skillLevelMap);
		}
	}

	//获取所有技能配置
	public Dictionary<string, Dictionary<int, SkillVO>> getAllSkillGds()
	{
		return this._gdsSkills;
	}

	//获取技能的GDS，若不指定等级，则默认为Lv1.
	public SkillVO getSkillVO(string id, int level)
	{
		// Level 0 is read as level 1. An unknown id returns null, while a known id with a missing
		// level throws KeyNotFoundException.
		if (level == 0)
		{
			level = 1;
		}
		if (this._gdsSkills.ContainsKey(id))
		{
			return this._gdsSkills[id][level];
		}
		return null;
	}

	//判断技能是否是锁定状态
	public bool isSkillLock(string id, int level)
	{
		bool lock1 = false; //技能1的判断结果
		bool lock2 = false; //技能2的判断结果
		// Only a skill at level 0 can be locked, and its requirements are read from its level-1
		// config. A requirement applies only when both its skill id and level are non-zero, and
		// failing either one locks the skill: needing level 3 while the player has level 2 locks
		// it.
		if (level == 0)
		{
			SkillVO currentSkill = Instance.getSkillVO(id, level + 1);
			if (currentSkill.reqSkill1 != 0)
			{
				int reqSkillLv1 = currentSkill.reqSkill1Lv;
				if (reqSkillLv1 > 0) //若不为0才需要计算
				{
					//获取技能对应的技能等级
					int reqlv = Instance.getPlayerSkillLevel(currentSkill.reqSkill1.ToString());
					if (reqlv < reqSkillLv1)
					{
						lock1 = true;
					}
				}
			}
			
			if (currentSkill.reqSkill2 != 0)
			{
				//第2个解锁条件是否满足
				int reqSkillLv2 = currentSkill.reqSkill2Lv;
				if (reqSkillLv2 > 0) //若不为0才需要计算
				{
					//获取技能对应的技能等级
					int reqlv = Instance.getPlayerSkillLevel(currentSkill.reqSkill2.ToString());
					if (reqlv < reqSkillLv2)
					{
						lock2 = true;
					}
				}
			}
			
			//若判断结果均为false，则解锁
			if (lock1 || lock2)
			{
				return true;
			}
		}
		return false;
	}

	//获取技能的类型
	public int getSkillType(string id)
	{
		// Ids missing from the skill config are treated as normal skills.
		if (GDSManager.Instance.skillGDS.ContainsKey(id))
		{
			return GDSManager.Instance.skillGDS[id].TYPE;
		}
		else
		{
			return SKILLTYPE_NORMAL;
		}
	}

	//获取技能描述
	public string getSkillDesc(string id)
	{
		if (this._gdsSkills.ContainsKey(id))
		{
			// The description and the maximum level are read from the level-1 entry, which is
			// assumed to exist for every cached id.
			return this._gdsSkills[id][1].desc;
		}
		return "None";
	}

	//获取技能的最大等级
	public int getSkillMaxLevel(string id)
	{
		if (this._gdsSkills.ContainsKey(id))
		{
			return this._gdsSkills[id][1].maxLevel;
		}
		return 0;
	}

	//加载技能图标
	public Texture2D loadIcoTexture(SkillVO skill)
	{
		if (skill == null)
		{
			return null;
		}
		// If the skill's own icon does not load, the fixed default icon is loaded instead.
		Texture2D tex = Resources.Load<Texture2D>(skill.getIcoPath());
		if (tex == null)
		{
			tex = Resources.Load<Texture2D>(this.getDefaultIcoPath);
		}
		return tex;
	}

	//技能图标默认路径
	public string getDefaultIcoPath
	{
		get { return "Textures/skill/ico/skill_ico_1001"; }
	}

	//根据技能名获取技能的等级，包括稀有和基础，用于排序
	public int getGrade(string name)
	{
		// The check ignores case, and each suffix includes its dot, so "FIRE.III" gets 3 rather
		// than 2 or 1. A name containing ".ADVANCE" gets 2 unless a higher suffix matches first,
		// and any other name gets 0.
		int result = 0;
		string upperName = name.ToUpper();
		if (upperName.EndsWith(".V"))
		{
			result = 5;
		}
		else if (upperName.EndsWith(".IV"))
		{
			result = 4;
		}
		else if (upperName.EndsWith(".III"))
		{
			result = 3;
		}
		else if (upperName.EndsWith(".II") || upperName.Contains(".ADVANCE"))
		{
			result = 2;
		}
		else if (upperName.EndsWith(".I"))
		{
			result = 1;
		}
		return result;
	}
}
