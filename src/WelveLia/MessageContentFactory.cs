/*
 * Maps a numeric message type to the MessageContentVO subclass that parses and displays it, and
 * returns null when no branch matches. Several types share a class: personal and alliance-publish
 * messages both become PrivateContent, and both tower types become MapTowerContent.
 */
namespace WelveLia
{
    public class MessageContentFactory
    {
        public MessageContentFactory()
        {
        }

        static public MessageContentVO Create(long type)
        {
            // Branches are tested top to bottom and the first match wins. The numeric 0-to-4 range
            // is tested last, so a named constant that happens to fall in that range is claimed by
            // its own branch first. Any type matching nothing, such as a negative one, leaves
            // msgCon null.
            MessageContentVO msgCon = null;
            if((long)MESSAGE.MSG_REPORT_GATHER == type)
            {
                msgCon = new GatheringContent();
            }
            else if((long)MESSAGE.MSG_REPORT_MONSTER == type)
            {
                msgCon = new MonsterContent();
            }
            else if ((long)MESSAGE.MSG_REPORT_OCCUPY == type)
            {
                msgCon = new ResideContent();
            }
            else if ((long)MESSAGE.MSG_REPORT_SCOUT == type)
            {
                msgCon = new ScoutContent();
            }
            else if ((long)MESSAGE.MSG_REPORT_BE_SCOUT == type)
            {
                msgCon = new BeScoutContent();
            }
            else if ((long)MESSAGE.MSG_PERSONAL == type)
            {
                msgCon = new PrivateContent();
            }
            else if ((long)MESSAGE.MSG_MASSACRE == type)
            {
                msgCon = new ReportContent();
            }
            else if ((long)MESSAGE.MSG_ALLIANCE_MAIL == type)
            {
                msgCon = new AllianceContent();
            }
            else if ((long)MESSAGE.MSG_ALLIANCE_PUBLISH == type)
            {
                msgCon = new PrivateContent();
            }
            else if ((long)MESSAGE.MSG_TRANSPORT == type)
            {
                msgCon = new TransportContent();
            }
            else if ((long)MESSAGE.MSG_RALLY_DISMISS == type)
            {
                msgCon = new RallyDismissContent();
            }
            else if ((long)MESSAGE.MSG_TOWER_ATTACKED == type || (long)MESSAGE.MSG_TOWER_DESTROYED == type)
            {
                msgCon = new MapTowerContent();
            }

            else if (type >= 0 && type <= 4)
            {
                msgCon = new NewsContent();
            }
            return msgCon;
        }
    }
}
