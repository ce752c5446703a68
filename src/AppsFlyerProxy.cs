/// <summary>
/// Singleton that starts AppsFlyer tracking in production builds only, with debug mode following
/// GKVersion.IsDev, and requests conversion data through callbacks on AppsFlyerTrackerCallbacks.
/// </summary>
public class AppsFlyerProxy
{
	private static AppsFlyerProxy instance;
	
	public AppsFlyerProxy()
	{
	}
	
	public static AppsFlyerProxy Instance
	{
		get {
			if(instance == null) 
			{
				instance = new AppsFlyerProxy();
			}
			return instance;
		}
	}

	public void InitAppsFlyer()
	{
		if (!GKVersion.IsProdEnv)
			return;
		
		UnityEngine.Debug.Log("AppsFlyerTrackerCallbacks on Start");
		
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
		AppsFlyer.setIsDebug(GKVersion.IsDev);
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
	}
}
