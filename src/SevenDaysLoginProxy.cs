/*
 * Turns the seven-day login reward data from the server into a view model, broadcasts it, and
 * keeps a flag saying whether a reward can be claimed.
 */
using SELSAVIO.MVC;
using GKServer;
using System.Collections.Generic;
using GKView;

public class SevenDaysLoginProxy : Proxy
{
	public new const string NAME = "SevenDaysLoginProxy";
    public bool isSevenDaysLoginClaimed = false;
    public SevenDaysLoginProxy() : base(NAME)
	{

	}

	public override void OnRegister()
	{

	}
	public override void OnRemove()
	{

	}

	public static SevenDaysLoginProxy Instance
	{
		get { return (Facade.Instance.RetrieveProxy(NAME) as SevenDaysLoginProxy); }
	}

    public void Seed7Days(SevenDaysServerVO vo)
    {
        this.SendNotification(new SevenDaysNotification(this.Parse(vo)));
    }

    /// <summary>
    /// Copies the day and claim state and maps each server item to a view item. Parsing also sets
    /// the flag and sends "update_bigship_claimed_status", so Seed7Days sends that notification
    /// before the SevenDaysNotification.
    /// </summary>
    public SevenDaysViewVO Parse(SevenDaysServerVO vo)
    {
        SevenDaysViewVO result = new SevenDaysViewVO();
        result.day = vo.day;
        result.can_cliam = vo.can_cliam;
        result.list = new List<SevenDayItemVO>();
        foreach (SevenDaysItemVO item in vo.itemlist)
        {
            result.list.Add(new SevenDayItemVO()
            {
                item_count = item.count,
                item_id = item.id,
                type = item.type
            });
        }
        setSevenDaysLoginClaimed(vo.can_cliam);
        return result;
    }
    /// <summary>
    /// 设置玩家是否有可领取的七日登陆奖励，并通知更新大船领取状态
    /// </summary>
    /// <param name="can_cliam"></param>
    public void setSevenDaysLoginClaimed(int can_cliam)
    {
        // The flag is true only when can_cliam is exactly 1; 0 or any other value clears it.
        isSevenDaysLoginClaimed = (can_cliam == 1);
        this.SendNotification(new DefaultNotication("update_bigship_claimed_status"));
    }
}
