/*
 * Prepares the asset bundle system. It reads the bundle version manifest from a local cache file
 * or, failing that, downloads it, then initializes the version, cache and load managers from it
 * and runs the caller's callback. LoadAssetBundle must run first, since UpdateBundle does nothing
 * until it has finished. The proxy is reached through the facade registry, so it must be
 * registered there.
 */
using System;
using SELSAVIO;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;

public class AssetBundleProxy : Proxy
{
    public new const string NAME = "AssetBundleProxy";

    public const string VERSION_PATH = "assets/v1.0/ios/version.json";
    public const string BUNDLE_PATH = "assets/v1.0/ios/bundle/";

    public const string VERSION_PATH_ANDROID = "assets/v1.0/android/version.json";
    public const string BUNDLE_PATH_ANDROID = "assets/v1.0/android/bundle/";

    public AssetBundleProxy():base(NAME)
    {

    }

    private System.Action callBack;

    string versionUrl = string.Empty;

    private void InitServerAddress()
    {
        // Only the Android paths are used here: the manifest and bundle server paths come from the
        // version server, and the CDN path comes from the bundle server.
        versionUrl = NetAPI.VERSION_SERVER + VERSION_PATH_ANDROID;
        BundleConfig.BUNDLE_SERVER_PATH = NetAPI.VERSION_SERVER + BUNDLE_PATH_ANDROID;
        BundleConfig.BUNDLE_CDN_PATH = NetAPI.BUNDLE_SERVER + BUNDLE_PATH_ANDROID;
    }

    public void LoadAssetBundle(System.Action callBack)
    {
        this.callBack = callBack;

        InitServerAddress();

        // A cached manifest wins and nothing is downloaded; the file is keyed by
        // GKGameVO.BundleCacheId.
        var versionFilePath = FileSystem.CacheFilePath("bundle_version", GKGameVO.BundleCacheId);
        if (FileSystem.IsFileExists(versionFilePath))
        {
            var json = System.IO.File.ReadAllText(versionFilePath);
            var jsonObject = JsonFx.Json.JsonReader.Deserialize<BundleVO>(json);
            InitBundleData(jsonObject);
        }
        else
        {
            // The tick count in the query string makes each URL unique, so an HTTP cache cannot
            // serve an old manifest.
            CoroutineSystem.Instance.SyncDownload(versionUrl + "?r=" + DateTime.Now.Ticks, (resp) =>
            {
                var json = resp.data as string;
                var jsonObject = JsonFx.Json.JsonReader.Deserialize<BundleVO>(json);
                InitBundleData(jsonObject);
            }, new DownLoadRequest() { Type = DownLoadType.TXT });
        }
    }

    private void InitBundleData(BundleVO vo)
    {
        VersionManager.Instance.Init(vo);
        CacheManager.Instance.Init(vo);
        // Set only after both managers are initialized; UpdateBundle checks this flag.
        LoadManager.Instance.initialized = true;

        if (null != callBack)
        {
            callBack();
        }
    }

    public void UpdateBundle()
    {
        if (LoadManager.Instance.initialized)
        {
            Bundles.Instance.OnUpdate();
            LoadManager.Instance.OnUpdate();
        }
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static AssetBundleProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as AssetBundleProxy; }
    }
}
