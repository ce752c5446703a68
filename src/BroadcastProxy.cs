/*
 * Turns a broadcast key and argument dictionary into a BroadCastVO and posts it to views as a
 * ShowBroadcastNotication; the VO treats -1 as a missing coordinate or time.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class BroadcastProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "BroadcastProxy";

    public BroadcastProxy() : base(NAME) { }

    public override void OnRegister() { }
    public override void OnRemove() { }

    public static BroadcastProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as BroadcastProxy; }
    }

    public void ParseBroadcast(string key, Dictionary<string,object> args)
    {
        // -1 marks a value the args did not supply; unknown keys are ignored, and Convert.ToInt32
        // throws on values it cannot convert. For example, args {x: 12, y: 30} give coordinates
        // (12, 30) and leftTime -1, so HasCoord is true and HasLeftTime is false.
        var x = -1;
        var y = -1;
        var leftTime = -1;
        var content = string.Empty;

        foreach(var iter in args)
        {
            switch(iter.Key)
            {
                case "x": x = Convert.ToInt32(iter.Value); break;
                case "y": y = Convert.ToInt32(iter.Value); break;
                case "left_seconds": leftTime = Convert.ToInt32(iter.Value); break;
            }
        }

        // The key itself becomes the content; the args only supply coordinates and time.
        content = key;
        ShowBroadcast(new BroadCastVO(content, x, y, leftTime));
    }

    public void ShowBroadcast(BroadCastVO vo)
    {
        SendNotification(new ShowBroadcastNotication(vo));
    }
}

public class BroadCastVO
{
    public int x;
    public int y;
    public int leftTime;
    public string content;

    public BroadCastVO(string content, int x, int y, int leftTime)
    {
        this.content = content;
        this.x = x;
        this.y = y;
        this.leftTime = leftTime;
    }

    /// <summary>
    /// 广播显示时长（秒）
    /// </summary>
    /// <value>time</value>
    public int showTime {
        get {
            // Taken from the game config when it has this entry, otherwise 10.
            if (GDSManager.Instance.gameconfigGDS.ContainsKey (106001))
                return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[106001]);
            return 10;
        }
    }

    public bool HasCoord 
    {
        // Both coordinates must be non-negative, so 0 counts as a real coordinate.
        get { return x >= 0 && y >= 0; }
    }

    public bool HasLeftTime
    {
        get { return leftTime >= 0; }
    }
}
