/*
 * Lists the troops other players have sent as reinforcements, one expandable EmbassyViewItem per
 * record, laid out in two columns inside a scroll view. The mediator pushes records in through
 * UpdateData or drops one through RemoveReinforce. Both rebuild the items in place, then refresh
 * the tip, the troop total label, the item positions and the list shadow. Recall clicks, single or
 * all, only raise OnRecallAllHandle with a job id; the list changes when the mediator reports a
 * removal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[ContentID("embassy_content")]
[Register(typeof(EmbassyViewMediator))]
public class EmbassyView : GKContent
{
	public UISprite lblTips;
	public UILabel lblRecalltext;//全部召回文本
	public UILabel lblTroopDesc;
	public UIScrollView scrollView;
	public GKListViewShadow shadow;
	public EmbassyViewItem embassyItemPrefab;
	public UIButton sendBack;
	/// <summary>
	/// Holds the caller's list itself, not a copy, so RemoveReinforce also shrinks the list that
	/// was passed to UpdateData.
	/// </summary>
	private List<EmbassyReinforceVO> reinforceList = new List<EmbassyReinforceVO>();
	private List<EmbassyViewItem> itemList = new List<EmbassyViewItem>();
	public event Action<long> OnRecallAllHandle;
	
	public void initData()
	{
		window.head.lblTitle.text = I18n.T("common.reinforce");
		lblRecalltext.text = I18n.T("embassy.send.back.all");
		UpdateTip();
		UpdateLabel();
		// The shadow reads the first and last item positions through these callbacks each time
		// UpdateShadow runs; each returns 0 when there are no items.
		shadow.GetTopItemY = GetLeftItemY;
		shadow.GetBottomItemY = GetRightItemY;
		shadow.GetBottomItemHeight = GetRightItemHeight;
		shadow.UpdateShadow();
		
		// Hidden after UpdateTip so the empty-list tip stays off until the first UpdateScrollView
		// call.
		lblTips.gameObject.SetActive(false);
	}
	
	private float GetLeftItemY()
	{
		if(itemList.Count > 0){
			return itemList[0].transform.localPosition.y;
		}
		return 0f;
	}
	private float GetRightItemY()
	{
		if(itemList.Count > 0){
			return itemList[itemList.Count-1].transform.localPosition.y;
		}
		return 0f;
	}
	private float GetRightItemHeight()
	{
		if(itemList.Count >0){
			return itemList[itemList.Count-1].getItemHeight();
		}
		return 0f;
	}
	public void OnRecallAll(){
		GKAlert.Show(I18n.T ("alert.notice.send.reinforce"), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, I18n.T ("common.confirm"), () => {
			if(OnRecallAllHandle!=null){
				List<long> jobIdList = new List<long>();
				// Job ids are copied out first so the recall loop doesn't enumerate reinforceList,
				// which RemoveReinforce mutates.
				foreach (EmbassyReinforceVO vo in reinforceList)
				{
					jobIdList.Add(vo.job_id);
				}
				foreach(long i in jobIdList){
					OnRecallAllHandle(i);
				}				
			}
		},null,string.Empty,NGUIText.Alignment.Center);
		
	}
	public void OnReCall(long JobID){
		if(OnRecallAllHandle != null){
			OnRecallAllHandle(JobID);
		}
	}
	public void UpdateData(List<EmbassyReinforceVO> list){
		reinforceList = list;
		UpdateScrollView();
	}
	//抛回来一个回援id 在这里移除
	public void RemoveReinforce(long jobID){
		int removeIndex = reinforceList.FindIndex(F =>{ return F.job_id ==jobID; });
		if(removeIndex >= 0){
			reinforceList.RemoveAt(removeIndex);
		}
		scrollView.ResetPosition();
		UpdateScrollView();
	}
	//创建UI
	public void UpdateScrollView(){
		// Existing items are reused and cha is item count minus record count. With 5 items and 3
		// records, cha is 2: the first 3 are refreshed and the item at index 3 is destroyed twice
		// as later ones shift down.
		int cha=itemList.Count -reinforceList.Count;
		if(cha==0){
			for(int i=0;i<itemList.Count;i++){
				itemList[i].UpdateData(reinforceList[i]);
			}		
		}else if(cha>0){//需要删除的
			int count=0;		
			for(count=0;count<reinforceList.Count;count++){
				itemList[count].UpdateData(reinforceList[count]);
			}
			for(int i=itemList.Count-1;i>=count;i--){
				Destroy(itemList[count].gameObject);
				itemList.RemoveAt(count);
			}			
		}else{//可能需要增加 
			int count=0;				
			for(count =0;count <reinforceList.Count;count++){
				if(count <itemList.Count){
					//只替换数据不替换数据
					itemList[count].UpdateData(reinforceList[count]); 
				}else{
					//增加数据
					EmbassyViewItem item = (EmbassyViewItem)Instantiate(embassyItemPrefab);
					// New items get SetData rather than UpdateData, so their troop grid is built
					// when first expanded; adjusPosition below places them.
					item.transform.parent = scrollView.transform;
					item.transform.localScale = Vector3.one;
					item.SetData(reinforceList[count]);
					itemList.Add(item);
				}
			}
		}
		UpdateTip();
		UpdateLabel();
		adjusPosition();
		shadow.UpdateShadow();
	}

	private void adjusPosition(){
		int x_temp0=0;//计算左侧的宽度
		int x_temp1=0;//计算右侧的宽度
		// Even indices fill the left column at x 0, odd ones the right column at CELL_WIDTH; each
		// column keeps its own running y, lowered by each item's getPosition.
		for(int i=0;i<itemList.Count;i++){
			if(i%2==0){
				itemList[i].transform .localPosition=new Vector3(i%2*itemList[i].CELL_WIDTH, x_temp0, 0);
				x_temp0-=itemList[i].getPosition();
			}else{
				itemList[i].transform .localPosition=new Vector3(i%2*itemList[i].CELL_WIDTH, x_temp1, 0);	
				x_temp1-=itemList[i].getPosition();			
			}			
		}
		shadow.UpdateShadow();
	}
	/// <summary>
	/// 更新兵数量
	/// </summary>
	private void UpdateLabel(){
		lblTroopDesc.text=I18n.T ("embassy.troop.desc") + ": " +string.Format("{0}/{1}",reinforceNum.FormatWithComma(),total.FormatWithComma());
	}
	private void UpdateTip(){
		// An empty list shows the tip and hides the recall-all button and the scroll view.
		bool isHas = reinforceList.Count >0 ? true :false;
		lblTips.gameObject.SetActive(!isHas);
		sendBack.gameObject.SetActive(isHas);
		scrollView.gameObject.SetActive(isHas);
	}
	private int total{
		get{
			return (int)BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.EMBASSY,PropertyConstants.REINFORCE_TOTAL);
		}
	}
	private int reinforceNum{
		get{
			int num=0;
			foreach(EmbassyReinforceVO item in reinforceList){
				num += item.TroopNums;
			}
			return num;
		}
	}
	
}
