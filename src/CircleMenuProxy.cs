/*
 * Sends notifications that show a menu list for an item at a screen position with an extra
 * parameter, or hide it again; the proxy holds no state.
 */
using UnityEngine;
using GKView;

public class CircleMenuProxy : SELSAVIO.MVC.Proxy {
	public new const string NAME="CircleMenuProxy";
	public CircleMenuProxy() : base(NAME)
    {
	}
		
    public override void OnRegister()
    {
    }
		
    public override void OnRemove()
    {
    }
		
	public static CircleMenuProxy Instance
    {
        get
        {
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as CircleMenuProxy;
        }
    }

	public void ShowMenu(MenuListItemVO itemvo,Vector3 pos,object param){
		SendNotification(new ShowMenuListNotification(itemvo,pos,param));
	}

	public void HideMenu()
	{
		SendNotification(new DefaultNotication("hideMenuListNotification"));
	}
}
