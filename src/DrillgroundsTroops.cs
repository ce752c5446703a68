using System.Collections.Generic;
using UnityEngine;
using WelveLia;

/// <summary>
/// The soldiers drilling on the city's parade ground: a squad for each troop kind the city has.
/// </summary>
public class DrillgroundsTroops : MonoBehaviour
{
	public GameObject infantry;
	public GameObject archers;
	public GameObject cavalry;
	public GameObject chariots;

	void OnEnable()
	{
		if (CityProxy.Instance != null && CityProxy.Instance.City != null) updateTroops();
	}

	public void updateTroops()
	{
		List<TroopVO> troops = CityProxy.Instance.City.troops;
		infantry.SetActive(Has(troops, TroopTypeConstants.BARRACKS));
		archers.SetActive(Has(troops, TroopTypeConstants.RANGE));
		cavalry.SetActive(Has(troops, TroopTypeConstants.STABLES));
		chariots.SetActive(Has(troops, TroopTypeConstants.CHARIOT));
	}

	private static bool Has(List<TroopVO> troops, TroopTypeConstants type)
	{
		return troops.Exists(t => t.count > 0 && t.TroopType == type);
	}
}
