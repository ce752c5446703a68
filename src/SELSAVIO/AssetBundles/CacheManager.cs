using System.Collections.Generic;
using System.Linq;

namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Keeps which bundles are fetched, at which version, and the cached version file that lets
	/// the next start skip downloading version.json.
	/// </summary>
	public class CacheManager : Singleton<CacheManager>
	{
		private const string VERSION_CACHE = "bundle_version";

		private readonly Dictionary<string, int> cached = new Dictionary<string, int>();

		/// <summary>
		/// Saves the version file and forgets bundles whose version changed or that are no longer
		/// listed.
		/// </summary>
		public void Init(BundleVO vo)
		{
			FileSystem.WriteToCacheFile(FileSystem.CacheFilePath(VERSION_CACHE, GKGameVO.BundleCacheId), JsonFx.Json.JsonWriter.Serialize(vo));
			foreach (string bundle in cached.Keys.ToList())
			{
				int version;
				if (vo.bundles == null || !vo.bundles.TryGetValue(bundle, out version) || version != cached[bundle])
				{
					cached.Remove(bundle);
				}
			}
		}

		public bool IsCached(string bundle, int version)
		{
			int cachedVersion;
			return cached.TryGetValue(bundle, out cachedVersion) && cachedVersion == version;
		}

		public void Add(string bundle, int version)
		{
			cached[bundle] = version;
		}

		public void CleanCache()
		{
			cached.Clear();
			FileSystem.CleanCacheDir(FileSystem.CacheFileDir(VERSION_CACHE));
		}
	}
}
