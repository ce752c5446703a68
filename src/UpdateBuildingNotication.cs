/*
 * Wraps one building object behind a read-only property, so the reference cannot be replaced after
 * construction.
 */
using UnityEngine;
using WelveLia;
public class UpdateBuildingNotication : SELSAVIO.MVC.Notification {

	public const string UPDATE_BUILDING = "UpdateBuildingNotication";
	private BuildingVO _buildVO;
	public UpdateBuildingNotication(BuildingVO buildVO):base(UPDATE_BUILDING)
	{
		this._buildVO = buildVO;
	}

	public BuildingVO BuildingVO
	{
		get
		{
			return this._buildVO;
		}
	}
}
