/*
 * Pairs an odd-row offset coordinate (x column, y row) with its cube hex equivalent, which the
 * constructor computes once. Distance and arithmetic use the cube form, while equality and hashing
 * use only x and y. Sums and differences are worked out in cube space and converted back to offset
 * form.
 */
using SELSAVIO.Hex;

public struct MapCoord
{
	private const int OddOffset = -1;

	public readonly int x;
	public readonly int y;
	private Hex hex;

	public MapCoord(int x, int y) {
		this.x = x;
		this.y = y;
		hex = new OffsetCoord(x, y).RoffsetToCube(OddOffset);
	}

	public Hex HexCoord {
		get {
			return hex;
		}
	}

	public static MapCoord zero {
		get {
			return new MapCoord(0, 0);
		}
	}

	public int Distance(MapCoord mapCoord) {
		return hex.Distance(mapCoord.hex);
	}

	public static bool operator ==(MapCoord lhs, MapCoord rhs) {
		return lhs.x == rhs.x && lhs.y == rhs.y;
	}

	public static bool operator !=(MapCoord lhs, MapCoord rhs) {
		return !(lhs == rhs);
	}

	public override bool Equals(object obj) {
		return obj is MapCoord && this == (MapCoord)obj;
	}

	public override int GetHashCode() {
		// The low 16 bits of x are combined with y shifted left by 16; for example (3,2) gives 3 |
		// 131072 = 131075.
		return (this.x & 0xFFFF) | (this.y << 16);
	}

	public override string ToString () {
		return string.Format ("({0},{1})", x, y);
	}

	#region 加减
	/// <summary>
	/// Adding component by component in cube space, then converting back, gives correct results
	/// whatever the row parity of either operand.
	/// </summary>
	public static MapCoord operator + (MapCoord a, MapCoord b)
	{
		Hex h = new Hex (a.hex.q + b.hex.q, a.hex.r + b.hex.r, a.hex.s + b.hex.s);
		OffsetCoord o = OffsetCoord.RoffsetFromCube (OddOffset, h);
		return new MapCoord (o.col, o.row);
	}

	public static MapCoord operator - (MapCoord a, MapCoord b)
	{
		Hex h = new Hex (a.hex.q - b.hex.q, a.hex.r - b.hex.r, a.hex.s - b.hex.s);
		OffsetCoord o = OffsetCoord.RoffsetFromCube (OddOffset, h);
		return new MapCoord (o.col, o.row);
	}
	#endregion
}
