/*
 * Keeps the player's owned equipment in a dictionary keyed by the server's per-item id, which
 * server lists and single records update through SeedEquip, and tracks which items are worn.
 * SeedEquipmentEquip rebuilds the worn flags from a server map and sends a change notification.
 * After its first call it compares the old and new worn sets to remove or add property effects and
 * show toasts; the first call only adds effects for everything worn. The remaining methods read
 * that shared dictionary or game config to load icons with per-type fallbacks, check crafting
 * materials and status, sort lists and total the power of worn items.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using WelveLia;
using GKServer;
using SELSAVIO.I18N;

public class EquipProxy : Proxy
{
	public const string NAME = "EquipProxy";
	/// <summary>
	/// Key is the player-equipment id (the long); the value's ID is the config id. SeedEquip adds
	/// and removes entries, and only entries whose buff config was found are added.
	/// </summary>
	private Dictionary<long, EquipVO> _playEquips;

	//装备是否已经初始化
	private bool isInitEquipment=false;

	/// <summary>
	/// Scratch list of ids that were worn before the current SeedEquipmentEquip call. It is filled
	/// at the start of that call and cleared at its end, so it is empty between calls.
	/// </summary>
	private List<long> resEquipList = new List<long>();

	public EquipProxy() : base(NAME)
	{
		_playEquips = new Dictionary<long,EquipVO>();
	}

	public override void OnRegister()
	{

	}

	public override void OnRemove()
	{

	}

	public static EquipProxy Instance
	{
		get{
			// Looked up from the facade on every access; the "as" cast yields null if the
			// registered object is not an EquipProxy.
			return Facade.Instance.RetrieveProxy(EquipProxy.NAME) as EquipProxy;
		}
	}

	public List<EquipVO> GetPlayerEquipments()
	{
		// Returns a new list, so adding or removing items in it does not touch the dictionary,
		// though the EquipVO objects are shared.
		List<EquipVO> tempList = new List<EquipVO>();
		foreach (KeyValuePair<long, EquipVO> t in _playEquips)
		{
			tempList.Add(t.Value);
		}
		return tempList;
	}

	public Dictionary<long,EquipVO> playerEquips
	{
		get{
			// Exposes the live dictionary; changes made through it skip SeedEquip's checks.
			return _playEquips;
		}
	}

	//读取服务器返回的player equiped
	public void InitPlayerEquip(List<PlayerEqupment> equips)
	{
		// Merges into the existing dictionary without clearing it, so items missing from the list
		// are kept unless their record arrives with status 0.
		if(equips == null)
			return;

		foreach (var e in equips)
		{
			long id = e.id;
			int playerEquipID = e.e_type_id;
			int sta = e.status;
			// e_type_id goes to SeedEquip's first parameter (the config id) and e.id becomes the
			// dictionary key.
			SeedEquip (playerEquipID , id , sta) ;
		}
	}

	//读取服务器的返回 ，关闭打造工作室后，调用
	public void ChangePlayerEquip(List<PlayerEqupment> equips)
	{
		InitPlayerEquip (equips);
		// An empty but non-null list still sends the notification.
		if(equips != null)
		{
            this.SendNotification(new EquipNotication("player_equip_change", null));
		}
	}

    /// <summary>
    /// Single-record form of the list overload: same SeedEquip rules, then the same change
    /// notification.
    /// </summary>
    public void ChangePlayerEquip(PlayerEqupment equip)
    {
        SeedEquip(equip.e_type_id , equip.id , equip.status);
        if (equip != null)
        {
            this.SendNotification(new EquipNotication("player_equip_change", null));
        }
    }

	//根据服务器返回的状态 判断是新建还是修改
	public void SeedEquip(int id, long playerEquipID,int status=1)
	{
		// Existing key with status 0 is removed; existing key with another status and a different
		// config id gets the new ID. For example, key 5001 holding ID 300 and arriving with ID 301
		// and status 1 becomes 301. A missing key with status 0 is ignored, and a missing key with
		// any other status gets a new entry.
		if (_playEquips.ContainsKey (playerEquipID)) {
			if(status == 0)
			{
				removePlayerEquip(playerEquipID);
			}
			else
			{
				// Worn flags are not touched here; only SeedEquipmentEquip changes isEquiped.
				if (_playEquips[playerEquipID].ID != id){
					_playEquips[playerEquipID].ID = id ;
					addNewPlayerEquip(_playEquips[playerEquipID]);
				}
			}
		}else{
			if(status != 0)
			{
                EquipVO vo = new EquipVO(id , playerEquipID );
                // A null buff config means the id has no config entry; the item is logged and left
                // out, so code that later reads equipmentBuffGDS from dictionary entries never
                // meets it.
                if (vo.equipmentBuffGDS == null)
                {
                    UnityEngine.Debug.LogError("Player Equip: " + id + " is not exists in gds!");
                    return;
                }

                addNewPlayerEquip(vo);
                _playEquips.Add(playerEquipID, vo);
			}
		}
	}

	/// <summary>
	/// Values of equip_on_list are player-equipment ids; the string keys are not read. A null map
	/// counts as empty, which leaves every item unworn.
	/// </summary>
	public void SeedEquipmentEquip(Dictionary<string, long> equip_on_list)
	{
        if (equip_on_list == null) equip_on_list = new Dictionary<string, long>();

        // Clears every worn flag and records the previously worn ids, so only ids in the new map
        // end up worn.
        foreach (KeyValuePair<long, EquipVO> kv in _playEquips)
        {
            if (kv.Value.isEquiped)
            {
                kv.Value.isEquiped = false;
                resEquipList.Add(kv.Value.PlayerEquipID);
            }
        }
		foreach (var kv in equip_on_list) 
		{
			// Ids that are not in the dictionary are silently skipped.
			EquipProxy.Instance.setPlayerEquipOn(kv.Value);
		}

        // Listeners are notified before effects and toasts are handled.
        this.SendNotification(new EquipNotication("player_equip_change", null));

        // Finds the first previously worn id missing from the new map and the first newly worn id
        // missing from the old list. Because of the breaks, at most one of each is handled per
        // call. Example: before {101, 102}, after {101, 205}: 102's effect is removed with an
        // unequip toast, then 205's effect is added with an equip toast.
        if (isInitEquipment)
        {
            // 0 serves as "none found", so an item with id 0 would not get a toast or effect
            // change.
            long resId = 0;
            foreach (var e in resEquipList)
            {
                if (!equip_on_list.ContainsValue(e))
                {
                    resId = e;
                    break;
                }
            }

            if (resId != 0)
            {
                Dictionary<string, object> vars = new Dictionary<string, object>();
                // Null when the id is not in the dictionary; then neither the effect change nor
                // the toast happens.
                EquipVO eqVo = this.getPlayerEquipVO(resId);
                if (eqVo != null)
                {
                    //属性变化
                    PropertyProxy.Instance.removeEffect(eqVo.equipmentBuffGDS.EQUIP_ID, 
                                                        1, 
                                                        PropertySourceConstants.EQUITMENT);

                    //飘窗
                    vars["name"] = eqVo.Name;
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.equipment.unequip_equipment", vars), "common_tanhao", 0f);
                }
            }

            long useId = 0;
            foreach (var kv in equip_on_list)
            {
                if (!resEquipList.Contains(kv.Value))
                {
                    useId = kv.Value;
                    break;
                }
            }

            if (useId != 0)
            {
                Dictionary<string, object> vars = new Dictionary<string, object>();
                EquipVO eqVo = this.getPlayerEquipVO(useId);
                if (eqVo != null)
                {
                    //属性变化
                    PropertyProxy.Instance.addUpdateEffect(eqVo.equipmentBuffGDS.EQUIP_ID, 
                                                           1, 
                                                           PropertySourceConstants.EQUITMENT);
                    
                    //飘窗
                    vars["name"] = eqVo.Name;
                    // The third argument is 1f rather than 0f only when an unequip toast was shown
                    // in this same call.
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.equipment.equip_equipment", vars), "common_tanhao", (resId == 0) ? 0f : 1f);
                }
            }
        }
        else
        {
            // The first call sets the baseline: it adds an effect for each worn item found, with
            // no removals and no toasts.
            isInitEquipment = true;

            foreach (var kv in equip_on_list)
            {
                EquipVO eqVo = this.getPlayerEquipVO(kv.Value);
                if (eqVo != null)
                {
                    //属性变化
                    PropertyProxy.Instance.addUpdateEffect(eqVo.equipmentBuffGDS.EQUIP_ID,
                                                           1,
                                                           PropertySourceConstants.EQUITMENT);
                }
            }
        }

        // Without this clear, old ids would pile up and distort the next comparison.
        resEquipList.Clear();
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public EquipVO getPlayerEquipVO(long  playerEquipID)
	{
		if (_playEquips.ContainsKey (playerEquipID)) {
			return _playEquips[playerEquipID];
		}
		
        return null;
	}

	public void setPlayerEquipOn(long playerEquipID)
	{
		if (_playEquips.ContainsKey (playerEquipID)) {
			_playEquips[playerEquipID].isEquiped = true;
		}
	}

	public void addNewPlayerEquip(EquipVO equip)
	{
		// isNewPlayerEquip returns false for every input, so isNew is left as it was.
		if (isNewPlayerEquip(equip.ID, equip.PlayerEquipID)) {
			equip.isNew = true;
		}
	}

	public void removePlayerEquip(long playerEquipID)
	{
		// Removing a missing key does nothing and does not throw.
		_playEquips.Remove (playerEquipID);
	}

	public bool isNewPlayerEquip(int id , long playerEquipID)
	{
        return false;
	}

	public string equipPrefsKey(long playerEquipID)
	{
		// Builds a per-player key, e.g. playerId 42 and item 9001 give "42_9001".
		int playerId = PlayerProxy.Instance.playerId;
		return string.Format ("{0}_{1}" , playerId , playerEquipID);
	}

	public string getEquipName(int equip_class)
	{
		// Key is "equipment." followed by the class number, e.g. "equipment.3".
		return I18n.T ("equipment."+equip_class);
	}

	public List<EquipVO> getPlayerEquipsByType(EquipTypeConstants type)
	{
		List<EquipVO> ary = new List<EquipVO>();
		foreach (KeyValuePair<long, EquipVO> kv in _playEquips) 
		{
			if(kv.Value.equipmentGDS.EQUIP_TYPE == (int)type){
				ary.Add(kv.Value);
			}
		}
		return ary;
	}

	public EquipVO getNewEquipVO(int id)
	{
		// Player-equipment id 0 gives a VO that is not tied to any owned item.
		return new EquipVO(id , 0);
	}

	public bool isCraftEnough(int[][] EQUIP_MATERIAL)
	{
		// A null or empty requirement array counts as not enough.
		if (EQUIP_MATERIAL == null || EQUIP_MATERIAL.Length == 0) {
			return false;
		}
		
		bool isEnough = true;
		foreach (var item in EQUIP_MATERIAL) {
			// Each row holds the material type at index 1 and the needed count at index 2; index 0
			// is not read, and rows with type 0 are skipped.
			int mateType = item[1];
			if(mateType ==0){
				continue;
			}
			int mateNeedCount = item[2];
			List<MaterialGDS> matesGDS = GDSManager.Instance.GetMaterialsGDSByType(mateType);

			bool isMateEnough = false;
			// A row is met when one material of that type alone reaches the count; counts are not
			// summed. Example: need 5 of a type, owning 3 of one material and 4 of another, fails.
			// The first unmet row ends the check with false.
			foreach (var mate in matesGDS) {
				int ownCount = ItemProxy.Instance.getPlayerItemCount(mate.MATERIAL_ID);
				if(ownCount >= mateNeedCount){
					isMateEnough = true;
					break;
				}
			}
			if(!isMateEnough){
				isEnough = false;
				break;
			}
		}
		return isEnough;
	}

	public UnityEngine.Texture2D  loadIcoTexture(EquipVO equip)
	{
		if (equip == null) {
			return null;	
		}
		
		// If the item's own icon is missing, the default icon for its EQUIP_TYPE is loaded.
		UnityEngine.Texture2D  tex =  UnityEngine.Resources.Load<UnityEngine.Texture2D> (equip.getIcoPath ());
		if(tex == null){
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoPath(equip.equipmentGDS.EQUIP_TYPE) );
		}
		return tex;
	}

	public UnityEngine.Texture2D  loadIcoTexture(int id)
	{
		UnityEngine.Texture2D tex = null;
		// Finds the buff config by EQUIP_ID and loads its icon. If that fails, it finds the class
		// config with the same EQUIP_CLASS and loads the default for its type. An unknown id
		// returns null.
		EquipGDS equipBuff = GDSManager.Instance.equipmentBuffGDS.Find (delegate(EquipGDS obj) {
			return obj.EQUIP_ID == id;
		});
		if(equipBuff != null)
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , equipBuff.ICON_NAME));
		
		if (tex == null && equipBuff != null) 
		{
			EquipClassGDS eqClassGDS = GDSManager.Instance.equipmentGDS.Find(delegate(EquipClassGDS e) {
				return e.EQUIP_CLASS == equipBuff.EQUIP_CLASS;
			});
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoPath(eqClassGDS.EQUIP_TYPE));
		}
		return tex;
	}

	public UnityEngine.Texture2D loadIcoTextureByType(int type)
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoPath (type));
	}

	public UnityEngine.Texture2D loadPlayerEquipTextureByType(int type)
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (getPlayerEquipIcoPath (type));
	}
	
	public string  getDefaultIcoPath(int type)
	{
		// Types outside the listed cases keep the weapon path.
		string path =  "Textures/Equip/lv1.Weapon";
		switch((EquipTypeConstants)type){
			case EquipTypeConstants.TYPE_WEAPON:
				path = "Textures/Equip/lv1.Weapon";
				break;
			case EquipTypeConstants.TYPE_HELMET:
				path = "Textures/Equip/lv1.Helmet";
				break;
			case EquipTypeConstants.TYPE_ARMOR:
				path = "Textures/Equip/lv1.Armor";
				break;
			case EquipTypeConstants.TYPE_ARMORSET:
				path = "Textures/Equip/lv1.ArmorSet";
				break;
			case EquipTypeConstants.TYPE_FOOTARMOR:
				path = "Textures/Equip/lv1.FootArmor";
				break;
			case EquipTypeConstants.TYPE_ACCESSORIESe:
				path = "Textures/Equip/lv1.Accessories";
				break;
		}

		return path;
	}

	public string getPlayerEquipIcoPath(int type)
	{
		// Same fallback as getDefaultIcoPath: unlisted types get the weapon path.
		string path =  "Textures/Equip/defaultWeapon";
		switch((EquipTypeConstants)type){
		case EquipTypeConstants.TYPE_WEAPON:
			path = "Textures/Equip/defaultWeapon";
			break;
		case EquipTypeConstants.TYPE_HELMET:
			path = "Textures/Equip/defaultHelmet";
			break;
		case EquipTypeConstants.TYPE_ARMOR:
			path = "Textures/Equip/defaultArmor";
			break;
		case EquipTypeConstants.TYPE_ARMORSET:
			path = "Textures/Equip/defaultArmorSet";
			break;
		case EquipTypeConstants.TYPE_FOOTARMOR:
			path = "Textures/Equip/defaultFootArmor";
			break;
		case EquipTypeConstants.TYPE_ACCESSORIESe:
			path = "Textures/Equip/defaultAccessories";
			break;
		}
		
		return path;
	}

	public UnityEngine.Texture2D loadIcoBGTexture(EquipVO equip)
	{
		UnityEngine.Texture2D tex = null;
		// A null equip, or an item whose own background fails to load, gets the shared default
		// background.
		if (equip == null) 
		{
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoBGPath);
		}
		else
		{
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (equip.getIcoBGPath ());
			if(tex == null)
				tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoBGPath);
		}
		return tex;
	}

	public UnityEngine.Texture2D loadIcoBGTexture(int id)
	{
		UnityEngine.Texture2D tex = null;
		EquipGDS equipBuff = GDSManager.Instance.equipmentBuffGDS.Find (delegate(EquipGDS obj) {
			return obj.EQUIP_ID == id;
		});
		if(equipBuff != null){
			EquipClassGDS eqClassGDS = GDSManager.Instance.equipmentGDS.Find(delegate(EquipClassGDS e) {
				return e.EQUIP_CLASS == equipBuff.EQUIP_CLASS;
			});
			if(eqClassGDS != null)
				tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , equipBuff.ICON_BG.Split('#')[0]));
		}
		
		if(tex == null){
			tex = UnityEngine.Resources.Load<UnityEngine.Texture2D> (getDefaultIcoBGPath);
		}
		return tex;
	}

	public string getDefaultIcoBGPath
	{
		get{
			return "Textures/Equip/equip_icon_bg";
		}
	}

	public UnityEngine.Texture2D loadDefaultWeaponIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "Weapon"));
	}

	public UnityEngine.Texture2D loadDefaultHelmetIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "Helmets"));
	}

	public UnityEngine.Texture2D loadDefaultArmorIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "Armors"));
	}

	public UnityEngine.Texture2D loadDefaultLeggingsIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "ArmorSet"));
	}

	public UnityEngine.Texture2D loadDefaultBootsIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "FootArmor"));
	}

	public UnityEngine.Texture2D loadDefaultJewelryIcoTexture()
	{
		return UnityEngine.Resources.Load<UnityEngine.Texture2D> (string.Format("Textures/Equip/{0}" , "Accessories"));
	}

	public int getCraftStatus(Worker worker, EquipVO equipVO)
	{
		int status = EquipProxy.CRAFT_SATUS_NORMAL;
		// Crafting means the worker is busy and its equipWorker's equip_type equals this item's
		// EquipClass.
		if(worker !=null && worker.equipWorker!=null && worker.equipWorker.equip_type == equipVO.EquipClass && worker.isBusy){
			status = EquipProxy.CRAFT_SATUS_CRAFTING;
		}

		bool equipCanMake  = false;
		// Otherwise the result is READY when the item's materials suffice and NORMAL when they do
		// not. equipVO is read in both branches, so it must not be null.
		if(status != EquipProxy.CRAFT_SATUS_CRAFTING){
			equipCanMake = equipVO.isCraftEnough ();
			status = (equipCanMake)?EquipProxy.CRAFT_SATUS_READY:EquipProxy.CRAFT_SATUS_NORMAL;
		}
		return status;
	}

	public void switchToMaterialWindow()
	{
		// Opens the materials dialog with the All material filter.
		GKFrameManager.Instance.Show ("equip_materials_dialog", "equip_materials_content" , (int)MaterialTypeConstants.All,"popbigwindow");
	}

	public string getMaterialTypeName(MaterialGDS equipMaterialGDS)
	{
		return I18n.T ("material."+equipMaterialGDS.MATERIAL_TYPE);
	}

	public EquipVO getPlayerEquiped(EquipTypeConstants type)
	{
		foreach (KeyValuePair<long,EquipVO> kv in _playEquips) 
		{
			EquipVO vo = kv.Value;
			// Returns the first worn item of that type in the dictionary's enumeration order, or
			// null.
			if (vo.equipmentGDS.EQUIP_TYPE == (int)type && vo.isEquiped) 
			{
				return vo;
			}
		}
		return null;
	}

	public void showEquipFinishToaster(int equip_class)
	{
		// Class values of 0 or below show no toast.
		if (equip_class > 0) 
		{
			Dictionary<string, object> vars = new Dictionary<string, object>();
			vars["name"] = getEquipName(equip_class);
			ToasterProxy.Instance.ShowToaster( I18n.T("toaster.eqiupment.craft_finished", vars), "ico_forge", 0f);
		}	
	}
	
	public void setSilver(UILabel silverLabel , int silver)
	{
		silverLabel.text = ExtraMethods.FormatWithComma (silver);
		// Red when the player's silver is below the cost; otherwise the fixed RGB (211, 141, 18)
		// over 255.
		if(PlayerProxy.Instance.Silver < silver){
			silverLabel.color = UnityEngine.Color.red;
		}else{
			silverLabel.color = new UnityEngine.Color (211f / 255f, 141f / 255f, 18f / 255f);
		}
	}

	public bool isEquipmentSlotFull()
	{
		// Counts every owned item, worn or not, against the slot limit.
		return Instance.playerEquips.Count >= PlayerProxy.Instance.equipSlot;
	}

	public void showStorageboxSlotUnlock()
	{
		GetAndUseItemData data = new GetAndUseItemData (new int[]{ItemProxy.ID_UNLOCK_STORAGEBOX_SLOT},null , string.Empty ,null ,null ,null , true);
		// Shows the get-and-use window for the storage-slot unlock item.
		QuickWindow.instance.Show ("getanduse_item_content" , data);
	}

    public void sorlEquipmentList(List<EquipVO> list)
    {
        if (list == null) return;
        
        // Worn items come first, ordered by lower EQUIP_TYPE. Unworn items sort by EQUIP_TYPE
        // ascending, then EQUIP_LV descending, then EQUIP_QUALITY descending. Example: two unworn
        // items of one type at levels 3 and 5 give -1*(3-5)=2, so level 5 sorts first.
        list.Sort((EquipVO t1, EquipVO t2) =>
        {
            if (t1.isEquiped && t2.isEquiped)
            {
                //类型小的排前面
                if (t1.equipmentGDS.EQUIP_TYPE < t2.equipmentGDS.EQUIP_TYPE)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (t1.isEquiped && !t2.isEquiped)
            {
                return -1;
            }
            else if (!t1.isEquiped && t2.isEquiped)
            {
                return 1;
            }
            else
            {
                //类型相同的时候 等级大的排前面
                if (t1.equipmentGDS.EQUIP_TYPE == t2.equipmentGDS.EQUIP_TYPE)
                {
                    //等级相同
                    if(t1.equipmentGDS.EQUIP_LV == t2.equipmentGDS.EQUIP_LV)
                    {
                        //品阶大的在前面
                        return -1 * (t1.equipmentBuffGDS.EQUIP_QUALITY - t2.equipmentBuffGDS.EQUIP_QUALITY);
                    }
                    else
                    {
                        //等级大的在前面
                        return -1 * (t1.equipmentGDS.EQUIP_LV - t2.equipmentGDS.EQUIP_LV);
                    }
                }
                else
                {
                    return t1.equipmentGDS.EQUIP_TYPE - t2.equipmentGDS.EQUIP_TYPE;
                }
            }
        });
    }

    public int equipmentsPower()
    {
        int playerEquipmentPower = 0;
        // Sums REWARD_POWER over worn items only; an empty collection gives 0.
        foreach (KeyValuePair<long, EquipVO> kv in EquipProxy.Instance.playerEquips)
        {
            if (kv.Value.isEquiped)
            {
                playerEquipmentPower += kv.Value.equipmentBuffGDS.REWARD_POWER;
            }
        }

        return playerEquipmentPower;
    }

    public bool IsMatchEquipTipsRule(EquipTypeConstants type)
    {
        // Returns true only when nothing of that type is worn and some owned item of that type has
        // EQUIP_LV at or below the player's level.
        EquipVO equipVO = this.getPlayerEquiped(type);
        if (equipVO != null) return false;

        List<EquipVO> unEquiped = this.getPlayerEquipsByType(type);
        if (unEquiped.Find(delegate(EquipVO f) {
                return f.equipmentGDS.EQUIP_LV <= PlayerProxy.Instance.Level;
        }) != null)
        {
            return true;
        }

        return false;
    }

    public bool IsBlacksmithUpgrade()
    {
        Worker w = null;
        // True when a blacksmith building exists and a worker is found for it.
        BuildingVO buildingVo = CityProxy.Instance.City.FindBlackSmithBuilding();
        if (buildingVo != null)
        {
            w = CityProxy.Instance.GetWorkerByBuilding(buildingVo);
        }

        return w != null;
    }

    /// <summary>
    /// Values returned by getCraftStatus; STATUS_DOING and STATUS_CAN_DO are aliases for CRAFTING
    /// and READY.
    /// </summary>
    public const int CRAFT_SATUS_NORMAL = 0;
    public const int CRAFT_SATUS_CRAFTING = 1;
    public const int CRAFT_SATUS_READY = 2;
    public const int STATUS_DOING = CRAFT_SATUS_CRAFTING;
    public const int STATUS_CAN_DO = CRAFT_SATUS_READY;

}
