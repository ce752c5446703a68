/*
 * Holds one entry of aid, cval and status integers as a plain payload.
 */
namespace GKServer {
	public class Activity_LevelServerVo:GKServerVO {
		public int aid;
		public int cval;
		public int status;
	}
}
