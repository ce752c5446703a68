/*
 * Builds the notice that a rally was cancelled. ParseContent deserializes the JSON into
 * RallyDismissJson, and summary and desc render the players as alliance-bracketed names through
 * Utils.AddBrackets. The title, icons and summary title are fixed localized or resource values.
 * Only summary and desc read details, so only they depend on content having been set first.
 */
using System.Collections.Generic;
using SELSAVIO;
using JsonFx.Json;
using SELSAVIO.I18N;

namespace WelveLia
{
    public class RallyDismissContent : MessageContentVO
    {
        private RallyDismissJson details;

        public RallyDismissContent() : base() {
        }

        public override string msgIco
        {
            get
            {
                return "Textures/msg/ico/ico_mail_sys";
            }
        }

        public override string SummaryTitle
        {
            get
            {
                return I18n.T("dialogs.message.news");
            }
        }

        public override string summary
        {
            get
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The summary names only the player who rallied; desc adds the target as well.
                param["player"] = Utils.AddBrackets (details.alliance_name, details.player_name);

                return I18n.T("message.summary.rallycancel", param);
            }
        }

        public override string title
        {
            get
            {
                return I18n.T("message.content.rallycancel.title");
            }
            set
            {
                base.title = value;
            }
        }

        public string desc
        {
            get
            {
                Dictionary<string, object> param = new Dictionary<string, object>();

                param["player"] = Utils.AddBrackets (details.alliance_name, details.player_name);
                param["target"] = Utils.AddBrackets (details.target_alliance_name, details.target_player_name);

                // The localized text takes two parameters: "player" for the player who rallied and
                // "target" for the target player.
                return I18n.T("message.content.rallycancel.desc", param);
            }
        }

        public string PlayerIco
        {
            get
            {
                return ResourceManager.Instance.GetMsgNPCIco();
            }
        }


        protected override void ParseContent(string content)
        {
            details = JsonReader.Deserialize<RallyDismissJson>(content);
        }

        class RallyDismissJson
        {
            public int done_time;

            public int player_id;
            public string player_name;
            public long alliance_id;
            public string alliance_name;

            public int target_player_id;
            public long target_alliance_id;
            /// <summary>
            /// The target names start as empty strings rather than null, unlike player_name and
            /// alliance_name.
            /// </summary>
            public string target_player_name = string.Empty;
            public string target_alliance_name = string.Empty;

            public int march_type;
        }

    }
}
