/*
 * Holds one login chest as received from the server and derives its timer and lock state from
 * Settings.ServerTime. Seed copies the server fields and schedules a push notification while the
 * chest is still counting down.
 */
using UnityEngine;
using System.Collections.Generic;
using WelveLia;
using GKServer;

public class LoginChestVO
{
    public long id;
    public int player_id;
    public int chest_type;
    public int chest_id;

    public int start_time;       //开启时间(自然年,一年内有效)
    public int end_time;         //领取时间(某一天)

    public int addupCount;     //累加次数
    public int maxCount;       //最大次数
    public int leftCount;     //剩余次数

    public List<ItemVO> rewards;

    public LoginChestVO()
    {
    }

    #region data
    public bool IsCanOpen
    {
        get 
        {
            // LeftTime is end_time minus Settings.ServerTime, so the chest opens once that reaches
            // zero. For example, end_time 1000 opens at server time 1000.
            return LeftTime <= 0;
        }
    }

    public bool IsLock
    {
        // The chest is locked once addupCount reaches maxCount.
        get { return maxCount <= addupCount; }
    }

    public int LeftTime
    {
        get { return end_time - Settings.ServerTime; }
    }

    public string ChestName
    {
        get { return ((LoginChestType)chest_type).ToString(); }
    }

    public void Seed(ApiLoginChestVO chest)
    {
        id = chest.id;
        player_id = chest.player_id;
        chest_type = chest.chest_type;
        chest_id = chest.chest_id;
        start_time = chest.start_time;
        end_time = chest.end_time;
        addupCount = chest.continu_count;
        maxCount = chest.max_count;
        // For example, max_count 7 with continu_count 3 leaves 4.
        leftCount = chest.max_count - chest.continu_count;
        
        if(LeftTime > 0){
            // A locked gold chest gets no timer notification, while other types always get one
            // while time is left.
            if(chest_type == (int)LoginChestType.gold){
                if(!IsLock){
                    PushNotificationProxy.Instance.AddLoginChestTimerNotification(LeftTime, chest_type);
                }
            }else{
                PushNotificationProxy.Instance.AddLoginChestTimerNotification(LeftTime, chest_type);
            }
        }
    }
    #endregion
}
