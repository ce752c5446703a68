/*
 * A lazily created process-wide singleton that turns game enums, ids and levels into asset names
 * and Resources paths for icons, troop images, castle textures and building sounds. Most lookups
 * only build strings. GetAllianceGiftIco loads an asset itself, getBundleAssets hands loading to
 * Bundles, and showUnlockToaster reads an unlock level from GDSManager to show a translated
 * toaster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using WelveLia;

public class ResourceManager
{
	/// <summary>
	/// Marked volatile so a thread reading it outside the lock sees the instance that was written
	/// inside the lock.
	/// </summary>
	private static volatile ResourceManager m_instance;//设置唯一实例
	private static readonly object m_staticSyncRoot = new object();

    public static ResourceManager Instance
    {
        get
        {
            // 第一重检查,避免每次都加锁
            if (m_instance == null)
            {
                // 加锁,防止多个线程同时实例化
                lock (m_staticSyncRoot)
                {
                    //完成了对象的实例化
                    if (m_instance == null)
                    {
                        // Reached only after the second check, because another thread may have
                        // created the instance while this one waited for the lock.
                        m_instance = new ResourceManager();
                    }
                }
            }


            return m_instance;
        }

	}

	//获取资源图标
	public string GetMapResourceIco(MapTypeConstants type)
	{
		// Stays empty for any type not handled below, so callers get an empty name rather than a
		// failure.
		string icon = string.Empty;

		switch (type)
		{
			case MapTypeConstants.WOOD:
				icon = "ico_wood";
				break;
			case MapTypeConstants.FOOD:
				icon = "ico_food";
				break;
			case MapTypeConstants.STONE:
				icon = "ico_stone";
				break;
			case MapTypeConstants.ORE:
				icon = "ico_ore";
				break;
			case MapTypeConstants.GOLD:
				icon = "ico_gold";
				break;
			default:
				break;

		}

		return icon;
	}

	/// <summary>
	/// Gives the same icon names as GetMapResourceIco for the matching members of
	/// ResourceConstants, and an empty string for any other value.
	/// </summary>
	public string GetResourceIco(ResourceConstants type)
	{
		string icon = string.Empty;

		switch (type)
		{
			case ResourceConstants.WOOD:
				icon = "ico_wood";
				break;
			case ResourceConstants.FOOD:
				icon = "ico_food";
				break;
			case ResourceConstants.STONE:
				icon = "ico_stone";
				break;
			case ResourceConstants.ORE:
				icon = "ico_ore";
				break;
			case ResourceConstants.GOLD:
				icon = "ico_gold";
				break;
			default:
				break;
		}

		return icon;
	}

	public string GetMsgNPCIco()
	{
		return "Textures/hero/ico/hero_ico_0";
	}

	/// <summary>
	/// With the default id this returns "Textures/troop/ico/troop_ico_101"; the format matches
	/// getTroopIcoPath.
	/// </summary>
	public string GetTrapIcon(int id = 101)
	{
		return string.Format( "Textures/troop/ico/troop_ico_{0}", id );
	}

	public string GetTrapAvataIcon(int id = 101)
	{
		return string.Format( "Textures/troop/avatar/troop_avatar_{0}", id );
	}

	/// <summary>
	/// Levels up to 5, including zero and negatives, give 1; 6 to 11 give 2; 12 to 17 give 3; 18
	/// and above give 4, so level 12 gives 3.
	/// </summary>
	public int GetCityBuildingTextureIndexByLevel(int level)
	{
		int index = 1;

		if (level <= 5)
		{
			index = 1;
		}
		else if (level < 12)
		{
			index = 2;
		}
		else if (level < 18)
		{
			index = 3;
		}
		else
		{
			index = 4;
		}

		return index;
	}

	/// <summary>
	/// Uses its own bands: below 6 gives 1, then steps of six up to 23, 24 to 28 give 5, only level
	/// 29 gives 6, and 30 or more gives 7; for example level 25 returns
	/// "Textures/Map/map_city/map_city_5".
	/// </summary>
	public string GetMapCastleTextureByLevel(int level)
	{
		string url = "Textures/Map/map_city/map_city_";

		int index = 1;
		if (level < 6)
		{
			index = 1;
		}
		else if (level < 12)
		{
			index = 2;
		}
		else if (level < 18)
		{
			index = 3;
		}
		else if (level < 24)
		{
			index = 4;
		}
		else if (level < 29)
		{
			index = 5;
		}
		else if (level < 30)
		{
			index = 6;
		}
		else
		{
			index = 7;
		}

		return url + index;
	}

	public static string GetSoundByType(int type_id)
	{
		string Clip = string.Empty;
		// The id is cast to BuildingConstants, so an id with no case below returns an empty clip
		// name.
		switch ((BuildingConstants)type_id)
		{
			case BuildingConstants.CASTLE:
				Clip = "sfx_castle";
				break;
			case BuildingConstants.WALLS:
				Clip = "sfx_walls";
				break;
			case BuildingConstants.BLACKSMITH:
				Clip = "sfx_blacksmith";
				break;
			case BuildingConstants.DRILLGROUNDS:
				Clip = "sfx_drillgrounds";
				break;
			case BuildingConstants.WATCHTOWER:
				Clip = "sfx_watchtower";
				break;
			case BuildingConstants.HALLOFWAR:
				Clip = "sfx_hallofwar";
				break;
			case BuildingConstants.EMBASSY:
				Clip = "sfx_embassy";
				break;
			case BuildingConstants.COLLEGE:
				Clip = "sfx_college";
				break;
			case BuildingConstants.RANGE:
				Clip = "sfx_range";
				break;
			case BuildingConstants.BARRACKS:
				Clip = "sfx_barracks";
				break;
			case BuildingConstants.STABLES:
				Clip = "sfx_stables";
				break;
			case BuildingConstants.CHARIOT:
				Clip = "sfx_chariot";
				break;
			case BuildingConstants.MARKET:
				Clip = "sfx_market";
				break;
			case BuildingConstants.HOSPITAL:
				Clip = "sfx_hospital";
				break;
			case BuildingConstants.DEPOT:
				Clip = "sfx_depot";
				break;
			case BuildingConstants.FARM:
				Clip = "sfx_farm";
				break;
			case BuildingConstants.LOGGINGCAMP:
				Clip = "sfx_loggingcamp";
				break;
			case BuildingConstants.QUARRY:
				Clip = "sfx_quarry";
				break;
			case BuildingConstants.MINE:
				Clip = "sfx_mine";
				break;
			default:
				break;
		}
		return Clip;
	}

	public static string getTroopIcoPath(int type_id)
	{
		return string.Format("Textures/troop/ico/troop_ico_{0}", type_id);
	}

	public static string getTroopAvatarPath(int type_id)
	{
		return string.Format("Textures/troop/avatar/troop_avatar_{0}", type_id);
	}


	/// <summary>
	/// 优化 bundle 加载回调
	/// </summary>
	/// <param name="obj">请求加载的对象</param>
	/// <param name="asset_name">asset name</param>
	/// <param name="type">Asset类型 如: typeof(GameObject)....etc</param>
	/// <param name="callBack">资源加载回来的回调事件</param>
	/// <param name="proxyName">是否有用户直接存储临时的打开的数据</param>
	/// <param name="isProxy">是否带入数据</param>
	public void getBundleAssets(UnityEngine.Object obj, string asset_name, Type type, Action<UnityEngine.Object> callBack, string proxyName = "", bool isProxy = false)
	{
		// Forwards every argument unchanged; Bundles decides when and how callBack runs.
		Bundles.Instance.LoadAsset(obj, asset_name, type, callBack, proxyName, isProxy);
	}

    /// <summary>
    /// Gets the alliance gift icon.要注意texture2D，目前是在resource文件下读取
    /// </summary>
    /// <returns>The alliance gift icon.</returns>
    /// <param name="gift_id">Gift_identifier.</param>
    public Texture2D GetAllianceGiftIco(int gift_id)
    {
        string gift_path = "Textures/gift/" + gift_id;
        // Loads synchronously from a Resources folder, and Resources.Load returns null when no
        // Texture2D exists at that path; gift id 3 looks for "Textures/gift/3".
        return Resources.Load<Texture2D>(gift_path);
    }

	public void showUnlockToaster(string key, ResourceConstants resource)
	{
		int level = GDSManager.Instance.gatheringResource[resource].UNLOCK_LEVEL;
		var para = new Dictionary<string, object>();
		para["level"] = level;
		// The translation for key receives the unlock level under the parameter name level.
		ToasterProxy.Instance.ShowToaster(I18n.T(key, para), "common_tanhao", 0f);
	}
}
