/*
 * Carries either a list of map cells or a single cell under a caller-chosen name; each constructor
 * fills only one of these fields.
 */
using System.Collections.Generic;
using WelveLia;

public class UpdateMapNotication : SELSAVIO.MVC.Notification
{
    public const string UPDATE_MAP_DATA = "update_map_data";
    public const string UPDATE_MAP_MONSTER = "update_map_monster";
    public const string UPDATE_MARCHANT_STATUS = "update_merchant_status";
    public List<MapCellVO> updateList;
    public MapCellVO mapCell;
    /// <summary>
    /// With only a name, this overload runs and updateList stays null.
    /// </summary>
    public UpdateMapNotication(string notiName, List<MapCellVO> updateList = null)
        : base(notiName)
    {
        this.updateList = updateList;
    }

    public UpdateMapNotication(string notiName, MapCellVO mapcell) : base(notiName)
    {
        this.mapCell = mapcell;
    }
}
