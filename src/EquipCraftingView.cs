/*
 * Drives the equipment crafting screen for one EquipVO. initData resets the panels and computes
 * the forging time, then fills in order the cost, craft state, equipment info, material slots,
 * quality chances and bonus table; updateCraftingMaterials reruns the state, slot and chance
 * steps. Slots live in parallel arrays indexed by position, with equipMaterialGDSs holding each
 * slot's chosen material and materialCount its usable amount. The player can swap a slot's
 * material through the slide-down picker, whose tiles report back through clickItem, and the two
 * craft buttons send the four material ids to the server.
 */
using System;
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO;
using WelveLia;

/// <summary>
/// The attributes register EquipCraftingViewMediator for this view and tie it to the
/// 'equip_crafting_content' content id.
/// </summary>
[RegisterAttribute(typeof(EquipCraftingViewMediator))]
[ContentIDAttribute("equip_crafting_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class EquipCraftingView : GKContent
{
	public UILabel lblSliverValue;//白银数量

	public UILabel lblStorageBox;
	public GameObject craftButtons;
	public UISprite instantBG;
	public UISprite goldIco;
	public UILabel lblInstant;
	public UILabel lblInstantGold;
	public UISprite craftBG;
	public UISprite sliverIco;
	public UILabel lblCraft;
	public UILabel lblCraftSliver;
	public UILabel workerBussy;

	public UITexture equipTexture;//装备图片
	public UILabel equipName;//装备名称
	public UILabel lblCraftTime;//打造时间
	public UITexture[] materialTextures;//4个材料图片
	public UITexture[] qualityTextures;//4个品质图片
	public GameObject[] materialLocks;
	public UILabel[] lblMaterialNumbers;//4个数字
	/// <summary>
	/// Chosen material per slot, or null when the slot is locked; read by the chance, craft and
	/// picker code.
	/// </summary>
	private MaterialGDS[] equipMaterialGDSs;
	/// <summary>
	/// Per slot: -1 until the slot is first filled, 0 when locked or short of stock, otherwise the
	/// required count the player can cover. Only slots above 0 open the picker.
	/// </summary>
	private int[] materialCount;
	public WorkerSpeedAndCancelBar workerGroup;//进度
	public UILabel materialNotEnough;//材料不足
	
	
	public UILabel lblEquipType;//装备种类
	public UILabel lblBonus;//属性加成
	public UILabel[] lblChancesValue;//品质概率
	public UILabel[] lblbouns1;
	public UILabel[] lblbouns2;
	public UILabel[] lblbouns3;
	public UILabel[] lblbouns4;
	
	//下滑选择区域
	public GameObject selectMaterial;//下滑生成区
	public UILabel currMaterialName;
	public EquipCraftingMaterial[] materialItems;
	
	//工作中动画
	public GameObject animation;
	
	//帮助
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	
	/// <summary>
	/// Rows of the bonus table; column 0 of each row holds the property name and column N the value
	/// for quality N.
	/// </summary>
	private List<UILabel[]> lblBouns;
	/// <summary>
	/// Slot whose picker is open, or -1 when it is closed; clickItem ignores picks while it is -1.
	/// </summary>
	private int currSelectMaterialIndex = -1;
	public WelveLia.EquipVO equipVO {get;set;}
	
	public bool isDoingWork
	{
		get;
		set;
	}
	
	/// <summary>
	/// One of the EquipProxy STATUS values, refreshed by setCraftStatus; the material, label and
	/// animation code branch on it.
	/// </summary>
	private int craftStatus = 0;
	private WelveLia.Worker worker;
	private int allWeight;
	private int craftTime;
	/// <summary>
	/// Limits the busy toaster to one showing per initData.
	/// </summary>
	private bool isShowBussyToaster = false;
	/// <summary>
	/// Gold price on the instant button, computed in setSliverValue and sent with the instant craft
	/// request.
	/// </summary>
	private int instantGoldValue = 0;
	
	void Awake()
	{
		lblStorageBox.text = I18n.T("storagebox.tab.material");
		materialNotEnough.text = I18n.T("equipment.material_not_enough");
		
		lblInstant.text = I18n.T("common.instant_craft");
		lblCraft.text = I18n.T("common.craft");
		
		lblEquipType.text = I18n.T("common.equipment_type");
		lblBonus.text = I18n.T("common.bonus");
		
		workerBussy.text = I18n.T("common.busy");
		
		InitHelpContent();
	}
	
	/// <summary>
	/// Replaces the prefab reference with a clone parented to this view, so helpContent afterwards
	/// points at the instance; its close callback hides it and shows the help button again.
	/// </summary>
	public void InitHelpContent()
	{
		helpContent = GameObject.Instantiate(this.helpContent) as UIHelpContent;
		helpContent.transform.parent = this.transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(300 , -190 ,0);
		helpContent.Hide();
		
		helpContent.SetAttr(I18n.T("equipment.equipment_craft_help.title"),I18n.T("equipment.equipment_craft_help.content"),
		delegate() {
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();
		},false);
	}
	
	//初始化
	public void initData(EquipVO equipVO)
	{
		this.equipVO = equipVO;
		
		selectMaterial.SetActive(false);
		craftButtons.SetActive(false);
		materialNotEnough.gameObject.SetActive(false);
		workerGroup.gameObject.SetActive(false);
		workerBussy.gameObject.SetActive(false);
		isShowBussyToaster = false;
		
		lblBouns = new List<UILabel[]>();
		lblBouns.Add(lblbouns1);
		lblBouns.Add(lblbouns2);
		lblBouns.Add(lblbouns3);
		lblBouns.Add(lblbouns4);
		
		// Both arrays are sized from materialTextures, so the slot count follows the number of
		// texture slots set up in the scene.
		equipMaterialGDSs = new MaterialGDS[materialTextures.Length];
		materialCount = new int[materialTextures.Length];
		// -1 marks every slot as not yet filled, which getNotSetMaterialIndex relies on.
		for(int i = 0 ; i < materialCount.Length ; i++){
			materialCount[i] = -1;
		}
		
		// Craft time is the base EQUIP_TIME adjusted by the player's forging-speed property,
		// rounded down to a whole number.
		craftTime = Mathf.FloorToInt(PropertyProxy.Instance.GetProperty1(PropertyConstants.FORGING_SPEED, equipVO.equipmentGDS.EQUIP_TIME));
		
		// craftTime must already be set here, because the instant gold price and the time label in
		// setEquip both read it.
		setSliverValue();
		setCraft();
		setEquip();
		initMaterials();
		setChances();
		setBonus();
	}
	
	/// <summary>
	/// Refreshes the worker and status first, because updateCraft and initMaterials both read them.
	/// </summary>
	public void setCraft(){
		setCraftStatus();
		updateCraft();
		initMaterials();
	}
	
	public void updateCraftingMaterials(){
		setCraft();
		initMaterials();
		setChances();
	}
	/// <summary>
	/// Shows one of three layouts: crafting in progress (progress bar and animation), ready to
	/// craft (buttons, disabled while the worker is busy) or any other status (material shortage
	/// label). The picker is closed whenever the state is not ready to craft.
	/// </summary>
	private void updateCraft(){
		if(craftStatus == EquipProxy.STATUS_DOING){
			workerGroup.gameObject.SetActive(true);
			craftButtons.SetActive(false);
			materialNotEnough.gameObject.SetActive(false);
			workerGroup.UpdateWorker(worker, this.window, false);
			lblCraftTime.gameObject.SetActive(false);
			if(selectMaterial.activeSelf){
				hideSelectMaterial();
			}
			playCaraftingAnimation();
		}else if(craftStatus == EquipProxy.STATUS_CAN_DO){
			workerGroup.gameObject.SetActive(false);
			craftButtons.SetActive(true);
			materialNotEnough.gameObject.SetActive(false);
			workerBussy.gameObject.SetActive(false);
			lblCraftTime.gameObject.SetActive(true);
			stopCaraftingAnimation();
			if(worker != null && worker.isBusy){
				disableCraftButtons();
			}else{
				enableCraftButtons();
			}
		}else{
			workerGroup.gameObject.SetActive(false);
			craftButtons.SetActive(false);
			materialNotEnough.gameObject.SetActive(true);
			lblCraftTime.gameObject.SetActive(true);
			if(selectMaterial.activeSelf)
			{
				hideSelectMaterial();
			}
			stopCaraftingAnimation();
		}
	}
	
	private void setCraftStatus(){
		// Reread on every refresh so the layout follows the worker's current state.
		worker = CityProxy.Instance.getEquipCraftWorker();
		craftStatus = EquipProxy.Instance.getCraftStatus(worker, equipVO);
	}
	
	//打造时间、装备图片和名称
	private void setEquip(){
		lblCraftTime.text = Formatter.FormatTime(craftTime) ;
		equipTexture.mainTexture = EquipProxy.Instance.loadIcoTexture(equipVO);
		// The level prefix and level go on the first line, the equipment name on the second.
		equipName.text = I18n.T("common.lv")+ equipVO.equipmentGDS.EQUIP_LV +"\n"+ equipVO.Name;
	}
	
	//4个材料
	private void initMaterials(){
		// While crafting, slots show the materials the worker actually uses; otherwise they are
		// rebuilt from the equipment recipe. Positions past the recipe's length call
		// setMaterial(null), which only fills the first slot still marked -1, so on later
		// refreshes those calls leave filled slots as they are.
		int maxCount = materialTextures.Length;
		if(craftStatus == EquipProxy.STATUS_DOING && worker.equipWorker.material_list != null)
		{
			setCraftingMaterial(worker.equipWorker.material_list);
		}else{
			int userdMaterialCount = equipVO.EQUIP_MATERIAL != null ? equipVO.EQUIP_MATERIAL.Length : 0;
			for(int i = 0 ; i < maxCount ; i++){
				if(i < userdMaterialCount){
					setMaterial(equipVO.EQUIP_MATERIAL[i]);
				}else{
					setMaterial(null);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Uses pos from the worker's list as the slot index and the GDS item template as the item,
	/// with the list's count as the needed amount.
	/// </summary>
	private void setCraftingMaterial(List<CraftMaterial> material_list)
	{
		foreach (var item in material_list) {
			int pos = item.pos;
			int matetialId = item.m_id;
			int count = item.count;
			setMaterialDatas(ItemProxy.Instance.getGdsItemVO(matetialId), pos, count, null);
		}
	}
	
	//item : [index,type,count]
	private void setMaterial(int[] material){
		if(material == null){
			int index = getNotSetMaterialIndex();
			if(index >= 0){
				setMaterialDatas(null, index, 0, null);
			}
		}else{
			// Entries whose slot index is outside the texture arrays are ignored.
			int index = material[0];
			if(index < materialTextures.Length){
				int type = material[1];
				int count = material[2];
				if(type > 0){
					List<MaterialGDS> materialGDSs = GDSManager.Instance.GetMaterialsGDSByType(type);
					bool isFind = false;
					ItemVO itemVO = null;
					// Searches from the end of the type's material list, so the last listed
					// material the player owns in the needed count wins.
					int i = materialGDSs.Count - 1;
					for( ; i >= 0 ; i--){
						itemVO = ItemProxy.Instance.getPlayerItemVO(materialGDSs[i].MATERIAL_ID);
						if(itemVO != null && itemVO.count >= count){
							setMaterialDatas(itemVO, index, count, materialGDSs[i]);
							isFind = true;
							break;
						}
					}
					// If nothing owned suffices and the slot holds no usable pick, itemVO is still
					// the player's item for the first listed material when one exists, which skips
					// the loop and keeps i at 0; otherwise the first material with a GDS template
					// is used, and with none the slot is locked. setMaterialDatas grays the chosen
					// item when its count falls short. A slot whose count is already above 0 is
					// left alone.
					if(!isFind && materialCount[index] <= 0){
						i = 0;
						for( ; itemVO == null && i < materialGDSs.Count ; i++){
							itemVO = ItemProxy.Instance.getGdsItemVO(materialGDSs[i].MATERIAL_ID);
							if(itemVO != null){
								break;
							}
						}
						setMaterialDatas(itemVO, index, count, itemVO != null ? materialGDSs[i] : null);
					}
				}else{
					setMaterialDatas(null, index, 0, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Each label after the title gets the summed share, in whole percent, of slot weights whose
	/// material quality equals the label's index. Integer division can leave the sum under 100; the
	/// remainder goes to the first non-zero label. Example: three slots of weight 1 at qualities 1,
	/// 2 and 3 give allWeight 3 and 33% each, total 99, so quality 1 shows 100 - 99 + 33 = 34%.
	/// </summary>
	private void setChances(){
		countAllWeight();
		lblChancesValue[0].text = I18n.T("equipment.chances.title");
		for(int i = 1 ; i < lblChancesValue.Length ; i++){
			lblChancesValue[i].text = "0%";
		}
		// With no weight at all, every chance stays 0% and the division below is never reached.
		if(allWeight == 0){
			return;
		}
		int total = 0;
		int firstN = 0;
		for(int i = 1 ; i < lblChancesValue.Length ; i++){
			int valueOfI = 0;
			for(int j = 0 ; j < equipMaterialGDSs.Length ; j++){
				if(equipMaterialGDSs[j] != null && equipMaterialGDSs[j].MATERIAL_QUALITY == i){
					valueOfI += (equipMaterialGDSs[j].MATERIAL_WEIGHT * 100) / allWeight;//计算出一个和100
				}
			}
			if(valueOfI > 0){
				lblChancesValue[i].text = valueOfI + "%";
				total += valueOfI;
				if(firstN == 0){
					firstN = valueOfI;
				}
			}
		}
		// firstN is the value of the first non-zero label, so the loop below rewrites that same
		// label with the rounding remainder added.
		if(total < 100){
			for(int i = 1 ; i < lblChancesValue.Length ; i++){
				if(lblChancesValue[i].text != "0%"){
					lblChancesValue[i].text = (100 - total + firstN) + "%";
					break;
				}
			}
		}
	}
	
	//计算总比重
	private void countAllWeight(){
		allWeight = 0;
		for(int i = 0 ; i < equipMaterialGDSs.Length ; i++){
			if(equipMaterialGDSs[i] != null)
			{
				allWeight += equipMaterialGDSs[i].MATERIAL_WEIGHT;
			}
		}
	}
	
	//属性加成
	private void setBonus()
	{
		// Clears the table, then applies every buff row defined for this equipment's class; each
		// row carries one quality and fills only that quality's column.
		hideBonus();
		List<EquipGDS> buffGDSs = GDSManager.Instance.equipmentBuffGDS.FindAll(
			delegate(EquipGDS e) {
				return e.EQUIP_CLASS == equipVO.equipmentGDS.EQUIP_CLASS;
			});
		if(buffGDSs != null)
		{
			foreach(var item in buffGDSs){
				float [][] MATERIAL_BUFFS;
				item.ParseMaterialBuff(out MATERIAL_BUFFS);
				setBuff(MATERIAL_BUFFS, item);
			}
		}
	}
	
	/// <summary>
	/// Entries with a type of 0 or below are skipped without using a table row, so the k-th valid
	/// entry of each quality lands in row k, lining up across qualities when they list properties
	/// in the same order. The % suffix is added when getPercent returns 0, and a quality at or past
	/// the row width is not written.
	/// </summary>
	private void setBuff(float[][] MATERIAL_BUFFS, EquipGDS equipmentBuffGDS){
		if(MATERIAL_BUFFS != null){
			int i = 0;
			int length = lblBouns[0].Length;
			foreach(var item in MATERIAL_BUFFS){
				int type = (int)item[0] ;
				if(type > 0){
					float value = item[1];
					string propertyName = Utils.getPropertyName(type);
					int isPercent = PropertyProxy.Instance.getPercent(type);
					int quality = equipmentBuffGDS.EQUIP_QUALITY ;
					lblBouns[i][0].text = propertyName;
					if(quality < lblBouns[i].Length){
						lblBouns[i][quality].text = string.Format("{0:N1}",value) + (isPercent == 0 ? "%" : string.Empty);
					}
					// Shows the row through its parent object, the same object hideBonus hides.
					lblBouns[i][0].transform.parent.gameObject.SetActive(true);
					i++;
				}
			}
		}
	}
	
	//隐藏所有
	private void hideBonus(){
		foreach(var item in lblBouns){
			item[0].transform.parent.gameObject.SetActive(false);
		}
	}
	
	//设置操作区白银数
	public void setSliverValue(){
		lblSliverValue.text = PlayerProxy.Instance.GetSilver();
		EquipProxy.Instance.setSilver(lblCraftSliver, equipVO.equipmentGDS.EQUIP_SLIVER);
		// Instant gold is the discounted gold price of the craft time plus the gold price of any
		// silver shortfall, floored to an int. Example: with a silver cost of 1000 and 600 held,
		// the silver part is res2Gold of 400; with 1000 or more held it is 0.
		float silverGold = PlayerProxy.Instance.Silver >= equipVO.equipmentGDS.EQUIP_SLIVER ? 
			0 : Utils.res2Gold("Silver",equipVO.equipmentGDS.EQUIP_SLIVER - PlayerProxy.Instance.Silver); 
		float timeGold = Utils.getDiscountGold(Utils.res2Gold("Time", craftTime));
		instantGoldValue = Utils.floorToInt(timeGold + silverGold);
		Debug.Log("-----instant gold:" + instantGoldValue + ",timeGold:" + timeGold + ",silverGold:" + silverGold);
		lblInstantGold.text = instantGoldValue.FormatWithComma();
		// Repositions each icon against its label within the button background width after the
		// label text changes.
		Utils.ConnectLabelAndIco(instantBG.width, goldIco, lblInstantGold, 5);
		Utils.ConnectLabelAndIco(craftBG.width, sliverIco, lblCraftSliver, 5);
	}
	
	private void disableCraftButtons(){
		Utils.disabledButton(lblInstant.transform.parent.GetComponent<UIButton>());
		Utils.disabledButton(lblCraft.transform.parent.GetComponent<UIButton>());
		// The toaster names the equipment the worker is busy with and appears once until initData
		// resets the flag.
		if(!isShowBussyToaster){
			isShowBussyToaster = true;
			var args = new Dictionary<string, object>();
			args["name"] = EquipProxy.Instance.getEquipName(worker.equipWorker.equip_type);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.equipment.enter_other_busy", args), "common_tanhao", 0);
		}
	}
	
	private void enableCraftButtons(){
		Utils.enabledButton(lblInstant.transform.parent.GetComponent<UIButton>());
		Utils.enabledButton(lblCraft.transform.parent.GetComponent<UIButton>());
	}
	
	public void OnClickStorageBox(){
		GKFrameManager.Instance.Hide(window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}
	
	public void OnClickMaterial(GameObject go){
		// Only reacts in the ready state. The clicked slot's object name must be its slot index.
		// Locked slots ignore the click, usable slots toggle the picker, and slots whose material
		// falls short show a toaster naming the needed material type.
		if(craftStatus != EquipProxy.STATUS_CAN_DO){
			return;
		}
		int index = Convert.ToInt32(go.name);
		if(materialLocks[index].activeSelf){
			//do nothing
		}else if(materialCount[index] > 0){//can select
			if(selectMaterial.activeSelf){
				hideSelectMaterial();
			}else{
				int[] material = getEquipMaterialFromIndex(index);
				if(material != null)
				{
					showSelectMaterial(material);
				}
			}
		}else if(equipMaterialGDSs[index] != null){
			ToasterProxy.Instance.ShowToaster(I18n.T("equipment.need_material")+": "+EquipProxy.Instance.getMaterialTypeName(equipMaterialGDSs[index]), "common_tanhao", 0);
		}
	}
	
	public void OnClickInstant(){
		if(EquipProxy.Instance.isEquipmentSlotFull()){
			EquipProxy.Instance.showStorageboxSlotUnlock();
		}else{
			// Empty slots send 0 as their material id, and the ids are passed in slot order.
			int m1Id = equipMaterialGDSs[0] == null ? 0 : equipMaterialGDSs[0].MATERIAL_ID;
			int m2Id = equipMaterialGDSs[1] == null ? 0 : equipMaterialGDSs[1].MATERIAL_ID;
			int m3Id = equipMaterialGDSs[2] == null ? 0 : equipMaterialGDSs[2].MATERIAL_ID;
			int m4Id = equipMaterialGDSs[3] == null ? 0 : equipMaterialGDSs[3].MATERIAL_ID;
			NetProxy.Instance.OnEquipmentInstantCraft(
				equipVO.equipmentGDS.EQUIP_CLASS, 
				m1Id,
				m2Id,
				m3Id,
				m4Id,
				Convert.ToInt32(instantGoldValue),
				delegate( long obj){
					//跳转到Equipment详情
					var equipInfo = new EquipmentDetailData();
					// The callback gets the new equipment's id, looks up its EquipVO and opens the
					// detail dialog in place of this window.
					equipInfo.equipVO = EquipProxy.Instance.getPlayerEquipVO(obj);
					equipInfo.type = 1;
					GKFrameManager.Instance.Hide(this.window.id);
					GKFrameManager.Instance.Show("equip_detail_dialog","equip_detail_content",equipInfo,"transformwindow");

				});
			isDoingWork = false;
		}
	}
	
	public void OnClickCraft(){
		// Checks run in order: silver, then equipment storage space, then a busy worker, which
		// routes through the quick shop and crafts from its callback.
		if(PlayerProxy.Instance.Silver < equipVO.equipmentGDS.EQUIP_SLIVER){
			GKAlert.Show(I18n.T("alert.notice.equipment.silver_not_enough"), string.Empty ,WelveLia.ALERT_LEVEL.NOTICE, 
				GKAlert.BUTTON.RIGHT, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
		}else if(EquipProxy.Instance.isEquipmentSlotFull()){
			EquipProxy.Instance.showStorageboxSlotUnlock();
		}else if(workerBussy.gameObject.activeSelf){
			GKView.QuickShopVO nqs = new GKView.QuickShopVO(worker,0,0,0,0,delegate(GKView.QuickShopVO vo,int gold){
				OnEquipmentCraft();
				},0,0);
			QuickWindow.instance.Show("quick_shop", nqs);
		}else{
			OnEquipmentCraft();
		}
	}
	
	private void OnEquipmentCraft(){
		SoundManager.Instance.PlaySound("sfx_blacksmith", null);
		// Same material id encoding as the instant craft, but without a gold amount.
		int m1Id = equipMaterialGDSs[0] == null ? 0 : equipMaterialGDSs[0].MATERIAL_ID;
		int m2Id = equipMaterialGDSs[1] == null ? 0 : equipMaterialGDSs[1].MATERIAL_ID;
		int m3Id = equipMaterialGDSs[2] == null ? 0 : equipMaterialGDSs[2].MATERIAL_ID;
		int m4Id = equipMaterialGDSs[3] == null ? 0 : equipMaterialGDSs[3].MATERIAL_ID;
		NetProxy.Instance.OnEquipmentCraft(equipVO.equipmentGDS.EQUIP_CLASS, m1Id, m2Id, m3Id, m4Id);
		isDoingWork = false;
	}
	
	//下滑选择区域
	private void showSelectMaterial(int[] material){
		selectMaterial.SetActive(true);
		int index = material[0];
		int type = material[1];
		int count = material[2];
		// Lists every material of the slot's type, using the player's item when owned and the GDS
		// template otherwise, and highlights the one now in the slot. Each listed material needs
		// its own entry in materialItems, taken in list order.
		List<MaterialGDS> materialGDSs = GDSManager.Instance.GetMaterialsGDSByType(type);
		int i = 0;
		foreach(var item in materialGDSs){
			var t = ItemProxy.Instance.getPlayerItemVO(item.MATERIAL_ID);
			if(t == null)
			{
				t = ItemProxy.Instance.getGdsItemVO(item.MATERIAL_ID);
			}
			// initUI only looks up children a tile has not cached yet, so repeating it on each
			// opening does no extra searching.
			materialItems[i].initUI(selectMaterial.transform);
			materialItems[i].setData(selectMaterial.transform,t);
			materialItems[i].setSelect(item.MATERIAL_ID == equipMaterialGDSs[index].MATERIAL_ID);
			i++;
		}
		currMaterialName.text = EquipProxy.Instance.getMaterialTypeName(equipMaterialGDSs[index]);
		// Set last so clickItem knows which slot a pick applies to.
		currSelectMaterialIndex = index;
	}
	
	private void hideSelectMaterial(){
		selectMaterial.SetActive(false);
		currSelectMaterialIndex = -1;
	}
	
	/// <summary>
	/// Returns the first recipe entry whose slot index matches, or null when the recipe has none.
	/// </summary>
	private int[] getEquipMaterialFromIndex(int index){
		int[] result = null;
		if(equipVO.EQUIP_MATERIAL != null){
			foreach(var item in equipVO.EQUIP_MATERIAL){
				if(item[0] == index){
					result = item;
					break;
				}
			}
		}
		return result;
	}
	
	//主要信息
	private void setMaterialDatas(ItemVO itemVO, int index, int count, MaterialGDS materialGDS){
		// A null item locks the slot and clears its textures, count and chosen material.
		if(itemVO == null){
			materialTextures[index].mainTexture = null;
			qualityTextures[index].mainTexture = null;
			lblMaterialNumbers[index].gameObject.SetActive(false);
			materialLocks[index].SetActive(true);
			equipMaterialGDSs[index] = null;
			materialCount[index] = 0;
		}else{
			if(materialGDS == null){
				// Without an explicit MaterialGDS, the material is looked up by the item's id.
				equipMaterialGDSs[index] = GDSManager.Instance.equipmentMaterialGDS[itemVO.id];
			}else{
				equipMaterialGDSs[index] = materialGDS;
			}
			materialTextures[index].mainTexture = ItemProxy.Instance.loadIcoTexture(itemVO);
			// While crafting the slot is shown as usable regardless of stock; otherwise it is
			// grayed and its count set to 0 when the player holds fewer than needed.
			if(itemVO.count >= count || craftStatus == EquipProxy.STATUS_DOING){
				ImageEffect.TurnNormal(materialTextures[index]);
				materialCount[index] = count;
				qualityTextures[index].mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
				qualityTextures[index].color = Utils.getQualityColor((ItemQualityConstants)this.equipMaterialGDSs[index].MATERIAL_QUALITY);
			}else{
				ImageEffect.TurnGray(materialTextures[index]);
				materialCount[index] = 0;
				qualityTextures[index].mainTexture = null;
			}
			// Example: holding 3 of a needed 5 shows '3/5'; during crafting only the needed count,
			// here 5, is shown.
			lblMaterialNumbers[index].text = craftStatus == EquipProxy.STATUS_DOING ? count.ToString() : itemVO.count + "/" + count;
			lblMaterialNumbers[index].gameObject.SetActive(true);
			materialLocks[index].SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns the first slot still at -1, or -1 when no slot is left unfilled.
	/// </summary>
	private int getNotSetMaterialIndex(){
		int index = -1;
		for(int i = 0 ; i < materialCount.Length ; i++){
			if(materialCount[i] < 0){
				index = i;
				break;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Starts the forge flame, sets the alpha tweens and the equipment tint to ping-pong, and shows
	/// the fire and foreground only for slots that have a material texture.
	/// </summary>
	public void playCaraftingAnimation(){
		animation.SetActive(true);
		
		UI2DSpriteAnimation flame = animation.transform.FindChild("equipment_fire").GetComponentInChildren<UI2DSpriteAnimation>();
		flame.Play();
		
		var tweenAlphas = animation.GetComponentsInChildren<TweenAlpha>();
		foreach(var item in tweenAlphas)
		{
			item.style = UITweener.Style.PingPong;
			item.Play();
		}
		
		TweenColor tweenColor = equipTexture.GetComponent<TweenColor>();
		tweenColor.style = UITweener.Style.PingPong;
		tweenColor.Play();
		
		var count = materialTextures.Length;
		for(int i = 0 ; i < count ; i++){
			// Per-slot animation objects are found by name, suffixed with the slot index.
			var bg = animation.transform.FindChild("material_fg_" + i);
			if(materialTextures[i].mainTexture != null){
				var fire = animation.transform.FindChild("material_fire_" + i);
				
				bg.gameObject.SetActive(true);
				TweenAlpha tweenAlpha = bg.GetComponent<TweenAlpha>();
				tweenAlpha.style = UITweener.Style.PingPong;
				tweenColor.Play();
				
				fire.gameObject.SetActive(true);
				UI2DSpriteAnimation sprite = fire.GetComponent<UI2DSpriteAnimation>();
				sprite.Play();
			}else{
				bg.gameObject.SetActive(false);
				animation.transform.FindChild("material_fire_" + i).gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Deactivates the animation root first, then pauses the sprites and sets the tweens back to
	/// Once so they stop looping; the flame lookup includes inactive children because the root has
	/// just been deactivated.
	/// </summary>
	public void stopCaraftingAnimation(){
		animation.SetActive(false);
		
		UI2DSpriteAnimation flame = animation.transform.FindChild("equipment_fire").GetComponentInChildren<UI2DSpriteAnimation>(true);
		flame.Pause();
		
		var tweenAlphas = animation.GetComponentsInChildren<TweenAlpha>();
		foreach(var item in tweenAlphas)
		{
			item.style = UITweener.Style.Once;
		}
		
		TweenColor tweenColor = equipTexture.GetComponent<TweenColor>();
		tweenColor.style = UITweener.Style.Once;
		
		var count = materialTextures.Length;
		for(int i = 0 ; i < count ; i++){
			if(materialTextures[i].mainTexture != null){
				var fire = animation.transform.FindChild("material_fire_" + i);
				var bg = animation.transform.FindChild("material_fg_" + i);
				
				bg.gameObject.SetActive(false);
				TweenAlpha tweenAlpha = bg.GetComponent<TweenAlpha>();
				tweenAlpha.style = UITweener.Style.Once;
				tweenColor.Play();
				
				fire.gameObject.SetActive(false);
				UI2DSpriteAnimation sprite = fire.GetComponent<UI2DSpriteAnimation>();
				sprite.Pause();
			}
		}
	}
	
	public void OnClickSelectMaterialMask(){
		hideSelectMaterial();
	}
	
	/// <summary>
	/// Called through SendMessageUpwards from a picker tile with its item id. A pick is applied
	/// only when the player owns at least the recipe count for the open slot; then the slot, the
	/// chances and the tile highlights are updated, otherwise a shortage toaster is shown.
	/// </summary>
	public void clickItem(string id){
		if(currSelectMaterialIndex >= 0){
			int index = currSelectMaterialIndex;
			ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO(Convert.ToInt32(id));
			int[] equipMaterial = getEquipMaterialFromIndex(index);
			int count = equipMaterial[2];
			if(itemVO != null)
			{
				if(itemVO.count >= count){
					setMaterialDatas(itemVO, index, count, null);
					setChances();
					foreach(var item in materialItems){
						item.setSelect(item.Id == itemVO.id);
					}
				}else{
					ToasterProxy.Instance.ShowToaster(I18n.T("equipment.material_not_enough"), "common_tanhao", 0);
				}
			}
			else
			{
				ToasterProxy.Instance.ShowToaster(I18n.T("equipment.material_not_enough"), "common_tanhao", 0);
			}
		}
	}
	
	public void OnClickHelp()
	{
		// The help button stays hidden while the panel is open; the panel's close callback
		// restores it.
		lblHelp.gameObject.SetActive(false);
		helpContent.Show();
	}
}
