/*
 * Bundles a march subtype and a target map cell. The reinforce cap, rally time and target job id
 * default to 0, and isJumpToMap defaults to true.
 */
using System;
using WelveLia;
namespace GKView {
	public class MarchVO : GKViewVO
	{
		public MarchSubType marchType;
		
		public MapCellVO mapCell;
		
		public int reinforceMax;
		
		public int rallyTime;
		
		public Int64 targetJobId;
		
		public bool isJumpToMap;
		
		public MarchVO (MarchSubType marchType , MapCellVO mapCell,int reinforceMax = 0, int rallyTime = 0,Int64 targetJobId = 0L,bool isJumpToMap = true)
		{
			this.marchType = marchType;
			this.mapCell = mapCell;
			this.reinforceMax = reinforceMax;
			this.rallyTime = rallyTime;
			this.targetJobId = targetJobId;
			this.isJumpToMap = isJumpToMap;
		}
	}
}
