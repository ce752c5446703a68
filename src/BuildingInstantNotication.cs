/*
 * Carries a building value object under a name the caller chooses; BUILDING_INSTANT_FINISH is the
 * only name constant provided.
 */
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;


public class BuildingInstantNotication : Notification
{
    public const string BUILDING_INSTANT_FINISH = "BUILDING_INSTANT_FINISH";
    public BuildingVO building;
    public BuildingInstantNotication(string notiName,BuildingVO building)
        : base(notiName)
    {
        this.building = building;
    }
}
