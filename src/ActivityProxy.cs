/*
 * Turns server activity data into view objects, broadcasts each result as an ActivityNotification,
 * and tracks whether activities are active. SeedActivity copies the activity list and orders it,
 * and the payment seed methods build the payment detail and log objects. UpdateActivityState and
 * SetActivityAttr keep the shared AttrActive flag in step with the "activity_state" preference.
 * showHelpshiftRate counts calls to decide when to show the rating prompt, at most once per game
 * version.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using WelveLia;
using GKView;

public class ActivityProxy : SELSAVIO.MVC.Proxy 
{
    public const string NAME = "ActivityProxy";
	/// <summary>
	/// Static and shared by every reader. It is true unless the stored state is 1, and it is set
	/// only by the constructor and SetActivityAttr.
	/// </summary>
	public static bool AttrActive = false;

	//是否打开Helpshift评分
	private bool isHelpshiftRate = false;
	//已领取铜宝箱的次数
	public int BronzeChestCount = 0;

    public ActivityProxy() : base (NAME)
    {
		//初始化活動屬性
		if(!PlayerPrefs.HasKey("activity_state"))
		{
			// When no state has been stored yet, activities are treated as active.
			AttrActive = true;
		}
		else
		{
			AttrActive = PlayerPrefs.GetInt("activity_state") != 1 ? true : false;
		}
    }

    #region MVC
    public override void OnRegister ()
    {
    }
    
    public override void OnRemove ()
    {
    }
    #endregion

    public static ActivityProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as ActivityProxy; }
    }

    public void SeedActivity(List<ActivityServerVO> list)
    {
        if(list == null) return;
        ActivityVO vo = null;
        List<ActivityVO> listVO = new List<ActivityVO>();
        foreach (ActivityServerVO info in list)
        {
            vo = new ActivityVO();
            vo.event_id = info.event_id;
            vo.event_type = info.event_type;
            vo.event_floor = info.event_floor;
            vo.event_group = info.event_group;
            vo.asset_name = info.asset_name;
            vo.event_date = info.event_date;
            vo.show_time = info.show_time;
            vo.show_end_time = info.show_end_time;
            vo.start_time = info.start_time;
            vo.end_time = info.end_time;
            vo.access_leadboard = info.access_leadboard;
            vo.label = info.label;
            vo.order = info.event_order;
            
            // Without ext, id and the point fields keep the defaults of a new ActivityVO.
            if (info.ext != null)
            {
                vo.id = info.ext.key_id;
                vo.self_point = info.ext.self_point;
                vo.event_point = info.ext.point;
                vo.requirement = info.ext.req_point;
            }
            listVO.Add(vo);
        }
        // Sorts ascending by order, so orders 3, 1, 2 come out as 1, 2, 3.
        listVO.Sort((ActivityVO x, ActivityVO y) =>
        {
            return x.order - y.order;
        });
        SendNotification(new ActivityNotification(listVO));
    }

    public void SeedActivityPaymentData(Activity_PaymentDataServerVO list)
    {
        Activity_PaymentDataVO vo = new Activity_PaymentDataVO();
        foreach(Activity_PaymentDemandeServerVO info in list.demande)
        {
            vo.demande.Add(new Activity_PaymentDemandVO() {
                id = info.id,
                type = info.type,
                count = info.count,
                point = info.point
            });
        }
        foreach(Activity_PaymentAlliancePointServerVO info in list.alliance_list)
        {
            vo.alliance_points.Add(new Activity_PaymentAlliancePointVO()
            {
                order = info.order,
                player_id = info.player_id,
                player_name = info.player_name,
                point = info.point
            });
        }
        // Alliance points are listed ascending by their order field, the same way as SeedActivity.
        vo.alliance_points.Sort((Activity_PaymentAlliancePointVO x, Activity_PaymentAlliancePointVO y) =>
        {
            return x.order - y.order;
        });
        vo.order_reward = list.order_reward;
        vo.reward = list.reward;
        vo.id = list.id;

        SendNotification(new ActivityNotification(vo));
    }

    public void SeedActivityPaymentLog(List<Activity_PaymentLogServerVO> list)
    {
        if(list == null) return;
        Activity_PaymentLogListVO vo = new Activity_PaymentLogListVO();
        foreach (Activity_PaymentLogServerVO info in list)
        {
            Activity_PaymentLogVO logVO = new Activity_PaymentLogVO();
            logVO.event_date = info.event_date;
            logVO.id = info.id;
            logVO.start_time = info.start_time;
            logVO.end_time = info.end_time;
            List<Activity_PaymentPlayerServerVO> players = null;
            // Only the first ten leaderboard entries are kept. A leaderboard of 15 keeps indexes 0
            // to 9.
            if (info.leaderboard.Count > 10) {
                players = info.leaderboard.GetRange(0, 10);
            } else {
                players = info.leaderboard;
            }
            foreach(Activity_PaymentPlayerServerVO _info in players)
            {
                logVO.list.Add(new Activity_PaymentLogSubVO() {
                    order = _info.order,
                    p_id = _info.p_id,
                    name = _info.name,
                    items = _info.items,
                    alliance_tag = _info.tag
                });
            }
            vo.list.Add(logVO);
        }
        SendNotification(new ActivityNotification(vo));
    }
    
    public void UpdateActivityState(List<ActivityVO> list)
    {
        if(list == null) return;
        // Starts at 1 and drops to 0 at the first activity whose id key in PlayerPrefs is not 1.
        // An empty list leaves it at 1, so AttrActive becomes false.
        int activity_state = 1;
        foreach (ActivityVO vo in list)
        {
            if (PlayerPrefs.GetInt(vo.id.ToString()) != 1)
            {
                activity_state = 0;
                break;
            }
        }
        SetActivityAttr(activity_state);
    }
    
    public void SetActivityAttr(int attr)
    {
        PlayerPrefs.SetInt("activity_state", attr);
        // Any value other than 1, such as 0, makes AttrActive true.
        AttrActive = (attr == 1) ? false : true;
        
        SendNotification(new DefaultNotication("update_activity_state"));
    }

	/// <summary>
	/// 显示HelpshiftRate评分界面
	/// </summary>
	public int isOpenHelpshiftRate{
		// The key includes the game version, so a new version reads the default 0 and the prompt
		// can show again.
		get{ return PlayerPrefs.GetInt("HelpshiftRate_"+GKVersion.GAME_VERSION,0);	} 
		set{ PlayerPrefs.SetInt("HelpshiftRate_"+GKVersion.GAME_VERSION,value);	}
	}
	public void showHelpshiftRate(){
		// Nothing runs while isHelpshiftRate is false.
		if(!isHelpshiftRate)return;
		if(isOpenHelpshiftRate==0) {
			// The threshold comes from game config entry 104011, and a missing or zero value stops
			// any counting. With 3, the third call sets the flag and shows the prompt, and later
			// calls stop at the flag check.
			int counted=0;
			//若次數遊戲設定存在
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(104011)){
				counted=Convert.ToInt32(GDSManager.Instance.gameconfigGDS[104011]);
			}
			if(counted>0 && BronzeChestCount<counted){
				// BronzeChestCount lives only in this instance, so the count starts again from
				// zero on each new instance.
				BronzeChestCount++;
				if(BronzeChestCount>=counted){
					isOpenHelpshiftRate=1;
					HelpshiftProxy.Instance.showAlertToRateAppWithURL();//開啟Helpshift評分
				}
			}
		}
	}
}
