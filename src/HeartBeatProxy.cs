/*
 * Proxy subscribed to the BestHTTP heartbeat while it is registered. On each heartbeat it runs a
 * fixed sequence of periodic game checks, at most about once per second of Unity time.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;

public class HeartBeatProxy : Proxy, IHeartbeat {
    public const string NAME = "HeartBeatProxy";

    private float _lastHeartBeat = 0f;

    public HeartBeatProxy() : base(NAME) {
    }

    public override void OnRegister() {
        BestHTTP.HTTPManager.Heartbeats.Subscribe(this);
    }
    public override void OnRemove() {
        BestHTTP.HTTPManager.Heartbeats.Unsubscribe(this);
    }

    public static HeartBeatProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as HeartBeatProxy; } }

    /// <summary>
    /// Throttles with Time.time rather than the diff argument, which is unused. Because the last
    /// run starts at 0, the first pass happens once game time passes 1 second. The checks run in
    /// the listed order on every pass.
    /// </summary>
    public void OnHeartbeatUpdate(TimeSpan diff) {
        float delta = Time.time;
        if (Mathf.Abs(delta - _lastHeartBeat) > 1f)
        {
            CityProxy.Instance.CheckResources();
            MapProxy.Instance.UpdateMarchLines();
            CityProxy.Instance.CheckWorkers();
            BuffProxy.Instance.CheckWorkers();
            MonsterProxy.Instance.CheckMonsterProgress();
            CityProxy.Instance.CheckDefense();
            CastleFireProxy.Instance.checkDurability();
            SocketProxy.Instance.CheckNetSignal();
            ResetDataSystem.instance.CheckDataReset();
            RankProxy.Instance.HandleCountDown();
            MapFogProxy.Instance.UpdatePoint();
            MapFogProxy.Instance.UpdateExplorePoint();
            _lastHeartBeat = delta;
        } 
    }
}
