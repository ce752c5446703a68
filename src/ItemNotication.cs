/*
 * Carries an item under a name the caller chooses. The name-only form leaves item null, so
 * listeners must check for null.
 */
using SELSAVIO.MVC;
using WelveLia;

public class ItemNotication : Notification
{
    public const string PLAYER_ITEM_CHANGE = "player_item_change";
    public const string PLAYER_ITEM_NEW_POINT_CHANGE = "player_item_new_point_change";
    public const string MATERIAL_COMBINE_UPDATE = "material_combine_update";

    public ItemVO item;
    public ItemNotication(string notiName, ItemVO item)
        : base(notiName)
    {
        this.item = item;
    }

    public ItemNotication(string notiName)
        : base(notiName)
    {
        
    }

}
