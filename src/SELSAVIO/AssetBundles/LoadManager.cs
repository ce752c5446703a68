using System.Collections.Generic;

namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Fetches queued bundles one a frame. No bundle files exist here (their assets are read from
	/// Resources), so fetching a bundle records it in the cache at its listed version.
	/// </summary>
	public class LoadManager : Singleton<LoadManager>
	{
		public bool initialized = false;

		private readonly List<string> queue = new List<string>();

		public void Load(string bundle)
		{
			if (!queue.Contains(bundle))
			{
				queue.Add(bundle);
			}
		}

		public bool IsLoading(string bundle)
		{
			return queue.Contains(bundle);
		}

		public void OnUpdate()
		{
			if (queue.Count > 0)
			{
				string bundle = queue[0];
				queue.RemoveAt(0);
				CacheManager.Instance.Add(bundle, VersionManager.Instance.GetVersion(bundle));
			}
		}
	}
}
