/*
 * Wraps one GKServer.ApiWatchTowerNotify object under the fixed UPDATE_WATCH_TOWER name.
 */
using UnityEngine;

public class WatchTowerNotification : SELSAVIO.MVC.Notification {

	public const string UPDATE_WATCH_TOWER = "update_watch_tower";
    public GKServer.ApiWatchTowerNotify watchtower_notify_attack;

    public WatchTowerNotification(GKServer.ApiWatchTowerNotify watchtower_notify_attack)
        : base(UPDATE_WATCH_TOWER)
	{
        this.watchtower_notify_attack = watchtower_notify_attack;
	}
}
