/*
 * Describes one game world from the server list: status codes, map bounds, port and maintenance
 * time. Display getters turn those codes into translated text. The eight neighbour fields start at
 * -1 until assigned.
 */
using SELSAVIO.I18N;

namespace WelveLia
{
    public class ServerVO
    {
        public int world_id;
        public string world_name;
        public int open_status;
        public int population;
        public int age;
        public string ip;
		public int port;
		public int x_min;
		public int y_min;
		public int x_max;
		public int y_max;
		public int maintenance_time;

		public int LEFT_TOP = -1;
		public int LEFT = -1;
		public int LEFT_BOTTOM = -1;
		public int RIGHT_TOP = -1;
		public int RIGHT_BOTTOM = -1;
		public int RIGHT = -1;
		public int TOP = -1;
		public int BOTTOM = -1;

        public string kingdomName
        {
            get
            {
                // A null or empty world_name falls back to "KingDom".
                return string.IsNullOrEmpty(world_name) ? "KingDom" : world_name;
            }
        }

        public string FormatAge
        {
            get
            {
                return age.ToString();
            }
        }

        public string OpenStatus
        {
            get
            {
                // Only 1 gives the public text. 0 and every other value give the protected text.
                string str = I18n.T("worldlist.protected");
                switch (open_status)
                {
                    case 0:
                        str = I18n.T("worldlist.protected");
                        break;
                    case 1:
                        str = I18n.T("worldlist.public");
                        break;
                }
				return str;
            }
        }

        public string populationStatus
        {
            get
            {
                // Values 0, 1 and 2 give low, medium and high, each wrapped in bracketed tags,
                // with 2 using a different opening tag. Any other value gives plain low with no
                // tags.
                string str = I18n.T("worldlist.low");
                switch (population)
                {
                    case 0:
                        str = "[fff843]" + I18n.T("worldlist.low") + "[FFF3DE]";
                        break;
                    case 1:
                        str = "[fff843]" + I18n.T("worldlist.medium") + "[FFF3DE]";
                        break;
                    case 2:
                        str = "[9d1e00]" + I18n.T("worldlist.high") + "[FFF3DE]";
                        break;
                }
                return str;
            }
        }
		public string Address 
		{ 
			get
			{
				return "ws://"+ NetAPI.GAME_SERVER_IP +":" + port + "/websocket";
			}
		}

		/// <summary>
		/// Passes maintenance_time to Utils.isMaintance.
		/// </summary>
		public bool IsMaintenance{ get { return Utils.isMaintance (maintenance_time); } }
    }
}
