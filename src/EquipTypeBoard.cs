/*
 * A board that lists six equipment categories, the material storage box, the player's silver and
 * the progress of the current equipment crafting worker. Awake fills the localized labels and
 * clones the help panel. The mediator then calls initData to fill in silver and the worker group.
 * When the worker is busy, the board shows the matching effect and starts a once-a-second timer
 * that updates the item name, time left and progress. The timer stops itself and hides the group
 * once no time is left. The category buttons open the type list content with categories 1 to 6 and
 * view mode 0.
 */
using SELSAVIO.MVC;
using UnityEngine;
using WelveLia;

[ContentID("equip_type_board_content")]
[Register(typeof(EquipTypeBoardMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class EquipTypeBoard : GKContent {

	public UILabel lblWeapons;
	public UILabel lblHelmets;
	public UILabel lblArmors;
	public UILabel lblArmorSet;
	public UILabel lblFootArmor;
	public UILabel lblAccessories;
	public UILabel lblSliverValue;
	public UILabel lblStorageBox;
	public GameObject workerGroup;
	public UILabel lblDetails;
	public UILabel lblDesc;
	public UILabel lblTime;
	public UISlider progressBar;
	public Transform effects;
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	
	private Worker worker;

	void Awake () {
		lblWeapons.text = SELSAVIO.I18N.I18n.T("common.weapons");
		lblHelmets.text = SELSAVIO.I18N.I18n.T("common.helmets");
		lblArmors.text = SELSAVIO.I18N.I18n.T("common.armors");
		lblArmorSet.text = SELSAVIO.I18N.I18n.T("common.armor_set");
		lblFootArmor.text = SELSAVIO.I18N.I18n.T("common.foot_armor");
		lblAccessories.text = SELSAVIO.I18N.I18n.T("common.accessories");
		lblDetails.text = SELSAVIO.I18N.I18n.T("common.details");
		lblStorageBox.text = SELSAVIO.I18N.I18n.T("storagebox.tab.material");
		InitHelpContent();
	}

	public void InitHelpContent()
	{
		// The field is replaced by the clone, so from here on helpContent is the instance parented
		// under this board, not the assigned template.
		helpContent = (UIHelpContent)GameObject.Instantiate(helpContent);
		helpContent.transform.parent = this.transform;
		ExtraMethods.Reset(helpContent.transform);
		helpContent.transform.localPosition = new Vector3 (300.0f, -190.0f, 0.0f);
		helpContent.Hide(); 
		// The close callback shows the help button again, which OnClickHelp hides while the panel
		// is open.
		helpContent.SetAttr(SELSAVIO.I18N.I18n.T("equipment.equipment_type_help.title"), SELSAVIO.I18N.I18n.T("equipment.equipment_type_help.content"), delegate()
		{
			lblHelp.gameObject.SetActive(true); 
			helpContent.Hide();
		}); 
	}
	
	public void initData(){
		setSliverValue();
		setWorker();
	}

	public void setSliverValue(){
		lblSliverValue.text = PlayerProxy.Instance.GetSilver();
	}
	
	public void setWorker(){
		// The worker is read again from CityProxy on each call and kept for setEffect,
		// UpdateTimeLeft and OnClickDetails.
		worker = CityProxy.Instance.getEquipCraftWorker();
		if(worker != null && worker.isBusy)
		{
			workerGroup.gameObject.SetActive(true);
			UpdateWorker();
		}else{
			workerGroup.gameObject.SetActive(false);
		}
	}
	
	public void UpdateWorker(){
		setEffect();
		// The IsInvoking guard keeps a single timer running. The zero delay makes the first update
		// happen immediately.
		if (!IsInvoking("UpdateTimeLeft")) {
			InvokeRepeating("UpdateTimeLeft",0,1);
		}
	}
	
	public void OnDestroy()
	{
		// Stops the repeating timer so it does not keep firing once this component is destroyed.
		CancelInvoke("UpdateTimeLeft");
	}

	private void setEffect()
	{
		if(worker != null && worker.equipWorker != null && worker.Lefttime > 0)
		{
			int equip_class = worker.equipWorker.equip_type;
			// The worker's equipment class is mapped to an EQUIP_TYPE. When no row matches, the
			// effects are left as they were.
			EquipClassGDS equipclass_gds = GDSManager.Instance.equipmentGDS.Find(e => e.EQUIP_CLASS == equip_class); 
			if(equipclass_gds != null)
			{
				int equip_type = equipclass_gds.EQUIP_TYPE;
				for(int i = 0, count = effects.childCount; i<count; i++)
				{
					Transform effect = effects.GetChild(i);
					// Effect children are matched by name. For example, EQUIP_TYPE 3 leaves only a
					// child named "3" active and switches off all the others.
					effect.gameObject.SetActive(effect.name == equip_type.ToString());
				}
			}
		}
	}
	
	private void UpdateTimeLeft()
	{	
		if(worker != null && worker.equipWorker != null && worker.Lefttime > 0)
		{
			lblDesc.text = EquipProxy.Instance.getEquipName(worker.equipWorker.equip_type);
			lblTime.text = Formatter.FormatTime(worker.Lefttime);
			progressBar.value = worker.percent;
		}else{
			// Once Lefttime reaches 0, or the worker or its equipWorker is missing, the timer
			// cancels itself and the worker group is hidden.
			CancelInvoke("UpdateTimeLeft");
			workerGroup.gameObject.SetActive(false);
		}
	}

	public void OnClickWeapons()
	{
		// The arguments are equipType, viewType and playerEquipmentID. The other category buttons
		// differ only in the first value.
		window.ShowContent("equip_type_list_content", new EquipTypeListData(1,0,0));
	}

	public void OnClickHelmets()
	{
		window.ShowContent("equip_type_list_content", new EquipTypeListData(2,0,0));
	}

	public void OnClickArmors()
	{
		window.ShowContent("equip_type_list_content", new EquipTypeListData(3,0,0));
	}

	public void OnClickArmorSet()
	{
		window.ShowContent("equip_type_list_content", new EquipTypeListData(4,0,0));
	}

	public void OnClickFootArmor()
	{
		window.ShowContent("equip_type_list_content", new EquipTypeListData(5,0,0));
	}

	public void OnClickAccessories()
	{
		window.ShowContent("equip_type_list_content", new EquipTypeListData(6,0,0));
	}

	public void OnClickStorageBox()
	{
		// Closes this window before switching to the material storage window.
		GKFrameManager.Instance.Hide(window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}
	
	public void OnClickDetails()
	{
		if(worker != null && worker.equipWorker != null)
		{
			int equip_class = worker.equipWorker.equip_type;
			// Looks for the buff entry of quality 6 for the class being crafted and opens the
			// crafting content for a new EquipVO with that id. If there is no worker or no
			// matching entry, the click does nothing.
			EquipGDS equip_gds = GDSManager.Instance.equipmentBuffGDS.Find(e => e.EQUIP_CLASS == equip_class && e.EQUIP_QUALITY == 6); 
			if(equip_gds != null)
			{
				window.ShowContent("equip_crafting_content", EquipProxy.Instance.getNewEquipVO(equip_gds.EQUIP_ID));
			}
		}
	}

	public void OnClickHelp()
	{
		lblHelp.gameObject.SetActive(false);
		helpContent.Show();
	}
	
}
