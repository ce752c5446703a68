/*
 * Circular countdown for a worker: SetWorker restarts a once-per-second UpdateTime call that fills
 * the circle by the worker's percent, inverted when isRevert is set, and shows the time left.
 */
using SELSAVIO;
using UnityEngine;

using WelveLia;

public class WorkerCircle : MonoBehaviour
{
	public UILabel lblTime;
	public UISprite circle;
	public bool isRevert = false;
	
	Worker worker;
	
	public void SetWorker(Worker worker)
	{
		this.worker = worker;
		UpdateTime();
		if(IsInvoking("UpdateTime"))
		{
			CancelInvoke("UpdateTime"); 
		}
		
		InvokeRepeating("UpdateTime", 0, 1);	
	}

	void UpdateTime()
	{
		if(worker != null && worker.Lefttime > 0)
		{
			if(isRevert)
			{
				circle.fillAmount = 1 - worker.percent;
			}
			else
			{
				circle.fillAmount = worker.percent;
			}
			lblTime.text = Formatter.FormatTime(worker.Lefttime, false);
		}
		else
		{
			// When no worker is set or no time remains, the repeat stops and the circle hides
			// itself.
			CancelInvoke("UpdateTime");
			gameObject.SetActive(false);
		}
	}
}
