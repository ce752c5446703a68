/*
 * Wraps a list of messages as one summary entry. It delegates most display properties to the first
 * message and caches the unread count when the list is set. SetContent has to run before any
 * getter, and the list must be non-empty because most getters index element 0. summaryTitle and
 * headbg accept local values that are combined differently with the first message.
 */
using System.Collections.Generic;

namespace WelveLia
{
	public class MessageSummaryVO : WelveLiaVO
	{
		List<MessageContentVO> _contents;
		private int _newMessageCount;


		string _headbg = string.Empty;
        string _summaryTitle = null;

		public bool showDelete = false;


        

        public MessageSummaryVO() {
        }

        public void SetContent(List<MessageContentVO> contentList)
        {
            _contents = contentList;
            // The unread count is computed once here. Later changes to read_at, including those
            // made by readAll, do not update newMessageCount until SetContent runs again. For
            // example, read_at values 0, 5 and 0 give 2.
            _newMessageCount = getNewMessageCount(_contents);
        }

		private int getNewMessageCount(List<MessageContentVO> _contents)
        {
            return _contents.FindAll(content => content.isNew).Count;
        }

        public int category{
            get{return _contents[0].category;}
        }

        public long type{
            get{return _contents[0].type;}
        }

		public int newMessageCount{
			get{return _newMessageCount;}
		}


		public bool isNew{
			get{
				return _contents[0].isNew;
			}
		}

        public string msgIco
        {
            get
            {
				return _contents[0].msgIco;
            }
        }

		public string title
		{
			get
			{
				return _contents[0].title;
			}
		}


		public bool hasReward
		{
			get
			{
				return _contents[0].hasReward;
			}
		}

		public bool hasCollect
		{
			get
			{
				return _contents[0].reward_time>0;
			}
		}

		public int LeftTime
        {
            get
            {
				// This subtracts the current server time from the first message's life_time and
				// goes negative once that point has passed.
				return _contents[0].life_time - Settings.ServerTime;
            }
        }

		public string rewardIco
		{
			get
			{
				return _contents[0].rewardIco;
			}
		}
        
		public string summaryTitle
        {
            get
            {
                // A null or empty override falls back to the first message's SummaryTitle.
                if (string.IsNullOrEmpty(_summaryTitle))
                {
                    return _contents[0].SummaryTitle;
                }
                else
                {
                    return _summaryTitle;
                }
            }
            set
            {
                _summaryTitle = value;
            }
        }

		public string summary
		{
			get{
				return _contents[0].summary;
			}
		}

        public string formatTime()
        {
			return _contents[0].formatTime();
        }

		public List<MessageContentVO> contentList
		{
			get
			{
				return _contents;
			}
		}

		public string headbg
		{
			get
			{
				// Here the precedence is reversed: the first message's headbg wins whenever it is
				// non-empty, and the local value is only a fallback.
				if (!string.IsNullOrEmpty (_contents [0].headbg)) {
					return _contents [0].headbg;
				} 
				else
				{
					return _headbg;
				}
			}
			set
			{
				_headbg = value;
			}
		}

		public int unReadCount
		{
			get
			{
				// Unlike newMessageCount, this asks MessageProxy on every read, using the category
				// and type of the first message.
				return MessageProxy.Instance.GetUnReadMessageCountByCategoryAndType (category, type);
			}
		}

		public void readAll()
		{
			// Setting read_at to 1 makes isNew false for each message, but the cached
			// newMessageCount keeps its old value.
			foreach( MessageContentVO msgVO in contentList )
			{
				msgVO.read_at = 1;
			}
		}
    }
}
