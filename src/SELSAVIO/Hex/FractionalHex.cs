using System;

namespace SELSAVIO.Hex
{
	/// <summary>
	/// A point in cube coordinates that need not be a cell centre.
	/// </summary>
	public struct FractionalHex
	{
		public readonly double q;
		public readonly double r;
		public readonly double s;

		public FractionalHex(double q, double r, double s)
		{
			this.q = q;
			this.r = r;
			this.s = s;
		}

		/// <summary>
		/// The cell containing the point: each component is rounded, and the one that moved most is
		/// rebuilt from the other two so the sum stays 0.
		/// </summary>
		public Hex HexRound()
		{
			int qi = (int)Math.Round(q);
			int ri = (int)Math.Round(r);
			int si = (int)Math.Round(s);
			double dq = Math.Abs(qi - q);
			double dr = Math.Abs(ri - r);
			double ds = Math.Abs(si - s);
			if (dq > dr && dq > ds)
			{
				qi = -ri - si;
			}
			else if (dr > ds)
			{
				ri = -qi - si;
			}
			else
			{
				si = -qi - ri;
			}
			return new Hex(qi, ri, si);
		}
	}
}
