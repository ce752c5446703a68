/*
 * Window for speeding up a worker's job, which is the window data's obj cast to Worker, by using
 * items, paying gold or finishing for free. initData chooses between the free and instant-finish
 * buttons, preselects an item and starts refreshInstantAndFree once a second. That refresh keeps
 * the buttons, the gold cost and the remaining time current, and hides the window when time runs
 * out. A building job is free when its remaining time is at most the proxy's building free time.
 * Item counts default to the fewest items that cover the remaining time.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("speedup_item_content")]
[Register(typeof(SpeedupItemWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SpeedupItemWindow : GetAndUseItemWindow {
	
	public UIButton instantFinish;
	public UILabel instantFinishText;
	public UILabel instantFinishGold;
	public UIButton free;
	public UILabel freeText;
	public UILabel speedupTimeText;
	public UILabel freeTimeText;
	public ExtProgressbar timeProgress;
	public TweenRotation sandGlassRotation;

	public SpeedupItemWindow() : base()
	{
	}
	
	public void Awake()
	{
		base.Awake();
		listView.dragPanel.GetComponent<UIPanel>().clipSoftness = new UnityEngine.Vector2(16f,0f);	
	}
	
	public override void initData(GetAndUseItemData itemData)
	{
		base.initData(itemData);
		// Hides the title and sets the button texts only while the title is still active, so after
		// the first call this block is skipped.
		if(titleText.gameObject.activeSelf)
		{
			titleText.gameObject.SetActive(false);
			freeTimeText.gameObject.SetActive(false);
			instantFinishText.text = I18n.T("common.instant_finish");
			freeText.text = I18n.T("common.free");
		}
		WelveLia.Worker worker =(WelveLia.Worker)obj;
		int leftTime = worker.Lefttime;
		
		if(worker.type == WorkerType.BUILDING)
		{
			// Example: with a free time of 300, 250 seconds left shows the free button, and 301
			// seconds left shows instant finish with its gold cost.
			if(leftTime <= ItemProxy.Instance.getBuildingFreeTime())
			{
				free.gameObject.SetActive(true);
				instantFinish.gameObject.SetActive(false);
			}
			else
			{
				free.gameObject.SetActive(false);
				instantFinish.gameObject.SetActive(true);
				instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
			}
		}
		else
		{
			free.gameObject.SetActive(false);
			instantFinish.gameObject.SetActive(true);
			instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
		}

		autoSelectItem(worker, leftTime);
		updateUI();
		// Any earlier repeating refresh is cancelled, so calling initData again does not start a
		// second timer.
		if(IsInvoking())
		{
			CancelInvoke();
		}
		InvokeRepeating("refreshInstantAndFree",0f,1f);
	}
	
	/// <summary>
	/// The empty override means no positioning is done for this window.
	/// </summary>
	protected override void setPosition()
	{
	}
	
	protected void refreshInstantAndFree()
	{
		WelveLia.Worker worker = (WelveLia.Worker)obj;
		int leftTime = worker.Lefttime;
		
		if(worker.type == WorkerType.BUILDING)
		{
			if(leftTime <= ItemProxy.Instance.getBuildingFreeTime())
			{
				free.gameObject.SetActive(true);
				instantFinish.gameObject.SetActive(false);
			}
			else
			{
				// Buttons are activated or deactivated only when their state must change, since
				// this runs every second.
				if(!instantFinish.gameObject.activeSelf)
				{
					instantFinish.gameObject.SetActive(true);
				}
				if(free.gameObject.activeSelf)
				{
					free.gameObject.SetActive(false);
				}
				instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
			}
		}
		else
		{
			if(!instantFinish.gameObject.activeSelf)
			{
				instantFinish.gameObject.SetActive(true);
			}
			if(free.gameObject.activeSelf)
			{
				free.gameObject.SetActive(false);
			}
			instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
		}
		
		refreshSpeedupTime();
		// When no time is left, the timer stops and the quick window is hidden.
		if(leftTime <= 0)
		{
			CancelInvoke();
			QuickWindow.instance.Hide();
		}
	}

	public override void onClickUse()
	{
		// The hourglass loops while the request runs and is set back to play once when either
		// callback arrives, unless the window is gone.
		sandGlassRotation.style = UITweener.Style.Loop;
		sandGlassRotation.Play();
        ItemProxy.Instance.useItem(currentItemID, currCount, obj, true, () =>
        {
        	if (this == null) return;
			sandGlassRotation.style = UITweener.Style.Once;
        }, () =>
        {
        	if (this == null) return;
			sandGlassRotation.style = UITweener.Style.Once;
        }); 
	}

	public override void onClickGetUse()
	{
		sandGlassRotation.style = UITweener.Style.Loop;
		sandGlassRotation.Play();
        ItemProxy.Instance.getAndUseItem(currentItemID, currCount, obj, true, () =>
        {
        	if (this == null) return;
			sandGlassRotation.style = UITweener.Style.Once;
        }, () =>
        {
        	if (this == null) return;
			sandGlassRotation.style = UITweener.Style.Once;
        }); 
	}
	
	public void onClickFree()
	{
		WelveLia.Worker worker = (WelveLia.Worker)obj;
		// A free finish sends the remaining time with a gold cost of 0.
		NetProxy.Instance.OnInstantJob(worker,worker.Lefttime,0,null,null);
		QuickWindow.instance.Hide();
	}

	public void onClickInstantFinish()
	{
		WelveLia.Worker worker = (WelveLia.Worker)obj;
		int gold = time2Gold(worker);
		// The gold sent is recomputed at click time from the current remaining time.
		NetProxy.Instance.OnInstantJob(worker,worker.Lefttime,gold,()=>{ ToasterProxy.Instance.ShowToaster(I18n.T("toaster.speedup_success"), "common_tanhao");},null);
		QuickWindow.instance.Hide();
	}
	
	public override void onSliderChange()
	{	
		base.onSliderChange();
		refreshSpeedupTime();
	}
	
	protected override void selected ()
	{
		base.selected ();
		refreshSpeedupTime();
	}
	
	private void autoSelectItem(WelveLia.Worker worker, int leftTime){
		int itemID = ItemProxy.Instance.getPlayerSpeedupItem();
		if(worker.type == WorkerType.BUILDING){
			// If getPlayerSpeedupItem returns 0 or less, a building job picks the item nearest to
			// the time left beyond the free window, and any other job picks the item nearest to
			// the full time left.
			setItemID(itemID>0?itemID:ItemProxy.Instance.getNearSpeedupItemID(leftTime - ItemProxy.Instance.getBuildingFreeTime()));
		}else{
			setItemID(itemID>0?itemID:ItemProxy.Instance.getNearSpeedupItemID(leftTime));
		}
	}
	
	protected override void setGetAndUsehaveItem(WelveLia.ItemVO itemVO){
		gold.SetActive(false);
		getUse.gameObject.SetActive(false);
		use.gameObject.SetActive(true);
		WelveLia.ItemVO playerItem = ItemProxy.Instance.getPlayerItemVO(currentItemID);
		if(playerItem != null){
			if (isShowCountSlider(playerItem))
            {
				WelveLia.Worker worker = (WelveLia.Worker)obj;
				int leftTime = worker.Lefttime;
				int oneItemConvert = ItemProxy.Instance.getSpeedupItemConvertTime(itemVO.id,1);
                // This is ceiling division. Example: 3700 seconds left with a 3600-second item
                // gives (3700+3599)/3600 = 2 items, with a minimum of 1, capped at the owned
                // count.
                currCount = Mathf.Max(1,(leftTime + oneItemConvert - 1) / oneItemConvert);
			    if(currCount > playerItem.count){
				   currCount = playerItem.count;
			    }
                totalCount = playerItem.count;
                if (countSlider != null)
                {
                    countSlider.gameObject.SetActive(true);
                    countSlider.value = (float)currCount / (float)totalCount;
                }
                if (countInput != null)
                {
                    countInput.gameObject.SetActive(true);
                    countInput.value = ExtraMethods.FormatWithComma(currCount);
                }
            }
			else{
				if(countSlider != null){
                    countSlider.gameObject.SetActive(false);
                }
                if (countInput != null)
                {
                    countInput.gameObject.SetActive(false);
                }
			}
		}
	}

	protected override void setGetAndUseNoItem(WelveLia.ItemVO itemVO){
		if(itemVO.count <= 0){
			gold.SetActive(true);
			getUse.gameObject.SetActive(true);
			use.gameObject.SetActive(false);
			if (isShowCountSlider(itemVO))
            {
				WelveLia.Worker worker = (WelveLia.Worker)obj;
				int leftTime = worker.Lefttime;
				int oneItemConvert = ItemProxy.Instance.getSpeedupItemConvertTime(itemVO.id,1);
                currCount = Mathf.Max(1, (leftTime + oneItemConvert - 1) / oneItemConvert);
                // With no owned items, the slider range equals the covering count, so the slider
                // starts full.
                totalCount = currCount;
                if (countSlider != null)
                {
                    countSlider.gameObject.SetActive(true);
                    countSlider.value = (float)currCount / (float)totalCount;
                }
                if (countInput != null)
                {
                    countInput.gameObject.SetActive(true);
                    countInput.value = ExtraMethods.FormatWithComma(currCount);
                }
            }
			else{
                if (countSlider != null)
                {
                    countSlider.gameObject.SetActive(false);
                }
                if (countInput != null)
                {
                    countInput.gameObject.SetActive(false);
                }
			}
		}
	}

	public void ChangeItem(int itemID,int count){
		WelveLia.ItemVO itemVO = null;
		// Finds the item among the window's offered items; unknown ids are ignored.
		foreach(WelveLiaVO vo in datas)
		{
			WelveLia.ItemVO temp = (WelveLia.ItemVO)vo;
			if(temp.id == itemID)
			{
				itemVO = temp;
				break;
			}
		}
		if(itemVO == null)
		{
			return;
		}
		itemVO.count = count;
		// An item that should no longer be offered is dropped, and if it was selected, a new item
		// is chosen for the current time left.
		if(!ItemProxy.Instance.isShowGetOrUseItem(itemID))
		{
			datas.Remove(itemVO);
			if(currentItemID == itemID)
			{
				WelveLia.Worker worker = (WelveLia.Worker)obj;
				autoSelectItem(worker,worker.Lefttime);
			}
		}
		listView.ReloadData();
		updateUI();
	}

	private int time2Gold(WelveLia.Worker worker)
	{
		return QuickShopProxy.Instance.CostTimeGold(worker);
	}
	
	protected void refreshSpeedupTime()
	{
		WelveLia.Worker worker = (WelveLia.Worker)obj;
		string time = Formatter.FormatTime(worker.Lefttime,false);
		if(worker.type == WorkerType.BUILDING)
		{
			time += " (" + I18n.T("common.free_time") + " " + Formatter.FormatTime(ItemProxy.Instance.getBuildingFreeTime(),false) + ")";
		}
		speedupTimeText.text = time;
		timeProgress.slider.value = worker.percent;
		// fixSlider shows the progress the job would reach with the chosen items: elapsed time
		// (server time plus duration minus end time) plus the items' time, as a fraction of
		// duration capped at 1. Example: duration 1000, end 600 seconds away and items worth 300
		// give (400+300)/1000 = 0.7.
		timeProgress.fixSlider.value = Mathf.Min(1f, (float)(Settings.ServerTime + worker.resDuration  - worker.end_time + ItemProxy.Instance.getSpeedupItemConvertTime(currentItemID,currCount)) / (float)worker.resDuration);
	}
}
