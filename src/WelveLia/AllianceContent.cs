/*
 * Turns an alliance message's JSON content into localized titles, summaries and a description for
 * display. ParseContent deserializes the content into a private record. Each text property then
 * switches on that record's message_type to pick an I18n key for invite, reject or kick-out, and
 * any other type yields an empty string. The description fills in the sender name and the
 * bracketed alliance tag and name. The properties read details, which stays null until
 * ParseContent has run.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace WelveLia
{
	public class AllianceContent : MessageContentVO
	{
		/// <summary>
		/// Values of message_type in the parsed content; they select which text each property
		/// shows.
		/// </summary>
		public const int INVITE_TYPE = 9;
		public const int REJECT_TYPE = 10;
		public const int KICK_OUT_TYPE = 11;
		AllianceReportJson details;

		public AllianceContent()
		{
		}

		public override string SummaryTitle {
			get{
				int reportType = GetReportType ();
				string result = string.Empty;
				switch(reportType)
				{
				case INVITE_TYPE:
					result = I18n.T("message.invite.summarytile");
					break;
				case KICK_OUT_TYPE:
					result = I18n.T("message.quit.summarytitle");
					break;
				case REJECT_TYPE:
					result = I18n.T("message.reject.summarytitle");
					break;
				}
				return result;
			}
		}

		public override string summary {
			get{
				int reportType = GetReportType ();
				string result = string.Empty;
				switch(reportType)
				{
				case INVITE_TYPE:
					result = I18n.T("message.invite.summary");
					break;
				case KICK_OUT_TYPE:
					result = I18n.T("message.quit.summary");
					break;
				case REJECT_TYPE:
					result = I18n.T("message.reject.summary");
					break;
				}
				return result;
			}
		}

		/// <summary>
		/// The getter always mirrors summary, and the setter only forwards to the base, so a value
		/// assigned here is not what this getter returns.
		/// </summary>
		public override string title {
			get {
				return summary;
			}
			set{
				base.title = value;
			}
		}
		public string PlayerIco{
			get
			{
				// Passes avatar index 0 rather than a value from the parsed content.
				return PlayerProxy.Instance.getIcoPath(0); 
			}
		}
		public string desc{
			get{
				Dictionary<string, object> data = new Dictionary<string, object> ();
				data ["player"] = from_name;
				// The alliance placeholder is built from the tag and name through
				// Utils.AddBrackets.
				data ["alliance"] = Utils.AddBrackets(details.alliance_tag, details.alliance_name);
				int reportType = GetReportType ();
				string result = string.Empty;
				switch(reportType)
				{
				case INVITE_TYPE:
					result = I18n.T("message.invite.desc", data);
					break;
				case KICK_OUT_TYPE:
					result = I18n.T("message.quit.desc", data);
					break;
				case REJECT_TYPE:
					result = I18n.T("message.reject.desc", data);
					break;
				}
				return result;
			}
		}
		public bool haveButtons{
			get{
				// Buttons appear only for invite messages whose status is neither EXPIRE nor
				// NOMAL; an invite with EXPIRE status shows none.
				return (details.message_type == INVITE_TYPE && status != (int)ContentStatus.EXPIRE && status != (int)ContentStatus.NOMAL);
			}
		}

		public long allianceId{
			get{
				return details.alliance_id;
			}
		}

		public long invite_id{
			get{
				return details.invite_id;
			}
		}

		public long inviter_id{
			get{
				return details.inviter_id;
			}
		}

		int GetReportType()
		{
			return this.details.message_type;
		}

		override public string msgIco {
			get {
				return "Textures/msg/ico/ico_mail_alliance";
			}
		}

		protected override void ParseContent (string content)
		{
			details = JsonFx.Json.JsonReader.Deserialize<AllianceReportJson>(content);
		}

		/// <summary>
		/// Field names match the JSON keys the deserializer maps onto.
		/// </summary>
		class AllianceReportJson
		{
			public long alliance_id;
			public string alliance_name;
			public string alliance_tag;
			public int alliance_icon;
			public long invite_id;
			public long inviter_id;
			public string inviter_name;
			public int message_type;
		}
	}
}
