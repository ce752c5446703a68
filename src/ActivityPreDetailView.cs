/// <summary>
/// Activity pre detail view.
/// 活动预告
/// </summary>
///
using UnityEngine;
using System;

[SELSAVIO.MVC.Register(typeof(ActivityPreDetailViewMediator))]
[ContentID("activity_pre_detail_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityPreDetailView : GKContent {

	public UILabel lblDesc;
	
	public UILabel lblTitle;
	
	public UILabel lblTime;
	
	public UITexture image;
	
	public GameObject indicator;

	public GKListViewShadow shadow;

	private string currentAssetName;

	//声明委托事件
	public event Action<string> OnClickHandler;
	
	void Awake()
	{
		//代理模式，获取item高度
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomItemHeight;
	}
	
	/// <summary>
	/// The description label is the only item, so its Y serves as both the top and the bottom
	/// position for the shadow.
	/// </summary>
	protected virtual float GetTopItemY()
	{
		return lblDesc.transform.localPosition.y;
	}
	
	protected virtual float GetBottomItemY()
	{
		return lblDesc.transform.localPosition.y;
	}
	
	protected virtual float GetBottomItemHeight()
	{
		// The height comes from the label's BoxCollider, so the label needs one that is sized to
		// its text.
		return lblDesc.GetComponent<BoxCollider>().size.y;
	}

	//处理链接点击事件
	public void OnClick()
	{
		// This reads the link under the last UI hit point; a click that misses a link gives an
		// empty result and is ignored.
		string str = lblDesc.GetUrlAtPosition (UICamera.lastHit.point);
		if(!string.IsNullOrEmpty(str))
		{
			// The mediator subscribes to this event in OnRegister and unsubscribes in OnRemove.
			OnClickHandler(str);
		}
	}
	
	public void SetData(WelveLia.ActivityVO vo)
	{
		lblTitle.text = vo.activity_name;
        lblTime.text = SELSAVIO.I18N.I18n.T("event.duration.name", new System.Collections.Generic.Dictionary<string, object>() { { "start", Utils.formatterTimestampUTC(vo.start_time) }, { "end", Utils.formatterTimestampUTC(vo.end_time) } });
		lblDesc.text = vo.activity_desc;
		
		
		
		// With no asset name, the previous texture stays on the image and no indicator is shown.
		if(string.IsNullOrEmpty(vo.asset_name))
			return;
		
		// Show Indicator
		NetIndicatorManager.Instance.ShowIndicator("PreActivityIndicator", new NetIndicatorVO { trigger = indicator, POS = INDICATOR_POS.CUSTOM, Mask = true});

		string asseet_name = vo.asset_name;
		// Only the newest request is kept. For example, if asset A is requested and then B, and A
		// finishes last, A's callback returns before touching the texture.
		currentAssetName = asseet_name;
		ResourceManager.Instance.getBundleAssets(this,asseet_name, typeof(Texture2D), (result)=>{
			if(asseet_name != currentAssetName)
				return;
			if(null!=result){
				image.mainTexture = result as Texture2D;
			}
			// Only the newest request reaches this line, whether or not the texture loaded, so the
			// indicator is hidden once.
			NetIndicatorManager.Instance.HideIndicator("PreActivityIndicator");
		},string.Empty,false);
		
	}
}
