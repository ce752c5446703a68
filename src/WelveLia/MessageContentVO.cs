/*
 * Base value object for one mail message. Server fields are plain public members, the reward JSON
 * is parsed into a dictionary, and the content setter passes the raw text to the virtual
 * ParseContent so each subclass decodes its own payload. The virtual title, msgIco, SummaryTitle
 * and summary supply defaults that subclasses override: SummaryTitle falls back to the sender name
 * and summary to title. The remaining auto-properties hold per-row display values set by callers.
 */
using System.Collections.Generic;

namespace WelveLia {
    public class MessageContentVO:WelveLiaVO
    {
        //-id       消息id编码
		public long id;
		//-kid      服务器ID，合服特殊处理
		public int kid;
		//-category 类别
		public int category;
		//-type     类型
		public long type;
		//-Rewardid     奖励模板Id,当有奖励的时候
		public int rewardid;
		//-to_id        收件人ID
		public int to_id;
		//-to_name      收件人名称
		public string to_name;
		//-to_icon      收件人头像
		public string to_icon;
		//-from_id      发件人ID
		public int from_id;
		//-from_name    发件人名称
		public string from_name;
		//-from_icon    发件人头像
		public string from_icon;
		//-created_at   邮件创建时间
		public int created_at;
		//-life_time    有效时间
		public int life_time;
		//-reward_time  奖励领取时间
		public int reward_time;
		//-read_at      已读标记
		public int read_at;
		//-status       消息状态：0 待发，1已发，2已删
		public int status;

		/// <summary>
		/// This field stays null until the reward setter has run at least once, and hasReward
		/// dereferences it.
		/// </summary>
		Dictionary<string, int> _reward_list;

		public int templateid;

		/// <summary>
		/// The setter is write-only. A null or empty string yields an empty dictionary; otherwise
		/// the text is read as a JSON object from string keys to int counts, so {"1001":5} gives
		/// one entry.
		/// </summary>
		public string reward //奖励列表
		{
			set
			{
				if (string.IsNullOrEmpty (value))
				{
					_reward_list = new Dictionary<string, int> (); 
				}
				else
				{
					_reward_list = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, int>> (value);
				}
			}
		}

		public bool isNew
		{
			get
			{
				// A message counts as unread while read_at is 0; MessageSummaryVO.readAll sets it
				// to 1.
				return read_at == 0;
			}
		}

		public virtual string title { get; set; }
        
        public virtual string msgIco
        { 
            get 
            { 
                return string.Empty; 
            }
        }

		public virtual string headbg{ get; set; }
        public string formatTime()
        {
            return Utils.FormatTime(created_at);
        }

		public bool hasReward
		{
			get
			{
				return reward_list.Count>0;
			}
		}

		public string rewardIco
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string SummaryTitle{
			get{ return from_name;	}
		}

		public virtual string summary
		{
			get{ return title; }
		}

		public Dictionary<string, int> reward_list
		{
			get
			{
				return _reward_list;
			}
		}

        public string content
        {
            // Assigning content parses it at once, so any field a subclass reads while parsing
            // (type, category or title) must be assigned first.
            set
            {
                ParseContent(value);
            }
        }

        virtual protected void ParseContent(string content)
        {
        }

        public string resideBg
        {
            get;
            set;
        }

        public string scoutBg
        {
            get;
            set;
        }

        public string beScoutBg
        {
            get;
            set;
        }

        public string monsterbg
        {
            get;
            set;
        }

        public string gatheringbg
        {
            get;
            set;
        }

        public int NewMessageCount
        {
            get
            {
                return 1;
            }
        }

        public string typeIco
        {
            get;
            set;
        }


        public float itemHeight
        {
            get;
            set;
        }
    }
}
