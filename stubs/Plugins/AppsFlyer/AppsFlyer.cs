// Stand-in for the AppsFlyer SDK: nothing is recorded or sent.
public static class AppsFlyer
{
	public static void init(string devKey) { }
	public static void setAppID(string appID) { }
	public static void setIsDebug(bool isDebug) { }
	public static void setCustomerUserID(string id) { }
	/// <summary>
	/// Unlike the SDK, the named callback is never called.
	/// </summary>
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { }
	public static void trackLevelAchievedEvent(string level, string score) { }
	public static void trackPurchaseEvent(string productId, string productType, string price, string currency) { }
	public static void trackTutorialCompletionEvent(string success, string tutorialId) { }
}
