namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Where bundles are fetched from: the version server's bundle folder and the CDN's.
	/// </summary>
	public static class BundleConfig
	{
		public static string BUNDLE_SERVER_PATH = string.Empty;
		public static string BUNDLE_CDN_PATH = string.Empty;
	}
}
