/*
 * Describes one map view point: an operation string, type, coordinates, radius, end time, owner
 * and hit points.
 */
namespace GKServer {
	public class ApiMapViewPoint {
		public string op;
		public int type;
		public int x;
		public int y;
		public int radius;
		public int end_time;
		public int player_id;
		public string player_name;
		public int hp;
	}
}
