/*
 * Holds activity points, the player's own points, a 64-bit key and a list of point thresholds. It
 * has no logic.
 */
using System;
using System.Collections.Generic;
namespace GKServer {
    public class ActivityExtServerVO:GKServerVO {
        public int point;
		public int self_point;
		public Int64 key_id;
		public List<int> req_point;
	}
}
