using UnityEngine;

namespace SELSAVIO.Hex
{
	/// <summary>
	/// A column/row coordinate for rows of hexes where every other row is shifted half a cell; the
	/// offset is -1 when odd rows are shifted right (odd-r) and +1 when even rows are.
	/// </summary>
	public struct OffsetCoord
	{
		public readonly int col;
		public readonly int row;

		public OffsetCoord(int col, int row)
		{
			this.col = col;
			this.row = row;
		}

		public Hex RoffsetToCube(int offset)
		{
			int q = col - (row + offset * (row & 1)) / 2;
			return new Hex(q, row, -q - row);
		}

		public static OffsetCoord RoffsetFromCube(int offset, Hex h)
		{
			return new OffsetCoord(h.q + (h.r + offset * (h.r & 1)) / 2, h.r);
		}

		/// <summary>
		/// Cube q and r to odd-r column (x) and row (y).
		/// </summary>
		public static Vector2 CubeToOdd_r(int q, int r)
		{
			OffsetCoord o = RoffsetFromCube(-1, new Hex(q, r, -q - r));
			return new Vector2(o.col, o.row);
		}
	}
}
