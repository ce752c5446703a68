/*
 * A list row for one piece of equipment that works in one of two modes. Type 0 is a crafting
 * recipe row whose button and countdown follow the shared crafting worker. Type 1 is a player
 * equipment row showing quality and equipped state, or an empty placeholder when the ID is 0.
 * initData must run first: it stores the EquipVO and the mode, then calls setData, setCraft and
 * setEquipStatus, and setCraft and setEquipStatus each act only in their own mode. Button clicks
 * and the end of the tween are passed up the hierarchy by message name.
 */
using UnityEngine;
using WelveLia;

public class EquipTypeItem : ViewListItem {
	public static string TypeName = "EquipTypeItem"; 
	public override string Type { get { return TypeName; } }

	public UITexture ico;
	public UILabel name;
	public UILabel lblCraft;
	public UILabel lblBuffs;
	public GameObject body;
	public GameObject workerGroup;
	public UILabel lblTime;
	public UITexture quality;
	public GameObject equipStatus;
	
	public GameObject craft;
	public GameObject player;
	
	public GameObject normal;
	public GameObject empty;
	public UILabel lblEmptyContent;
	
	private int craftStatus;
	private Worker worker;
	private int type;
	public UISprite blueTime;
	private float  fillAmount = 0;
	private bool invertFill = false;

	public EquipVO equipVO{get;set;}

	public override void initUI()
	{
		ExtraMethods.Reset(this.transform);
	}
	
	public void initData(EquipVO equipVO, int type)
	{
		this.equipVO = equipVO;
		this.type = type;

		// An ID of 0 is allowed and marks an empty slot. A non-zero ID with no buff data is
		// logged, and the method returns, leaving the row unfilled.
		if(equipVO.ID != 0 && equipVO.equipmentBuffGDS == null)
		{
			Debug.Log("-----Equip id:"+equipVO.ID + " is not exist!");
			return;
		}

		// Each row object is named after its equipment ID, so empty slots are named "0".
		transform.name = equipVO.ID.ToString();
		if(type == 0)
		{   
			craft.SetActive(true);
			player.SetActive(false);
			equipStatus.SetActive(false);
			setBGColor(Color.white);
		}else{
			craft.SetActive(false);
			player.SetActive(true);
			equipStatus.SetActive(true);
		}

		setData();
		setCraft();
		setEquipStatus();
	}

	public void setData()
	{
		// Only player mode shows the empty placeholder. A craft-mode row with ID 0 still goes
		// through the normal branch.
		if(type == 1 && equipVO.ID == 0)
		{
			normal.SetActive(false);
			empty.SetActive(true);
			lblEmptyContent.text = SELSAVIO.I18N.I18n.T("equipment.player_equipment_empty");
		}else{
			normal.SetActive(true);
			empty.SetActive(false);
		}

		if(normal.activeSelf)
		{
			ico.mainTexture = EquipProxy.Instance.loadIcoTexture(equipVO); 
			name.text = SELSAVIO.I18N.I18n.T("common.lv") + equipVO.equipmentGDS.EQUIP_LV+'\n'+equipVO.Name;
			lblBuffs.text = equipVO.getEquipBuffsString();
			if(type == 1)
			{
				quality.mainTexture = EquipProxy.Instance.loadIcoBGTexture(equipVO);
				quality.color = Utils.getQualityColor((ItemQualityConstants)equipVO.equipmentBuffGDS.EQUIP_QUALITY);
			}
		}
	}

	public void Update()
	{
		// Update runs every frame, but blueTime animates only while its object is active.
		if(blueTime.gameObject.activeSelf){
			updateBlueTime();
		}
	}

	public void setCraft()
	{	
		if(type == 0)
		{
			setCraftStatus();
			// CRAFT_SATUS_READY is shown as craftable with a green button; every other status shows view
			// with a yellow one.
			lblCraft.text = SELSAVIO.I18N.I18n.T(craftStatus == EquipProxy.CRAFT_SATUS_READY ? "common.craft" : "common.view");
			string spriteName = craftStatus == EquipProxy.CRAFT_SATUS_READY ? "greenbtn" : "yellowbtn";
			Transform parent = lblCraft.transform.parent;
			parent.GetComponent<UISprite>().spriteName = spriteName;
			parent.GetComponent<UIButton>().normalSprite = spriteName;
			updateCraft();
		}
	}

