/*
 * Keeps a running table of stat bonuses granted by buildings, research, skills, buffs and
 * equipment, and turns them into final stat values. addUpdateEffect and removeEffect read a
 * source's effect list from the game data tables through getSourceEffects. They store or drop one
 * entry per property, source kind and source id in effectDic, then send an EffectUpdateNotication.
 * Readers such as GetBuff1 and getEffectTotalValue sum the stored entries, split them into percent
 * and flat parts by the last digit of the raw effect code, and pass them to getPropertyValue.
 * effectDic exists only between OnRegister and OnRemove, so the proxy must be registered with the
 * facade before any of these calls.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PropertyProxy : SELSAVIO.MVC.Proxy
{
	public new const string NAME ="PropertyProxy";
	public const int BASEID = 6;
	/// <summary>
	/// Nested lookup: property → source kind → source id → {level, raw effect code, value}. There
	/// is one slot per source id, so if a source has two codes for the same property, only the one
	/// written last is kept.
	/// </summary>
	private Dictionary<PropertyConstants, Dictionary<PropertySourceConstants, Dictionary<long, float[]>>> effectDic;

	public PropertyProxy() :base(NAME)
	{
	}

	public override void OnRegister()
	{
		// Created here rather than in the constructor, so every method that reads effectDic needs
		// the proxy to be registered first.
		this.effectDic = new Dictionary<PropertyConstants, Dictionary<PropertySourceConstants, Dictionary<long, float[]>>>();
	}

	public override void OnRemove()
	{
		this.effectDic.Clear();
		// After removal effectDic is null, so any later add or lookup on this instance throws a
		// NullReferenceException.
		this.effectDic = null;
	}
	
	public static PropertyProxy Instance
	{
		get 
		{
			// The as cast yields null if the object registered under NAME is not a PropertyProxy.
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(PropertyProxy.NAME) as PropertyProxy;
		}
	}

	public void addUpdateEffect(long sourceID, int level, PropertySourceConstants source)
	{
		// Level 0 means the source grants nothing, so the table is left alone and no notification
		// is sent.
		if (level == 0)
			return;

		// Each item is {raw effect code, value}; getSourceEffects has already dropped codes that
		// map to NONE and values of 0.
		List<float[]> sourceEffects = this.getSourceEffects(sourceID, level, source);
		foreach (float[] item in sourceEffects)
		{
			PropertyConstants convertID = this.getEffectID((int)item[0]);
			if (convertID == PropertyConstants.NONE)
				continue;

			// Missing inner dictionaries are created on demand, and an existing entry for this
			// source id is overwritten with the new level, code and value. Example: a level 3
			// source with item {1000051, 20} is stored under property 100005 as {3, 1000051, 20}.
			if (this.effectDic.ContainsKey(convertID))
			{
				Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceDic = this.effectDic[convertID];
				if (sourceDic.ContainsKey(source))
				{
					Dictionary<long, float[]> sourceEffectDic = sourceDic[source];
					if (sourceEffectDic.ContainsKey(sourceID))
					{
						sourceEffectDic[sourceID][0] = level;
						sourceEffectDic[sourceID][1] = item[0];
						sourceEffectDic[sourceID][2] = item[1];
					}
					else
					{
						sourceEffectDic.Add(sourceID, new float[]{level, item[0], item[1]});
					}
				}
				else
				{
					Dictionary<long, float[]> sourceEffectDic = new Dictionary<long, float[]>();
					sourceEffectDic.Add(sourceID, new float[]{level, item[0], item[1]});
					sourceDic.Add(source, sourceEffectDic);
				}
			}
			else
			{
				Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceDic = new Dictionary<PropertySourceConstants, Dictionary<long, float[]>>();
				Dictionary<long, float[]> sourceEffectDic = new Dictionary<long, float[]>();
				sourceEffectDic.Add(sourceID, new float[]{level, item[0], item[1]});
				sourceDic.Add(source, sourceEffectDic);
				this.effectDic.Add(convertID, sourceDic);
			}
		}

		// Sent after the loop even when no item produced an entry.
		this.SendNotification(new EffectUpdateNotication((PropertyConstants)sourceID));
	}
	
	/// <summary>
	/// Entries are found through the effect codes that the given level yields in the data tables,
	/// so the level must map to the same codes used when the effect was added. Emptied inner
	/// dictionaries are left in place.
	/// </summary>
	public void removeEffect(long sourceID, int level, PropertySourceConstants source)
	{
		if (level == 0)
			return;

		List<float[]> sourceEffects = this.getSourceEffects(sourceID, level, source);
		foreach (float[] item in sourceEffects)
		{
			PropertyConstants convertID = this.getEffectID((int)item[0]);
			if (convertID == PropertyConstants.NONE)
				continue;

			if (this.effectDic.ContainsKey(convertID))
			{
				Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceDic = this.effectDic[convertID];
				if (sourceDic.ContainsKey(source))
				{
					sourceDic[source].Remove(sourceID);
				}
			}
		}

		this.SendNotification(new EffectUpdateNotication((PropertyConstants)sourceID));
	}

	/// <summary>
	/// Returns one source's stored contribution to the property encoded in effect, counted only if
	/// the stored code has the same percent/flat parity as effect.
	/// </summary>
	public float getEffectValue(int sourceID, int level, PropertySourceConstants source, int effect)
	{
		if (level == 0)
			return 0;
		
		PropertyConstants convertID = this.getEffectID(effect);
		if (convertID == PropertyConstants.NONE)
			return 0;

		int percent = this.getPercent(effect);		
		return this.getSourceEffectsValue(sourceID, level, source, convertID, percent);
	}
	
	public List<float[]> getSourceAllEffects(int sourceID, int level, PropertySourceConstants source)
	{
		// Returns null, not an empty list, for level 0.
		if (level == 0)
			return null;
		
		return this.getSourceEffects(sourceID, level, source);
	}

	/// <summary>
	/// Reads the bonus straight from the data tables instead of effectDic, so it works for a source
	/// that was never added. For BUILDING, sourceID is compared with the table's ID column, whereas
	/// getSourceEffects first resolves a building instance to its type_id. Only the first EFFECT
	/// slot whose code maps to effectID is counted.
	/// </summary>
	public float getSourceEffectsGDSValue(int sourceID, int level, PropertySourceConstants source, PropertyConstants effectID)
	{
		if (level == 0)
			return 0;
		
		if (effectID == PropertyConstants.NONE)
			return 0;

		float addValue = 0f;
		switch (source)
		{
			case PropertySourceConstants.BUILDING:
				BuildingLevelGDS buildingGDS = GDSManager.Instance.buildingLevelGDS.Find((BuildingLevelGDS b)=>{ return b.ID == sourceID && b.LEVEL == level; });
				if (effectID == this.getEffectID(buildingGDS.EFFECT_1))
				{
					addValue += buildingGDS.EFFECT_1_VALUE;
				}
				else if (effectID == this.getEffectID(buildingGDS.EFFECT_2))
				{
					addValue += buildingGDS.EFFECT_2_VALUE;
				}
				else if (effectID == this.getEffectID(buildingGDS.EFFECT_3))
				{
					addValue += buildingGDS.EFFECT_3_VALUE;
				}
				else if (effectID == this.getEffectID(buildingGDS.EFFECT_4))
				{
					addValue += buildingGDS.EFFECT_4_VALUE;
				}
				break;
			case PropertySourceConstants.RESEARCH:
				ResearchLevelGDS researchGDS = GDSManager.Instance.researchLevelGDS[sourceID.ToString()][level];
				if (effectID == this.getEffectID(researchGDS.EFFECT_1))
				{
					addValue += researchGDS.EFFECT_1_VALUE;
				}
				break;
			case PropertySourceConstants.SKILL:
				SkillLevelGDS skillGDS = GDSManager.Instance.skillLevelGDS[sourceID.ToString()][level];
				if (effectID == this.getEffectID(skillGDS.EFFECT_1))
				{
					addValue += skillGDS.EFFECT_1_VALUE;
				}
				break;
			case PropertySourceConstants.BUFF:
				BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find((BuffGDS b)=>{return b.ID == sourceID;});
				if (effectID == this.getEffectID(buffGDS.EFFECT_1))
				{
					addValue += buffGDS.EFFECT_1_VALUE;
				}
				break;
			case PropertySourceConstants.EQUITMENT:
				WelveLia.EquipVO equip = new WelveLia.EquipVO((int)sourceID,0);
				// Stops at the first material buff whose code maps to effectID.
				foreach (float[] v in equip.MATERIAL_BUFFS)
				{
					if (effectID == this.getEffectID(Convert.ToInt32(v[0])))
					{
						addValue += v[1];
						break;
					}
				}
				break;
			// VIP adds nothing here; GetBuff1 adds VIP bonuses separately.
			case PropertySourceConstants.VIP:
				break;
		}

		return addValue;
	}

	/// <summary>
	/// Builds the {raw effect code, value} pairs a source grants at a level, skipping codes that
	/// map to NONE and values of 0. BUILDING takes a building instance id and looks up its type in
	/// the city. RESEARCH and SKILL index their tables by the id string and then the level, BUFF
	/// matches by id only, EQUITMENT uses MATERIAL_BUFFS, and VIP yields an empty list.
	/// </summary>
	private List<float[]> getSourceEffects(long sourceID, int level, PropertySourceConstants source)
	{
		List<float[]> effects = new List<float[]>();
		int typeID = 0;
		switch (source)
		{
			case PropertySourceConstants.BUILDING:
				typeID = CityProxy.Instance.City.FindBuildingById(sourceID).type_id;
				BuildingLevelGDS buildingGDS = GDSManager.Instance.buildingLevelGDS.Find((BuildingLevelGDS b)=>{return b.ID == typeID && b.LEVEL == level;});
				if (this.getEffectID(buildingGDS.EFFECT_1) != PropertyConstants.NONE
				    && buildingGDS.EFFECT_1_VALUE != 0)
				{
					effects.Add(new float[]{buildingGDS.EFFECT_1, buildingGDS.EFFECT_1_VALUE});
				}
				if (this.getEffectID(buildingGDS.EFFECT_2) != PropertyConstants.NONE
				    && buildingGDS.EFFECT_2_VALUE != 0)
				{
					effects.Add(new float[]{buildingGDS.EFFECT_2, buildingGDS.EFFECT_2_VALUE});
				}
				if (this.getEffectID(buildingGDS.EFFECT_3) != PropertyConstants.NONE
				    && buildingGDS.EFFECT_3_VALUE != 0)
				{
					effects.Add(new float[]{buildingGDS.EFFECT_3, buildingGDS.EFFECT_3_VALUE});
				}
				if (this.getEffectID(buildingGDS.EFFECT_4) != PropertyConstants.NONE
				    && buildingGDS.EFFECT_4_VALUE != 0)
				{
					effects.Add(new float[]{buildingGDS.EFFECT_4, buildingGDS.EFFECT_4_VALUE});
				}
				
				break;
			case PropertySourceConstants.RESEARCH:
				ResearchLevelGDS researchGDS = GDSManager.Instance.researchLevelGDS[sourceID.ToString()][level];
				if (this.getEffectID(researchGDS.EFFECT_1) != PropertyConstants.NONE
				    && researchGDS.EFFECT_1_VALUE != 0)
				{
					effects.Add(new float[]{researchGDS.EFFECT_1, researchGDS.EFFECT_1_VALUE});
				}
				break;
			case PropertySourceConstants.SKILL:
				SkillLevelGDS skillGDS = GDSManager.Instance.skillLevelGDS[sourceID.ToString()][level];
				if (this.getEffectID(skillGDS.EFFECT_1) != PropertyConstants.NONE
				    && skillGDS.EFFECT_1_VALUE != 0)
				{
					effects.Add(new float[]{skillGDS.EFFECT_1, skillGDS.EFFECT_1_VALUE});
				}
				
				break;
			case PropertySourceConstants.BUFF:
				BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find((BuffGDS b)=>{return b.ID == sourceID;});
				if (this.getEffectID(buffGDS.EFFECT_1) != PropertyConstants.NONE
				    && buffGDS.EFFECT_1_VALUE != 0)
				{
					effects.Add(new float[]{buffGDS.EFFECT_1, buffGDS.EFFECT_1_VALUE});
				}
				break;
			case PropertySourceConstants.EQUITMENT:
				WelveLia.EquipVO equip = new WelveLia.EquipVO(Convert.ToInt32(sourceID),0);
				foreach (float[] v in equip.MATERIAL_BUFFS)
				{
					if (this.getEffectID(Convert.ToInt32(v[0])) != PropertyConstants.NONE
					    && v[1] != 0)
					{
						effects.Add(v);
					}
				}
				break;
			case PropertySourceConstants.VIP:
				break;
		}

		return effects;
	}

	/// <summary>
	/// Returns the stored value for one source id only when the parity of its stored raw code
	/// equals percent (0 for the percent part, 1 for the flat part); otherwise it returns 0.
	/// </summary>
	private float getSourceEffectsValue(long sourceID, int level, PropertySourceConstants source, PropertyConstants effectID, int percent)
	{
		float addValue = 0;
		if (this.effectDic.ContainsKey(effectID))
		{
			Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceDic = this.effectDic[effectID];
			if (sourceDic.ContainsKey(source))
			{
				Dictionary<long, float[]> sourceEffectDic = sourceDic[source];
				if (sourceEffectDic.ContainsKey(sourceID))
				{
					if (this.getPercent((int)sourceEffectDic[sourceID][1]) == percent)
						addValue += sourceEffectDic[sourceID][2];
				}
			}
		}

		return addValue;
	}

	/// <summary>
	/// Unlike getEffectID, codes below 1,000,000 are cast directly to the enum instead of becoming
	/// NONE. Example: 1000051 gives 100005, and 42 gives 42.
	/// </summary>
	public PropertyConstants GetProperyEnum(int effect)
	{
		if (effect / 100000 >= 10)
		{
			return (PropertyConstants)(effect / 10);
		}
		else
		{
			return (PropertyConstants)effect;
		}
	}

	/// <summary>
	/// Codes of 1,000,000 or more (integer division by 100000 gives at least 10) drop their last
	/// digit to get the property. Anything smaller, including negatives, maps to NONE. Example:
	/// 1000050 and 1000051 both map to 100005.
	/// </summary>
	public PropertyConstants getEffectID(int effect)
	{
		PropertyConstants convertID = PropertyConstants.NONE;
		if (effect / 100000 >= 10)
		{
			convertID = (PropertyConstants)(effect / 10);
		}
		return convertID;
	}

	public int getPercent(int effect)
	{
		// Parity of the last digit picks the kind: even (0) marks a percent bonus and odd (1) a
		// flat one, matching property*10 and property*10 + 1 in GetBuff.
		int percent = effect % 2;
		return percent;
	}

	public float getEffectTotalValue(int effect)
	{
		PropertyConstants convertID = this.getEffectID(effect);
		if (convertID == PropertyConstants.NONE)
			return 0;
		 
		int percent = this.getPercent(effect);		
		return this.getEffectTotalValue(convertID, percent);
	}

	/// <summary>
	/// Sums the matching part over every stored source of every kind for the property, and returns
	/// 0 when nothing is stored.
	/// </summary>
	public float getEffectTotalValue(PropertyConstants effectID, int percent)
	{
		float val = 0;
		if (this.effectDic.ContainsKey(effectID))
		{
			Dictionary<PropertySourceConstants, Dictionary<long, float[]>> sourceDic = this.effectDic[effectID];
			foreach (KeyValuePair<PropertySourceConstants, Dictionary<long, float[]>> item in sourceDic)
			{
				PropertySourceConstants sourceEnum = item.Key;
				Dictionary<long, float[]> sourceEffectDic = item.Value;
				foreach (KeyValuePair<long, float[]> subItem in sourceEffectDic)
				{
					val += this.getSourceEffectsValue(subItem.Key, (int)subItem.Value[0], sourceEnum, effectID, percent);
				}
			}
		}
		
		return val;
	}

	public float GetProperty(PropertyConstants property, float baseVal)
	{
		return baseVal + GetBuff (property, baseVal);
	}

	/// <summary>
	/// Looks by reflection for a public method named Get_&lt;property&gt;_Property and uses it when
	/// present, passing baseVal and the percent and flat codes. Otherwise it applies the percent to
	/// baseVal (or to 1 when baseVal is 0 or less) and adds the flat sum. Example: baseVal 200 with
	/// 10 percent and 5 flat gives 200 * 10 * 0.01 + 5 = 25.
	/// </summary>
	public float GetBuff(PropertyConstants property, float baseVal)
	{
		float val = 0f;
		var methods = this.GetType ().GetMethods ();
		// Matching is by exact name only, so renaming a Get_*_Property method sends that property
		// back to the default formula.
		string methodName = "Get_" + property.ToString () + "_Property";
		int percentAttr = (int)property*10;
		int valAttr = (int)property*10 + 1;
		bool exit = false;
		
		foreach (var method in methods) {
			if (method.Name == methodName) {
				val = Convert.ToSingle(method.Invoke(this, new object[] {baseVal,  percentAttr, valAttr 	}));
				exit = true;
				break;
			}
		}
		
		if (!exit) {
			float unionPercent  = getEffectTotalValue (percentAttr);
			float unionVal = getEffectTotalValue (valAttr);
			val = ((baseVal <= 0f) ? 1f : baseVal) * unionPercent * 0.01f + unionVal;
		}
		
		return val;
	}
	
	/// <summary>
	/// GetBuff finds this method by its name. Unlike the default formula, it keeps a base of 0 and
	/// adds PlayerInit.TRAINING_VOLUME.
	/// </summary>
	public float Get_TRAINING_VOLUME_Property(float baseVal, int p, int v)
	{
		return baseVal*getEffectTotalValue (p)*0.01f + getEffectTotalValue (v) + PlayerInit.TRAINING_VOLUME;
	}

	public float GetProperty1(PropertyConstants property, float baseVal)
	{
		return baseVal + GetBuff1 (property, baseVal);
	}

	/// <summary>
	/// Adds, in order: the property's own stored bonus; VIP bonuses for the property and its group
	/// property, when VIP is active and a row for the player's VIP level exists; then the group
	/// property's stored bonus. Example: FOOD_INCOME also collects RESOURCE_INCOME bonuses.
	/// </summary>
	public float GetBuff1(PropertyConstants property, float baseVal = 0)
	{
		float unionPercent  = getEffectTotalValue (property, 0);
		float unionVal = getEffectTotalValue (property, 1);
		float val = getPropertyValue (property, baseVal, unionPercent, unionVal);
		PropertyConstants relevantProperty = getRelevantProperty (property);

		if (VIPProxy.Instance.isVipActive()) {
			VIPServiceGDS vipServiceGDS = GDSManager.Instance.vipServiceGDS.Find ((VIPServiceGDS v) => {
				return v.VIP_LV == PlayerProxy.Instance.VIP;
			});
			
			if (vipServiceGDS != null) {
				val += VIPProxy.Instance.getVIPPropertyBonus (property, baseVal, vipServiceGDS);
				if (relevantProperty != PropertyConstants.NONE) {
					val += VIPProxy.Instance.getVIPPropertyBonus (relevantProperty, baseVal, vipServiceGDS);
				}
			}
		}
		
		if (relevantProperty != PropertyConstants.NONE)
		{
			unionPercent = getEffectTotalValue(relevantProperty, 0);
			unionVal = getEffectTotalValue(relevantProperty, 1);
			val += getPropertyValue(relevantProperty, baseVal, unionPercent, unionVal);
		}

		return val;
	}

	public float GetAbsBuff(PropertyConstants property, float baseVal)
	{
		// Speed properties come out negative from getPropertyValue, so this returns the size of
		// the bonus regardless of sign.
		return (Mathf.Abs(GetBuff1(property, baseVal)));
	}

	/// <summary>
	/// Computes a single source's bonus from its stored percent and flat parts, using the same
	/// formula as the totals.
	/// </summary>
	public float getSourceAppointBuff(long sourceID, int level, PropertySourceConstants source, PropertyConstants effectID, float baseValue)
	{
		if (level == 0)
			return 0;
		
		if (effectID == PropertyConstants.NONE)
			return 0;
		
		float unionPercent = getSourceEffectsValue(sourceID, level, source, effectID, 0);
		float unionVal = getSourceEffectsValue(sourceID, level, source, effectID, 1);
		return this.getPropertyValue(effectID, baseValue, unionPercent, unionVal);
	}

	/// <summary>
	/// Speed properties turn the percent into a shorter time: base / (1 + p/100) - base - value, so
	/// base 100 with p 25 and value 0 gives 80 - 100 = -20. Other properties add base * p/100 +
	/// value, and TRAINING_VOLUME also adds PlayerInit.TRAINING_VOLUME. A base of 0 or less is
	/// treated as 1 in both formulas.
	/// </summary>
	private float getPropertyValue(PropertyConstants property, float baseValue, float percent, float value)
	{
		float tempBaseValue = baseValue <= 0 ? 1 : baseValue;
		float add = 0;
		
		switch(property)
		{
			case PropertyConstants.BUILDING_SPEED:
			case PropertyConstants.RESEARCH_SPEED:
			case PropertyConstants.FORGING_SPEED:
			case PropertyConstants.HEALING_SPEED:
			case PropertyConstants.TRAINING_SPEED:
			case PropertyConstants.TRAP_BUILD_SPEED:
				add = tempBaseValue/(1 + percent*0.01f) - tempBaseValue - value;
				break;
			default:
				add = tempBaseValue * percent * 0.01f + value;
				if (property == PropertyConstants.TRAINING_VOLUME) // 训练量(兵种) += 玩家基础值
				{
					add = add + PlayerInit.TRAINING_VOLUME;
				}
				break;
		}
		
		return add;
	}

	/// <summary>
	/// Applies a single given value as either the percent or the flat part, chosen by the parity of
	/// effect, without reading effectDic.
	/// </summary>
	public float getAppointEffectValue(int effect, float value, float baseValue)
	{
		PropertyConstants convertID = this.getEffectID(effect);
		if (convertID == PropertyConstants.NONE)
			return 0;
		
		float val = 0;
		int percent = this.getPercent(effect);
		if (percent == 0)
		{
			val = getPropertyValue(convertID, baseValue, value, 0);
		}
		else
		{
			val = getPropertyValue(convertID, baseValue, 0, value);
		}
		
		return val;
	}

	/// <summary>
	/// Maps each per-resource property to its all-resources property so GetBuff1 can add both;
	/// every other property maps to NONE.
	/// </summary>
	private PropertyConstants getRelevantProperty(PropertyConstants property)
	{
		PropertyConstants relevantProperty = PropertyConstants.NONE;

		if (property == PropertyConstants.FOOD_INCOME || 
			property == PropertyConstants.WOOD_INCOME ||
			property == PropertyConstants.STONE_INCOME ||
			property == PropertyConstants.ORE_INCOME
		    ) {
			relevantProperty = PropertyConstants.RESOURCE_INCOME;
		} else if (property == PropertyConstants.FOOD_PROTECTION || 
			property == PropertyConstants.WOOD_PROTECTION ||
			property == PropertyConstants.STONE_PROTECTION ||
			property == PropertyConstants.ORE_PROTECTION
		    ) {
			relevantProperty = PropertyConstants.RESOURCE_PROTECTION;
		} else if (property == PropertyConstants.FOOD_GETHERING_SPEED || 
			property == PropertyConstants.WOOD_GETHERING_SPEED ||
			property == PropertyConstants.STONE_GETHERING_SPEED ||
			property == PropertyConstants.ORE_GETHERING_SPEED ||
			property == PropertyConstants.GOLD_GETHERING_SPEED
		    ) {
			relevantProperty = PropertyConstants.RESOURCE_GETHERING_SPEED;
		}

		return relevantProperty;
	}
}
