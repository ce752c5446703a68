/*
 * Carries reinforcement data in three shapes. The parameterless form always uses
 * REQUEST_REINFORCE_LIST with no payload. The list form fills reinforceList, and the id form fills
 * JobID. Those last two take a name the caller chooses, such as UPDATE_REINFORCE_LIST or
 * RECALL_PLAYER_REINFORCE.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;

public class EmbassyNotification : Notification
{
    public const string UPDATE_REINFORCE_LIST = "UPDATE_REINFORCE_LIST";
    public const string RECALL_PLAYER_REINFORCE = "RECALL_PLAYER_REINFORCE";
    public const string REQUEST_REINFORCE_LIST = "REQUEST_REINFORCE_LIST";

    public List<EmbassyReinforceVO> reinforceList;

    public long JobID;

    public EmbassyNotification() : base(REQUEST_REINFORCE_LIST)
    {
    }

    public EmbassyNotification(string notiName, List<EmbassyReinforceVO> list)
        : base(notiName)
    {
        this.reinforceList = list;
    }

    public EmbassyNotification(string notiName, long id)
        : base(notiName)
    {
        this.JobID = id;
    }
}
