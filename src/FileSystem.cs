/*
 * Path helpers and file operations over Application.persistentDataPath. GDS files, cached
 * responses and SQLite data each get a root folder. The sub_ properties scope those roots to the
 * current kingdom and player, so they hold only once GKGameVO.kid and PlayerProxy describe a
 * player. Write and clean methods catch exceptions and return false; read methods let exceptions
 * propagate.
 */
using UnityEngine;
using System.IO;

public static class FileSystem
{
    /// <summary>
    /// Static fields are set once when the class is first used, so the three roots stay fixed for
    /// the session.
    /// </summary>
    public static string root = Application.persistentDataPath;
    public static string root_gds = root + "/GDS/";
    public static string root_cache = root + "/Cache/";
    public static string root_sqlite = root + "/Sqlite/";

    public static string sub_sqlite_msg
    {
        // For example, kid 3 and playerId 42 give root + "/Sqlite/kingdom_3/player_42/".
        get { return root_sqlite + "kingdom_" + GKGameVO.kid + "/player_" + PlayerProxy.Instance.playerId + "/"; }
    }

    public static string sub_root_cache
    {
        get { return root_cache + "kingdom_" + GKGameVO.kid + "/player_" + PlayerProxy.Instance.playerId + "/"; }
    }

    public static string sub_root_gds
    {
        get { return root_gds + "kingdom_" + GKGameVO.kid + "/player_" + PlayerProxy.Instance.playerId + "/"; }
    }
    
    /// <summary>
    /// Built at type initialization from the three roots; CleanCache deletes exactly these folders.
    /// </summary>
    public static string[] cacheList = { root_gds, root_cache, root_sqlite };

    /// <summary>
    /// 创建文件夹,已存在则不创建并返回绝对路径
    /// </summary>
    public static string CreateCacheDir(string dirPath){
        // Directory.CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(dirPath)){
            Directory.CreateDirectory(dirPath);
        }
        return dirPath;
    }

    public static bool IsExistDirectory(string dirPath){
        return Directory.Exists(dirPath);
    }

    public static bool IsFileExists(string filePath){
        return File.Exists(filePath);
    }

    /// <summary>
    /// 写缓存数据
    /// </summary>
    /// <param name="filePath">文件绝对路径</param>
    /// <param name="fileContent">文件内容</param>
    public static bool WriteToCacheFile(string filePath, string fileContent, string dir = "", bool clearDir = false){
        try{
            // With clearDir set, every file directly in dir is deleted before the write and
            // subfolders are kept. A failed clean does not stop the write, because CleanCacheDir
            // returns false instead of throwing.
            if (clearDir){
                CleanCacheDir(dir);
            }
            // Overwrites any existing file. The folder must already exist, otherwise the write
            // throws and the method returns false.
            File.WriteAllText(filePath, fileContent, System.Text.Encoding.UTF8);
            return true;
        }
        catch (System.Exception e){
            Debug.LogError(e.Message);
            return false;
        }
    }

    public static bool WriteToCacheFile(string filePath, byte[] fileContent, string dir = "", bool clearDir = false){
        try{
            if (clearDir){
                CleanCacheDir(dir);
            }
            File.WriteAllBytes(filePath, fileContent);
            return true;
        }
        catch (System.Exception e){
            Debug.LogError(e.Message);
            return false;
        }
    }

    /// <summary>
    /// 读文件
    /// </summary>
    /// <param name="filePath">文件绝对路径</param>
    public static string ReadAllText(string filePath){
        // Throws if the file is missing; VersionSystem checks IsFileExists before calling it.
        return File.ReadAllText(filePath, System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// 获取缓存文件存储目录,不存在则创建文件夹
    /// </summary>
    /// <param name="cacheType">缓存类型</param>
    public static string CacheFileDir(string cacheType = ""){
        // Uses lowercase "/cache/", a different folder from root_cache's "/Cache/" on
        // case-sensitive file systems.
        var dir = Application.persistentDataPath + "/cache/" + cacheType + "/";
        if (!Directory.Exists(dir)){
            Directory.CreateDirectory(dir);
        }
        return dir;
    }

    /// <summary>
    /// 缓存文件路径
    /// </summary>
    /// <param name="cacheType">缓存类型，对应协议号</param>
    /// <param name="cacheBreaker">缓存文件名</param>
    public static string CacheFilePath(string cacheType = "", string cacheBreaker = ""){
        // For example, cacheType "1001" and cacheBreaker "list" give persistentDataPath +
        // "/cache/1001/list.json", and the folder is created if needed.
        return CacheFileDir(cacheType) + cacheBreaker + ".json";
    }

    /// <summary>
    /// 清理单个目录
    /// </summary>
    public static bool CleanCacheDir(string cacheDir){

        try{
            // Only top-level files are removed; a missing folder throws and yields false.
            var temp = Directory.GetFiles(cacheDir);
            foreach (var e in temp){
                File.Delete(e);
            }
            return true;

        }catch (System.Exception){
            return false;
        }

    }

    /// <summary>
    /// 清理缓存目录文件
    /// </summary>
    [System.Obsolete("已过期，文件将会自己清理")]
    public static bool CleanCache()
    {

        try
        {
            foreach (var e in cacheList)
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(e);
                if (di.Exists)
                    di.Delete(true);
            }
            return true;
        }
        catch {
            return false;
        }

    }

    /// <summary>
    /// 清理所有缓存目录文件
    /// </summary>
    public static bool CleanAllCache()
    {

        try
        {
            // Deletes the whole persistent data folder recursively, including the saved version
            // file and the downloaded GDS files.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Application.persistentDataPath);
            if (di.Exists)
                di.Delete(true);
            return true;
        }
        catch
        {
            return false;
        }

    }
}
