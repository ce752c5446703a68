/*
 * Chat content for private messages, and also for alliance broadcasts when category is
 * MC_ALLIANCE. Outside that category the counterpart shown depends on the sender: messages the
 * local player sent show the recipient, and received ones show the sender. ParseContent removes or
 * replaces the vip marker and cuts the text at the tag marker, and it reads category, so category
 * has to be set before content. Assigning translation_msg ends translation, turns on its display
 * and lets ContentDetails return it in place of the original text.
 */
using System;
using SELSAVIO.I18N;

namespace WelveLia
{
    /// <summary>
    /// Private chat, also used for alliance announcements (category MC_ALLIANCE).
    /// </summary>
    public class PrivateContent : MessageContentVO, ITranslator
    {
        string _content;
		string _translation_msg;
        public PrivateContent()
        {
        }
            
        public override string msgIco
        {
            get
            {
                // For the alliance category the local player's own avatar is shown.
                if (category == (int)MessageCategory.MC_ALLIANCE)
                {
                     return PlayerProxy.Instance.getIcoPath(PlayerProxy.Instance.playerVO.avatar); 
                }
                else if (from_id == PlayerProxy.Instance.playerId)  //发出的私聊
                {
                    // The icon fields are numeric strings converted with Convert.ToInt32. A sent
                    // message shows the recipient's avatar, and a received one shows the sender's.
                    return PlayerProxy.Instance.getIcoPath(Convert.ToInt32(to_icon));
                }
                else
                {//收到的私聊
                    return PlayerProxy.Instance.getIcoPath(Convert.ToInt32(from_icon));
                }
            }
        }

		public override string title
		{
			get
			{
				if (category == (int)MessageCategory.MC_ALLIANCE)
				{
					return I18n.T ("common.alliancetoall");
				}
				else
				{
					return SummaryTitle;
				}
			}
			set
			{
				base.title = value;
			}
		}

        public override string SummaryTitle
        {
            get
            {
				if (category == (int)MessageCategory.MC_ALLIANCE)
				{
					return I18n.T ("common.broadcastmessage");
				}
				else
				{
					// If the local player with id 42 sent the message, from_id is 42 and the
					// recipient's name is shown.
					return PlayerProxy.Instance.playerId == from_id ? to_name : from_name;
				}
                
            }
        }

        public override string summary
        {
            get
            {
                return _content;
            }
        }

		public string ContentDetails
		{
			get
			{
				// The translation is shown only when the flag is on and the translated text is
				// non-empty.
				if (isShowTranslation && hasTranslation) {
					return translation_msg;
				}
				else
				{
					return _content;
				}
			}
		}

		public string playerName
		{
			get
			{
				return from_id == PlayerProxy.Instance.playerId ? to_name : from_name;
			}
		}

		public int playerid
		{
			get
			{
				return from_id == PlayerProxy.Instance.playerId ? to_id : from_id;
			}
		}

		public bool isSelf
		{
			get
			{
				return from_id == PlayerProxy.Instance.playerId;
			}
		}

		public string chatBg{ get; set; }

		public string playerIco
		{
			get
			{
				// Unlike msgIco, this always uses the sender's icon, whoever the local player is.
				return PlayerProxy.Instance.getIcoPath(Convert.ToInt32(from_icon));
			}
		}

        protected override void ParseContent(string content)
        {
            // The vip marker is dropped for the alliance category and replaced with localized text otherwise.
            if (content.Contains("{#&vip&#}"))
            {
				if (category == (int)MessageCategory.MC_ALLIANCE)
				{
					_content = content.Replace ("{#&vip&#}", string.Empty);
				}
				else
				{
                    _content = content.Replace ("{#&vip&#}", I18n.T ("common.toallmsg"));
				}
            }
            else
            {
                _content = content;
            }

			// Empty pieces are removed and the first remaining piece is kept.
			// "hello{#&tag&#}extra" becomes "hello", and "{#&tag&#}x" becomes "x". Text that is
			// only the marker leaves _content unchanged.
			if (_content.Contains ("{#&tag&#}")) {
				string[] tagContent = _content.Split (new string[]{"{#&tag&#}"}, StringSplitOptions.RemoveEmptyEntries);
				if (tagContent.Length > 0) {
					_content = tagContent [ 0 ];
				}
			}
        }

		public bool isShowTranslation { get; set; }

		public bool isTranslating { get; set; }

		public string translation_msg {
			get {
				return _translation_msg;
			}
			set {
				// Any assignment clears isTranslating and sets isShowTranslation. An empty value
				// still makes hasTranslation false, so ContentDetails keeps returning the original
				// text.
				_translation_msg = value;
				isTranslating = false;
				isShowTranslation = true;
			}
		}

		public string source_msg {
			get {
				return _content;
			}
		}

		public bool hasTranslation {
			get {
				return !string.IsNullOrEmpty (translation_msg);
			}
		}

		public float itemheight{ get; set; }

		public float itemtranslationheight{ get; set; }
    }
}
