/*
 * Shows one reinforcing player in the embassy list: name, icon, troop total and, when expanded, a
 * grid of troop cells with a recall button under it. Clicking toggles isOpen, rebuilds the grid,
 * sizes the background and places the button, then asks the parent list to lay out again through
 * adjusPosition. getPosition and getItemHeight tell the parent how much space the item takes in
 * either state.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class EmbassyViewItem : ViewListItem {
	public UILabel lblName;
	public UILabel lblTroopNum;
	public UILabel lblCallBtntext;

	public GameObject openSprite;
	public GameObject closeSprite;

	public UITexture ico;
	public UIButton recallBtn;

	public UIGrid grid;
	public UISprite gridBG;

	/// <summary>
	/// Prefab cloned for each troop cell; clones are named by their index so setGrid can find them
	/// again with FindChild.
	/// </summary>
	public EmbassyVIewLittleItem littleEmbassyItem;

	public GameObject extendGroup;

	public int CELL_WIDTH;
	public int CELL_HEIGHT;

	private bool isOpen;
	private EmbassyReinforceVO embassyVo;


	private int OFFSET_VALUE =20;//间距值

	public void SetData(EmbassyReinforceVO data){
		lblCallBtntext.text = I18n.T("embassy.send.back");
		embassyVo = data;
		refreshUI();
		setState();
	}
	//刷新UI
	private void refreshUI(){
		lblName.text = embassyVo.player_name;
		lblTroopNum.text = embassyVo.TroopNums.FormatWithComma();
		ico.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(embassyVo.player_icon));
	}
	//是否展开
	private void setState(){
		openSprite.SetActive(isOpen);
		closeSprite.SetActive(!isOpen);		
	}
	
	//点击列表
	public void OnClickItem(){
		isOpen = !isOpen;
		setState();
		extendGroup.SetActive(isOpen);
		if(isOpen){
			setGrid();
			setGridBG();
			setButton();
		}else{
			// Closing shrinks the background back to the 130 base height that setGridBG builds on.
			gridBG.height = 130;
		}
		// SendMessageUpwards looks for adjusPosition on this object and its ancestors, where
		// EmbassyView repositions every item.
		SendMessageUpwards("adjusPosition");
	}
	public void UpdateData(EmbassyReinforceVO data){
		embassyVo = data;
		refreshUI();
		// The grid is rebuilt even when closed so it is current when opened; background and button
		// are only resized while open.
		setGrid();
		if(isOpen){
			setGridBG();
			setButton();
		}
		SendMessageUpwards("adjusPosition");
	}
	//设置gird里的兵
	private void setGrid(){
		// Grows or shrinks the named children to match troops, then pads an odd count with one
		// blank cell so the two-per-row grid fills evenly; from no children, 3 troops give 4 cells
		// named 0 to 3.
		int cha=grid.transform.childCount - embassyVo.troops.Count;
		int count=0;
		if(cha==0){
			foreach(KeyValuePair<string, int> item in embassyVo.troops){
				Transform child=grid.transform.FindChild(count.ToString());
				child.GetComponent<EmbassyVIewLittleItem>().setData(item.Key,item.Value);
				count++;
			}			
		}else if(cha>0){//需要删除的
			foreach(KeyValuePair<string, int> item in embassyVo.troops){
				Transform child=grid.transform.FindChild(count.ToString());
				child.GetComponent<EmbassyVIewLittleItem>().setData(item.Key,item.Value);
				count++;
			}			
			if(embassyVo.troops.Count >0 &&embassyVo.troops.Count%2 == 1){//需要增加 
				Transform child=grid.transform.FindChild(count.ToString());
				child.GetComponent<EmbassyVIewLittleItem>().setData(string.Empty,0,true);
				count++;				
			}
			//剩下的都要删除
			for(int i=grid.transform.childCount-1;i >=count;i--){
				Transform child=grid.transform.FindChild(i.ToString());
				grid.RemoveChild(child);
				Destroy(child.gameObject);
			}			
		}else{//可能需要增加 
			foreach(KeyValuePair<string, int> item in embassyVo.troops){
				if(count < grid.transform.childCount){
					//只替换数据不替换数据
					Transform child=grid.transform.FindChild(count.ToString());
					child.GetComponent<EmbassyVIewLittleItem>().setData(item.Key,item.Value);
				}else{
					//增加数据
					EmbassyVIewLittleItem littleItem = (EmbassyVIewLittleItem)Instantiate(littleEmbassyItem);
					littleItem.name=count.ToString();
					grid.AddChild(littleItem.transform);
					littleItem.setData(item.Key,item.Value);

				}
				count++;		
			}
		}
		if(cha==0 || cha<0){
			if(embassyVo.troops.Count >0 &&	embassyVo.troops.Count%2 == 1){//需要增加 
				EmbassyVIewLittleItem littleItem = (EmbassyVIewLittleItem)Instantiate(littleEmbassyItem);
				littleItem.name=count.ToString();
				grid.AddChild(littleItem.transform);				
				littleItem.setData(string.Empty,0,true);				
			}
		}
		grid.Reposition();

	}
	//设置Grid的背景,仅在打开的时候进行记算
	private void setGridBG(){
		//130 取决于竖状按钮的高度，grid.cellHeight 取决于子节点的高度
		gridBG.height = 130 + Mathf.CeilToInt(embassyVo.troops.Count*0.5f) * System.Convert.ToInt32(grid.cellHeight);
		gridBG.height += (int)recallBtn.GetComponent<BoxCollider>().size.y +15;//加上按钮的高度
	}
	//设置按钮
	private void setButton(){
		// Places the button at the background height plus the background's vertical offset, less
		// 15, below the item's origin.
		int y  = gridBG.height +  Mathf.Abs((int)gridBG.gameObject.transform.localPosition.y)-15;
		recallBtn.gameObject.transform.localPosition = new Vector3(recallBtn.gameObject.transform.localPosition.x,-y,0);
	}
	private void setBoxCollider(){
		BoxCollider bxc=this.GetComponent<BoxCollider>();
		Vector3 center=bxc.center;
		Vector3 size=bxc.size;
		if(isOpen){
			size.y = gridBG.height;
			center.y=-size.y *0.5f;
		}else{
			size.y=CELL_HEIGHT - OFFSET_VALUE;
			center.y=-size.y*0.5f;
		}
		bxc.size=size;
		bxc.center=center;		
	}	
	//返回当前的jobId
	public long jobTag{
		// Returns -1 before SetData has given the item a record.
		get{
			if(embassyVo != null){
				return embassyVo.job_id;
			}
			return -1;
		}
	}
	//返回坐标所在位置
	public int getPosition(){
		if(isOpen){
			// Open items take the background height plus its offset plus OFFSET_VALUE of spacing;
			// closed ones take CELL_HEIGHT.
			return gridBG.height + Mathf.Abs((int)gridBG.gameObject.transform.localPosition.y)+ OFFSET_VALUE;
		}else{
			return CELL_HEIGHT;
		}
	}
	public int getItemHeight(){
		if(isOpen){
			return gridBG.height;
		}else{
			return CELL_HEIGHT;
		}
	}
	/// <summary>
	/// 点击召回，发送给Content处理
	/// </summary>
	public void OnRecall(){
		GKAlert.Show(I18n.T ("alert.notice.send.reinforce"), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, I18n.T ("common.confirm"), () => {
			// The callback given with the confirm label sends the job id up to
			// EmbassyView.OnReCall; this item itself changes nothing.
			SendMessageUpwards("OnReCall",embassyVo.job_id);
		},null,string.Empty,NGUIText.Alignment.Center);
	}
}
