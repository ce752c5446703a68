/*
 * Holds one leaderboard row for a player or an alliance, with helpers that derive flags and a
 * display name from the raw fields.
 */
namespace WelveLia
{
    public class RankVO
    {
        public int player_id;
        public string player_name;
        public long score;
        public long alliance_id;
        public string alliance_name;
        public string alliance_tag;
        public int rank;
        public int rank_delta;
        public int is_new;
        public int avatar;
        public string badge;
        public int leader_id;
        public string leader_name;
        public int rankType;

        /// <summary>
        /// True only for a positive alliance_id.
        /// </summary>
        public bool in_alliance { get { return alliance_id > 0 ? true : false; } }
        /// <summary>
        /// rankType 5 and above counts as an alliance ranking.
        /// </summary>
        public bool is_alliance_rank { get { if (rankType < 5) return false ; return true; } }
        public string title_alliance_name
        {
            // If the tag is "ABC" and the name is "Knights", this gives "(ABC)Knights". A null or
            // empty tag returns the name alone.
            get
            {
                if (string.IsNullOrEmpty(alliance_tag))
                    return alliance_name;
                else
                    return "(" + alliance_tag + ")" + alliance_name;
            }
        }
    }

}
