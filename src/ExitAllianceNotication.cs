/*
 * Carries a player id under the fixed exitAllianceNotication name.
 */
using SELSAVIO.MVC;

public class ExitAllianceNotication : Notification
{
    public const string EXIT_ALLIANCE = "exitAllianceNotication";

    public int playerId;

    public ExitAllianceNotication(int playerId)
        : base(EXIT_ALLIANCE)
    {
        this.playerId = playerId;
    }
}
