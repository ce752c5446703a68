/*
 * Holds an alliance's profile and fills it from server alliance info in Seed. Seed copies the
 * server fields and keeps the apply and comment counts unless real values are passed. It also
 * raises the player's own rank when the player leads the alliance. MAX_MEMBER_COUNT comes from a
 * game config entry, CanEditNotice checks the player's alliance position, and the rename costs are
 * fixed values.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using GKServer;
namespace WelveLia
{
    public class AllianceVO : WelveLiaVO
    {
        public const int NEED_CREATE_LEVEL = 5;
        public static int MAX_MEMBER_COUNT
        {
            get
            {
                // Read and converted on every access; a missing config key throws.
                return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[104007]);
            }
        }

        public long Id;
        public string Name;
        public string tag;
        public AllianceBadgeVO badge;
        public int founderId;
        public int leaderId;
        public int leaderAvatar;
        public string leaderName;
        public int MemberCount;
        public long Power;
        public string Language;
        public bool recruitment;
        public string desc;
        public string notice;
        public int icoID;

		public bool CanEditNotice
		{
			get 
			{
				AlliancePosition self = (AlliancePosition)(PlayerProxy.Instance.alliancePos);
				// Only the R4 and R5 positions may edit the notice.
				return self == AlliancePosition.R4 || self == AlliancePosition.R5;
			}
		}
        public int create_time;
        public int status;
        public int apply_count;
        public int allianceFunds;
        public int comment_count;

        public int gift_exp;
        public int gift_level = 1;

        public int allianceGiftLevel
        {
            get
            {
                return gift_level;
            }
        }

		public int ChangeNameGold
		{
			get { return 500; }
		}
		
		public int ChangeTagGold
		{
			get { return 200; }
		}
		
		public int ChangeBadgeGold
		{
			get { return 1000; }
		}

        public AllianceVO()
        { }

		#region data parsing
		public void Seed(GKServer.AllianceInfoVO seedVO, int apply_count = -1, int comment_count = -1) {
			Id = seedVO.id;
			Name = seedVO.name;
			tag = seedVO.tag;
			badge = new AllianceBadgeVO(seedVO.icon);
			founderId = seedVO.founder_id;
			leaderId = seedVO.leader_id;
			leaderAvatar = seedVO.leader_avatar;
			leaderName = seedVO.leader_name;
			MemberCount = seedVO.member_count;
			Power = seedVO.alliance_power;
			Language = seedVO.language;
			// recruitment is true only when need_check is exactly 1.
			this.recruitment =  seedVO.need_check == 1;
			this.desc = seedVO.desc;
			this.notice = seedVO.notice;
			this.create_time = seedVO.create_time;
			this.status = seedVO.status;
            this.allianceFunds = seedVO.alliance_point;
			// -1 means "keep the current value", so a refresh that carries no counts leaves the
			// stored ones untouched.
			if (apply_count != -1) {
				this.apply_count = apply_count;
			}
			
			if (comment_count != -1) {
				this.comment_count = comment_count;
			}

            this.gift_exp = seedVO.gift_exp;
            this.gift_level = seedVO.gift_level;

			// If the player leads this alliance their position is forced to R5, the leader rank.
			if (leaderId == PlayerProxy.Instance.playerId) {
				PlayerProxy.Instance.playerVO.alliancePos = (int)AlliancePosition.R5;
			}
		}
		#endregion

		/// <summary>
		/// Keys are minutes; 8*60 is 480, which maps to the "8 Hours" label.
		/// </summary>
		public static Dictionary<int,string> rallyTimeMaping = new Dictionary<int, string>()
		{
			{5 , "5 min"},
			{10 , "10 min"},
			{30 , "30 min"},
			{60 , "60 min"},
			{8*60 , "8 Hours"}
		};
    }
}
