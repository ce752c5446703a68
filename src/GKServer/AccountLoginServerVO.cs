/*
 * Plain public-field containers for account data, account info paired with player config, and ban
 * state. None of them has any behaviour.
 */
using WelveLia;
namespace GKServer {
	public class AccountsServerVO:GKServerVO {
		public int id;
		public int current_world;
		public int is_bind;
		public string mobile_id;
		public string org_mobile_id;
		public string ios_gamecenter_id;
		public string facebook_id;
		public string google_id;
		public string token;
	}
	
	public class AccountInfoServerVO:GKServerVO {
		public AccountsServerVO account;
		public ApiPlayerConfig player_config;
	}
	
	public class BanServerVO:GKServerVO {
		public int type;
		public int ornot;
		public int endtime;
	}
}
