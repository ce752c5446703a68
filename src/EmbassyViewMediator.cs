/*
 * Connects EmbassyView to the network. On creation it initialises the view and requests the
 * reinforcement list, then feeds notification payloads into the view. While registered, the view's
 * recall event is hooked and turns each job id into a march recall call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class EmbassyViewMediator : GKContentMediator {
	public new const string NAME = "EmbassyViewMediator";
	
	public EmbassyViewMediator (object viewComponent) : base(NAME, viewComponent)
	{

	}
	
	public EmbassyView EmbassyView{
		get{
			return ViewComponent as EmbassyView;
		}
	}
	
	public override void  OnRegister ()
	{
		base.OnRegister();
		// Paired with the removal in OnRemove so a removed mediator no longer sends recalls.
		this.EmbassyView.OnRecallAllHandle +=OnRecallReinForce;
	}
	public override void  OnRemove ()
	{
		base.OnRemove();
		this.EmbassyView.OnRecallAllHandle -=OnRecallReinForce;
	}
	protected override void OnCreate (object data)
	{
		this.EmbassyView.initData();
		RequestGetReinforceList();
	}
	private void OnRecallReinForce(long JobID){
		NetProxy.Instance.OnMarchCallBack(new WelveLia.Worker(){id=JobID},0,0,0,()=>{
		});
	}
	private void RequestGetReinforceList(){
		// Shows a masked list indicator on the scroll view's panel, then sends the request.
		NetIndicatorManager.Instance.ShowIndicator(13033,new NetIndicatorVO(){POS = INDICATOR_POS.LIST,Mask=true,trigger=EmbassyView.scrollView.panel.gameObject});
		NetProxy.Instance.RequestGetReinforceList();		
	}
	private void UpdateList(INotification noti){
		EmbassyNotification obj=noti as EmbassyNotification;
		this.EmbassyView.UpdateData(obj.reinforceList);
	}
	private void RemoveReinforce(INotification noti){
		EmbassyNotification obj=noti as EmbassyNotification;
		this.EmbassyView.RemoveReinforce(obj.JobID);
	}
	private void RequestData(INotification noti){
		RequestGetReinforceList();
	}
 	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests ()
	{
		// Maps notification names to handlers; list updates, single removals and refresh requests
		// all arrive through these.
		IDictionary<string, System.Action<INotification>> dict = new Dictionary<string, System.Action<INotification>> (){
			{ "UPDATE_REINFORCE_LIST",UpdateList},{"RECALL_PLAYER_REINFORCE",RemoveReinforce},{"REQUEST_REINFORCE_LIST",RequestData}
		};
		
		return dict;
	}
}
