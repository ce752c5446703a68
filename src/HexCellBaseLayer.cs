/*
 * Ground-tile layer. Show activates it and hands the cell data to its tile; UpdateColor tints the
 * tile's material.
 */
using UnityEngine;

public class HexCellBaseLayer : MonoBehaviour
{
	public MapTileObj tile;

	public void Show(WelveLia.MapCellVO vo)
	{
		gameObject.SetActive (true);
		tile.Show(vo,-1);
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void UpdateColor(Color color)
	{
		tile.tile.material.color = color;
	}
}
