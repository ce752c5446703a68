/*
 * Fog overlay for one cell. UpdateColor tints only after Show has stored cell data, so a layer
 * that was never shown ignores the call.
 */
using UnityEngine;
using WelveLia;

public class HexCellFogLayer : MonoBehaviour
{
	public MapFogObj tile;
	private MapCellVO vo;
	
	public void Show(MapCellVO vo)
	{
		gameObject.SetActive (true);
		this.vo = vo;
		tile.Show(vo,-1);
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void UpdateColor(Color color)
	{
		if (vo != null)
		{
			tile.tile.material.color = color;
		}
	}
}
