/*
 * Builds store listings from GDSManager.Instance.storeGDS. SeedStore sorts that list in place by
 * TAB and then by ORDER, then fills a map from tab to StoreVO lists. Tab 0 holds the items with a
 * positive hotNum, sorted by hotNum in ascending order. The price and hot-count lookups search the
 * config list by ID and return 0 when no entry matches.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

public class StoreProxy : Proxy
{
	public const string NAME = "StoreProxy";

	public const int HOT_TAB = 0; //HOT 标签为0

	private Dictionary<int, List<StoreVO>> _stores;

	public StoreProxy() : base(NAME)
	{
		this._stores = new Dictionary<int, List<StoreVO>>();
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static StoreProxy Instance
	{
		get { return Facade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy; }
	}

	//初始化商城商品
	public void SeedStore()
	{
		List<StoreGDS> listGDS = GDSManager.Instance.storeGDS;
		// The shared config list itself is reordered, not a copy of it.
		listGDS.Sort(delegate(StoreGDS t1, StoreGDS t2)
		{
			if (t1.TAB > t2.TAB)
			{
				return 1;
			}
			else if (t1.TAB < t2.TAB)
			{
				return -1;
			}
			else
			{
				if (t1.ORDER < t2.ORDER)
				{
					return -1;
				}
				else if (t1.ORDER > t2.ORDER)
				{
					return 1;
				}
			}
			return 0;
		});

		//处理hot数据
		List<StoreVO> hotsVOList = new List<StoreVO>();
		foreach (StoreGDS item in listGDS)
		{
			StoreVO vo = new StoreVO();
			vo.Seed(item);
			if (vo.hotNum > 0)
			{
				hotsVOList.Add(vo);
			}
		}
		if (hotsVOList.Count > 0)
		{
			hotsVOList.Sort(delegate(StoreVO t1, StoreVO t2)
			{
				if (t1.hotNum > t2.hotNum)
				{
					return 1;
				}
				else if (t1.hotNum < t2.hotNum)
				{
					return -1;
				}
				return 0;
			});
			// A config item that also uses TAB 0 makes a later Add throw, since key 0 is already
			// taken. Calling SeedStore twice throws for the same reason.
			this._stores.Add(HOT_TAB, hotsVOList);
		}
		
		// -888 differs from any expected tab, so the first item starts a group. After sorting,
		// equal tabs sit next to each other: TABs 1, 1, 2 give {1: [a, b], 2: [c]}.
		int oldTab = -888;
		List<StoreVO> tabListVO = null;
		foreach (StoreGDS item in listGDS)
		{
			if (oldTab != item.TAB)
			{
				if (tabListVO != null)
				{
					this._stores.Add(oldTab, tabListVO);
				}
				tabListVO = new List<StoreVO>();
				oldTab = item.TAB;
			}
			StoreVO vo = new StoreVO();
			vo.Seed(item);
			tabListVO.Add(vo);
		}

		// The last group is stored after the loop, since only a change of tab stores the group
		// before it.
		if (tabListVO != null && tabListVO.Count > 0)
		{
			this._stores.Add(oldTab, tabListVO);
		}
	}

	//获取商城商品价格
	public int getStorePrice(int id)
	{
		StoreGDS vo = GDSManager.Instance.storeGDS.Find(delegate(StoreGDS s)
		{
			return s.ID == id;
		});
		if (vo == null)
		{
			return 0;
		}
		return vo.STORE_PRICE;
	}

	//获取商品hot数量
	public int getHotNum(int id)
	{
		StoreGDS vo = GDSManager.Instance.storeGDS.Find(delegate(StoreGDS s)
		{
			return s.ID == id;
		});
		if (vo == null)
		{
			return 0;
		}
		return vo.HOT_NUM;
	}

	//获取商城标签名字
	public string getTabName(int tab)
	{
		StoreTabConstants storeTab = (StoreTabConstants) tab;
		// The tab number is cast to StoreTabConstants and its lowercase name is looked up under
		// "common.". A value with no defined name uses its number as the name.
		return I18n.T("common." + storeTab.ToString().ToLower(), null);
	}

	//获取some商品列表
	public Dictionary<int, List<StoreVO>> storeMap
	{
		get { return _stores; }
	}
}