	public void setEquipStatus()
	{
		if(type == 1)
		{
			equipStatus.gameObject.SetActive(equipVO.isEquiped);
			// Equipped rows get a blue tint, color (0, 0.5, 1); all other rows are white.
			setBGColor(equipVO.isEquiped?new Color(0,0.5f,1):Color.white);
			if(normal.activeSelf)
			{
				// A normal row offers equip or unequip, while the empty placeholder row shows a
				// goto label.
				lblCraft.text = SELSAVIO.I18N.I18n.T(equipVO.isEquiped?"common.unequip":"common.equip");
			}else{
				lblCraft.text = SELSAVIO.I18N.I18n.T("common.goto");
			}
		}
	}
	
	/// <summary>
	/// CRAFT_SATUS_CRAFTING shows the countdown group and starts a single once-a-second timer.
	/// </summary>
	private void updateCraft()
	{
		// Any other status hides the countdown group but leaves an already running timer alone;
		// UpdateTimeLeft stops that timer itself once no time is left.
		if(craftStatus == EquipProxy.CRAFT_SATUS_CRAFTING)
		{
			workerGroup.gameObject.SetActive(true);
			if (!IsInvoking("UpdateTimeLeft")) 
			{
				InvokeRepeating("UpdateTimeLeft",0,1);
			}
		}else{
			workerGroup.gameObject.SetActive(false);
		}
	}

	public void updateBlueTime()
	{
		blueTime.fillAmount = fillAmount;
		
		fillAmount += 0.025f;//0.025*40=1,,one loop

		// Starting from 0, the 41st step brings fillAmount to about 1.025, which is above 1.02, so
		// it wraps to about 0.025. The invert flag flips at each wrap, so the fill direction
		// changes every pass.
		if(fillAmount > 1.02){
			fillAmount = fillAmount-1;
			
			invertFill = !invertFill;
			blueTime.invert = invertFill;
		}
	}
	
	private void UpdateTimeLeft()
	{	
		// Uses the worker last read in setCraftStatus. Once the time left reaches 0 or the worker
		// is gone, the timer cancels itself and the countdown is hidden.
		if(worker != null && worker.Lefttime > 0 && worker.equipWorker != null)
		{
			lblTime.text = Formatter.FormatTime(worker.Lefttime);
		}else{
			CancelInvoke("UpdateTimeLeft");
			workerGroup.gameObject.SetActive(false);
		}
	}
	
	private void setCraftStatus()
	{
		// The worker is read again on each setCraft call, so both the status and the countdown use
		// the latest CityProxy worker.
		worker = CityProxy.Instance.getEquipCraftWorker();
		craftStatus = EquipProxy.Instance.getCraftStatus(worker, equipVO);
	}
	
	public void OnDestroy()
	{
		if (IsInvoking("UpdateTimeLeft")) 
		{
			CancelInvoke("UpdateTimeLeft");
		}
	}
	
	public void onItemClick()
	{
	}

	public void onClickButton()
	{
		// SendMessageUpwards calls clickEquipButton with this row's EquipVO on this object and its
		// ancestors.
		SendMessageUpwards("clickEquipButton",equipVO);
	}

	private void setBGColor(Color color)
	{
		// Needs a child transform named "bg" that has a UISprite; the tween in playEquipmentAni
		// uses the same child.
		transform.FindChild("bg").GetComponent<UISprite>().color = color;
	}

	public void OnEquipmentTweenFinished()
	{
		SendMessageUpwards("PlayEquipmentAniFinished");
	}

	public void playEquipmentAni(bool isPlayEquipmentAni)
	{
		// When the argument is false, the method does nothing.
		if(isPlayEquipmentAni)
		{
			TweenColor tweenColor = transform.FindChild("bg").GetComponent<TweenColor>();
			tweenColor.ResetToBeginning();
			tweenColor.Play();
		}
	}
}
