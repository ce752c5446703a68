/*
 * Gathering march view data whose remaining time and gathered amount are computed from the server
 * clock on every read.
 */
using System.Collections.Generic;
using WelveLia;

namespace GKView {
	public class MapGatherVO : GKViewVO {
		public int load;
		public int total;
		public int speed;
		public int buff;
		public int start_time;
		public int end_time;
		public int totalTroops;
		public string resSpriteName;
		public List<TroopVO> troops;
		public int res_amount;
		public int res_amount_got;
		public int res_amount_total;

		public int leftTime {
			// Negative once end_time has passed.
			get{ return this.end_time - Settings.ServerTime;}
		}

		public int haveGethed {get{
				// Adds the stored amount to what MarchProxy.GetGethed returns for this speed and
				// start_time.
				return this.res_amount_got + MarchProxy.Instance.GetGethed(speed,start_time);
			}
		}
		
		public int totalRes{
			get {
				return total;
			}
		}
	}
}
