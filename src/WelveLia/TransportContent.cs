/*
 * Turns a resource transport message's JSON into display values. ParseContent deserializes the
 * content into TransportJson, whose s_ fields describe the sender and r_ fields the receiver.
 * IsSender compares the sender with the local player from PlayerProxy. summary, playerIco and
 * playerName use that check to show the other party. Every getter reads details, so ParseContent
 * must run first.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using JsonFx.Json;

namespace WelveLia
{
	public class TransportContent : MessageContentVO
	{
		private class TransportJson
		{
			public int sender_id;
			public string s_name;
			public int s_avatar;
			public long s_alliance_id;
			public string s_alliance_tag;
			public int receiver_id;
			public string r_name;
			public int r_avatar;
			public long r_alliance_id;
			public string r_alliance_tag;
			public int x;
			public int y;
			public int food;
			public int wood;
			public int stone;
			public int ore;
			public int done_time;
		}

		private TransportJson details;

		public override string msgIco
		{
			get { return "Textures/msg/ico/ico_mail_gether"; }
		}

		public override string SummaryTitle
		{
			get { return title; }
		}

		public override string summary
		{
			get
			{
				// The sender sees the receiver's bracketed name under the "reinforceto" key.
				// Everyone else sees the sender's bracketed name under the "reinforcefrom" key.
				Dictionary<string, object> dict = new Dictionary< string, object>();
				if(IsSender)
				{
					dict["player"] = Utils.AddBrackets(details.r_alliance_tag,details.r_name);
					return I18n.T ("message.summary.reinforceto.title",dict);
				}
				dict["player"] = Utils.AddBrackets(details.s_alliance_tag,details.s_name);
				return I18n.T ("message.summary.reinforcefrom.title",dict);
			}
		}

		public bool IsSender
		{
			// A transport where the local player is the sender counts as sent even if that player
			// is also the receiver.
			get { return details.sender_id == PlayerProxy.Instance.playerId; }
		}

		public override string title
		{
			get { return I18n.T ("common.resourcehelp"); }
			// The setter writes base.title, which this getter does not read back. The text comes
			// only from the fixed key, and SummaryTitle returns it too.
			set
			{
				base.title = value;
			}
		}

		public override string headbg
		{
			get { return "msg_2"; }
			// Works the same way as title: the getter always returns "msg_2", whatever was set.
			set
			{
				base.headbg = value;
			}
		}

		public ReportResourceVO wood
		{
			// Each read builds a new ReportResourceVO from the translated resource name and the
			// amount in the message.
			get { return new ReportResourceVO (I18n.T ("common.wood.name"), details.wood); }
		}

		public ReportResourceVO food
		{
			get { return new ReportResourceVO (I18n.T ("common.food.name"), details.food); }
		}

		public ReportResourceVO stone
		{
			get { return new ReportResourceVO (I18n.T ("common.stone.name"), details.stone); }
		}

		public ReportResourceVO ore
		{
			get { return new ReportResourceVO (I18n.T ("common.ore.name"), details.ore); }
		}

		/// <summary>
		/// The other party's avatar, as in the summary: the sender sees the receiver's.
		/// </summary>
		public string playerIco
		{
			get
			{
				if(details.sender_id == PlayerProxy.Instance.playerId)
				{
					return PlayerProxy.Instance.getIcoPath(details.r_avatar);
				}
				else
				{
					return PlayerProxy.Instance.getIcoPath(details.s_avatar);
				}
			}
		}
		public string playerName
		{
			get 
			{
				// Follows the same rule as playerIco: the sender sees the receiver's name, and
				// everyone else sees the sender's, each bracketed with that party's alliance tag
				// through Utils.AddBrackets.
				if(details.sender_id == PlayerProxy.Instance.playerId)
				{
					return Utils.AddBrackets(details.r_alliance_tag,details.r_name);
				}
				else
				{
					return Utils.AddBrackets(details.s_alliance_tag,details.s_name);
				}
			}
		}

		/// <summary>
		/// Passes done_time to Utils.FormatTime.
		/// </summary>
		public string formatTransportTime ()
		{
			return Utils.FormatTime (details.done_time);
		}

		protected override void ParseContent (string content)
		{
			details = JsonReader.Deserialize<TransportJson> (content);
		}
	}
}
