/// <summary>
/// Holds a troop count and an icon string for one reinforcing troop entry.
/// </summary>
public class EmbassyReinforceTroopVO : WelveLiaVO
{
    public int troopNum;
    public string ico;
}
