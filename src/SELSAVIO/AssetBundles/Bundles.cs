using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELSAVIO.AssetBundles
{
	/// <summary>
	/// Loads assets by name, asynchronously: a request completes in a later OnUpdate, once the
	/// bundle listed for the asset is fetched. The asset is read from Resources at
	/// "&lt;bundle&gt;/&lt;asset name&gt;", or at the asset name itself when no bundle lists it;
	/// the callback gets null when nothing is there.
	/// </summary>
	public class Bundles : Singleton<Bundles>
	{
		private class Request
		{
			public string name;
			public string bundle;
			public Type type;
			public Action<UnityEngine.Object> callBack;
		}

		private readonly List<Request> pending = new List<Request>();

		/// <summary>
		/// obj is the object asking; proxyName and isProxy name data the caller keeps for the
		/// callback. None of them changes what is loaded.
		/// </summary>
		public void LoadAsset(UnityEngine.Object obj, string assetName, Type type, Action<UnityEngine.Object> callBack, string proxyName = "", bool isProxy = false)
		{
			string bundle = VersionManager.Instance.GetBundleName(assetName);
			if (bundle != null && !CacheManager.Instance.IsCached(bundle, VersionManager.Instance.GetVersion(bundle)))
			{
				LoadManager.Instance.Load(bundle);
			}
			pending.Add(new Request { name = assetName, bundle = bundle, type = type, callBack = callBack });
		}

		/// <summary>
		/// Completes, in request order, each request whose bundle is no longer being fetched.
		/// </summary>
		public void OnUpdate()
		{
			List<Request> ready = pending.FindAll(r => r.bundle == null || !LoadManager.Instance.IsLoading(r.bundle));
			foreach (Request r in ready)
			{
				pending.Remove(r);
				UnityEngine.Object asset = string.IsNullOrEmpty(r.name) ? null : Resources.Load(r.bundle == null ? r.name : r.bundle + "/" + r.name, r.type);
				if (asset != null && string.IsNullOrEmpty(asset.name))
				{
					asset.name = r.name.Substring(r.name.LastIndexOf('/') + 1);
				}
				if (r.callBack != null)
				{
					r.callBack(asset);
				}
			}
		}
	}
}
