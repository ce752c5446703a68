/*
 * Drives the game's on-screen overlay: it holds the overlay's widgets and lets other code
 * subscribe to their clicks through Register/UnRegister pairs, which add or remove delegates on
 * either a child widget's event or one of this class's own events. Awake sets the start state,
 * including the saved search-panel position that ShowMapLoading later restores. UpdateMarch keeps
 * workerbarDic, one bar per unfinished worker uid, in step with the list it is given, creating,
 * destroying and restacking bars. ShowFogArrow picks one of eight arrows from an angle, and
 * FindViewPoint stores the nearest matching view point in localX/localY for GotoFogViewPoint to
 * send. The depth coroutine and subFlagRenderQueue raise the resource panel above the quick-get
 * panel and later lower it again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

/// <summary>
/// RequireComponent makes Unity add a __RegisterMediator to the GameObject whenever Chrome is
/// added, so the two always sit together.
/// </summary>
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(ChromeMediator))]
public class Chrome : MonoBehaviour
{
	
	/// <summary>
	/// These serialized references are dereferenced in Awake and in later calls without null
	/// checks, so each one used must be assigned before the component wakes.
	/// </summary>
	public GKAvatar avatar;
	public GKResource resource;
	public GKGold gold;
	public LeftButtonList leftLayout;
	public RightButtonList rightLayout;
	public CollectionEffect collectionEffect;
	public WishingFlyEffect wishingIconEffect;
	public LevelUpCollectEffect collectItemEffect;
	public MapFlyEffect mapExploreEffect;
	public GameObject loading;
	public GameObject mapSearch;
	public GameObject topMask;
	public UILabel lblWorldListTitle;
	public ScreenCenterFlyEffect expPowerFly;
	public UISprite allianceTipIco;
	public UIButton btnAllianceHelp;
	public UILabel lblAllianceHelpNumber;
	public UIButton btnTower;
	public UIButton btnSettings;
	public UIButton btnTask;
	public UIButton btnRes;
	public Camera chromeCamera;
	public UILabel lblMail;
	public UILabel lblAlliance;
	public UILabel lblItem;

	public HelperTip helperTip;
	
	/// <summary>
	/// ShowStore, ShowSettings, ShowTroopInfo, ShowCityRss and ShowHospital raise their events
	/// without a null check, so a handler must be registered before those methods run.
	/// </summary>
	public event Action<Worker> OnWorkerBarClickHandler;
	public event Action<Worker> OnWorkerBarButtonClickHandler;
	public event Action OnSearchMapHandler;
	public event Action ShowStoreHandler;
	public event Action ShowSettingsHandler;
	public event Action ShowTroopInfoHandler;
	public event Action ShowCityRssHandler;
	public event Action ShowHospitalHandler;
	public event Action updateWindowDepthHandler;
	public event Action levelupFinishCheckHandler;
	public event Action UpdateChromeDepthHandler;
	public event Action OnHelpAllianceHandler;

	/// <summary>
	/// Awake must store mapSearch's localPosition before any ShowMapLoading call, because
	/// ShowMapLoading moves the panel away and puts it back from searchMapPos; the fog arrows start
	/// hidden until ShowFogArrow chooses one.
	/// </summary>
	public void Awake()
	{
		allianceTipIco.gameObject.SetActive(false);
		lblWorldListTitle.text = I18n.T("worldlist.title");
		lblWorldListTitle.gameObject.SetActive(false);
		
		btnTower.gameObject.SetActive(false);
		btnTask.gameObject.SetActive(true);
		btnSettings.gameObject.SetActive(true);
		rightLayout.SetChestButtonVisible(true);
		btnRes.gameObject.SetActive(false);

		foreach(var v in fogArrows){
			v.gameObject.SetActive(false);
		}
		searchMapPos = mapSearch.transform.localPosition;

		sceneSwitch.CheckHelper();

		lblMail.text = I18n.T("common.mail");
		lblAlliance.text = I18n.T("common.alliance");
		lblItem.text = I18n.T("common.items");
		
	}

	/// <summary>
	/// Each UnRegister call must get the same delegate that was registered, or nothing is removed;
	/// registering one delegate twice makes it run twice per event.
	/// </summary>
	public void RegisterAvatarEvent(Action handler)
	{
		avatar.ClickAvatarHandler += handler;
	}
	
	public void UnRegisterAvatarEvent(Action handler)
	{
		avatar.ClickAvatarHandler -= handler;
	}

	public void RegisterResourceEvent(Action<ItemTypeConstants> handler)
	{
		resource.ShowResQuickGetHandler += handler;
	}

	public void UnRegisterResourceEvent(Action<ItemTypeConstants> handler)
	{
		resource.ShowResQuickGetHandler -= handler;
	}

	public void RegisterGoldEvent(Action handler)
	{
		gold.onGoldHandler += handler;
	}

	public void UnregisterGoldEvent(Action handler)
	{
		gold.onGoldHandler -= handler;
	}

	public void RegisterQuestEvent(Action handler)
	{
		leftLayout.OnQuestHandler += handler;
	}

	public void UnRegisterQuestEvent(Action handler)
	{
		leftLayout.OnQuestHandler -= handler;
	}
	
	public void RegisterQuestLabelEvent(Action handler)
	{
		leftLayout.OnQuestLabelHandler += handler;
	}
	
	public void UnRegisterQuestLabelEvent(Action handler)
	{
		leftLayout.OnQuestLabelHandler -= handler;
	}

	/// <summary>
	/// Unlike most pairs, this one subscribes to Chrome's own ShowStoreHandler, which ShowStore
	/// raises.
	/// </summary>
	public void RegisterItemEvent(Action handler)
	{
		ShowStoreHandler += handler;
	}

	public void UnRegisterItemEvent(Action handler)
	{
		ShowStoreHandler -= handler;
	}

	public void RegisterEmailEvent(Action handler)
	{
		leftLayout.OnMailHandler += handler;
	}

	public void UnRegisterEmailEvent(Action handler)
	{
		leftLayout.OnMailHandler -= handler;
	}

	public void RegisterAllianceEvent(Action handler)
	{
		leftLayout.OnAllianceHandler += handler;
	}

	public void UnRegisterAllianceEvent(Action handler)
	{
		leftLayout.OnAllianceHandler -= handler;
	}

	public void RegisterOfferEvent(Action handler)
	{
		rightLayout.OnOfferHandler += handler;
	}

	public void UnRegisterOfferEvent(Action handler)
	{
		rightLayout.OnOfferHandler -= handler;
	}
	
	/// <summary>
	/// Free and paid builder workers are separate widgets on the right layout, so a listener for
	/// both needs both registrations.
	/// </summary>
	public void RegisterFreeBuilderWorker(Action<WelveLia.Worker> handler)
	{
		rightLayout.freeBuildingWorker.OnJobHandler += handler;
	}


	public void UnRegisterFreeBuilderWorker(Action<WelveLia.Worker> handler)
	{
		rightLayout.freeBuildingWorker.OnJobHandler -= handler;
	}
	
	public void RegisterPayBuilderWorker(Action<WelveLia.Worker> handler)
	{
		rightLayout.payBuildingWorker.OnJobHandler += handler;
	}
	
	
	public void UnRegisterPayBuilderWorker(Action<WelveLia.Worker> handler)
	{
		rightLayout.payBuildingWorker.OnJobHandler -= handler;
	}

	/// <summary>
	/// The naming is crossed over: UpdateWorker subscribes to OnWorkerBarButtonClickHandler, and
	/// JumpFromWorker to OnWorkerBarClickHandler; these are raised by OnWorkerBarButtonClick and
	/// OnWorkerBarClick.
	/// </summary>
	public void RegisterUpdateWorkerEvent(Action<Worker> handler)
	{
		OnWorkerBarButtonClickHandler += handler;
	}

	public void UnRegisterUpdateWorkerEvent(Action<Worker> handler)
	{
		OnWorkerBarButtonClickHandler -= handler;
	}

	public void RegisterJumpFromWorkerEvent(Action<Worker> handler)
	{
		OnWorkerBarClickHandler += handler;
	}

	public void UnRegisterJumpFromWorkerEvent(Action<Worker> handler)
	{
		OnWorkerBarClickHandler -= handler;
	}

	public void RegisterSwitchSceneEvent(Action<SceneState> handler)
	{
		sceneSwitch.SwitchSceneHandler += handler;
	}

	public void UnRegisterSwitchSceneEvent(Action<SceneState> handler)
	{
		sceneSwitch.SwitchSceneHandler -= handler;
	}

	public void RegisterGuidepostEvent(Action handler)
	{
		bottom.OnArrowClickHandler += handler;
	}
	
	public void UnRegisterGuidepostEvent(Action handler)
	{
		bottom.OnArrowClickHandler -= handler;
	}
	
	public void RegisterChatEvent(Action handler)
	{
		bottom.OnChatClckHandler += handler;
	}
	
	public void UnRegisterChatEvent(Action handler)
	{
		bottom.OnChatClckHandler -= handler;
	}
    public void RegisterSearchMapEvent(Action handler)
    {
        OnSearchMapHandler += handler;
    }

    public void UnRegisterSearchMapEvent(Action handler)
    {
        OnSearchMapHandler -= handler;
    }
	
	public void RegisterUpdateWindowDepthHandler(Action handler){
		updateWindowDepthHandler += handler;
	}
	
	public void UnRegisterUpdateWindowDepthHandler(Action handler){
		updateWindowDepthHandler -= handler;
	}

	public void RegisterIapEvent(Action handler)
	{
		rightLayout.OnIapHandler += handler;
	}

	public void UnRegisterIapEvent(Action handler)
	{
		rightLayout.OnIapHandler -= handler;
	}

	public void RegisterChestEvent(Action handler)
	{
		rightLayout.OnOpenChestHandler += handler;
	}
	
	public void UnRegisterChestEvent(Action handler)
	{
		rightLayout.OnOpenChestHandler -= handler;
	}

	/// <summary>
	/// showLoading is the last state asked of ShowMapLoading; isLoading is true only while the
	/// first one-shot spinner tween is still running.
	/// </summary>
	Vector3 searchMapPos;
	bool showLoading = false;
	bool isLoading = false;

	
	/// <summary>
	/// A hide request that arrives during the first rotation only clears showLoading, and the
	/// tween's completion handler then hides the spinner, so the spinner always completes that
	/// first turn. If showLoading is still true at completion, the spinner is switched to an
	/// endless loop (-1 iterations).
	/// </summary>
	public void ShowMapLoading(bool b)
	{
		showLoading = b;
		if (b)
		{
			loading.SetActive(true);
			// The search panel is shifted to y = -10000 rather than deactivated; both hide paths
			// restore it from searchMapPos.
			mapSearch.transform.localPosition = new Vector3(searchMapPos.x, -10000, searchMapPos.y);
			// Killing earlier tweens stops a previous endless loop from running alongside the new
			// one.
			Go.killAllTweensWithTarget(loading.transform);
			isLoading = true;
			Go.to(loading.transform, time, new GoTweenConfig().localRotation(Quaternion.Euler(new Vector3(0, 0, angle)), true).setIterations(1)).setOnCompleteHandler(delegate(AbstractGoTween tween) {
				isLoading = false;
				if (showLoading)
				{
					Go.to(loading.transform, time, new GoTweenConfig().localRotation(Quaternion.Euler(new Vector3(0, 0, angle)), true).setIterations(-1));
				}
				else
				{
					loading.SetActive(false);
					mapSearch.transform.localPosition = searchMapPos;
				}
				
			});
		}
		else
		{
			// While the first tween runs, nothing is done here: its completion handler reads
			// showLoading == false and hides the spinner.
			if (!isLoading)
			{
				Go.killAllTweensWithTarget(loading.transform);
				loading.SetActive(false);
				mapSearch.transform.localPosition = searchMapPos;
			}
		}
	}
	
	/// <summary>
	/// Duration in seconds and z rotation in degrees, used by every spinner tween.
	/// </summary>
	float time = 0.8f;
	float angle = -119.9f;

	public GKSwitch sceneSwitch;
	public TopLeft topLeft;
	public Top top;
	public TopRight topRight;
	public Left left;
	public Right right;
	public BottomLeft bottomLeft;
	public Bottom bottom;
	public BottomRight bottomRight;
	public Floating floating;
	
	
	/// <summary>
	/// Keyed by worker.uid; LayoutWorkerBar stacks the bars in this dictionary's enumeration order.
	/// </summary>
	public Dictionary<string, WorkerBar> workerbarDic = new Dictionary<string, WorkerBar>();

	//跳转坐标
	private int worldX;
	private int worldY;

	/// <summary>
	/// Returns the coordinates from the latest SetWorldXY call, 0 before any call.
	/// </summary>
	public int WorldX
	{
		get { return worldX; }
	}
	public int WorldY
	{
		get { return worldY; }
	}

	/// <summary>
	/// The getter reads activeInHierarchy, so it returns false while a parent is inactive even
	/// after it was set to true.
	/// </summary>
	public bool arrowVisible
	{
		get
		{
			return bottom.arrowGroup.activeInHierarchy;
		}
		set
		{
			bottom.arrowGroup.SetActive(value);
		}
	}


	/// <summary>
	/// The label shows the kingdom only when it differs from the player's own: kid equal to
	/// GKGameVO.kid with x 12, y 34 gives "X: 12 Y: 34"; kid 5 gives "K:5 X: 12 Y: 34".
	/// worldX/worldY are stored in both cases.
	/// </summary>
	public void SetWorldXY(int kid, int x, int y)
	{
		worldX = x;
		worldY = y;
		if (kid == GKGameVO.kid)
			bottom.lblCoord.text = "X: " + x + " Y: " + y;
		else
			bottom.lblCoord.text = "K:" + kid + " X: " + x + " Y: " + y;
	}

	public void ClearResourceSelectStatus()
	{
		resource.ClearResourceSelectStatus();
	}

	public void ShowSettings()
	{
		ShowSettingsHandler();
	}

	public void ShowStore()
	{
		ShowStoreHandler();
	}

	public void ShowTroopInfo()
	{
		ShowTroopInfoHandler();
	}

	public void ShowCityRss()
	{
		ShowCityRssHandler();
	}
	public void ShowHospital()
	{
		ShowHospitalHandler();
	}

	public void UpdateArrow(float angle,int length, Vector3 target)
	{
		// Rotates the bottom arrow about z by the given angle and shows the length with a "km"
		// suffix, e.g. 37 becomes "37km".
		bottom.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
		bottom.lblDistance.text = length + "km";
	}
	
	//更新行军状态
	public void UpdateMarch(List<Worker> list)
	{
		// hashs collects every uid in the incoming list; bars whose uid is missing from it are
		// removed afterwards.
		HashSet<string> hashs = new HashSet<string>();
		HashSet<string> removeHashs = new HashSet<string>();

		foreach (Worker worker in list)
		{
			hashs.Add(worker.uid);
			// A known uid gets its bar's worker replaced and is dropped once finished. Example:
			// bars {a, b} and list [a finished, c running] end as {c}: a is finished, c is new, b
			// is absent.
			if (workerbarDic.ContainsKey(worker.uid))
			{
				workerbarDic[worker.uid].worker = worker;
				if (worker.IsFinish)
				{
					RemoveMarch(worker.uid);
				}
				continue;
			}

			// Finished workers with no bar are ignored, so no bar is created only to be removed at
			// once.
			if (worker.IsFinish == false)
			{
				AddWorkerBar(worker);
			}
		}

		// Removals are gathered first and applied in the next loop, because removing from a
		// Dictionary while enumerating it throws InvalidOperationException.
		foreach(var item in workerbarDic)
		{
			if(hashs.Contains(item.Key) == false)
			{
				removeHashs.Add(item.Key);
			}
		}

		foreach(var id in removeHashs)
		{
			RemoveMarch(id);
		}
	}

	//移除行军
	public void RemoveMarch(string id)
	{
		// An unknown id does nothing. Destroy takes effect at the end of the frame, but the entry
		// is removed at once, so the relayout moves only the remaining bars up.
		if (workerbarDic.ContainsKey(id))
		{
			WorkerBar bar = workerbarDic[id];
			workerbarDic.Remove(id);
			UnityEngine.Object.Destroy(bar.gameObject);
			LayoutWorkerBar();
		}
	}
	
	//增加行军
	void AddWorkerBar(Worker worker)
	{
		// A null worker, or a prefab that fails to load, leaves the dictionary unchanged.
		if (worker == null) return;
		
		LoadWorkerBarPrefab();
		if (right.workerBarPrefab == null)
		{
			return;
		}
		
		// The bar is instantiated from the prefab cached on the right-side component but parented
		// under the left container.
		workerbarDic[worker.uid] = (WorkerBar)UnityEngine.Object.Instantiate(right.workerBarPrefab);
		workerbarDic[worker.uid].transform.parent = left.transform;
		workerbarDic[worker.uid].transform.Reset();
		// The start position is overwritten by LayoutWorkerBar below, which sets each bar's final
		// slot.
		workerbarDic[worker.uid].transform.localPosition = new Vector3(0, 210, 0);
		workerbarDic[worker.uid].Create(worker);
		workerbarDic[worker.uid].gameObject.SetActive(true);
		
		LayoutWorkerBar();
	}
	
	//排列移动条
	void LayoutWorkerBar()
	{
		int i = 0;
		foreach (var v in workerbarDic)
		{
			// The n-th bar gets y = 210 - 55 * n: 210, 155, 100, and so on down the column.
			v.Value.transform.localPosition = new Vector3(0, 210 - 55 * i, 0);
			i++;
		}
	}

	/// <summary>
	/// Called only by name through InvokeRepeating/CancelInvoke in SetAllianceHelpNumber, so
	/// renaming it breaks those string calls.
	/// </summary>
	void updatetip()
	{
		AllianceTipProxy.Instance.GetTipList();
	}
	
	void LoadWorkerBarPrefab()
	{
		// The prefab is cached on right.workerBarPrefab, so Resources.Load runs only until one
		// load succeeds.
		if (right.workerBarPrefab == null)
		{

			right.workerBarPrefab = Resources.Load<WorkerBar>("Prefabs/UI/Chrome/WorkerBar");
			
		}
	}
	
	/// <summary>
	/// Affects only bars that exist now; AddWorkerBar activates each new bar whatever was last set
	/// here.
	/// </summary>
	public void SetWorkerBar(bool b)
	{

		foreach (var v in workerbarDic)
		{
			v.Value.gameObject.SetActive(b);
		}

	}

	#region RightLayout
	public void UpdateFreeBuildingWorker(Worker worker)
	{
		rightLayout.freeBuildingWorker.AddWorker(worker);
	}
	
	public void RemoveFreeBuilderWorker(Worker worker)
	{
		rightLayout.freeBuildingWorker.RemoveWorker(worker);
	}
	#endregion

	public Vector3 GetWidgetPos(Transform trans)
	{
		return Vector3.zero;
	}

	public void SetAllianceHelpNumber(int number)
	{
		// The label text is updated even when the button is hidden. Example: 3 shows the button
		// and starts polling; 0 hides it and stops polling.
		bool needShow = (number > 0);
		btnAllianceHelp.gameObject.SetActive(needShow);
		lblAllianceHelpNumber.text = number.ToString();

		if (needShow)
		{
			// The IsInvoking guard stops repeated calls with positive counts from stacking several
			// schedules; polling starts at once and repeats every 5 seconds.
			if (!IsInvoking("updatetip"))
			{
				InvokeRepeating ("updatetip",0,5);
			} 
		}
		else 
		{
			if (IsInvoking ("updatetip"))
			{
				CancelInvoke ("updatetip");
			}
		}

	}
	
	public void OnAllianceHelpClick()
	{
		if (OnHelpAllianceHandler != null)
		{
			OnHelpAllianceHandler();
		}
	}
	
	public void OnWorkerBarClick(Worker worker)
	{
		if (OnWorkerBarClickHandler != null)
		{
			OnWorkerBarClickHandler(worker);
		}
	}

	public void OnWorkerBarButtonClick(Worker worker)
	{
		if (OnWorkerBarButtonClickHandler != null)
		{
			OnWorkerBarButtonClickHandler(worker);
		}
	}
	
	//用于特殊情况下的显示
	public void showLoadingIndicate(bool visible)
	{
		
	}

	public void OnSearch()
	{
		if (OnSearchMapHandler != null)
		{
			OnSearchMapHandler();
		}
	}
	
	public void OnWatchTowerClick(){
		WatcherTowerProxy.Instapnce.ShowWatchTower();
	}

	/// <summary>
	/// Only raises updateWindowDepthHandler; the similarly named updateWindowDepth starts the depth
	/// coroutine instead.
	/// </summary>
	public void windowdepthupdate()
	{
		if(updateWindowDepthHandler != null)
		{
			updateWindowDepthHandler();
		}
	}
	
	public void levelupViewFinishCheck(){
		if(levelupFinishCheckHandler!= null){
			levelupFinishCheckHandler();
		}
	}
	
	/// <summary>
	/// Runs setFlagRenderQueue as a coroutine, so the depth changes happen over later frames, not
	/// within this call.
	/// </summary>
	public void updateWindowDepth(){
		this.StartCoroutine(setFlagRenderQueue());
	}
	
	System.Collections.IEnumerator setFlagRenderQueue(){
		
		// Two passes, each after a 0.06-second wait, so the depths are applied about 0.06 s and
		// 0.12 s after the start.
		for(int i = 0; i < 2; i++){
			
		yield return new WaitForSeconds(0.06f);
			// Both values reset on every pass, so each pass computes from the panel's depth at
			// that moment.
			int panelDepth = 0;
			int offset = 0;
			if(floating.playerLevelup.gameObject.activeSelf){
				floating.playerLevelup.setFlagRenderQueue();
			}
			if(floating.resQuickGet.gameObject.activeSelf){
				floating.resQuickGet.setFlagRenderQueue();
				offset = System.Math.Max(offset, 4);
				UIPanel panel = floating.resQuickGet.GetComponent<UIPanel>();
			
				panelDepth = System.Math.Max(panelDepth, panel.depth);              
				// With the quick-get panel at depth 20, the resource panel is set to 24, four
				// above it; a depth of 0 or less leaves it alone.
				if(panelDepth > 0){      //Flag  上移4深度
					resource.setPanelDepth(panelDepth+offset);
				}
			}
		}
	}
	
	public void subFlagRenderQueue(string type){
		// The 4 matches the offset added in setFlagRenderQueue; while the level-up view is active
		// the raised depth is kept. UpdateChromeDepthHandler fires for every type.
		if(type == "resget" && !floating.playerLevelup.gameObject.activeSelf){
			resource.subPanelDepth(4);
		}
		
		if(UpdateChromeDepthHandler != null){
			UpdateChromeDepthHandler();
		}
	}
	
	
	public void CallToasterView(string msg, string icon){
		bottom.toaster_factory.Add(msg, icon);
	}
	
	/// <summary>
	/// Being an iterator, it adds nothing unless the caller runs it with StartCoroutine.
	/// </summary>
	public IEnumerator CallToasterViewDelay(string msg, string icon, float time){
		yield return new WaitForSeconds(time);
		bottom.toaster_factory.Add(msg, icon);
	}
	
	
	
	//用于跳转视野中心的按钮
	int localX = -1, localY = -1;
	/// <summary>
	/// Indexes into fogArrows, in the order of the summary below.
	/// </summary>
	const int FOG_TOP_LEFT		= 0;
	const int FOG_TOP			= 1;
	const int FOG_TOP_RIGHT		= 2;
	const int FOG_LEFT			= 3;
	const int FOG_RIGHT			= 4;
	const int FOG_BOTTOM_LEFT	= 5;
	const int FOG_BOTTOM		= 6;
	const int FOG_BOTTOM_RIGHT	= 7;
	
	/// <summary>
	/// 箭头集合，索引：0：左上  1：上  2：右上  3：左   4：右  5：左下   6：下   7：右下
	/// </summary>
	public UISprite[] fogArrows;
	
	/// <summary>
	/// 指向迷雾视野中心箭头组的父节点 
	/// </summary>
	public GameObject fogArrowContent;
	
	/// <summary>
	/// 跳转资源视野中心
	/// localX  localY 以计算好
	/// </summary>
	public void GotoFogViewPoint()
	{
		((INotifier)Facade.Instance).SendNotification(new SearchMapNotification(localX, localY, GKGameVO.kid));
	}
	
	/// <summary>
	/// 按照方位角度（-180~180）选择箭头index
	/// </summary>
	/// <param name="wX">W x.</param>
	/// <param name="wY">W y.</param>
	public void ShowFogArrow(int wX, int wY, float angle)
	{
		// Sectors are 45° wide and never overlap, so at most one branch sets index. The search
		// range is the opposite direction: angle 30 picks FOG_BOTTOM_LEFT and searches (-157.5,
		// -112.5], which holds 30 - 180 = -150. Any angle beyond ±157.5 picks FOG_RIGHT, so only
		// NaN leaves index at -1 and hides every arrow.
		int index = -1;
		float viewAngle = 0;
		float viewAngleMax = 0;
		if(angle > -22.5f && angle <= 22.5f)
		{
			index = FOG_LEFT;
			viewAngle = 157.5f;
			viewAngleMax = -157.5f;
		}

		if(angle > 22.5f && angle <= 67.5f)
		{
			index = FOG_BOTTOM_LEFT;
			viewAngle = -157.5f;
			viewAngleMax = -112.5f;
		}

		if(angle > 67.5f && angle <= 112.5f)
		{
			index = FOG_BOTTOM;
			viewAngle = -112.5f;
			viewAngleMax = -67.5f;
		}

		if(angle > 112.5f && angle <= 157.5)
		{
			index = FOG_BOTTOM_RIGHT;
			viewAngle = -67.5f;
			viewAngleMax = -22.5f;
		}
		
		if(angle > 157.5 || angle <= -157.5)
		{
			index = FOG_RIGHT;
			viewAngle = -22.5f;
			viewAngleMax = 22.5f;
		}

		if(angle > -67.5f && angle <= -22.5f)
		{
			index = FOG_TOP_LEFT;
			viewAngle = 112.5f;
			viewAngleMax = 157.5f;
		}

		if(angle > -112.5f && angle <= -67.5f)
		{
			index = FOG_TOP;
			viewAngle = 67.5f;
			viewAngleMax = 112.5f;
		}	

		if(angle > -157.5 && angle <= -112.5f)
		{
			index = FOG_TOP_RIGHT;
			viewAngle = 22.5f;
			viewAngleMax = 67.5f;
		}
		
		// Every other arrow is hidden here; the chosen arrow's visibility is decided by
		// FindViewPoint.
		for(int i = 0; i < (fogArrows.Length); i++)
		{
			if(i == index)
			{
				FindViewPoint(index, wX, wY, viewAngle, viewAngleMax);
			}
			else
			{
				fogArrows[i].gameObject.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// 判断以一点为中心围绕一圈最近的迷雾探索点（MapViewPointViewObject）坐标
	///索引，相对位置坐标x，y，项目的角度范围最小值，最大值
	/// </summary>
	/// <param name="index">Index.</param>
	void FindViewPoint(int index, int wX, int wY, float minAngle, float maxAngle)
	{
		//地图当前中心点坐标
		MapCoord nowShowPoint = new MapCoord(wX, wY);
		// Map pixel y is placed in z, so the Atan2 below works in the x/z plane.
		Vector2 showPixel = MapProxy.Instance.Layout.MapCoordToPixel(nowShowPoint);
		Vector3 showPos = new Vector3(showPixel.x, 0, showPixel.y);
		MapViewPoint selViewPoint = null;
		int minLength = int.MaxValue;
		List<MapViewPoint> list = MapFogProxy.Instance.GetAllViewPoints;
	
		foreach(MapViewPoint vo in list)
		{

			// Expired points and points whose r is zero or less are skipped as candidates.
			if(vo.IsExpired || vo.r <= 0) continue;
			MapCellVO viewVo = new MapCellVO(vo.x, vo.y, GKGameVO.kid);

			MapCoord point = new MapCoord(viewVo.worldx,viewVo.worldy);
			Vector2 pixelPoint = MapProxy.Instance.Layout.MapCoordToPixel(point);
			Vector3 viewPos = new Vector3(pixelPoint.x, 0, pixelPoint.y);

			// Atan2 returns -180..180 degrees, the same range as the sector limits from
			// ShowFogArrow.
			float viewAngle = Mathf.Atan2(viewPos.z - showPos.z, viewPos.x - showPos.x) * Mathf.Rad2Deg;
			bool show = false;
			// The FOG_LEFT range runs from 157.5 through ±180 to -157.5, so it needs OR: 170 and
			// -170 pass, 0 does not.
			if(index == FOG_LEFT)//subIndex = 3，特殊处理，角度
			{
				if(viewAngle > minAngle || viewAngle <= maxAngle)
				{
					show = true;
				}
			}
			else
			{
				if(viewAngle > minAngle && viewAngle <= maxAngle)
				{
					show = true;
				}
			}
			if(show)//在箭头指向的夹角中的点 
			{
				//判断长度
				int dis = nowShowPoint.Distance(point);
				// Strict less-than keeps the earliest point in list order when distances are
				// equal.
				if(dis < minLength)
				{
					minLength = dis;
					selViewPoint = vo;
				}
			}
		}

		// With no candidate the arrow is hidden and localX/localY keep their earlier values, -1
		// before any point was found.
		if(selViewPoint != null)
		{
			localX = selViewPoint.x;
			localY = selViewPoint.y;
			fogArrows[index].gameObject.SetActive(true);
		}
		else
		{
			fogArrows[index].gameObject.SetActive(false);
		}	
	}
	
	/// <summary>
	/// This overload switches the whole arrow container; the angle overload only decides which
	/// single arrow inside it is lit.
	/// </summary>
	public void ShowFogArrow()
	{
		fogArrowContent.gameObject.SetActive(true);
	}
	
	public void HideFogArrow()
	{
		fogArrowContent.gameObject.SetActive(false);
	}
	
	public void HideFogArrowList()
	{
		foreach(UISprite iArr in fogArrows)
		{
			iArr.gameObject.SetActive(false);
		}
	}
	
	public void showResearchFinishedToaster(object id){
		// id must be a boxed string; any other type makes the cast throw InvalidCastException.
		StartCoroutine(showResearchFinishedToasterDelay((string)id));
	}
	
	IEnumerator showResearchFinishedToasterDelay(string id){
		// The toaster appears one second later, with the research name put into the localized
		// message.
		yield return new WaitForSeconds(1.0f);
		
		var args = new Dictionary<string, System.Object>();
		args["research_name"] = ResearchProxy.Instance.getResearchName(id);
		string msg = I18n.T("toaster.research.research_finished",args);
		ToasterProxy.Instance.ShowToaster(msg, "ico_research", 0.0f);
	}
	
	public void showHospitalFinishedToaster(object id){
		// Unboxing needs an exact boxed int; a boxed long or short throws InvalidCastException.
		StartCoroutine(showHospitalFinishedToasterDelay((int)id));
	}
	
	IEnumerator showHospitalFinishedToasterDelay(int count){
		yield return new WaitForSeconds(1.0f);

		HospitalProxy.Instance.showHospitalFinishToaster(count);
	}
}
