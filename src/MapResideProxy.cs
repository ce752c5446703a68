/*
 * Registers with the facade under a fixed name and is found through a static lookup; it holds no
 * state and logs its name on removal.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using WelveLia;

using GKServer;

public class MapResideProxy: Proxy
{
	public const string NAME = "MapResideProxy";
	
	public MapResideProxy():base(NAME)
	{
	}
	
	public override void OnRegister()
	{
		
	}
	
	public override void OnRemove()
	{
		Debug.Log(NAME);
	}
	
	public static MapResideProxy Instance
	{
		get{return Facade.Instance.RetrieveProxy(NAME) as MapResideProxy;}
	}

}
