/*
 * Carries an alliance id and new notice text under the fixed change_alliance_notice name, and
 * stores both as given.
 */
using SELSAVIO.MVC;

public class AllianceNoticeNotification : Notification
{
    public const string CHANGE_ALLIANCE_NOTICE = "change_alliance_notice";
    public long allianceid;
    public string notice;

    public AllianceNoticeNotification(long allianceid, string notice)
        : base(CHANGE_ALLIANCE_NOTICE)
    {
        this.allianceid = allianceid;
        this.notice = notice;
    }
}
