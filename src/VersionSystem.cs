/*
 * Decides where each GDS data table is loaded from. RequestSvrVersion reads the player's saved
 * version.json, or a bundled default. When isUpgrade is false it lists every local table as a
 * built-in resource; when true it asks the game server for current versions and compares them in
 * CompareVersion. The result is gds_attrs, which CoroutineSystem reads through GetGDSAttr.
 * ReplaceAttr copies a server version into LocalVersion, and SaveVersionFile writes LocalVersion
 * back to disk.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.Net;
using JsonFx.Json;
using UnityEngine;

public class VersionSystem
{
    private static VersionSystem _instance;
    public static bool isUpgrade = true;

	
    private Dictionary<string, GDSAttr> gds_attrs = new Dictionary<string, GDSAttr>();

    /// <summary>
    /// Tables named here are skipped in CompareVersion and get no entry from the server list.
    /// </summary>
    private List<string> filterGDS = new List<string>()
	{"city_initial","scene_spawn","walls_add_def","GDS_event_main","war_attack_order","GDS_strings","GDS_event_requirements", "GDS_unlock_system","GDS_level_achievement","GDS_sevendays","GDS_event_chest","GDS_chest","GDS_iap_op_type_control","GDS_explore_reward"};


    public VersionStruct LocalVersion;
    VersionStruct ServerVersion;

    private VersionSystem(){
    }

    public static VersionSystem Instance{
        get{
            if (_instance == null){
                _instance = new VersionSystem();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Drops the shared instance, so the next Instance call builds a fresh one with an empty
    /// gds_attrs.
    /// </summary>
    public void Clear(){
        _instance = null;
    }

    public void SaveVersionFile(){
        var str = JsonWriter.Serialize(LocalVersion);
        FileSystem.WriteToCacheFile(FileSystem.sub_root_cache + "version.json", str);
    }

    public void RequestSvrVersion(){
        // 获取本地版本信息
        FileSystem.CreateCacheDir(FileSystem.sub_root_cache);
        string str;
        // The bundled Resources "Json/version" asset is the fallback when nothing has been saved
        // yet for this kingdom and player.
        if (!FileSystem.IsFileExists(FileSystem.sub_root_cache + "version.json")){
            var ta = Resources.Load<TextAsset>("Json/version");
            str = ta.text;
        }
        else{
            str = FileSystem.ReadAllText(FileSystem.sub_root_cache + "version.json");
        }

        LocalVersion = JsonReader.Deserialize<VersionStruct>(str);
        GetServerVersion();
    }

    public int gds_download_count = 0;
    void GetServerVersion()
    {
        if (!VersionSystem.isUpgrade)
        {
            foreach (KeyValuePair<string, int> kf in LocalVersion.gds)
            {
                gds_attrs.Add(kf.Key, new GDSAttr() { Path = "GDS/" + kf.Key });
            }
            return;
        }

        // Sends request 13000 to the game server. The reply replaces ServerVersion and is compared
        // only then, so gds_attrs stays empty until it arrives.
        GKNet.Instance.Send<VersionStruct>(NetAPI.GAME_SERVER, 13000, null,
            (VersionStruct receive) =>
            {
                ServerVersion = receive;
                CompareVersion();
            },null);
    }

    void CompareVersion(){
        foreach (string GDS_NAME in new List<string>(ServerVersion.gds.Keys))
        {
            // A table is also skipped when GDS.isMatchLang rejects its name.
            if (filterGDS.Find((string f) => { return f == GDS_NAME; }) != null || !GDS.isMatchLang(GDS_NAME))
            {
                continue;
            }
            int serverVersion = ServerVersion.gds[GDS_NAME];
            bool isContain = LocalVersion.gds.ContainsKey(GDS_NAME);
            // For example, local 3 against server 5 makes isPast true, while 5 against 5 makes it
            // false. A table absent locally is never past and goes straight to download.
            bool isPast = isContain && LocalVersion.gds[GDS_NAME] != serverVersion ? true : false;
            bool isNewDownload = true;
            if (isContain)
            {
                isNewDownload = false;
                string gdsPath = FileSystem.sub_root_gds + GetGDSVer(GDS_NAME, serverVersion);
                bool isExists = FileSystem.IsFileExists(gdsPath);
                // An outdated table whose server-version file already exists on disk is adopted
                // without a download, and LocalVersion is updated in memory only.
                if (isPast)
                {
                    if (isExists)
                    {
                        LocalVersion.gds[GDS_NAME] = serverVersion;

                        gds_attrs.Add(GDS_NAME, new GDSAttr { Path = gdsPath, isLocal = 1 });
                        //跳到下一个
                        continue;
                    }
                    else
                    {
                        isNewDownload = true;
                    }
                }
                else
                {
                    // An up-to-date table uses the versioned file if it exists; otherwise it uses
                    // the built-in "GDS/" resource path with isLocal 0.
                    gds_attrs.Add(GDS_NAME, new GDSAttr { Path = isExists ? gdsPath : "GDS/" + GDS_NAME, isLocal = Convert.ToInt16(isExists ? 1 : 0) });
                }
            }

            if (isNewDownload)
            {
                // For example, "item" at server version 7 gets path sub_root_gds + "item_v7.csv"
                // and URL NetAPI.GDS_SERVER + "item_v7.csv".
                gds_attrs.Add(GDS_NAME, new GDSAttr { Path = FileSystem.sub_root_gds + GetGDSVer(GDS_NAME, serverVersion), URL = GetGDSUrl(GDS_NAME, serverVersion), isDownload = 1, isLocal =1});
                gds_download_count++;
            }
        }
    }

    public void ReplaceAttr(string fileName){
        // Names missing from the server list are only logged and keep their old version.
        if (ServerVersion.gds.ContainsKey(fileName)){
            LocalVersion.gds[fileName] = ServerVersion.gds[fileName];
        }
        else{
            Debug.LogError("filename version is error");
        }
    }

    string GetGDSUrl(string gdsName, int ver)
    {
        return NetAPI.GDS_SERVER + GetGDSVer(gdsName, ver);
    }

    string GetGDSVer(string gdsName , int ver){
        return gdsName + "_v"+ ver +".csv";
    }

    public Dictionary<string, GDSAttr> GetGDSAttr {
        get {
            return gds_attrs;
        }
    }
}

public class VersionStruct
{
    public Dictionary<string, int> gds;
}

public class GDSAttr
{
    /// <summary>
    /// Flags hold 0 or 1; isLocal 1 means Path points into persistent storage rather than to a
    /// resource path.
    /// </summary>
    public short isDownload;
    public short isLocal;
    public string Path;
    public string URL;
}
