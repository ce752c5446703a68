/***
 * 建造毒雾塔
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using System;
using UnityEngine;

[ContentID("build_fog_tower_content")]
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(BuildFogTowerMediator))]
public class BuildFogTower : GKContent
{
	public BuildInfoEffect infoEffect;
	public BuildCost cost;
	public UIButton btntowerList;
	public UILabel lbltowerList;
	public UILabel lbltowerNumber;
    public UIButton btnMarch;
    public UILabel lblMarch;
    public UILabel lblMarchTime;
    public UISprite icoTime;
    public UISprite timeContainer;
    public UILabel lblMax;

    public event Action<MapTowerVO> OnOpenTowerListHandler;
    public event Action<MapTowerVO> OnMarchHandler;


    private MapTowerVO towerVO;

	public void Awake()
	{
		// Replaces the assigned cost field with a new instance parented under this content, then
		// places it at a fixed local position.
		cost = UnityEngine.Object.Instantiate<BuildCost>(cost);
		cost.transform.parent = base.transform;
		cost.transform.Reset();
		cost.transform.localPosition = new Vector3(486f, -296.7f, 0f);
		lbltowerList.text = I18n.T("common.towerlist");
        lblMarch.text = I18n.T("common.march");
    }
	
    public void SetData(MapTowerVO vo)
    {
        towerVO = vo;
        InitUI();
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblMarchTime, 5);
    }

    void InitUI()
    {
        // When the tower cap is reached, the march button is disabled and lblMax is cleared.
        if (towerVO.count >= towerVO.maxCount)
        {
            Utils.disabledButton(btnMarch);
            lblMax.text = string.Empty;
        }
        else
        {
            Utils.enabledButton(btnMarch);
        }
        lbltowerNumber.text = I18n.T("common.currenthave") + ": " + towerVO.count.ToString() + "/" + towerVO.maxCount;
        infoEffect.SetData(towerVO);
        cost.SetData(towerVO.cost, -1);
        lblMarchTime.text = GetMarchTime();
    }

    string GetMarchTime()
    {
       // The march time is computed from the city's coordinates to the target pos, which needs pos
       // to hold at least two entries, x and y.
       return Formatter.FormatTime(MarchProxy.Instance.GetMarchTime(24, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, towerVO.pos[0], towerVO.pos[1]), false);
    }

	public void OnOpenTowerList()
	{
		if (OnOpenTowerListHandler != null)
		{
			OnOpenTowerListHandler(towerVO);
		}
	}

    public void OnMarch()
    {
        if (OnMarchHandler != null)
        {
            OnMarchHandler(towerVO);
        }
    }
}
