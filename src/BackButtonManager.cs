/*
 * Lives across scene loads and routes the Escape key once per frame. After Settings.InitDone it
 * sends a back-button notification that carries the quit step as a callback; before that it runs
 * the quit step directly. Two presses within three seconds kill the process. Start activates Play
 * Games and Helpshift.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Diagnostics;

//负责管理手机back button 管理
public class BackButtonManager: MonoBehaviour{
	
	public void Awake(){
		DontDestroyOnLoad(this);
		
	}
	
	public void Start(){
		// for google play game service
		GooglePlayGames.PlayGamesPlatform.Activate();
		HelpshiftProxy.Instance.initHelpshift();
	}	
	
			


	private bool isPressEscape = false;
	private int loadingEscapeCount = 0;
	private int loadingEscapeTime = 0;
	public void Update(){
		if(Settings.InitDone) {
			updateBackButton();
		} else {
			updateLoadingSceneBackButton();
		}
	}

	private void updateBackButton() {
		//如果是android_key_back, 就表示正常的点击返回按键
		if(Input.GetKeyUp(KeyCode.Escape))   
		{
			Facade.Instance.SendNotification(new BackButtonNotication("android_key_back", updateBackAgainQuit));	
		}
		// Clears the first press three seconds after it was made. A press that arrives in that
		// same frame is checked first, finds the count still 1 and the window passed, and does
		// nothing.
		if (this.loadingEscapeCount > 0 && Utils.UnixTimeStamp () - this.loadingEscapeTime >= 3) {
			this.loadingEscapeCount = 0;
		}
	}

	private void updateLoadingSceneBackButton() {
		if(Input.GetKeyUp(KeyCode.Escape))   
		{
			updateBackAgainQuit();
		}
		if (this.loadingEscapeCount > 0 && Utils.UnixTimeStamp () - this.loadingEscapeTime >= 3) {
			this.loadingEscapeCount = 0;
		}
	}

	private void updateBackAgainQuit(){
		// The first press records the time and shows a toast; a later press inside the window
		// terminates the process outright.
		if (this.loadingEscapeCount == 0) {
			this.loadingEscapeCount++;
			this.loadingEscapeTime = Utils.UnixTimeStamp ();
			NativeInvoke.NativeShowToast( I18n.T("common.back.again.quit"), 0 );//再次按返回键退出游戏。
		} else if (Utils.UnixTimeStamp() - this.loadingEscapeTime < 3) {
			Process.GetCurrentProcess().Kill();
		}
	}

	public void OnApplicationPause ( bool paused )
	{
		// Runs only on resume, not when pausing.
		if (!paused)
		{
			AndroidLocalNotification.ClearAllNotificationsInBar();
		}
	}
} 
