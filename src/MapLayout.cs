/*
 * Converts between odd-row offset map coordinates and 2D or 3D positions using a pointy-top hex
 * layout, negating y in both directions.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.Hex;

public class MapLayout
{
	private Layout layout;

	public MapLayout(Vector2 tileSize, Vector2 origin, float tileBorder) {
		layout = new Layout(Layout.pointy, tileSize, origin, tileBorder);
	}

	/// <summary>
	/// Despite the q and r names, it yields offset coordinates row by row; (0,1,0,1) gives (0,0),
	/// (1,0), (0,1), (1,1).
	/// </summary>
	public static List<MapCoord> Rhombus (int minQ, int maxQ, int minR, int maxR) {
		var results = new List<MapCoord>();
		for (var r = minR; r <= maxR; r++) {
			for (var q = minQ; q <= maxQ; q++) {
				results.Add(new MapCoord(q, r));
			}
		}
		return results;
	}

	public Vector2 MapCoordToPixel(MapCoord coord) {
		Vector2 pos = layout.OffsetToPixel(coord.x, coord.y);
		return new Vector2(pos.x, - pos.y);
	}

	public Vector3 MapCoordToPixel(int x, int y) {
		Vector2 pos = MapCoordToPixel(new MapCoord(x, y));
		// The 2D y becomes z, which places the point on the ground plane at height 0.
		return new Vector3(pos.x, 0, pos.y);
	}

	public MapCoord PixelToMapCoord(Vector2 point) {
		// The pixel is rounded to the nearest hex before it is converted to odd-row offset form.
		Hex hex = layout.PixelToHex(new Vector2(point.x, -point.y)).HexRound();
		Vector2 xy = OffsetCoord.CubeToOdd_r(hex.q, hex.r);
		return new MapCoord((int)xy.x, (int)xy.y);
	}
}
