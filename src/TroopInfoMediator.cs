/*
 * Mediator for the TroopInfo view. OnCreate expects a dictionary holding a "troops" list and an
 * "index" value and passes both to the view's SetData. It subscribes to no notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using SELSAVIO;

public class TroopInfoMediator : GKContentMediator
{
	public new const string NAME = "TroopInfoMediator";
	public TroopInfoMediator(object viewComponent) : base(NAME, viewComponent){}
	
	public override void OnRegister (){
		base.OnRegister ();

	}
	
	//生命周期
	public override void OnRemove(){
		base.OnRemove();
	}

	protected override void OnCreate (object data)
	{
		// A missing key throws. Convert.ToInt32 accepts either a boxed number or a numeric string
		// as the index.
		Dictionary<string, object> d = data as Dictionary<string, object>;
		List<WelveLia.TroopVO> troops = d["troops"] as List<WelveLia.TroopVO>;
		int index = Convert.ToInt32(d["index"]);
		this.TroopInfo.SetData(troops, index);
	}
	
	public override IDictionary<string, Action< INotification >> ListNotificationInterests()
	{
		Dictionary< string, Action< INotification > > infos = 
			new Dictionary< string, Action< INotification > >(); 
		
		return infos;
	}
	
	private TroopInfo TroopInfo{
		get { return ViewComponent as TroopInfo; }
	}
}
