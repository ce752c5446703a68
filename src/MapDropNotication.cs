/*
 * Carries a jagged int array under a name the caller chooses, stored by reference.
 */
using SELSAVIO.MVC;

public class MapDropNotication : Notification
{
    public const string MAP_DROP = "map_drop";


    public int[][] drops;


    public MapDropNotication(string notiName, int[][] drops)
        : base(notiName)
    {
        this.drops = drops;
    }


}
