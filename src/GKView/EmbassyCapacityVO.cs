/*
 * Capacity snapshot of one embassy at a map position, with the remaining room derived from the two
 * counts.
 */
using System;

namespace GKView {
	public class EmbassyCapacityVO
	{
		public int totalCapacity;
		public int usedCapacity;
		public int x;
		public int y;
		public Int64 cityId;
		public EmbassyCapacityVO (int total,int used,int x,int y,Int64 cityId)
		{
			this.totalCapacity = total;
			this.usedCapacity = used;
			this.x = x;
			this.y = y;
			this.cityId = cityId;
		}
		
		/// <summary>
		/// Total 10 and used 7 give 3; the result goes negative if used exceeds total.
		/// </summary>
		public int leftCapacity {
			get {return totalCapacity - usedCapacity;}
		}
	}
}
