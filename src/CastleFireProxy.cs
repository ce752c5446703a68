/// <summary>
/// Tracks the castle furnace: its level-based definition, the server's durability and update time,
/// and the worker whose busy status means the fire is burning. checkDurability rebuilds
/// currDurability from the last server value and the elapsed server time. It drains the value while
/// burning and, while idle, restores it on every 61st call, capped at TotalDurability.
/// SeedDurability supplies the base value and timestamp; the worker is fetched from CityProxy once
/// it exists and then cached.
/// </summary>
public class CastleFireProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "CastleFireProxy";

    private const int CACHE_MAX = 8;
    private int durability = 0;                     //上次耐久度
    private int durabilityUpdate = 0;               //上次更新时间
    public int currDurability = 0;                  //当前耐久度
    private int autoaddDurCount = 0;                //数值每60+1
    private WelveLia.CastleFireVO castleFireVO;
    private WelveLia.Worker _castleFireWorker;

    public CastleFireProxy()
        : base(NAME)
	{
        castleFireVO = new WelveLia.CastleFireVO();
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

	public static CastleFireProxy Instance
	{
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as CastleFireProxy;
        }
    }

    public void SeedCastleLevel(WelveLia.BuildingVO build)
    {
        if(build.type_id == (int)PlayerConstants.BUILDING_TYPE.CASTLE){
            SeedCastleLevel(build.level);
        }
    }

    public void SeedCastleLevel(int castleLevel)
    {
        castleFireVO.Level = castleLevel;
    }

    public void SeedDurability(int durability, int durabilityUpdate)
    {
        this.durability = durability;
        this.durabilityUpdate = durabilityUpdate;
        currDurability = durability;
    }

    public WelveLia.Worker CastleFireWorker
    {
        get
        {
            if (_castleFireWorker == null)
            {
                // A null result is not cached, so the lookup is retried on the next access.
                _castleFireWorker = CityProxy.Instance.GetCastleFireWorker();
            }
            return _castleFireWorker;
        }
    }

    public float fireTimePercent()
    {
        if (CastleFireWorker == null || CastleFireWorker.status != WorkerStatus.BUSY)
        {
            // An idle or missing fire reports the full fraction, 1.
            return 1f;
        }
        return CastleFireWorker.percent;
    }

    public int fireTimeLeft()
    {
        if (CastleFireWorker == null || CastleFireWorker.status != WorkerStatus.BUSY)
        {
            return 0;
        }
        return CastleFireWorker.Lefttime;
    }

    //熔炉是否正在运行
    public bool isCastleFire()
    {
        if (CastleFireWorker == null)
        {
            return false;
        }
        return CastleFireWorker.status == WorkerStatus.BUSY;
    }

    public int TotalDurability
    {
        get
        {
            // Level 0, the value before any castle level is seeded, means no durability.
            if (castleFireVO.Level == 0)
            {
                return 0;
            }
            return castleFireVO.Durability;
        }
    }

    //每次打开页面, 重新刷新耐久度
    public void checkDurability()
    {
        if (isCastleFire())
        {
            // Once currDurability reaches 0 while burning, it is no longer recomputed until
            // SeedDurability runs again.
            if (currDurability > 0)
            {
                int interval = Settings.ServerTime - durabilityUpdate;
                // Elapsed seconds times FireDurValue, from the seeded base. With 500, a
                // FireDurValue of -2 and 100 seconds, the result is 300, clamped at 0.
                currDurability = durability + (castleFireVO.FireDurValue * interval);
                if (currDurability < 0)
                {
                    currDurability = 0;
                }
            }            
        }
        else
        {
            if (currDurability < TotalDurability)
            {
                // The post-increment compares the old count, so the update runs when the counter
                // reads 60, on every 61st call while below the total.
                if ((autoaddDurCount++) >= 60)
                {
                    // Whole minutes since the server update, not since the last recompute. 150
                    // seconds gives 2, so an AutoaddDur of 10 adds 20 to the base.
                    int minute = (Settings.ServerTime - durabilityUpdate) / 60;
                    currDurability = durability + (castleFireVO.AutoaddDur * minute);
                    if (currDurability > TotalDurability)
                    {
                        currDurability = TotalDurability;
                    }
                    autoaddDurCount = 0;
                }
            }
        }
    }
}
