/*
 * Carries one city state value; the caller picks either the show or the hide watch-tower glow name
 * for this shared field.
 */
using SELSAVIO.MVC;

public class CityStateNotification : Notification
{
    public const string SHOW_WATCH_TOWER_GLOW = "show_watch_tower_glow";
    public const string HIDE_WATCH_TOWER_GLOW = "hide_watch_tower_glow";
    public CityStatesConstants cityState;

    public CityStateNotification(string notiName, CityStatesConstants state)
        : base(notiName)
    {
        this.cityState = state;
    }
}
