/*
 * Shows the build or upgrade panel for one city building: the next level's picture, effect,
 * reward, cost, normal and instant times and gold, and whether prerequisites block it. Below max
 * level, SetData fills each section and then checks requirements; at max level it hides the cost
 * and disables both build buttons. A missing or too-low required building swaps the build group
 * for a note naming it. If that building type exists in the city, a Go To button is added. Button
 * handlers raise events carrying the next level data or the required building type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("buildingdetail")]
[SELSAVIO.MVC.Register(typeof(BuildDetailMediator))]
public class BuildDetail : GKContent
{
    public WelveLia.BuildingVO nextBuildVO;


	public int instantBuildingGold{
		get;
		set;
	}
    /// <summary>
    /// Both build events carry nextBuildVO; OnGotoHandler gets the building type that
    /// CheckRequiremnts found unmet.
    /// </summary>
    public event Action<WelveLia.BuildingVO> OnBuildNowHandler;
    public event Action<WelveLia.BuildingVO> OnBuildHandler;
    public event Action<int> OnGotoHandler;




    public UITexture ico;
	


    public UIButton btnBuildNow;
    public UIButton btnBuild;
    public UILabel lblBuildNow;
    public UISprite goldContainer;
    public UILabel lblBuildGold;
    public UISprite icoGold;
    public UILabel lblBuild;
    public UISprite timeContainer;
    public UILabel lblBuildTime;
    public UISprite icoTime;
    public UILabel lblOriginalTime;
    public UILabel lblNote;
    public UIButton btnGoTo;
    public UILabel lblGoto;
    public UILabel lblEffect;
    public BuildEffect effect;
    public BuildInfoEffect infoEffect;
    public BuildReward reward;
    public BuildCost cost;
    public UILabel labelbusy;

	public GameObject group;
	public GameObject noBuildGroup;
    private WelveLia.BuildingVO buildVO;
	private int needBuildType;

    public void Awake()
    {
		lblGoto.text = I18n.T("common.goto");
		this.labelbusy.text = I18n.T("common.busy");
		// The assigned cost object is cloned, parented under this panel and placed at a fixed
		// position; from then on the field refers to the clone that SetData shows, hides and
		// fills.
		cost = Instantiate<BuildCost>(cost);
		cost.transform.parent = this.transform;
		cost.transform.Reset();

		cost.transform.localPosition = new Vector3(486,-296.7f,0);
    }

	public void SetData(WelveLia.BuildingVO buildVO, WelveLia.BuildingVO nextBuildVO)
    {
        this.buildVO = buildVO;
        // At max level the next-level panels are hidden and only the max-level note is shown.
        if (this.buildVO.level < this.buildVO.maxLevel)
        {
            this.nextBuildVO = nextBuildVO;
            cost.gameObject.SetActive(true);
            InitUI();
            SetIco();  
            SetEffect();
            SetReward();
            SetCost();
            CheckRequiremnts();
        }
        else
        {
            this.nextBuildVO = nextBuildVO;
            this.ico.mainTexture = Resources.Load<Texture2D>(buildVO.picPath);
            cost.gameObject.SetActive(false);
            this.btnGoTo.gameObject.SetActive(false);
            btnBuild.isEnabled = false;
            btnBuildNow.isEnabled = false;
            CheckRequiremnts();
        }

		// Runs after InitUI, so these captions replace the ones InitUI set: level 0 reads as
		// build, and higher levels read as upgrade.
		if(this.buildVO.level > 0)
		{
			lblBuildNow.text = I18n.T("common.upgradenow");
			lblBuild.text = I18n.T("common.upgrade");
		}
		else
		{
			lblBuildNow.text = I18n.T("common.buildnow");
			lblBuild.text = I18n.T("common.build");
		}

        Utils.ConnectLabelAndIco(goldContainer.width, icoGold, lblBuildGold);
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblBuildTime);
    }

    private void InitUI()
    {


		// The shown build time is the base time adjusted by the building-speed property and
		// floored to an int, while lblOriginalTime shows the unadjusted base time.
		int time = Mathf.FloorToInt(PropertyProxy.Instance.GetProperty1(PropertyConstants.BUILDING_SPEED, nextBuildVO.cost[CostConstants.COST_TIME]));
        lblOriginalTime.text = I18n.T("common.cost_time")+": " + Formatter.FormatTime(nextBuildVO.cost[CostConstants.COST_TIME],false);
        lblBuildNow.text = I18n.T("common.upgradenow");
		setInstantBuildingGold();
        lblBuild.text =  I18n.T("common.build");
		lblBuildTime.text = Formatter.FormatTime(time, false);
		// Resets the panel to the buildable state; CheckRequiremnts, called afterwards, may hide
		// the group again and show the note.
		this.group.gameObject.SetActive(true);
		this.noBuildGroup.gameObject.SetActive(false);
		this.lblNote.gameObject.SetActive(false);
		this.btnGoTo.gameObject.SetActive(false);

		btnBuild.isEnabled = true;
		btnBuildNow.isEnabled = true;
    }

	public void setInstantBuildingGold()
	{
		instantBuildingGold = CityProxy.Instance.City.instantBuildingCostGold(nextBuildVO);
		lblBuildGold.text = instantBuildingGold.FormatWithComma();
	}

    private void SetIco()
    {
        this.ico.mainTexture = Resources.Load<Texture2D>(nextBuildVO.picPath);
        this.ico.MakePixelPerfect();
		// Walls get a fixed 364 by 354 size and a lowered position after MakePixelPerfect,
		// overriding the texture's native size.
		if(buildVO.type_id == (int)BuildingConstants.WALLS)
		{
			this.ico.width = 364;
			this.ico.height = 354;
			Vector3 icoPos = this.ico.transform.localPosition;
			icoPos.y = -184f;
			this.ico.transform.localPosition = icoPos;
		}
    }

    private void SetEffect()
    {
        effect.gameObject.SetActive(false);
		this.infoEffect.gameObject.SetActive(false);
        lblEffect.gameObject.SetActive(false);        
        // The type picks the general effect panel, the info effect panel for barracks, stables,
        // range and chariot, or a fixed watchtower text; any other type shows none, since all
        // three are hidden above.
        switch ((BuildingConstants)buildVO.type_id)
        {
            case BuildingConstants.CASTLE:
            case BuildingConstants.WALLS:
            case BuildingConstants.DEPOT:
            case BuildingConstants.MARKET:
            case BuildingConstants.EMBASSY:
            case BuildingConstants.BLACKSMITH:
            case BuildingConstants.HALLOFWAR:
            case BuildingConstants.DRILLGROUNDS:
			case BuildingConstants.COLLEGE:
            case BuildingConstants.HOSPITAL:
			case BuildingConstants.FARM:
			case BuildingConstants.LOGGINGCAMP:
			case BuildingConstants.QUARRY:
			case BuildingConstants.MINE:
			case BuildingConstants.MILITARYTENT:
                effect.gameObject.SetActive(true);
                effect.SetData(buildVO);
                break;
			case BuildingConstants.BARRACKS:
			case BuildingConstants.STABLES:
			case BuildingConstants.RANGE:
			case BuildingConstants.CHARIOT:
                infoEffect.gameObject.SetActive(true);
                infoEffect.SetData(buildVO);
				break;
            case BuildingConstants.WATCHTOWER:
                lblEffect.gameObject.SetActive(true);
                lblEffect.text = I18n.T("dialogs.upgradebuilding.watchtower");
                break;
            default:
                break;
        }
    }

    private void SetReward()
    {
        reward.SetData(buildVO, nextBuildVO);
    }

    private void SetCost()
    {
		cost.SetData(nextBuildVO.cost, nextBuildVO.needItemID);
    }

    private void CheckRequiremnts()
    {
		// The busy label shows when IsWorkersBusy returns a worker for building work; it does not
		// disable the buttons.
		bool isWorkerBuild = (buildVO.city.IsWorkersBusy(WorkerType.BUILDING) != null);
		labelbusy.gameObject.SetActive(isWorkerBuild);
        if (buildVO.level >= buildVO.maxLevel)
        {
            this.group.gameObject.SetActive(false);
			this.noBuildGroup.gameObject.SetActive(true);
			this.lblNote.gameObject.SetActive(true);
            this.lblNote.text = I18n.T("common.maxlevel");
        }
        else
        {
            bool isBreak = false;
			string note = string.Empty;
            // Each required type needs at least one building at or above the required level; the
            // first unmet requirement stops the loop and becomes the note.
            foreach (var buildingInfo in nextBuildVO.require.buildings)
            {
                int needBuildType = buildingInfo.Key;
                int needBuildLevel = buildingInfo.Value;
                List<WelveLia.BuildingVO> needBuildingList = nextBuildVO.city.FindBuildingsByType(needBuildType);
                if (needBuildingList == null)
                {
                    isBreak = true;
                }
                else
                {
                    // A null list and an empty filtered list both count as unmet.
                    needBuildingList = needBuildingList.FindAll(b => { return b.level >= needBuildLevel; });
                    isBreak = needBuildingList.Count == 0;
                }
                if (isBreak)
                {
					// Stored in the field so OnGoto can report it; inside the loop the local of
					// the same name shadows the field.
					this.needBuildType = needBuildType;
                    Dictionary<string, object> ps = new Dictionary<string, object>();
					// The key is built from the lowercased enum name, so a FARM requirement looks
					// up building.farm.name.
					ps["name"] = I18n.T("building." + ((BuildingConstants)needBuildType).ToString().ToLower() + ".name");
					ps["level"] = needBuildLevel;
					note = I18n.T("building.levelrequire", ps);
                    break;
                }
            }
            if (isBreak)
            {
				this.group.gameObject.SetActive(false);
				this.noBuildGroup.gameObject.SetActive(true);
				this.lblNote.gameObject.SetActive(true);
				// Go To is shown only when the city already has a building of the required type,
				// meaning it exists but is below the required level; this check reads
				// CityProxy.Instance.City rather than nextBuildVO.city.
				if(CityProxy.Instance.City.FindBuildingsByType(needBuildType) != null && CityProxy.Instance.City.FindBuildingsByType(needBuildType).Count > 0)
				{
					this.btnGoTo.gameObject.SetActive(true);
				}
				this.lblNote.text = note;
            }
        }
    }

    public void OnBuildNow()
    {
		if(OnBuildNowHandler != null)
		{
			OnBuildNowHandler(nextBuildVO);
		}
    }

    public void OnBuild()
    {
		if(OnBuildHandler != null)
		{
			OnBuildHandler(nextBuildVO);
		}
    }

    public void OnGoto()
    {
		if(OnGotoHandler != null)
		{
			OnGotoHandler(needBuildType);
		}
    }

}
