/*
 * Carries a worker object under a caller-chosen name.
 */
using UnityEngine;
using WelveLia;


public class WorkerNotication : SELSAVIO.MVC.Notification
{
    public const string WORKER_FINISH = "finishworker";
    public const string WORKER_CANCEL = "cancelWorker";
	/// <summary>
	/// This is static rather than const, so unlike the two constants above it cannot be a switch
	/// case label.
	/// </summary>
	public static string WORKER_REACH_ENDTIME = "reachendtime";
	public Worker worker;
	public WorkerNotication(string notiName,Worker worker):base(notiName){
		this.worker = worker;
	}

}
