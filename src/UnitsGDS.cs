/*
 * Holds one row of unit data and turns its flat columns into lookup structures. ParseCost,
 * ParseRequire, ParseReward and ParseAdvantage each build a fresh container through an out
 * parameter. Anything the caller's variable held before is replaced, not merged.
 */
using System.Collections.Generic;
public class UnitsGDS
{
	public int ID;
	public int TYPE;
	public string TYPE_NAME;
	public int LEVEL;
	public string NAME;
	public int INSTANT_TRAIN;
	public int INSTANT_HEAL;
	public float ATTACK;
	public float DEFENSE;
	public int HP;
	public int RANGE;
	public float SPEED;
	public float LOAD;
	public float UPKEEP;
	public int REQ_BUILDING;
	public int REQ_BUILDING_LV;
	public string REQUIREMENTS;
	public int REQ_SCIENCE;
	public int REQ_SCIENCE_LV;
	public int REWARD_XP;
	public int REWARD_POWER;
	public string REWARD;
	public int COST_TIME;
	public int COST_TIME_HEAL;
	public int COST_FOOD;
	public int COST_FOOD_HEAL;
	public int COST_WOOD;
	public int COST_WOOD_HEAL;
	public int COST_STONE;
	public int COST_STONE_HEAL;
	public int COST_ORE;
	public int COST_ORE_HEAL;
	public string COST;
	public string COST_HEAL;
	
	public int SECOND_TYPE;
	public int SECOND_TYPE_LV;
	public float ATTACKSPEED;
	public string ADVANTAGE_TYPE_1;
	public int ADV_ATK_1;
	public int ADV_DEF_1;
	public string ADV_SECONDTYPE_2;
	public int ADV_ATK_2;
	public int ADV_DEF_2;
	public string ADV_SECONDTYPE_3;
	public int ADV_ATK_3;
	public int ADV_DEF_3;
	
	/// <summary>
	/// Non-negative costs are kept, so a zero cost still gets an entry and only negative values
	/// leave a key out. Example: COST_FOOD 0 and COST_WOOD -1 give a COST_FOOD entry of 0 and no
	/// COST_WOOD key.
	/// </summary>
	public void ParseCost(out Dictionary<CostConstants, int> _cost)
	{
		_cost = new Dictionary<CostConstants, int>();
				
		if (COST_TIME >= 0) 
		{
			_cost[CostConstants.COST_TIME] = COST_TIME;
		}
		if(COST_TIME_HEAL >= 0) 
		{
			_cost[CostConstants.COST_TIME_HEAL] = COST_TIME_HEAL;
		}
		if(COST_FOOD >= 0) 
		{
			_cost[CostConstants.COST_FOOD] = COST_FOOD;
		}
		if(COST_FOOD_HEAL >= 0) 
		{
			_cost[CostConstants.COST_FOOD_HEAL] = COST_FOOD_HEAL;
		}
		if(COST_WOOD >= 0) 
		{
			_cost[CostConstants.COST_WOOD] = COST_WOOD;
		}
		if(COST_WOOD_HEAL >= 0) 
		{ 
			_cost[CostConstants.COST_WOOD_HEAL] = COST_WOOD_HEAL;
		}
		if(COST_STONE >= 0)
		{
			_cost[CostConstants.COST_STONE] = COST_STONE;
		}
		if(COST_STONE_HEAL >= 0)
		{
			_cost[CostConstants.COST_STONE_HEAL] = COST_STONE_HEAL;
		}
		if(COST_ORE >= 0)
		{
			_cost[CostConstants.COST_ORE] = COST_ORE;
		}
		if(COST_ORE_HEAL >= 0)
		{
			_cost[CostConstants.COST_ORE_HEAL] = COST_ORE_HEAL;
		}
	}
	
	public void ParseRequire(out WelveLia.RequireVO _require)
	{
		_require = new WelveLia.RequireVO();
		
		// At most one building requirement is recorded, and only when both the building id and its
		// level are positive.
		if (REQ_BUILDING > 0 && REQ_BUILDING_LV > 0)
		{
			_require.buildings[REQ_BUILDING] = REQ_BUILDING_LV;
		}
	}
	
	/// <summary>
	/// Unlike costs, rewards need a strictly positive value, so zero XP or zero power gives no
	/// entry.
	/// </summary>
	public void ParseReward(out Dictionary<RewardConstatns, int> _reward)
	{
		_reward = new Dictionary<RewardConstatns, int>();
		if (REWARD_XP > 0)
		{
			_reward[RewardConstatns.REWARD_XP] = REWARD_XP;
		}
		if (REWARD_POWER > 0)
		{
			_reward[RewardConstatns.REWARD_POWER] = REWARD_POWER;
		}
	}
	
	/// <summary>
	/// Each of the three advantage columns becomes a list: text starting with '[' is parsed as a
	/// JSON int array, and anything else gives an empty list. Indexing [0] throws if a column is
	/// null or empty, so each column needs at least one character.
	/// </summary>
	public void ParseAdvantage(out Dictionary<TroopAdvantageType, List<int>> _advantage)
	{
		_advantage = new Dictionary<TroopAdvantageType, List<int>>();
		List<int> _adv = null;
		if (ADVANTAGE_TYPE_1[0] == '[')
		{
			_adv = new List<int>(JsonFx.Json.JsonReader.Deserialize<int[]>(ADVANTAGE_TYPE_1));
		}
		else
		{
			_adv = new List<int>();
		}
		// Add is used because the dictionary is new and FIRST, SECOND and THIRD are each added
		// once.
		_advantage.Add(TroopAdvantageType.FIRST, _adv);
		
		if (ADV_SECONDTYPE_2[0] == '[')
		{
			_adv = new List<int>(JsonFx.Json.JsonReader.Deserialize<int[]>(ADV_SECONDTYPE_2));
		}
		else
		{
			_adv = new List<int>();
		}
		_advantage.Add(TroopAdvantageType.SECOND, _adv);
		
		if (ADV_SECONDTYPE_3[0] == '[')
		{
			_adv = new List<int>(JsonFx.Json.JsonReader.Deserialize<int[]>(ADV_SECONDTYPE_3));
		}
		else
		{
			_adv = new List<int>();
		}
		_advantage.Add(TroopAdvantageType.THIRD, _adv);
	}
}
