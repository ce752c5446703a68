/*
 * Lists the players at a map spot and indexes their troop details by player id.
 */
using System.Collections.Generic;
using WelveLia;
using SELSAVIO.I18N;
namespace GKView {
	public class MapResideVO : GKViewVO {
		public List<PlayerVO> players = new List<PlayerVO>();
		public Dictionary<int, MapTroopInfo> troopDic = new Dictionary<int, MapTroopInfo>();

		public MapTroopInfo GetTroopInfoByPlayerId (int playerId) {
			// Returns null for a player with no entry instead of throwing.
			return this.troopDic.ContainsKey (playerId) ? this.troopDic [playerId] : null;
		}

		public class MapTroopInfo {
			public int playerId;
			public	 string loadname;
			public int totalTroops;
			public List<TroopVO> troops;

			/// <summary>
			/// The player name is stored in loadname, and the troop list is kept by reference, not
			/// copied.
			/// </summary>
			public MapTroopInfo (int playerId, string playerName, int totalTroops, List<TroopVO> troops) {
				this.playerId = playerId;
				this.loadname = playerName;
                this.totalTroops = totalTroops;
				this.troops = troops;
			}
		}
	}
}
