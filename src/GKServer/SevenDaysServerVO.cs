/*
 * SevenDaysServerVO lists reward items of type, id and count, together with day and can_cliam
 * integers. SevenDaysClaimServerVo returns the received rewards.
 */
using WelveLia;
using System.Collections.Generic;
namespace GKServer {
	public class SevenDaysItemVO:GKServerVO {
		public int type;
		public int id;
		public int count;
	}
	public class SevenDaysServerVO:GKServerVO {
		public List<SevenDaysItemVO> itemlist;
		public int day;
		public int can_cliam;
	}
	public class SevenDaysClaimServerVo:GKServerVO {
		public ApiReceiveRewardsVO rewards;
	}
}
