/*
 * Plain container of gathering numbers and the troops taking part, with no derived values.
 */
using System.Collections.Generic;
using WelveLia;
namespace GKView {
	public class GatherInfoVO :GKViewVO {
		public int load;
		public int total;
		public int speed;
		public int buff;
		public int haveGathed;
		public int totalResource;
		public int time;
		public List<TroopVO> troopList;
	}
}
