/// <summary>
/// Holds static game-wide values. BundleCacheId joins the cache-breaker and the game version, for
/// example "1_" followed by the version.
/// </summary>
public class GKGameVO
{
	public static int kid = 1;

	public static int CurrentKid = 1;

	public static string bundle_version_cachebreaker = "1";

	public static string BundleCacheId {
		get {
			return GKGameVO.bundle_version_cachebreaker + "_" + GKVersion.GAME_VERSION;
		}
	}
}
