/*
 * Mediator for MainGame. On register it subscribes to MainGame's load-complete and restart events.
 * When loading completes it shows the city or the map depending on first-time-experience state,
 * broadcasts "main_scene_loaded", and for players past FTE starts a chain of login popups. That
 * chain opens the seven-day reward dialog if it can be claimed, otherwise a week/month card dialog
 * or the payment dialog, chosen by card end times. The notifications it lists switch map, world
 * list and mini map, forward menu actions to MainGame.currentMenuList, and show system error
 * alerts.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;

using UnityEngine;


public class MainGameMediator : Mediator
{
	public new const string NAME = "MainGameMediator";
	public MainGameMediator(object viewComponent) : base(NAME, viewComponent)
	{
    }
	
    public override void OnRegister()
    {
        MainGame.LoadMainSceneComplete += LoadMainSceneComplete;
        MainGame.OnRestartGameHandler += OnRestartGame;
    }

    void LoadMainSceneComplete(object sender, EventArgs e)
    {
        // Unsubscribes first, so a later raise of the event does not repeat this setup.
        MainGame.LoadMainSceneComplete -= LoadMainSceneComplete;
        bool fteComplete = PlayerProxy.Instance.FTEComplete;
        // ShowChrome activates the city and hides the map. When FTE is not complete, the city is
        // hidden again and the map is shown, so a new player starts on the map.
        MainGame.ShowChrome();
        if (fteComplete)
        {
            MainGame.ShowCity();
        }
        else
        {
            MainGame.city.gameObject.SetActive(false);
            MainGame.map.gameObject.SetActive(true);
        }
        this.SendNotification(new DefaultNotication("main_scene_loaded"));
        if (fteComplete)
        {
            // "cityCommand" is sent only after FTE is complete, and always after
            // "main_scene_loaded".
            this.SendNotification(new DefaultNotication("cityCommand"));
        }
        // FTEComplete is read again here rather than reusing fteComplete, so if a handler of the
        // notifications above changes it, the newer value decides whether the popups open.
        if (PlayerProxy.Instance.FTEComplete)
        {
            ShowLoginDialog();
        }
    }


    /// <summary>
    /// open payment dialog 
    /// </summary>
    void OpenPaymentDialog()
    {
        // A non-empty cached IAP list opens the dialog at once. Otherwise the list is requested
        // and the dialog opens in the callback. Both paths stop the current tutorial task.
        if (PaymentProxy.Instance.iapList != null && PaymentProxy.Instance.iapList.Count > 0)
        {
            GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
			TutorialProxy mTu = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
			mTu.StopCurrentTask();
        }
        else
        {
            NetProxy.Instance.OnIapList(() =>
            {
                GKFrameManager.Instance.Show("paymentDialog", "iapview", null, "popbigwindow");
				
				TutorialProxy mTu = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
				mTu.StopCurrentTask();
            }, null);
        }
    }

    /// <summary>
    /// open month card dialog
    /// </summary>
    void OpenMonthCardDialog()
    {
        GKFrameManager.Instance.Show("weekmonthcardview_dialog", "weekmonthcardview_content", null, "popbigwindow");
        PaymentProxy.Instance.saveMonthCardShowPlayerPrefs();
		TutorialProxy mTu = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
		mTu.StopCurrentTask();
    }

    /// <summary>
    /// show login dialog
    /// </summary>
    void ShowLoginDialog()
    {
        // With no active card, meaning server time has reached both the weekly and monthly end
        // times, the payment dialog opens if the month card window was already shown, and the card
        // dialog opens if not. With an active card, for example server time 1000, weekly end 900
        // and monthly end 1200, the card dialog opens when isWeekMonthCardClaim is true and the
        // payment dialog otherwise.
        Action callback = () =>
        {
            int serverNowTime = Settings.ServerTime;
            if (serverNowTime >= PaymentProxy.Instance.weekly_card_end_time && serverNowTime >= PaymentProxy.Instance.monthly_card_end_time)
            {
                    if (PaymentProxy.Instance.isShowedMonthCardWindow() == true)
                    {
                        OpenPaymentDialog();//充值弹窗
                    }
                    else
                    {
                        OpenMonthCardDialog();//周月卡弹窗
                    }
            }
            else
            {
                if (PaymentProxy.Instance.isWeekMonthCardClaim() == true)
                {
                    OpenMonthCardDialog();//领取周月卡
                }
                else
                {
                    OpenPaymentDialog();//充值弹窗
                }
            }

        };


        NetProxy.Instance.OnGetCanClaimSevenDay((GKView.SevenDaysViewVO arg) =>
        {
            // A claimable seven-day reward takes precedence, and in that case the card and payment
            // callback does not run.
            if (arg.canClaim)
            {
                GKFrameManager.Instance.Show("sevendays_login_dialog", "sevendays_login_content", arg, "popwindow");
				TutorialProxy mTu = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
				mTu.StopCurrentTask();
            }
            else
            {
                MainGame.Instance.MainSceneLoadedCommandOnIapList();

                // If month card data is still not initialised, the choice of dialog waits for the
                // response to another OnIapList request.
                if (PaymentProxy.Instance.isMonthCardInited == true)
                {
                    callback();
                }
                else
                {
                    NetProxy.Instance.OnIapList(callback, null);
                }
            }
        });
    }

	

    public override void OnRemove()
	{
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// Keys must match the senders exactly, including case. "enterworldNotification" and
		// "exitworldnotification" differ in casing.
		Dictionary<string, Action<INotification>> map = new Dictionary<string, Action<INotification>>();
		map.Add("enterworldNotification", ShowWorldList);
		map.Add("exitworldnotification", HideWorldList);
		
		map.Add("enter_mini_map", ShowMiniMap);
		map.Add("exit_mini_map", HideMiniMap);
		
		map.Add("switchView", SwitchView);
		
		map.Add("ShowMenuListNotification", ShowMenuList);
		map.Add("UpdateMenuListTitleNotification", UpdateMenuListTitle);
		map.Add("UpdateMenuListPosNotification", UpdateMenuPos);
		map.Add("hideMenuListNotification", HideMenuList);
        map.Add("SYSTEM_ERROR_MSG", ShowSystemMsg);

		return map;
	}

    void OnRestartGame()
    {
        this.SendNotification(new DefaultNotication("restart_game"));
    }

    private void ShowSystemMsg(INotification obj)
    {
        GKSystemNotification notification = obj as GKSystemNotification;
        // System errors are ignored until startup loading has finished.
        if (Settings.InitDone == false)
        {
            return;
        }
        if (GKVersion.IsDev)
        {
            GKAlert.Show(notification.err, string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            // Debug.LogError also reaches MainGame.HandleLogCallback while that handler is
            // subscribed, which in dev builds shows an alert with the stack trace.
            Debug.LogError(notification.err);
        }
        else
        {
            GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.client.fatalerror", null), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
           
        }
        
    }
	private void ShowMiniMap(INotification obj)
	{		
		// The mini map hides both the map and the world list. HideMiniMap and HideWorldList both
		// bring the map back and hide the world list.
		MainGame.Instance.map.gameObject.SetActive(false);
		MainGame.Instance.worldList.gameObject.SetActive(false);
	}
	private void HideMiniMap(INotification obj)
	{
		MainGame.Instance.map.gameObject.SetActive(true);
		MainGame.Instance.worldList.gameObject.SetActive(false);
	}
	private void ShowWorldList(INotification obj)
	{
		MainGame.Instance.map.gameObject.SetActive(false);
		MainGame.Instance.worldList.gameObject.SetActive(true);
	}
	private void HideWorldList(INotification obj)
	{
		MainGame.Instance.map.gameObject.SetActive(true);
		MainGame.Instance.worldList.gameObject.SetActive(false);
	}
	
	private void ShowMenuList(INotification obj)
	{
		ShowMenuListNotification n_showMenuList  = obj as ShowMenuListNotification;
		MainGame.currentMenuList.ShowMenu(n_showMenuList.itemVO, n_showMenuList.pos, n_showMenuList.obj);
	}
	private void UpdateMenuListTitle(INotification obj)
	{
	}
		
	private void UpdateMenuPos(INotification obj)
	{
		UpdateMenuListPosNotification  n_updateMenuPos = obj as UpdateMenuListPosNotification;
		MainGame.currentMenuList.UpdateMenuListPos(n_updateMenuPos.pos, n_updateMenuPos.obj);
	}
	
	private void HideMenuList(INotification obj)
	{
		MainGame.currentMenuList.HideMenu();
	}
	
	private void SwitchView(INotification obj)
	{
		// In the city state the city's circle menu becomes the current menu list, and in every
		// other state the map's circle menu does.
		if(MainGame.state == SceneState.CitySene)
		{
			MainGame.ShowCity();
			MainGame.currentMenuList = MainGame.city.cityUI.circleMenu;
		}
		else
		{
			MainGame.ShowMap();
			MainGame.currentMenuList = MainGame.map.mapUI.circleMenu;
		}
		
		if(MainGame.worldList.gameObject.activeInHierarchy)
		{
			// This mediator handles the notification itself through HideWorldList, which shows the
			// map again.
			this.SendNotification(new WorldNotication("exitworldnotification"));
		}
	}
	
	/// <summary>
	/// Inside this class, MainGame refers to this property. Static members such as state and
	/// Instance still resolve through the type, because C# allows a property and its type to share
	/// a name.
	/// </summary>
	private MainGame MainGame
	{
		get
		{
			return this.ViewComponent as MainGame;
		}
	}
}
