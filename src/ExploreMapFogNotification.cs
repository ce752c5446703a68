/*
 * Carries three ints, x, y and r, plus a rewards value object under the fixed explore_map_fog
 * name. All four are stored as given, with no range checks.
 */
using SELSAVIO.MVC;
using WelveLia;
using GKServer;

public class ExploreMapFogNotification : Notification
{
    public const string EXPLORE_MAP_FOG = "explore_map_fog";

    public int x;
    public int y;
    public int r;
    public ApiReceiveRewardsVO rewards;
    
    public ExploreMapFogNotification(int x,int y,int r,ApiReceiveRewardsVO vo)
        : base(EXPLORE_MAP_FOG)
    {
        this.x = x;
        this.y = y;
        this.r = r;
        rewards = vo;
    }
}
