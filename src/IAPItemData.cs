using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;

/// <summary>
/// One shop page: the offer type and the one, two or up to six offers shown on it.
/// </summary>
public class IAPItemData
{
	//add type for different bounty kind like speciall, advanced, or normal;
	// Which displaying different background according to the sefl goods;
	public int type;
	public List<WelveLia.IapVO> voList;

	public IAPItemData(int type, List<WelveLia.IapVO> voList)
	{
		this.type = type;
		this.voList = voList;
	}
}
