/*
 * Turns a reside message's JSON into display values. ParseContent deserializes the content into
 * ResideJson, and every getter reads from that result, so ParseContent must run first. The summary
 * adds coordinates to the translated title, while subTitle leaves them out.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using JsonFx.Json;

namespace WelveLia
{
	public class ResideContent : MessageContentVO
	{
        class ResideJson
        {
            public int x;
            public int y;
            public int troops_total;
            public Dictionary<string, int> troops;
            public int done_time;
        }
	
		private ResideJson details;

		public override string msgIco {
			get { return "Textures/msg/ico/ico_mail_occpy"; }
		}

		public override string SummaryTitle {
			get { return I18n.T("dialogs.message.residetitle"); }
		}

		public override string summary {
			get { return getSubTitle (); }
		}

        public string subTitle { get { return getSubTitle(false); } }

        private string getSubTitle(bool haveCoord = true)
        {
            // haveCoord defaults to true, so summary gets " X:{x} Y:{y}" appended, while subTitle
            // passes false and gets an empty suffix.
            string format = haveCoord ? string.Format(" X:{0} Y:{1}", x, y) : string.Empty;
            return I18n.T("common.residetitle") + format;
        }

		public int x{
			get{
				return details.x;
			}
		}
		
		public int y{
			get{
				return details.y;
			}
		}
		public string troopcount {
			get {
				return details.troops_total.ToString ();
			}
		}

		private List<TroopVO> _troops;
		public List<TroopVO> troops{
			// The list is built once and cached. Each string key is converted to an int type id,
			// and the matching TroopVO from TroopProxy gets its count set, so {"3":120} gives type
			// 3 with count 120. A non-numeric key makes Convert.ToInt32 throw a FormatException.
			get {
				if (_troops == null) {
					_troops = new List<TroopVO> ();
					foreach (var item in details.troops) {
						var type_id = Convert.ToInt32 (item.Key);
						var num = item.Value;
						var vo = TroopProxy.Instance.GetTroopVOById (type_id);
						vo.count = num;
						_troops.Add (vo);
					}
				}
				return _troops;
			}
		}

		protected override void ParseContent (string content)
		{
			details = JsonReader.Deserialize<ResideJson> (content);
		}
	}
}
