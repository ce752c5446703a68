/*
 * Reaches the VIP worker through CityProxy and sums VIP privilege bonuses for a requested
 * property. isVipActive counts VIP as active only while that worker is busy and has time left.
 * Each per-resource getter delegates to getVIPPropertyBonus with its own PropertyConstants value.
 * That method walks the eleven privilege slots of a VIPServiceGDS row, resolves each set slot's
 * effect through PropertyProxy, and adds the value of every slot whose effect matches.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class VIPProxy : Proxy
{
	public int sfte_vip_active;
    public VIPVO vipVO;

    public const string NAME = "VIPProxy";

	public const int VIP_MAX = 10;
	
	public VIPProxy () : base ("VIPProxy")
	{}

	public override void OnRegister ()
	{
	}

	public override void OnRemove ()
	{
	}

    public static VIPProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as VIPProxy;
        }
    }

    /// <summary>
    /// Looked up from CityProxy on every read rather than cached on the proxy.
    /// </summary>
    public WelveLia.Worker VipWorker
    {
        get
        {
            return CityProxy.Instance.GetVIPWorker();
        }
    }

	public bool isVipActive()
	{
		Worker worker = VipWorker;
		// The null check comes first, so a missing VIP worker reads as inactive instead of
		// throwing. A busy worker with zero time left also counts as inactive.
		return worker != null && worker.status == WorkerStatus.BUSY && worker.Lefttime > 0;
    }

    /// <summary>
    /// 种子VOVIP
    /// </summary>
    public void SeedVIP()
    {

    }

    public void SeedGdsVIP()
    {
        
    }

	//资源产量加成
	public float getVIPResourceIncomeBonus(float baseValue , VIPServiceGDS vipGDS)
	{
		// Matches only slots whose effect resolves to RESOURCE_INCOME itself; the food, wood,
		// stone and ore getters below query their own effects separately.
		return this.getVIPPropertyBonus(PropertyConstants.RESOURCE_INCOME,baseValue ,vipGDS);
	}
	
	//食物产量加成
	public float getVIPFoodIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
	{
		return this.getVIPPropertyBonus(PropertyConstants.FOOD_INCOME,baseValue,vipGDS);
	}
	
	//木材产量加成
	public float getVIPWoodIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
	{
		return this.getVIPPropertyBonus(PropertyConstants.WOOD_INCOME,baseValue,vipGDS);
	}
	
	//石头产量加成
	public float getVIPStoneIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
	{
		return this.getVIPPropertyBonus(PropertyConstants.STONE_INCOME,baseValue,vipGDS);
	}
	
	//精铁产量加成
	public float getVIPOreIncomeBonus(float baseValue, VIPServiceGDS vipGDS)
	{
		return this.getVIPPropertyBonus(PropertyConstants.ORE_INCOME,baseValue,vipGDS);
	}
	
	/// <summary>
	/// Returns 0 when no slot matches. Matching slots add up, so two slots that both resolve to the
	/// requested property and each return 50 give a bonus of 100. baseValue is passed unchanged to
	/// getAppointEffectValue for every matching slot.
	/// </summary>
	public float getVIPPropertyBonus(PropertyConstants property, float baseValue ,VIPServiceGDS vipGDS)
    {
        float bonus = 0;
        // Slot ids of 0 or less are skipped before any PropertyProxy lookup; the same test guards
        // each of the eleven slots below.
        if(vipGDS.VIP_PRIVILEGE_1 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_1);
            if(p == property)
            {
                // Each slot pairs an effect id with its VIP_PRIVILEGE_NUM value of the same index.
                // Both go to getAppointEffectValue together with the base value.
                bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_1,vipGDS.VIP_PRIVILEGE_NUM_1,baseValue);
            }
        }
        
        if(vipGDS.VIP_PRIVILEGE_2 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_2);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_2,vipGDS.VIP_PRIVILEGE_NUM_2,baseValue);
            }
        }
        
        if(vipGDS.VIP_PRIVILEGE_3 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_3);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_3,vipGDS.VIP_PRIVILEGE_NUM_3,baseValue);
            }
        }
        
        if(vipGDS.VIP_PRIVILEGE_4 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_4);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_4,vipGDS.VIP_PRIVILEGE_NUM_4,baseValue);
            }
        }
        
        if(vipGDS.VIP_PRIVILEGE_5 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_5);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_5,vipGDS.VIP_PRIVILEGE_NUM_5,baseValue);
            }
        }
        
        if(vipGDS.VIP_PRIVILEGE_6 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_6);
            if(p == property)
			{
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_6,vipGDS.VIP_PRIVILEGE_NUM_6,baseValue);
			}
		}
		
		if(vipGDS.VIP_PRIVILEGE_7 > 0)
		{
			PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_7);
			if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_7,vipGDS.VIP_PRIVILEGE_NUM_7,baseValue);
            }
		}
		
		if (vipGDS.VIP_PRIVILEGE_8 > 0) {
			PropertyConstants p = PropertyProxy.Instance.getEffectID (vipGDS.VIP_PRIVILEGE_8);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_8,vipGDS.VIP_PRIVILEGE_NUM_8,baseValue);
            }

		}
		
		if (vipGDS.VIP_PRIVILEGE_9 > 0) {
			PropertyConstants p = PropertyProxy.Instance.getEffectID (vipGDS.VIP_PRIVILEGE_9);
			if (p == property) {
				bonus += PropertyProxy.Instance.getAppointEffectValue (vipGDS.VIP_PRIVILEGE_9, vipGDS.VIP_PRIVILEGE_NUM_9, baseValue);
			}
		}
        
        if(vipGDS.VIP_PRIVILEGE_10 > 0)
        {
            PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_10);
            if(p == property)
            {
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_10,vipGDS.VIP_PRIVILEGE_NUM_10,baseValue);
            }
        }

		if(vipGDS.VIP_PRIVILEGE_11 > 0)
		{
			PropertyConstants p = PropertyProxy.Instance.getEffectID(vipGDS.VIP_PRIVILEGE_11);
			if(p == property)
			{
				bonus += PropertyProxy.Instance.getAppointEffectValue(vipGDS.VIP_PRIVILEGE_11,vipGDS.VIP_PRIVILEGE_NUM_11,baseValue);
			}
		}
		
		return bonus;
	}
}
