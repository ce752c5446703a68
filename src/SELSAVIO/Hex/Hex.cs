namespace SELSAVIO.Hex
{
	/// <summary>
	/// A hex cell in cube coordinates, with q + r + s == 0.
	/// </summary>
	public struct Hex
	{
		public readonly int q;
		public readonly int r;
		public readonly int s;

		public Hex(int q, int r, int s)
		{
			this.q = q;
			this.r = r;
			this.s = s;
		}

		public static Hex operator -(Hex a, Hex b)
		{
			return new Hex(a.q - b.q, a.r - b.r, a.s - b.s);
		}

		/// <summary>
		/// Number of steps between the two cells.
		/// </summary>
		public int Distance(Hex b)
		{
			Hex d = this - b;
			return (System.Math.Abs(d.q) + System.Math.Abs(d.r) + System.Math.Abs(d.s)) / 2;
		}
	}
}
