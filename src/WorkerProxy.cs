/*
 * Opens the quick window with speed-up item data that ItemProxy builds for the given worker; the
 * other members only handle proxy registration.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class WorkerProxy : Proxy
{
	public const string NAME = "WorkerProxy";
	
	public WorkerProxy () : base(WorkerProxy.NAME)
	{
	}

	public override void OnRegister ()
	{
		
	}

	public override void OnRemove ()
	{
		
	}
	
	public static WorkerProxy Instance 
	{
		get 
		{ 
			return Facade.Instance.RetrieveProxy(WorkerProxy.NAME) as WorkerProxy;
		}
	}

	public void SpeedUp(Worker worker)
	{
		QuickWindow.instance.Show("speedup_item_content",ItemProxy.Instance.getSpeedupItemData(worker));
	}
}
