using System;
using UnityEngine;
using WelveLia;

/// <summary>
/// The scene switch in the chrome. In the city it shows the city button (to the world map), the
/// buff and helper buttons; on the map it shows the map button (back to the city), the world list
/// and the tower list. Taps on city or map raise SwitchSceneHandler with the other scene.
/// </summary>
public class GKSwitch : MonoBehaviour
{
	public event Action<SceneState> SwitchSceneHandler;

	public UIButton btnCity;
	public UIButton btnMap;
	public UIButton btnWorldList;
	public UIButton btnTowerList;
	public UIButton btnBuff;
	public UIButton btnHelper;
	public UISprite tip;
	public GameObject helperEffect;

	void Awake()
	{
		EventDelegate.Add(btnCity.onClick, OnSwitch);
		EventDelegate.Add(btnMap.onClick, OnSwitch);
		EventDelegate.Add(btnWorldList.onClick, OnWorldList);
		EventDelegate.Add(btnTowerList.onClick, OnTowerList);
		EventDelegate.Add(btnBuff.onClick, OnBuff);
		EventDelegate.Add(btnHelper.onClick, OnHelper);
		tip.gameObject.SetActive(false);
		helperEffect.SetActive(false);
	}

	public void OnSwitch()
	{
		Raise(MainGame.state == SceneState.CITY ? SceneState.MAP : SceneState.CITY);
	}

	public void OnWorldList()
	{
		Raise(SceneState.WORLD);
	}

	public void OnTowerList()
	{
		MapFogProxy.Instance.OpenTowerList();
	}

	public void OnBuff()
	{
		GKFrameManager.Instance.Show("playerbuffdialog", "player_buff", null, "popwindow");
	}

	public void OnHelper()
	{
		ShowHideHelperEffect(false);
		GKFrameManager.Instance.Show("helper_dialog", "help_content", null, "popwindow");
	}

	private void Raise(SceneState state)
	{
		if (SwitchSceneHandler != null) SwitchSceneHandler(state);
	}

	/// <summary>
	/// The helper button shows off the map once the castle reaches the helper's open level.
	/// </summary>
	public void CheckHelper()
	{
		bool show = false;
		if (MainGame.state != SceneState.MAP && CityProxy.Instance != null && CityProxy.Instance.City != null)
		{
			BuildingVO castle = CityProxy.Instance.City.getCastleBuilding();
			show = castle != null && castle.level >= HelperProxy.GetOpenLevel();
		}
		btnHelper.gameObject.SetActive(show);
	}

	public void ShowHideHelperEffect(bool show)
	{
		helperEffect.SetActive(show);
	}

	/// <summary>
	/// On the map the tip on the switch tells that a builder in the city is idle.
	/// </summary>
	public void CheckTipState()
	{
		tip.gameObject.SetActive(CityProxy.Instance.GetWorkers(WorkerType.BUILDING).Exists(w => w.IsIdle));
	}
}
