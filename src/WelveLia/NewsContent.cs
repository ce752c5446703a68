/*
 * Handles system notices whose title and body arrive as '#'-separated strings. The first segment
 * is an I18n key or plain text, and later segments are key:value parameters. ParseContent splits
 * both the inherited title and the content. title and Message then localize the key with its
 * parameters, or fall back to the raw title or raw content when I18n lacks the key. Rewards are
 * built from the inherited reward dictionary through ItemProxy as RewardVO entries.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;


namespace WelveLia
{
    public class NewsContent : MessageContentVO
    {
        Dictionary<string, string> titlepairs;
        Dictionary<string, string> contentpairs;

        private string _originContent;
        private string _title;
        private string _message;

        public bool HasTitleLink;

        public int RewardId;

        public NewsContent()
        {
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
                return I18n.T ("common.system");
            }
        }

        public override string summary
        {
            get
            {
                return title;
            }
        }

		public override string title {
			get {
				// Only event_type and event_name are used from the title parameters. Each is
				// converted to int and replaced by localized event text, and every other key is
				// dropped. For example, "some.key#event_name:7" passes event_name as
				// I18n.T("event.7.name").
				if (!string.IsNullOrEmpty (_title) && I18n.Contain (_title.Trim ())) {

					Dictionary<string, object> paramObj = new Dictionary<string, object> ();
					foreach (KeyValuePair<string, string> paramPair in titlepairs) {
						switch (paramPair.Key) {
						case "event_type":
							int event_type = Convert.ToInt32 (paramPair.Value);
							paramObj [paramPair.Key] = I18n.T ("event." + event_type + ".title");
							break;
						case "event_name":
							int event_name = Convert.ToInt32 (paramPair.Value);
							paramObj [paramPair.Key] = I18n.T ("event." + event_name + ".name");
							break;
						}
					}
					return I18n.T (_title.Trim (), paramObj);
				} else {
					return base.title;
				}
			}
			set
			{
				base.title = value;
			}
		}



        public string ico
        {
            get
            {
                return ResourceManager.Instance.GetMsgNPCIco();
            }
        }

		public bool HasReward
		{
			get
			{
				return reward_list.Count>0;
			}
		}

		public bool HasCollect
		{
			get
			{
				return reward_time>0;
			}
		}

		public bool HasExpiredTime
		{
			get
			{
				return life_time>0;
			}
		}

		public int LeftTime
		{
			get
			{
                return life_time - Settings.ServerTime;
			}
		}

		public string Message
		{
			get
			{
				// In the body, event_name is localized, while points and ranking pass through as
				// raw strings. An unknown key returns the whole original content, parameter
				// segments included.
				if ( !string.IsNullOrEmpty(_message) && I18n.Contain(_message.Trim())) {

                    Dictionary<string, object> paramObj = new Dictionary<string, object>();
                    foreach (KeyValuePair<string, string> paramPair in contentpairs)
                    {
                        switch (paramPair.Key)
                        {
                            case "event_name":
                                int event_name = Convert.ToInt32(paramPair.Value);
                                paramObj[paramPair.Key] = I18n.T("event." + event_name + ".name");
                                break;
                            case "points":
                            case "ranking":
                                paramObj[paramPair.Key] = paramPair.Value;
                                break;
                        }
                    }
                    return I18n.T(_message.Trim(), paramObj);
                }
                else
                {
                    return _originContent;
                }
			}
		}

        protected override void ParseContent(string content)
        {
            _originContent = content;
            // base.title is read here, so the title has to be assigned before content; if the
            // title is null, Split throws.
            titlepairs = ParseI18nPairs(base.title, ref _title);
            contentpairs = ParseI18nPairs(content, ref _message);
        }

        /// <summary>
        /// Trace: "mail.key#points:120#ranking:3" sets message to "mail.key" with pairs points→120
        /// and ranking→3. Empty segments are removed, so "##k" makes "k" the message. If no segment
        /// remains, message keeps its previous value. Later duplicate keys overwrite earlier ones.
        /// </summary>
        private Dictionary<string, string> ParseI18nPairs(string contents, ref string message)
        {
            //0:参数key
            //1:参数值
            Dictionary<string, string> pairs = new Dictionary<string, string>();
			string[] messageParams = contents.Split (new char[] {'#'}, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < messageParams.Length; i++) {
				string item = messageParams [i];
				if (i == 0) {
					message = item;
				} else {
					string[] keyValuePair = item.Split (new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);
					// One segment may hold several pairs: "a:1:b:2" yields two. A segment with an
					// odd piece count, such as "a" or "a:1:b", is skipped whole.
					if (keyValuePair.Length % 2 == 0) {//说明是key:value的格式
						for (int j = 0; j < keyValuePair.Length; j += 2) {
							pairs [ keyValuePair [ j ] ] = keyValuePair [ j + 1 ];
						}
					}
				}
			}

			return pairs;
        }

		public List<RewardVO> rewards
		{
			get{
				// Each reward key is read as an int item id, and its value becomes the item count
				// shown.
				List<RewardVO> _rewards = new List<RewardVO> ();
				foreach (KeyValuePair<string, int> rewardPair in reward_list) {
					int item_id = Convert.ToInt32 (rewardPair.Key);
					int amount = rewardPair.Value;
					ItemVO itemvo = ItemProxy.Instance.getGdsItemVO (item_id);
					RewardVO rewardVO = new RewardVO ();
					rewardVO.item_ico = itemvo.getIcoPath ();
					rewardVO.itemCount = amount;
					rewardVO.itemName = itemvo.name;
					rewardVO.itemDesc = itemvo.desc;
					rewardVO.item = itemvo;
					_rewards.Add (rewardVO);
				}
				return _rewards;
			}
		}
    }


	/// <summary>
	/// The field defaults are replaced by the builders in this document, which set every field from
	/// ItemVO data.
	/// </summary>
	public class RewardVO
	{
        public ItemVO item = null;
        public string item_ico = "ico";
        public int itemCount = 10;
        public string itemName = "food";
        public string itemDesc = "food";
    }
}
