/*
 * Keeps the watchtower's list of tracked marches as WatchTowerVO entries and opens the watch tower
 * dialog. One Seed overload appends a single server entry. The other clears the list and rebuilds
 * it from march infos, so a full refresh discards entries that were added one at a time. Incoming
 * attack notices are forwarded as a WatchTowerNotification.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using System.Collections.Generic;
using GKView;
using GKServer;

public class WatcherTowerProxy : Proxy
{
	public const string NAME = "WatcherTowerProxy";
	
	private List<WatchTowerVO> watchList = new List<WatchTowerVO>();
	public WatcherTowerProxy() :base(WatcherTowerProxy.NAME)
	{

	}
	
	public override void OnRegister ()
	{
		
	}
	
	public override void OnRemove ()
	{
		
	}
	
	public static WatcherTowerProxy Instapnce
	{
		get
		{
			return Facade.Instance.RetrieveProxy(WatcherTowerProxy.NAME) as WatcherTowerProxy;
		}
	}
    /// <summary>
    /// Returns the live list rather than a copy, so callers see later Seed changes.
    /// </summary>
    public List<WatchTowerVO> WatchtowerList {
		get { return watchList;}
	}


	public void Seed(ServerResponseWatcherTowerObjVO watchTower)
	{
	    WatchTowerVO vo = new WatchTowerVO();
        vo.Seed(watchTower);
		watchList.Add(vo);
	}

	public void SeedWatchNotify(ApiWatchTowerNotify watchtower_notify_attack)
    {
        SendNotification(new WatchTowerNotification(watchtower_notify_attack));
	}


	public void Seed(List<ApiMarchInfo> march_infos)
	{
		watchList.Clear();
		foreach (ApiMarchInfo apiMarchInfo in march_infos) {
			WatchTowerVO vo = new WatchTowerVO();
			vo.Seed(apiMarchInfo);
			watchList.Add(vo);
		}
	}
	
	public void ShowWatchTower()
	{
		GKFrameManager.Instance.Show("water_tower_dialog","watch_tower_list");
	}

    public int watchtowerLevel 
    { 
        get 
        { 
           
            // Reads the first watchtower; throws if the city has none.
            List<BuildingVO> data = CityProxy.Instance.City.FindBuildingsByType((int)BuildingConstants.WATCHTOWER);
            return data[0].level;
        }
    }
}
