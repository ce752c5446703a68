/*
 * Carries an alliance id and its new description under a fixed name whose string value is the
 * class name itself.
 */
using SELSAVIO.MVC;

public class AllianceDescNotification : Notification
{
    public const string CHANGE_ALLIANCE_DESC = "AllianceDescNotification";
    public long allianceid;
    public string desc;

    public AllianceDescNotification(long allianceid, string desc)
        : base(CHANGE_ALLIANCE_DESC)
    {
        this.allianceid = allianceid;
        this.desc = desc;
    }
}
