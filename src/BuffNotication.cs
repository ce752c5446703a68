/*
 * Carries one buff value object under a name the caller chooses; BUFF_ITEM_CHANGE is the only
 * constant provided.
 */
using SELSAVIO.MVC;
using GKServer;

public class BuffNotication : Notification
{
    public const string BUFF_ITEM_CHANGE = "buff_item_change";
    public ApiBuffVO item;

    public BuffNotication(string notiName, ApiBuffVO item)
        : base(notiName)
    {
        this.item = item;
    }
}
