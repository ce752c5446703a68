/*
 * MapViewPointVO carries a list of view points. ExploreInfoVO adds player config and rewards to a
 * single one.
 */
using WelveLia;
using System.Collections.Generic;
namespace GKServer {
	public class MapViewPointVO:GKServerVO {
		public List<ApiMapViewPoint> views;
	}
	public class ExploreInfoVO:GKServerVO{
		public ApiPlayerConfig player_config;
		public ApiMapViewPoint explore_info;
		public ApiReceiveRewardsVO rewards;
	}
}
