namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Holds the bundle list of version.json: which bundles exist, their versions and which bundle
	/// holds an asset.
	/// </summary>
	public class VersionManager : Singleton<VersionManager>
	{
		private BundleVO vo = new BundleVO();

		public void Init(BundleVO vo)
		{
			this.vo = vo ?? new BundleVO();
			if (this.vo.bundles == null)
			{
				this.vo.bundles = new System.Collections.Generic.Dictionary<string, int>();
			}
			if (this.vo.assets == null)
			{
				this.vo.assets = new System.Collections.Generic.Dictionary<string, string>();
			}
		}

		/// <summary>
		/// The bundle listed for the asset, or null when it is not in any bundle.
		/// </summary>
		public string GetBundleName(string assetName)
		{
			string bundle;
			return assetName != null && vo.assets.TryGetValue(assetName, out bundle) ? bundle : null;
		}

		public int GetVersion(string bundle)
		{
			int version;
			return vo.bundles.TryGetValue(bundle, out version) ? version : 0;
		}

		/// <summary>
		/// Queues every bundle the cache does not hold at its listed version, so it is fetched before
		/// it is asked for.
		/// </summary>
		public void BackgroundLoad()
		{
			foreach (var bundle in vo.bundles)
			{
				if (!CacheManager.Instance.IsCached(bundle.Key, bundle.Value))
				{
					LoadManager.Instance.Load(bundle.Key);
				}
			}
		}
	}
}
