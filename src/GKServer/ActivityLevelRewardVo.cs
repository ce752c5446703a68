/*
 * Pairs a list of Activity_LevelServerVo entries with the rewards received, as a plain container.
 */
using System.Collections.Generic;
namespace GKServer {
	public class ActivityLevelRewardVo:GKServerVO {
		public List<Activity_LevelServerVo> achievement_list;
		public ApiReceiveRewardsVO rewards;
	}
}
