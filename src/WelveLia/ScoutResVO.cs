/*
 * Holds small scout report rows. ReinforcePlayer is filled by ScoutContent.GetReinforcePlayers,
 * where index is the entry's list position. ScoutRes pairs a resource's held and not-collected
 * amounts, with its type name and icon assigned after construction.
 */
namespace WelveLia
{
    public class ReinforcePlayer
    {
        public int index;
        public int player_id;
        public string player_name;
        public int player_level;
    }

	public class ScoutRes
	{
		public string resName;
		public int held;
		public int notCollect;
		public string typename { get; set;}
		public string resico { get; set;}

		public ScoutRes (string resName, int held, int notCollect)
		{
			this.resName = resName;
			this.held = held;
			this.notCollect = notCollect;
		}
	}
}
