/*
 * Builds the localized text for a message reporting that the player was scouted, using JSON that
 * ParseContent deserializes into a private record. The title picks a key by the scouted target's
 * map type: city, any of the five resource kinds, or a troop residence. The summary simply returns
 * that title. The description uses the scout's alliance and player names as the player placeholder
 * and chooses between success and failure texts.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace WelveLia
{
	public class BeScoutContent : MessageContentVO
	{

		BeScoutJson details;
		public BeScoutContent()
		{
		}

		override public string msgIco {
			get {
				return "Textures/msg/ico/ico_mail_scout";
			}
		}

		public override string SummaryTitle {
			get{
				return I18n.T ("dialogs.message.bescout.summarytitle");
			}
		}

		public override string summary {
			get {
				return title;
			}
		}

		public string desc{
			get{
				string desc = string.Empty;
				Dictionary<string, object> data = new Dictionary<string, object>();
				data["player"] = Utils.AddBrackets(details.alliance_name, details.player_name);
				// Only succ equal to 1 counts as success; any other value takes the failure
				// branch.
				if (details.succ == 1) {
					switch ((MapTypeConstants)details.target_objtype) {
					case MapTypeConstants.CITY:
						desc = I18n.T("dialogs.message.bescoutcity.desc", data);
						break;
					case MapTypeConstants.FOOD:
					case MapTypeConstants.WOOD:
					case MapTypeConstants.STONE:
					case MapTypeConstants.ORE:
					case MapTypeConstants.GOLD:
						desc = I18n.T("dialogs.message.bescoutres.desc", data);
						break;
					case MapTypeConstants.RESIDE:
						desc = I18n.T("dialogs.message.bescoutreside.desc", data);
						break;

					}
				} else {
					// The failure text names the anti-scout buff as its item.
					data ["itemname"] = I18n.T ("buff.anti_scout");
					desc = I18n.T ("dialogs.message.bescoutfail", data);
				}
				return desc;
			}
		}

		public override string title {
			get {
				MapTypeConstants type = (MapTypeConstants)details.target_objtype;
				string title = string.Empty;
				// Target types outside these cases leave the title empty, and the summary with it.
				switch(type){
					case MapTypeConstants.CITY:
						title = I18n.T ("dialogs.message.bescoutcitysummary");
						break;
					case MapTypeConstants.FOOD:
					case MapTypeConstants.WOOD:
					case MapTypeConstants.STONE:
					case MapTypeConstants.ORE:
					case MapTypeConstants.GOLD:
						title = I18n.T ("dialogs.message.bescoutressummary");
						break;
					case MapTypeConstants.RESIDE:
						title = I18n.T ("dialogs.message.bescouttroopsummary");
						break;

				}
				return title;
			}
		}

		protected override void ParseContent (string content)
		{
			details = JsonFx.Json.JsonReader.Deserialize<BeScoutJson> (content);
		}

		class BeScoutJson
		{
			public int succ;
			public int player_id;
			public string player_name;
			public int player_avatar;
			public string alliance_name;
			public long target_objid;
			public int target_objtype;
			public int done_time;
		}


		public string PlayerIco{
			get
			{
				// The icon path comes from the scout's avatar index in the parsed content.
				return PlayerProxy.Instance.getIcoPath(details.player_avatar);
			}
		}
	}
}
