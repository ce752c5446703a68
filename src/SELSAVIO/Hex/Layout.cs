using System;
using UnityEngine;

namespace SELSAVIO.Hex
{
	/// <summary>
	/// Converts between hex cells and pixels. size is the hex radius on each axis; border widens the
	/// spacing between neighbouring centres by that much radius. Offset coordinates are odd-r.
	/// </summary>
	public class Layout
	{
		public static readonly Orientation pointy = new Orientation(Math.Sqrt(3.0), Math.Sqrt(3.0) / 2.0, 0.0, 3.0 / 2.0,
			Math.Sqrt(3.0) / 3.0, -1.0 / 3.0, 0.0, 2.0 / 3.0);

		public readonly Orientation orientation;
		public readonly Vector2 size;
		public readonly Vector2 origin;
		public readonly float border;

		public Layout(Orientation orientation, Vector2 size, Vector2 origin, float border)
		{
			this.orientation = orientation;
			this.size = size;
			this.origin = origin;
			this.border = border;
		}

		public Vector2 HexToPixel(Hex h)
		{
			Orientation m = orientation;
			double x = (m.f0 * h.q + m.f1 * h.r) * (size.x + border);
			double y = (m.f2 * h.q + m.f3 * h.r) * (size.y + border);
			return new Vector2((float)x + origin.x, (float)y + origin.y);
		}

		public Vector2 OffsetToPixel(int col, int row)
		{
			return HexToPixel(new OffsetCoord(col, row).RoffsetToCube(-1));
		}

		public FractionalHex PixelToHex(Vector2 p)
		{
			Orientation m = orientation;
			double px = (p.x - origin.x) / (size.x + border);
			double py = (p.y - origin.y) / (size.y + border);
			double q = m.b0 * px + m.b1 * py;
			double r = m.b2 * px + m.b3 * py;
			return new FractionalHex(q, r, -q - r);
		}
	}
}
