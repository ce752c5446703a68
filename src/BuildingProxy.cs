/*
 * Answers building questions from static level data and the current city: effects for a type and
 * level, whether the player can pay a building's cost, the next troop a building unlocks, and the
 * summed value of one property across buildings of a type. It reads GDSManager, PlayerProxy,
 * CityProxy and PropertyProxy and keeps no state.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;

public class BuildingProxy : SELSAVIO.MVC.Proxy
{
	public new const string NAME = "BuildingProxy";

	public BuildingProxy() : base(NAME)
	{
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

	public static BuildingProxy Instance
	{
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as BuildingProxy;
        }
    }

    public Dictionary<PropertyConstants, int> GetEffectsByBuildingTypeAndLevel(int type_id, int level)
    {
		Dictionary<PropertyConstants, int> propertyDic;
        BuildingLevelGDS levelGDS = GDSManager.Instance.GetBuildingLevelGDS(type_id, level);
        // ParseEffect fills the dictionary through its out parameter.
        levelGDS.ParseEffect(out propertyDic);
        return propertyDic;
    }


	/// <summary>
	/// 判断资源是否足够
	/// </summary>
	public bool IsEnoughResource(WelveLia.BuildingVO obj)
	{
		// An empty cost, or one with only COST_NONE, counts as enough; the loop stops at the first
		// resource that falls short.
		bool enoughRes = true;

		foreach (var item in obj.cost)
		{
			if(item.Key == CostConstants.COST_NONE)
				continue;
			
			CostConstants type = item.Key;
			int resVal = item.Value;

			// Cost keys outside these four cases leave the previous result in place.
			switch (type)
			{
			case CostConstants.COST_FOOD:
				enoughRes = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, resVal);
				break;
			case CostConstants.COST_WOOD:
				enoughRes = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, resVal);
				break;
			case CostConstants.COST_STONE:
				enoughRes = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, resVal);
				break;
			case CostConstants.COST_ORE:
				enoughRes = PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, resVal);
				break;
			}

			if(!enoughRes)
				break;
		}

		return enoughRes;
    }

	public UnitsGDS GetUnLockTroops(WelveLia.BuildingVO buildVO)
	{
		// The first unit linked to this building type whose required level exceeds the current
		// one, in GDS order, or null. At level 3 with units listed as needing 2, 4 and 5, it
		// returns the level-4 unit.
		List<UnitsGDS> objs = GDSManager.Instance.unitsGDS.FindAll(u => u.REQ_BUILDING == buildVO.type_id);
		int currentLevel = buildVO.level;
		return objs.Find(u => u.REQ_BUILDING_LV > currentLevel);
	}

	//查询当前建筑的某个属性和
	public float GetBuildingsEffects(int type_id, PropertyConstants property){
		float intensity = 0;
		List<WelveLia.BuildingVO> buildFortuneTemples = CityProxy.Instance.City.FindBuildingsByType(type_id);
		foreach(WelveLia.BuildingVO obj in buildFortuneTemples){
			foreach(KeyValuePair<PropertyConstants,int> keyValue in obj.effects){
				PropertyConstants result = PropertyProxy.Instance.GetProperyEnum((int)keyValue.Key);
				if(result == property){
					intensity += keyValue.Value;
					// Only the first matching effect of each building is added; for two buildings
					// giving 5 and 7, the sum is 12.
					break;
				}
			}
		}
		return intensity;
	}
}
