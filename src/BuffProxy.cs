/*
 * Keeps the player's buff records, static buff definitions grouped by sub type, and a pool of
 * timer workers for active buffs. Server data enters through SeedPlayerBuffs or changeBuff. These
 * update the buff list, add or remove property effects through PropertyProxy, and send
 * "buff_item_change". SeedGdsBuffs must run before the definition lookups, which read only the
 * grouped dictionary and return defaults while it is empty. setBuffWorkers creates, updates or
 * removes one worker per sub type, and CheckWorkers reports workers that went from busy to idle
 * and returns them to the stack cache.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class BuffProxy : SELSAVIO.MVC.Proxy
{
	public new const string NAME = "BuffProxy";

    /// <summary>
    /// Caps the worker stack: removeBuffWorker pushes a released worker only while fewer than 8 are
    /// cached.
    /// </summary>
    private const int CACHE_MAX = 8;

	private List<WelveLia.BuffVO> _playBuffs;				//Buff对象
	/// <summary>
	/// Keys come from getMixType, which maps sub type one to one, so each key is a sub type.
	/// </summary>
	private Dictionary<int,List<BuffGDS>> _gdsBuffs;					//GDS道具Buff
	private List<WelveLia.Worker> _workers;							//workers池
	private Stack<WelveLia.Worker> _workerCache;						//worker缓存队列

	/// <summary>
	/// Created on first need by CheckWorkers, then the same instance is sent for every
	/// "worker_doing" notification.
	/// </summary>
	private DefaultNotication doingBuffWorker;

	public BuffProxy() : base(NAME)
	{
		_playBuffs = new List<WelveLia.BuffVO>();
		_gdsBuffs = new Dictionary<int, List<BuffGDS>>();
		_workers = new List<WelveLia.Worker>();
		_workerCache = new Stack<WelveLia.Worker>(CACHE_MAX);
	}

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

	public static BuffProxy Instance
	{
        get
        {
            // Looks the proxy up by NAME in the facade; the "as" cast yields null if nothing of
            // this type is registered under that name.
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as BuffProxy;
        }
    }

	//--------------------------------------
	// Buff对象
	//--------------------------------------
	
	public void SeedPlayerBuffs(List<GKServer.ApiBuffVO> datas)
	{
		if(datas == null)
			return;
		foreach(GKServer.ApiBuffVO pair in datas){
            SeedPlayerBuffs(pair);
		}
		// Pushes eight new workers on every call of this overload, without the CACHE_MAX check
		// that removeBuffWorker applies.
		for (int i = 0; i < CACHE_MAX; i++)
		{
			_workerCache.Push(new WelveLia.Worker());
		}
		// One notification with a null payload covers the whole batch, whereas changeBuff passes
		// the server record.
		this.SendNotification(new BuffNotication("buff_item_change", null));
	}
	
	/// <summary>
	/// Merges one server record by sub type: a new BuffVO is added, or an existing one has its
	/// ApiBuffVO replaced; null input returns null.
	/// </summary>
	public WelveLia.BuffVO SeedPlayerBuffs(GKServer.ApiBuffVO pair)
	{
	 	if(pair == null)
			return null;
		WelveLia.BuffVO buff = _playBuffs.Find(b => b.subType == pair.sub_type);
		GKServer.ApiBuffVO oldPair = null;
		if(buff == null){
			buff = new WelveLia.BuffVO(pair);
			_playBuffs.Add(buff);
		}else{
			// The clone is taken before the overwrite so the status check below can still see the
			// previous status.
			oldPair = buff.ApiBuffVO.clone() as GKServer.ApiBuffVO;
			buff.ApiBuffVO = pair;
		}
//		判断状态改变才调用
		if(oldPair!=null && oldPair.status==1 && pair.status==0)
		{
			PropertyProxy.Instance.removeEffect(oldPair.buff_id, (int)PropertySourceConstants.ADD_UPDATE, PropertySourceConstants.BUFF);
		}else if(buff.itemId > 0 && buff.status == (int)ItemConstants.STATUS.USING)
		{            
			PropertyProxy.Instance.addUpdateEffect(buff.itemId, (int)PropertySourceConstants.ADD_UPDATE, PropertySourceConstants.BUFF);
		}
		return buff;
	}

	public List<WelveLia.BuffVO> getAllPlayerBuffs()
	{
		return _playBuffs;
	}

	public WelveLia.BuffVO getPlayerBuffVO(int index)
	{
		// Out-of-range indexes throw ArgumentOutOfRangeException.
		return _playBuffs[index];
	}

	//--------------------------------------
	// gds
	//--------------------------------------

	public string getBuffDesc(int mixType){
		string desc = I18n.T(getBuffKey(mixType) + ".desc");
		return desc;
	}

	public string getBuffName(int mixType){
		string desc = I18n.T(getBuffKey(mixType));
		return desc;
	}

	public string getBuffKey(int mixType){
		// The key is the lowercased enum name, and getBuffDesc appends ".desc"; a value with no
		// enum member prints as its number, so 7 gives "buff.7".
		return "buff." + ((BuffSubTypeConstants)mixType).ToString().ToLower();
	}

	public int getLifeTime(int mixType, int itemId){
		int lifeTime = 0;
		List<BuffGDS> buffs = getBuffGDSList(mixType);
		if(buffs!=null){
			// The 0 default applies only when the mix type has no group. If the group has no
			// definition with this ID, Find returns null and reading LIFETIME throws
			// NullReferenceException.
			lifeTime = buffs.Find(b => b.ID==itemId).LIFETIME;
		}
		return lifeTime;
	}

	public int getEffect(int mixType, int itemId){
		int effect = 0;
		List<BuffGDS> buffs = getBuffGDSList(mixType);
		if(buffs!=null){
			// Same lookup and failure case as getLifeTime, reading EFFECT_1.
			effect = buffs.Find(b => b.ID==itemId).EFFECT_1;
		}
		return effect;
	}

	public int getEffectValue(int mixType, int itemId){
		int effectValue = 0;
		List<BuffGDS> buffs = getBuffGDSList(mixType);
		if(buffs!=null){
			effectValue = buffs.Find(b => b.ID==itemId).EFFECT_1_VALUE;
		}
		return effectValue;
	}

	public WelveLia.ItemVO getBuffItem(int mixType){
		WelveLia.ItemVO item = null;
		List<BuffGDS> buffs = getBuffGDSList(mixType);
		if(buffs != null && buffs.Count > 0){
			// Uses the first definition of the group, in the order GDSManager lists them.
			item = ItemProxy.Instance.getGdsItemVO(buffs[0].ID);
		}
		return item;
	}

	public bool isSHowBuff(int mixType){
		List<BuffGDS> buffs = getBuffGDSList(mixType);
		if(buffs!=null && buffs.Count>0){
			foreach(BuffGDS buffGDS in buffs){
				// Returns true at the first definition whose item passes ItemProxy's show check.
				if(ItemProxy.Instance.isShowGetOrUseItem(buffGDS.ID)){
					return true;
				}
			}
		}
		return false;
	}

	public bool isBuffExist(){
		return _playBuffs.Find(b => b.status == (int)ItemConstants.STATUS.USING) != null;
	}

	/// <summary>
	/// Groups only consecutive runs, so definitions of one mix type must be adjacent. For sub types
	/// 1,1,2,1 it adds 1, then 2, and the final Add of 1 throws ArgumentException for a duplicate
	/// key. A second call throws in the same way.
	/// </summary>
	public void SeedGdsBuffs(){
		List<BuffGDS> list = GDSManager.Instance.buffGDS;
		int type = -1;
		List<BuffGDS> buffList = null;
		foreach(BuffGDS buff in list){
			int mixType = getMixType(buff);
			if(mixType != type){
				if(buffList != null){
					_gdsBuffs.Add(type, buffList);
				}
				buffList = new List<BuffGDS>();
				type = mixType;
			}
			buffList.Add(buff);
		}
		if(buffList != null && buffList.Count>0){
			_gdsBuffs.Add(type, buffList);
		}
	}

	private Dictionary<int, List<BuffGDS>> getAllGdsBuffs(){
		return _gdsBuffs;
	}

	public List<BuffGDS> getBuffGDSList(int mixType){
		if(_gdsBuffs.ContainsKey(mixType)){
			return _gdsBuffs[mixType] ;
		}
		return null;
	}

	public WelveLia.ItemVO getItem(int itemId){
		// A player-owned item wins; the static definition is the fallback.
		WelveLia.ItemVO item = ItemProxy.Instance.getPlayerItemVO(itemId);
		if(item == null){
			item = ItemProxy.Instance.getGdsItemVO(itemId);
		}
		return item;
	}

	public int getMixType(BuffGDS gds){
		return getMixType(gds.SUBTYPE);
	}

	public int getMixType(WelveLia.BuffVO buff){
		return getMixType(buff.subType);
	}
	
	/// <summary>
	/// All three overloads end here, and the identity mapping makes mix type equal sub type.
	/// </summary>
	public int getMixType(int subType){
		return subType;
    }


	public List<WelveLia.Worker> workers{
		get{
			return _workers;
		}
	}

	public void CheckWorkers()
	{
		if(_workers.Count > 0)
		{
			if(doingBuffWorker == null){
				doingBuffWorker = new DefaultNotication("worker_doing");
			}
			bool isSend = false;
			// The loop runs over a copy because removeBuffWorker changes _workers while the loop
			// runs, which a List does not allow.
			new List<WelveLia.Worker>(_workers).ForEach(delegate(WelveLia.Worker worker){
				// Busy-then-idle marks a finished worker. It is announced as "finishworker",
				// removed (its property effect dropped and the worker cached), then set idle.
				if(worker.previousStatus == WorkerStatus.BUSY && worker.status == WorkerStatus.IDLE){
					SendNotification(new WorkerNotication("finishworker",worker));
					removeBuffWorker(worker);
					worker.status = WorkerStatus.IDLE;
				}
				// At most one "worker_doing" is sent per call, for the first busy worker that has
				// not reached its end time.
				if(!isSend && worker.status == WorkerStatus.BUSY){
					if(!worker.ReachEndTime){
						SendNotification(doingBuffWorker);
						isSend = true;
					}
				}
			});
		}
	}

	public void setBuffWorkers(List<WelveLia.BuffVO> buffVOList){
		foreach(WelveLia.BuffVO buffVO in buffVOList){
			setBuffWorkers(buffVO);
		}
	}

	/// <summary>
	/// With no worker for the sub type, only a USING buff gets a new one. An existing worker is
	/// removed on UN_USING and otherwise refreshed from the buff.
	/// </summary>
	public void setBuffWorkers(WelveLia.BuffVO buffVO){
		WelveLia.Worker worker = findBuffWorker(buffVO.subType);
		if(worker == null){
			if(buffVO.status == (int)ItemConstants.STATUS.USING){
				worker = newBuffWorker(buffVO);
				addBuffWorker(worker);
			}
		}else if(buffVO.status == (int)ItemConstants.STATUS.UN_USING){//delete buff	
			removeBuffWorker(worker);
		}else{//update buff
			setBuffWorker(worker, buffVO);
		}
	}

	public WelveLia.Worker findBuffWorker(int subType){
		return _workers.Find(w => w.sub_type == subType);
	}

	private WelveLia.Worker newBuffWorker(WelveLia.BuffVO buffVO){
		WelveLia.Worker worker = getBuffWorker();
		setBuffWorker(worker, buffVO);
		return worker;
	}

	public bool isContainsWorker(int subType){
		return findBuffWorker(subType) != null;
	}

	private void addBuffWorker(WelveLia.Worker worker)
	{
		_workers.Add(worker);
	}
	
	public void removeBuffWorker(WelveLia.Worker worker)
	{	
		// Effect removal is skipped when id is 0.
		if(worker.id != 0)
		{
			PropertyProxy.Instance.removeEffect(worker.id, (int)PropertySourceConstants.ADD_UPDATE, PropertySourceConstants.BUFF);
		}
		_workers.Remove(worker);
		// Past eight cached workers, the released one is dropped. Cached workers are not reset,
		// because setBuffWorker overwrites their fields on reuse.
		if(_workerCache.Count < CACHE_MAX)
		{
			_workerCache.Push(worker);
		}
	}

	private void setBuffWorker(WelveLia.Worker worker, WelveLia.BuffVO buffVO)
	{
		worker.sub_type = buffVO.subType;
		worker.id = buffVO.itemId;
		worker.start_time = buffVO.startTime; 
		worker.end_time = buffVO.endTime;
		// For example, start 1000 and end 4600 give a resDuration of 3600.
		worker.resDuration = buffVO.endTime - buffVO.startTime;
		// The item status integer is cast straight to WorkerStatus, so both enums must share
		// numeric values.
		worker.status = (WorkerStatus)buffVO.status;
	}

	private WelveLia.Worker getBuffWorker(){
		WelveLia.Worker worker = null;
		if(_workerCache.Count > 0)
		{
			worker = _workerCache.Pop();
		}else{
			worker = new WelveLia.Worker();
		}
		return worker;
	}
	
	public WelveLia.BuffVO changeBuff(GKServer.ApiBuffVO data)
	{
        // The notification is sent even when data is null and the result is null.
        WelveLia.BuffVO result = SeedPlayerBuffs(data);
		this.SendNotification(new BuffNotication("buff_item_change",data));
        return result;
	}
}
