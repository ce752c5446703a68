/*
 * Holds alliance-related data objects: a board comment whose permission and display-name logic
 * compare its alliance ids with the current player's state in PlayerProxy, two classes with only
 * an empty constructor, and a dynamic message record of text, time and type.
 */
namespace WelveLia
{
    public class AllianceComment
    {
        public int playerid;
        public long allianceid;
        public long from_allianceid;
        public string from_alliance_tag;
        public string playername;
        public string badge;
        public string content;
        public int sendtime;
        public bool IsInBlackList;
        public long id;

        public AllianceComment()
        {

        }
        /// <summary>
        /// 是否有拉黑他的权限
        /// </summary>
        public bool GetBlackPermission()
        {
            // Blacklisting is allowed only for a comment on the player's own alliance board that
            // comes from a different alliance, was not written by the player and is not already
            // blacklisted, and only when the player ranks above MEMBER.
            if (!IsInBlackList && allianceid == PlayerProxy.Instance.allianceID && from_allianceid != allianceid && playerid != PlayerProxy.Instance.playerId && PlayerProxy.Instance.alliancePos > (int)AlliancePosition.MEMBER)
            {
                return true;
            }
            return false;
        }
        public bool isShowBadge()
        {
            return from_allianceid != 0 ? true : false;
        }
        public string GetName()
        {
            if (from_allianceid == 0)
            {
                return playername;
            }
            else
            {
                // A from_allianceid of 0 means the writer has no alliance, so the bare name is
                // shown, matching isShowBadge. Otherwise the tag goes in parentheses before the
                // name, so tag TAG and name Ann give "(TAG)Ann".
                return string.Format("({0})", from_alliance_tag) + playername;
            }
        }
    }
    public class AllianceBlock 
    {

        public AllianceBlock()
        {

        }
    }
    public class AllianceInvite
    {

        public AllianceInvite()
        {

        }
    }
    public class AllianceDynamicMsgVO
    {

        public string msg;
        public int time;
        public int type;

        public AllianceDynamicMsgVO()
        {

        }
    }
}
