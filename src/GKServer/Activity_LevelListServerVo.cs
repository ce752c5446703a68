/*
 * Wraps a list of Activity_LevelServerVo entries as one response payload.
 */
using System.Collections.Generic;
namespace GKServer {
    public class Activity_LevelListServerVo:GKServerVO {
		public List<Activity_LevelServerVo> achievement_list;
    }
}
