/*
 * Keeps a local SQLite store of in-game messages and reports for each kingdom and player, fills it
 * from server responses, and answers the message UI's queries for lists, counts and summaries.
 * Fetching starts in CheckNewMessage, which records the server's latest id for each channel in
 * max_id_dic, then calls RequestMessages. RequestMessages sends the highest id already stored
 * under a PlayerPrefs key, and its callback inserts the returned rows and calls CheckNewMessage
 * again, so fetching repeats until the stored id catches up. Reads page through
 * GetMessageListByQuery and turn rows into content objects with GenerateData, while the view-tab
 * helpers choose the categories and types for each tab. Because the database path is built from
 * the kingdom and player ids, the directory and tables must be set up through Instance or ChangeDB
 * before DB is used.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Data.Sqlite;
using System.Data;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using JsonFx.Json;
using SELSAVIO.Net.ServerPacket;
using GKServer;
using WelveLia;

/// <summary>
/// Lives in the facade under NAME; Instance retrieves it from there and prepares its database on
/// first access.
/// </summary>
public class MessageProxy : Proxy
{
	/// <summary>
	/// Hides the base constant with new; it is passed to the base constructor and is the key
	/// Instance looks up in the facade.
	/// </summary>
	public new const string NAME = "MessageProxy";

	/// <summary>
	/// Becomes true after the first NotifyRallyInfo call, and later calls then send nothing.
	/// </summary>
	private bool isSendUiNotifies = false;
	/// <summary>
	/// Rally notification strings buffered until NotifyRallyInfo sends each one through
	/// SendRallyNotification and clears the list.
	/// </summary>
	public List<string> uiNotifies = new List<string>();

	/// <summary>
	/// Cached proxy; OnRemove clears it, so the next Instance access fetches the proxy again and
	/// recomputes the database path.
	/// </summary>
	private static MessageProxy instance;

	/// <summary>
	/// Channel ids. They are cast to int for the request, and CheckNewMessage parses them back from
	/// string keys. max_id_none is not in max_id_dic and only marks that no request is being
	/// tracked.
	/// </summary>
	public enum MAX_ID : long
	{
		max_id_sys = 0L,
		max_id_report = 1L,
		max_id_player = 2L,
		max_id_alliance = 8L,
		max_id_group = 9L,
		max_id_alliancetoall = 7L,
        max_id_none = -1
	}

    /// <summary>
    /// Latest message id the server reported for each channel. Values start at 1 and are clamped to
    /// at least 1, so with nothing stored yet (read as 0), HasNewMessage is true and the first
    /// request goes out with id 0.
    /// </summary>
    private static Dictionary<MAX_ID, long> max_id_dic = new Dictionary<MAX_ID, long> 
    {   
        { MAX_ID.max_id_sys, 1 },
        { MAX_ID.max_id_report, 1 },
        { MAX_ID.max_id_player, 1 },
        { MAX_ID.max_id_alliance, 1 },
        { MAX_ID.max_id_group, 1 },
        { MAX_ID.max_id_alliancetoall, 1 }
    };

    /// <summary>
    /// Stored id sent with the latest request, paired with lastRequestChannel; an identical request
    /// is skipped until this pair changes or the error callback resets it.
    /// </summary>
    private long lastmaxRequestId = -1;
    private MAX_ID lastRequestChannel = MAX_ID.max_id_none;

	//重复请求
	private int lastCallTimestamp = 0;
	/// <summary>
	/// Counts RequestMessages calls made within 5 seconds of lastCallTimestamp, restarting at 1
	/// when the window expires.
	/// </summary>
	private int callTimes = 0;

	/// <summary>
	/// Unix time of the latest successful message response.
	/// </summary>
	private int lastRequestTimestamp = 0;

	private DbAccess db;

	/// <summary>
	/// Page size for GetMessageListByQuery and for the limit in GetSummaryListByViewTab.
	/// </summary>
	private int numPerPage = 10;
	private string dbPath = string.Empty;
	private string dbDirPath = string.Empty;
	private string messageTableName = "messages";
	private string summaryTableName = "summary";

	/// <summary>
	/// Prefixed to dbName in CreateDirectory to form the file name, so a different prefix opens a
	/// different, fresh database file in the same folder.
	/// </summary>
	private string dbVersion = "ver02_";
	private string dbName =  "message.sqdb";

	public MessageProxy() : base( NAME ){}

	public override void OnRegister()
	{
	}

	/// <summary>
	/// Dropping the cached instance makes the next Instance access rebuild the path from the
	/// current kingdom and player.
	/// </summary>
	public override void OnRemove()
	{
		instance = null;
	}

	public static MessageProxy Instance
	{
		get
		{
			if( instance == null )
			{
				// The proxy must already be registered under NAME. The setup below runs only when
				// a new instance is cached.
				instance = Facade.Instance.RetrieveProxy(NAME) as MessageProxy;	

				instance.SetDbDirPath();//由于sqlite无法自动创建不存在的文件夹，所以打开数据库前先要建立文件夹结构
				// SetDbDirPath must run first, because CreateDirectory builds dbPath from
				// dbDirPath.
				instance.CreateDirectory();

				// Exceptions from table creation are caught inside, so running this against an
				// existing file does not stop Instance from returning.
				instance.CreateDataTables();
			}

			return instance;
		}
	}

	/// <summary>
	/// Points the proxy at the database for the current kingdom and player ids, creating folder and
	/// tables as needed. It then sends message_delete, the same notification a deletion sends.
	/// </summary>
	public void ChangeDB()
	{
		SetDbDirPath();
		CreateDirectory();
		CreateDataTables();
		SendNotification(new DefaultNotication("message_delete"));
	}

	/// <summary>
	/// 读消息
	/// </summary>
	/// <param name="message">消息内容</param>
	public void ReadMessages(MessageSummaryVO message)
	{
		// Mail, alliance and the three gathering report types are treated as one thread per
		// category and type, so every matching row is marked; any other message marks only the row
		// of its first content item, which must exist.
		int category = message.category;
		long type = message.type;
		string sql = string.Empty;

		//报告类型的需要特别处理
		if( category == (int)WelveLia.MessageCategory.MC_MAIL  || category == (int)WelveLia.MessageCategory.MC_ALLIANCE ||
			(category == (int)WelveLia.MessageCategory.MC_REPORT && (type == (long)WelveLia.ReportType.ReportGathering || type == (long)WelveLia.ReportType.ReportGathering2 || type == (long)WelveLia.ReportType.ReportGathering3))
            )
		{
			// read_at takes the server time, and unread counts look for read_at = 0, so marked
			// rows stop counting as unread.
			sql = "UPDATE "+ this.messageTableName +" SET read_at = " + Settings.ServerTime + " WHERE category=" + category + " AND type = " + type;
		}
		else
		{
			sql = "UPDATE "+ this.messageTableName +" SET read_at = " + Settings.ServerTime + " WHERE category=" + category + " AND type = " + type + " AND id=" + message.contentList[0].id;
		}

		// The DB property reopens the instance for dbPath, and the connection is closed right
		// after the statement.
		DB.ExecuteNonQuery( sql , null );
		DB.CloseSqlConnection();

		SendNotification(new DefaultNotication("message_read"));
	}

	/// <summary>
	/// 删除消息
	/// </summary>
	/// <param name="message">消息内容</param>
	public void DeleteMessages(MessageSummaryVO message)
	{
		// Uses the same split as ReadMessages: thread-like categories and gathering reports delete
		// the whole category and type, while others delete only the first content item's id.
		int category = message.category;
		long type = message.type;
		string sql = string.Empty;

		//报告类型的需要特别处理
		if( category == (int)WelveLia.MessageCategory.MC_MAIL  || category == (int)WelveLia.MessageCategory.MC_ALLIANCE ||
			(category == (int)WelveLia.MessageCategory.MC_REPORT && (type == (long)WelveLia.ReportType.ReportGathering || type == (long)WelveLia.ReportType.ReportGathering2 || type == (long)WelveLia.ReportType.ReportGathering3 ))
		   )
		{
			sql = "DELETE FROM "+ this.messageTableName +" WHERE category=" + category + " AND type = " + type;
		}
		else
		{
			sql = "DELETE FROM "+ this.messageTableName +" WHERE category=" + category + " AND type = " + type + " AND id=" + message.contentList[0].id;
		}

		DB.ExecuteNonQuery( sql , null );
		DB.CloseSqlConnection();

		SendNotification(new DefaultNotication("message_delete"));
	}

	/// <summary>
	/// Returns a constant false, so callers never see the store as full.
	/// </summary>
	public bool IsMessageFull()
	{
		return false;
	}

	/// <summary>
	/// 从当前channel请求消息
	/// </summary>
    public void CheckNewMessage(MAX_ID channel, long maxid, bool auto = true)
	{
            // Non-positive ids are clamped to 1; for example, a server id of 0 is stored as 1, so
            // nothing is fetched while the stored id is at least 1.
            max_id_dic[channel] = maxid <= 0L ? 1 : maxid;        
            // The player channel always proceeds with auto set to false, whatever the caller
            // passed.
            if (channel == MAX_ID.max_id_player)
                auto = false;
            RequestMessages(channel, auto);
	}

    /// <summary>
    /// Keys are decimal strings of MAX_ID values. int.Parse throws on a non-numeric key, and a
    /// number not present in max_id_dic (such as "5") is ignored.
    /// </summary>
    public void CheckNewMessage(Dictionary<string, long> channel_max, bool auto = true)
    {
        foreach (KeyValuePair<string, long> c in channel_max)
        {
            MAX_ID key = (MAX_ID)int.Parse(c.Key);
            if (max_id_dic.ContainsKey(key))
            {
                max_id_dic[key] = c.Value <= 0L ? 1 : c.Value;
            }
        }

        // Every known channel is requested, not only the updated ones; RequestMessages returns at
        // once for channels whose stored id has already caught up.
        foreach (KeyValuePair<MAX_ID, long> c in max_id_dic)
        {
            RequestMessages(c.Key, auto);
        }
    }

	/// <summary>
	/// 主动重新请求消息，忽略请求间隔
	/// </summary>
	public void ReloadMessage()
	{
		// Delegates the restart to NetProxy, which is expected to come back through
		// CheckNewMessage with fresh ids.
		NetProxy.Instance.InitMessageMaxId();
	}

	/// <summary>
	/// 从服务器请求消息
	/// </summary>
	/// <param name="channel">Channel.</param>
	public void RequestMessages( MAX_ID channel , bool auto = true )
	{
		// Sliding 5-second call counter: a gap of more than 5 seconds resets the window start and
		// sets the count to 1, otherwise the count increments.
		if(ExtraMethods.ToUnixTime(System.DateTime.Now) - this.lastCallTimestamp > 5)
		{
			this.lastCallTimestamp = ExtraMethods.ToUnixTime(System.DateTime.Now);
			this.callTimes = 1;
		}
		else
			this.callTimes ++;

		// Requests only when the server id in max_id_dic exceeds the stored one. For example,
		// server 57 against stored 50 sends 50 as the starting id.
		if(HasNewMessage(channel))
		{
			string value = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
			if(string.IsNullOrEmpty(value))
				value = "0";
			long maxid = Convert.ToInt64(value);

                // Stops a second request for the same channel and stored id, for example a repeat
                // call before the first response has been stored.
                if (channel == lastRequestChannel && maxid == lastmaxRequestId)
                    return;

                lastRequestChannel = channel;
                lastmaxRequestId = maxid;

				// The success callback stores rows, then feeds message.max_id back into
				// CheckNewMessage. This loops until HasNewMessage is false, or until the duplicate
				// check blocks a request whose stored id did not advance.
				NetProxy.Instance.OnRequestMessage( (int)channel, maxid, delegate(GKServer.ReceiveMessageVO message) {
					lastRequestTimestamp = ExtraMethods.ToUnixTime(System.DateTime.Now);

					// Only a non-empty list is inserted and announced with message_dowload;
					// InsertMessages advances the stored id.
					if(message.list.Count > 0)
					{
						InsertMessages(channel, message.list);
						SendNotification(new DefaultNotication("message_dowload"));
					}
					else
					{
						//request empty not update maxid
						value = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
						if(string.IsNullOrEmpty(value))
							value = "0";
						
						// On an empty reply, the stored id is seeded with the server's max_id only
						// when nothing was stored. A fresh client therefore jumps to the server's
						// latest id, and the recursive call then finds nothing new.
						if(Convert.ToInt64(value) == 0)
						{
							PlayerPrefs.SetString(MessageIdNameInPlayerPrefs(channel.ToString()), message.max_id.ToString());
						}
					}

					//长连接模拟，startindex = 返回的数值
                    CheckNewMessage(channel, message.max_id, auto); //游戏开局会发私信，而这时会话框还没开，慎用此函数；

				} , delegate(Error error) {
					// Clears the duplicate check only if it still refers to this request, so a
					// newer pending request keeps its own entry and a retry of this one can go
					// out.
					if (lastRequestChannel == channel && lastmaxRequestId == maxid)
					{
						lastRequestChannel = MAX_ID.max_id_none;
						lastmaxRequestId = -1;
					}
				});
		}
	}

	public bool HasNewMessage( MAX_ID channel )
	{
        // Channels missing from max_id_dic default to 1, and an empty stored value counts as 0.
        // Convert.ToInt64 throws if the stored string is not numeric.
        long maxid = max_id_dic.ContainsKey(channel) ? max_id_dic[channel] : 1;

		string value = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
		if(string.IsNullOrEmpty(value))
			value = "0";
		
		return maxid > Convert.ToInt64(value);
	}

	/// <summary>
	/// Server id minus stored id: for example, 57 − 50 gives 7. The result is negative if the
	/// stored id is ahead of max_id_dic.
	/// </summary>
	public long UndownloadMessageCount(MAX_ID channel)
	{
        long maxid = max_id_dic.ContainsKey(channel) ? max_id_dic[channel] : 1;

		string value = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
		if(string.IsNullOrEmpty(value))
			value = "0";

		return maxid - Convert.ToInt64(value);
	}

	public string MessageIdNameInPlayerPrefs(string key)
	{
		// Key is the channel's enum name plus player id and kingdom id, for example
		// "max_id_report_1001_5". Each player and kingdom therefore keeps its own progress, in
		// step with the separate database folders.
		return key + "_" + PlayerProxy.Instance.playerId + "_" + GKGameVO.kid;
	}

	/// <summary>
	/// Writes each message as one row and then advances the channel's stored id. The category
	/// column comes from message.channel; the channel argument only selects the PlayerPrefs key.
	/// </summary>
	public void InsertMessages( MAX_ID channel , List<ApiMessageVO> messages )
	{
		if(messages.Count > 0)
		{
			// Only ids from inserts that return 1 raise maxid, so an empty or fully rejected batch
			// leaves the stored id as it was.
			long maxid = 0;
			foreach(ApiMessageVO message in messages)
			{
				// The 19 columns match those created in CreateMessageTable; new columns must be
				// added to both, and to the reader in GenerateData.
				string[] fields = new string[19];
				string[] values = new string[19];

				fields[0] = "id";				values[0] = message.id.ToString();
				fields[1] = "kid";				values[1] = GKGameVO.kid.ToString();
				fields[2] = "category";			values[2] = message.channel.ToString();
				fields[3] = "type";				values[3] = message.type.ToString();
				fields[4] = "title";			values[4] = message.title;
				// Message bodies arrive Base64-encoded and are stored decoded.
				fields[5] = "content";			values[5] = Utils.Base64ToString(message.content);
				fields[6] = "reward";
				if(message.reward_list == null)
				{
					values[6] = String.Empty;
				}
				else
				{
					// Rewards are serialized to JSON only when they arrive as a string-keyed
					// dictionary; any other shape is stored as an empty string.
					Dictionary<string , object> reward_get = message.reward_list as Dictionary<string , object>;
					if(reward_get != null)
					{
						values[6] = JsonWriter.Serialize(message.reward_list);
					}
					else
					{
						values[6] = String.Empty;
					}
				}
				fields[7] = "rewardid";			values[7] = "0";
				fields[8] = "to_id";			values[8] = message.to_id.ToString();
				fields[9] = "to_name";			values[9] = message.to_name;
				fields[10] = "to_icon";			values[10] = message.to_icon.ToString();
				fields[11] = "from_id";			values[11] = message.from_id.ToString();
				fields[12] = "from_name";		values[12] = message.from_name;
				fields[13] = "from_icon";		values[13] = message.from_icon.ToString();
				fields[14] = "created_at";		values[14] = message.send_time.ToString();
				fields[15] = "life_time";		values[15] = message.life_time.ToString();
				// reward_time is 0 when reward_status is 1; otherwise it is the current server
				// time.
				fields[16] = "reward_time";		values[16] = (message.reward_status == 1 ? "0" : Settings.ServerTime.ToString());
				fields[17] = "read_at";			values[17] = "0";
				fields[18] = "status";			values[18] = message.status.ToString();

				if( DB.InsertIntoSpecific( this.messageTableName , fields , values ) == 1)
				{
					if(message.id > maxid)
						maxid = message.id;
				}

				// Each insert opens and closes its own connection through the DB property.
				DB.CloseSqlConnection();
			}

			//update max_message_id-cid
			string value = PlayerPrefs.GetString(MessageIdNameInPlayerPrefs(channel.ToString()));
			if(string.IsNullOrEmpty(value))
				value = "0";

			// The stored id only moves forward: if a batch tops out at 48 while 50 is stored, 50
			// is kept.
			if(maxid > Convert.ToInt64(value))
			{
				PlayerPrefs.SetString(MessageIdNameInPlayerPrefs(channel.ToString()), maxid.ToString());
			}
		}
	}


	/// <summary>
	/// Builds one content object per row. Columns are read by name, so SELECT * queries that add
	/// extra columns, such as the max(created_at) aggregates, still map.
	/// </summary>
	private List<MessageContentVO> GenerateData( SqliteDataReader reader )
	{
		List<MessageContentVO> result = new List<MessageContentVO>();

		while( reader.Read() )
		{
			long type = Convert.ToInt64( reader.GetValue( reader.GetOrdinal( "type" ) ) );
			int category = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "category" ) ) );
			MessageContentVO content = null;
			if( category == (int) MessageCategory.MC_INVITE )	//这里是为了兼容已经收到联盟邀请，升级上线后不被限制，能继续查看联盟邀请
			{
				content = MessageContentFactory.Create( (long) MessageType.MT_ALLIANCE_INVITATION );
			}
			else
			{
				// The factory picks the content class from the type; the REPORTS tab's headbg
				// choices depend on those classes.
				content = MessageContentFactory.Create( type );
			}

			content.id = Convert.ToInt64( reader.GetValue( reader.GetOrdinal( "id" ) ) );
			content.kid = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "kid" ) ) );
			content.category = category;
			content.type = type;
			content.title = reader.GetValue( reader.GetOrdinal( "title" ) ).ToString();
			content.content = reader.GetValue( reader.GetOrdinal( "content" ) ).ToString();
			content.reward = reader.GetValue( reader.GetOrdinal( "reward" ) ).ToString();
			content.rewardid = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "rewardid" ) ) );
			content.to_id = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "to_id" ) ) );
			content.to_name = reader.GetValue( reader.GetOrdinal( "to_name" ) ).ToString();
			content.to_icon = reader.GetValue( reader.GetOrdinal( "to_icon" ) ).ToString();
			content.from_id = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "from_id" ) ) );
			content.from_name = reader.GetValue( reader.GetOrdinal( "from_name" ) ).ToString();
			content.from_icon = reader.GetValue( reader.GetOrdinal( "from_icon" ) ).ToString();
			content.created_at = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "created_at" ) ) );
			content.life_time = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "life_time" ) ) );
			content.reward_time = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "reward_time" ) ) );
			content.read_at = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "read_at" ) ) );
			content.status = Convert.ToInt32( reader.GetValue( reader.GetOrdinal( "status" ) ) );

			result.Add( content );
		}

		return result;
	}

	/// <summary>
	/// Builds the same object InsertMessages would store, straight from a server message, without
	/// touching the database; the two conversions must stay in step.
	/// </summary>
	public MessageContentVO GenerateData( ApiMessageVO message )
	{
		int category = message.channel;
		MessageContentVO content = null;
		if( category == (int)MessageCategory.MC_INVITE )	//这里是为了兼容已经收到联盟邀请，升级上线后不被限制，能继续查看联盟邀请
		{
			content  = MessageContentFactory.Create( (long)MessageType.MT_ALLIANCE_INVITATION );
		}
		else
		{
			content = MessageContentFactory.Create( message.type );
		}

		content.id = message.id;
		content.kid = GKGameVO.kid;
		content.category = category;
		content.type = message.type;
		content.title = message.title;
		content.content = Utils.Base64ToString(message.content);

		if(message.reward_list == null)
		{
			content.reward = String.Empty;
		}
		else
		{
			Dictionary<string , object> reward_get = message.reward_list as Dictionary<string , object>;
			if(reward_get != null)
			{
				content.reward = JsonWriter.Serialize(message.reward_list);
			}
			else
			{
				content.reward = String.Empty;
			}
		}

		content.rewardid = 0;
		content.to_id = message.to_id;
		content.to_name = message.to_name;
		content.to_icon = message.to_icon.ToString();
		content.from_id = message.from_id;
		content.from_name = message.from_name;
		content.from_icon = message.from_icon.ToString();
		content.created_at = message.send_time;
		content.life_time = message.life_time;
		content.reward_time = (message.reward_status == 1 ? 0 : Settings.ServerTime);
		content.read_at = 0;
		content.status = message.status;

		return content;
	}


	/// <summary>
	/// Moves the map to the coordinate, then hides the message, report, scout and chat-navigation
	/// dialogs and sends SHOW_HIDE_BOTTOM_CHAT.
	/// </summary>
	public void LinkToMapCoord( int x , int y )
	{
      
		MapProxy.Instance.GoToMap(x,y, -1,true);
        
		GKFrameManager.Instance.Hide( "messagedialog" );
		GKFrameManager.Instance.Hide( "reportdialog" );
		GKFrameManager.Instance.Hide( "scoutdialog" );
		GKFrameManager.Instance.Hide( "chat_navigation_dialog" );
        	SendNotification(new DefaultNotication("SHOW_HIDE_BOTTOM_CHAT"));
    	}

	/// <summary>
	/// Targets one row by id, category and type; the unique (id, category) index means at most one
	/// row matches.
	/// </summary>
	public void UpdateMessageStatus( long id , int category , long type , int status )
	{
		string sql = "UPDATE ["+ this.messageTableName +"] SET status = " + status + " WHERE category=" + category + " AND type = " + type + " AND id=" + id;

		DB.ExecuteNonQuery( sql , null );
		DB.CloseSqlConnection();
	}
	/// <summary>
	/// Writes the status argument into the reward_time column, the field InsertMessages fills from
	/// reward_status.
	/// </summary>
	public void UpdateMessageRewardStatus( long id , int category , long type , int status )
	{
		string sql = "UPDATE ["+ this.messageTableName +"] SET reward_time = " + status + " WHERE category=" + category + " AND type = " + type + " AND id=" + id;

		DB.ExecuteNonQuery( sql , null );
		DB.CloseSqlConnection();
	}

	public DbAccess DB
	{
		get
		{
			// Fetched on every access using the current dbPath, so after ChangeDB all later calls
			// use the new file. dbPath is empty until CreateDirectory has run.
			db = DbAccess.GetInstance( this.dbPath , "message" );
			return db;
		}
	}

	private void SetDbDirPath()
	{
		// For example, kingdom 5 and player 1001 give
		// "<persistentDataPath>/kingdom_5/player_1001/".
		this.dbDirPath = Application.persistentDataPath + "/kingdom_" + GKGameVO.kid + "/player_" + PlayerProxy.Instance.playerId + "/";
	}

	private void CreateDirectory()
	{
		this.dbPath = this.dbDirPath + this.dbVersion + this.dbName;

		if(!Directory.Exists(this.dbDirPath))
		{
			Directory.CreateDirectory(this.dbDirPath);
		}
	}

	/// <summary>
	/// Builds the message table first, then the summary table; any exception is discarded.
	/// </summary>
	private void CreateDataTables()
	{
		try 
		{
			CreateMessageTable();
			CreateSummaryTable();
		} 
		catch (Exception) 
		{
		}
	}

	private void CreateMessageTable()
	{
		string[] fields = new string[]{"id" , "kid" , "category" , "type" , "title" , "content" , "reward" , "rewardid" , 
			"to_id" , "to_name" , "to_icon" , "from_id" , "from_name" , "from_icon" , 
			"created_at" , "life_time" , "reward_time" , "read_at" , "status"
			};
		string[] fieldTypes = new string[]{"integer" , "integer" , "integer" , "integer" , "text" , "text" , "text" , "integer" ,
			"integer" , "text" , "text" , "integer" , "text" , "text" , 
			"integer" ,"integer" , "integer" , "integer" , "integer"
		};

		try 
		{
			// Unique (id, category) means a repeated id in the same category fails to insert,
			// while the same id in another category is stored separately.
			DB.CreateTable( this.messageTableName , fields , fieldTypes );

			//为了保证碰上相同的消息 id 也不会被覆盖掉 需要把 id 和 category 设置为唯一检索字段。
			string[] sqls = new string[]{
				"CREATE UNIQUE INDEX index_on_" + messageTableName + "_id_and_message_category ON " + messageTableName + " (id,category) " ,
				"CREATE INDEX index_on_" + messageTableName + "_created_at ON " + messageTableName + " (created_at)" ,
				"CREATE INDEX index_on_" + messageTableName + "_read_at ON " + messageTableName + " (read_at) "
			};

			foreach(string sql in sqls)
			{
				DB.ExecuteNonQuery( sql , null );
			}

			DB.CloseSqlConnection();
		} 
		catch (Exception) 
		{
		}
	}

	/**
	 * 虽然可以动态从DB中查询Summary，但Summary有一个特点，就是访问并不频繁，
	 * 每天的访问不过百次，并且修改操作稍微频繁一些，所以建个Cache表。
	 */
	private void CreateSummaryTable()
	{
		// Single-row cache table: the row with id 1 is seeded with zeros, and the unique id index
		// rejects a second seed.
		string[] fields = new string[]{"id" , "new" , "unread" , "has_new"};
		string[] fieldTypes = new string[]{"integer" , "integer" , "integer" , "integer" };
		
		try 
		{
			DB.CreateTable( this.summaryTableName , fields , fieldTypes );

			string[] sqls = new string[]{
				"CREATE UNIQUE INDEX index_on_" + summaryTableName + "_id ON " + summaryTableName + " (id) " ,
			};
			
			foreach(string sql in sqls)
			{
				DB.ExecuteNonQuery( sql , null );
			}
			//insert first row
			DB.InsertIntoSpecific( this.summaryTableName , new string[]{"id" , "new" , "unread" , "has_new"} , new string[]{"1" , "0" , "0" , "0"});

			DB.CloseSqlConnection();
		} 
		catch (Exception) 
		{
		}
	}

	public List<MessageContentVO> GetMessageListByType( int category , long type , int page = 1 )
	{
		// Newest first, with equal times ordered by higher id, one page at a time.
		string query = "SELECT * FROM " + this.messageTableName + " WHERE category=" + category + " AND type=" + type + " ORDER BY created_at DESC, id DESC";
		return GetMessageListByQuery( query , page );
	}

	private bool verify(string message)
	{
		// An empty or null text sends CANCEL_SEND_MESSAGE and returns false, so SendMessage aborts
		// without a network call.
		bool flag = true;
		if (string.IsNullOrEmpty(message))
		{
			flag = false;
			SendNotification(new DefaultNotication("CANCEL_SEND_MESSAGE"));
		}
		return flag;
	}
	
	public void SendMessage( int playerId , string message , bool hasToaster = true, GameObject btnSend = null )
	{
		//if is silence.
		if( !PlayerProxy.Instance.CheckIsSilence() )
		{
			if (!this.verify(message))
			{
				return;
			}
			// With a send button given, it is wrapped as the trigger of a network indicator.
			NetProxy.Instance.OnSendMessage( playerId , message , hasToaster , btnSend == null ? null : new NetIndicatorVO{ trigger = btnSend });
		}
		else
		{
			SendNotification( new DefaultNotication( "CANCEL_SEND_MESSAGE" ) );
		}
	}

	public void NotifyRallyInfo()
	{
		if(!this.isSendUiNotifies){
			foreach( string nofity in this.uiNotifies ){
				SendRallyNotification(nofity);
			}
			this.uiNotifies.Clear();
			this.isSendUiNotifies = true;
		}
	}

	/// <summary>
	/// A string starting with "rally" and holding commas is split, and the first piece names the
	/// notification. For example, "rallyStart,12,34" gives "rallyStartNotification" with pieces
	/// {"rallyStart","12","34"} and the raw string. Without commas, no data is attached.
	/// </summary>
	public void SendRallyNotification(string rally)
	{
		if(rally.StartsWith("rally"))
		{
			if(rally.IndexOf(',') < 0){
				SendNotification( new RallyStatusNotication( rally + "Notification" , null , null) );
			}else{
				string[] rals = rally.Split(',');
				SendNotification( new RallyStatusNotication( rals[0] + "Notification" , rals , rally) );
			}
		}
		else
		{
			// Strings not starting with "rally" use the two-argument notification, with the raw
			// string as its data.
			SendNotification( new RallyStatusNotication( rally + "Notification" , rally ) );
		}
	}

	/**
	 * 这里采用的最简单粗暴的方法找摘要
	 */
	public MessageSummaryVO GetSummaryByCategoryAndType( int category , long type )
	{
		string query = "SELECT * FROM " + this.messageTableName + " WHERE category=" + category + " AND type=" + type + " ORDER BY created_at DESC,id DESC";

		// Only the first page, up to numPerPage newest rows of this category and type, goes into
		// the summary.
		List<MessageContentVO> list = GetMessageListByQuery( query  , 1 );
		MessageSummaryVO summaryVO = new MessageSummaryVO();
		summaryVO.SetContent( list );

        // Gathering reports get their own header backgrounds, checked on the summary's category
        // and type as they stand after SetContent.
        if (summaryVO.category == (int)WelveLia.MessageCategory.MC_REPORT)
        {
            if (summaryVO.type == (long)WelveLia.ReportType.ReportGathering)
            {
                summaryVO.headbg = "msg_2";
            }

            if (summaryVO.type == (long)WelveLia.ReportType.ReportGathering2 || summaryVO.type == (long)WelveLia.ReportType.ReportGathering3)
            {
                summaryVO.headbg = "msg_13";
            }
        }

		return summaryVO;
	}

	public int GetAllUnReadMessageCount()
	{
		SqliteDataReader reader;
		// Counts unread rows in every category but leaves out messages this player sent.
		string sql = "SELECT COUNT(1) as cnt FROM "+ this.messageTableName +" WHERE read_at = 0 and from_id!=" + PlayerProxy.Instance.playerId;
		reader = DB.ExecuteQuery( sql );
		
		// COUNT always returns one row, so a single Read is enough.
		reader.Read();
		int var = reader.GetOrdinal( "cnt" );
		int count = reader.GetInt32( var );
		reader.Close();

		DB.CloseSqlConnection();
		
		return count;
	}

	private void OrderList(List<MessageSummaryVO> list)
	{
		// Newest created_at first, with ties broken by higher id. For example, (100, id 7) sorts
		// before (100, id 5), which sorts before (90, id 9). Each summary needs at least one
		// content item.
		list.Sort(delegate(MessageSummaryVO msgA, MessageSummaryVO msgB)
		          {
			int value = 0;
			
			MessageContentVO contA = msgA.contentList[0];
			MessageContentVO contB = msgB.contentList[0];
			
			if(contA.created_at > contB.created_at)		value = -1;
			if(contA.created_at == contB.created_at)
			{
				if(contA.id > contB.id)		value = -1;
				if(contA.id == contB.id)	value = 0;
				if(contA.id < contB.id)		value = 1;
			}
			if(contA.created_at < contB.created_at)		value = 1;
			return value;
		}
		          );
	}

    // 这个方法依赖UI的变化，更改时需同时检查/更改MessageDialog来保证一致
	public List<MessageSummaryVO> GetSummaryListByViewTab( MessageViewTab tab , int total , int page , List<MessageSummaryVO> totalMessages )
	{
		// Appends this page's summaries to totalMessages, which holds the earlier pages, and
		// returns that same list.
		List<MessageContentVO> list = new List<MessageContentVO>();
		int[] Categorys = this.GetCategorysByViewTab( tab );
		long[] Types = this.GetTypesByViewTab( tab );
		string query = string.Empty;
		// Rows loaded so far, capped by the tab total: for example, total 25 and page 3 give
		// min(25, 30) = 25.
		int limit = Mathf.Min(total , page * numPerPage);	//记录最大条数为 每页数量 * 页数
		switch( tab )
		{
			case MessageViewTab.NEWS :

				// One summary per system message, paged like the list queries.
				query = "SELECT * FROM messages WHERE category in (" + MessageCategorysToStrings( Categorys ) + ") ORDER BY created_at DESC, id DESC";
				list = GetMessageListByQuery( query , page );

				foreach( MessageContentVO content in list )
				{
					MessageSummaryVO summaryVO = new MessageSummaryVO();
					summaryVO.SetContent(new List<MessageContentVO>{content});
                    totalMessages.Add(summaryVO);
				}

				break;
			case MessageViewTab.REPORTS :

                // Collection reports (the gathering types) are shown as one entry per type.
                // SQLite's bare columns with max(created_at) make each group return its newest
                // row.
                Types = GetTypesByViewTab(tab, false, true);
                //获得报告中的 战争结算报告 collection 类型消息
                query = "SELECT *,max (created_at) FROM " + this.messageTableName + " WHERE category IN (" + MessageCategorysToStrings(Categorys) + ") AND type IN (" + MessageTypesToStrings(Types) + ") GROUP BY type";
                List<MessageContentVO> reportCollectionList = GetLatestMessageByQuery(query);

				Types  = this.GetTypesByViewTab(tab, false, false);
                // Ordinary reports are paged; collection entries are merged in below by time.
                query = "SELECT * FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings(Categorys) + ") AND type in (" + MessageTypesToStrings(Types) + ") ORDER BY created_at DESC, id DESC";
				list = GetMessageListByQuery( query  , page );

                //获得报告中的 collection 类型消息和正常信息进行融合
                //根据时间把collection messages分为正常消息和未下载的收集消息两类
                foreach (MessageContentVO content in reportCollectionList)
                {
                    //大于该时间的总数超过 该分页的制定数量 就会被归为未下载的收集消息。
                    query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE created_at > " + content.created_at + " AND category in (" + MessageCategorysToStrings(Categorys) + ") AND type in (" + MessageTypesToStrings(Types) + ")";
                    // Counts ordinary reports newer than the collection entry, to decide whether
                    // the entry falls within the pages loaded so far.
                    int cnt2 = GetMessageCountByQuery(query);
                    
                    int index = totalMessages.FindIndex(delegate(MessageSummaryVO summary)
                    {
                        return summary.type == content.type;
                    });
                    // If more than limit ordinary reports are newer, the entry belongs on a later
                    // page: with limit 20 and 23 newer reports, any existing entry for that type
                    // is removed.
                    if (cnt2 > limit)
                    {
                        if (index >= 0)
                        {
                            totalMessages.RemoveAt(index);
                        }                      
                    }
                    else
                    {
                        // Otherwise, an entry of a new type is added to this page, and an existing
                        // one is replaced when a newer row now leads its type.
                        if (index < 0)
                        {
                            list.Add(content);
                        }
                        else if (totalMessages[index].contentList[0].id != content.id)
                        {
                            totalMessages[index].contentList[0] = content;
                        }
                    }
                }

				foreach( MessageContentVO content in list )
				{
					MessageSummaryVO summaryVO = new MessageSummaryVO();

					// The checks run in sequence, so when a content matches several of these
					// classes the last match sets headbg.
					if(content is GatheringContent)
						summaryVO.headbg = "msg_2";

					if(content is ResideContent)
						summaryVO.headbg = "msg_4";

					if(content is BeScoutContent)
						summaryVO.headbg = "msg_0";
					
					if(content is ScoutContent)
						summaryVO.headbg = "msg_0";
					
					if(content is ReportContent)
						summaryVO.headbg = "msg_5";

                    if(content is MapTowerContent)
                        summaryVO.headbg = "msg_13";

					summaryVO.SetContent( new List<MessageContentVO>{content} );

                    totalMessages.Add(summaryVO);
				}

			    // Re-sorts old and new summaries together so merged collection entries land at
			    // their time position.
			    OrderList(totalMessages);
                break;
			// Every wing-attack report uses the msg_3 header.
			case MessageViewTab.MONSTER_REPORT :
				query = "SELECT * FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( Categorys ) + ") AND type in (" + MessageTypesToStrings( Types ) + ") ORDER BY created_at DESC, id DESC" ;
				list = GetMessageListByQuery( query  , page );

				foreach( MessageContentVO content in list )
				{
					MessageSummaryVO summaryVO = new MessageSummaryVO();
					summaryVO.headbg = "msg_3";
					summaryVO.SetContent( new List<MessageContentVO>{content} );
					totalMessages.Add(summaryVO);
				}

				break;
			case MessageViewTab.MAILBOX :

				// Groups by category and type so each conversation appears once, represented by
				// its newest row, and conversations are ordered by that row's time.
				query = "SELECT *,max(created_at) AS m FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( Categorys ) + ") GROUP BY category,type ORDER BY created_at DESC,id DESC";
				list = GetMessageListByQuery( query  , page );

				foreach( MessageContentVO content in list )
				{
					MessageSummaryVO summaryVO = new MessageSummaryVO();
					summaryVO.SetContent( new List<MessageContentVO>{content} );
					totalMessages.Add(summaryVO);
				}

				break;
		}

		return totalMessages;
	}

	private List<MessageContentVO> GetLatestMessageByQuery( string query )
	{
		// Runs the query without paging and closes both reader and connection.
		SqliteDataReader reader = DB.ExecuteQuery( query );
		List<MessageContentVO> list = GenerateData( reader );
		reader.Close();

		DB.CloseSqlConnection();

		return list;
	}

	public List<MessageContentVO> GetMessageListByQuery( string query , int page )
	{
		SqliteDataReader reader = null;

		// Pages below 1 are treated as page 1.
		if( page < 1)
			page = 1;

		// Offset for SQLite's LIMIT offset, count: page 2 gives LIMIT 10, 10. The query passed in
		// must not already have a LIMIT.
		int from = (page - 1) * numPerPage;

		string literalQuery = query;
		query = literalQuery + " LIMIT "+ from +", " + numPerPage;

		reader = DB.ExecuteQuery( query );
		
		List<MessageContentVO> list = GenerateData( reader );
		reader.Close();

		DB.CloseSqlConnection();

		return list;
	}

	public int GetMessageCountByCategoryAndType( int category , long type )
	{
		string query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category=" + category + " AND type =" + type;

		return GetMessageCountByQuery( query );
	}

    // 这个方法依赖UI的变化，更改时需同时检查/更改MessageDialog来保证一致
    public int GetMessageCountByViewTab(MessageViewTab tab)
	{
		// Gives the number of list entries a tab shows, matching how GetSummaryListByViewTab
		// builds it.
		string query = string.Empty;
		int[] categorys = this.GetCategorysByViewTab( tab );
		long[] types = this.GetTypesByViewTab( tab );

        int reportCountTmp = 0;

		switch( tab )
		{
			case MessageViewTab.NEWS :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") ";
				break;
			case MessageViewTab.REPORTS :

                //为了下面 SQL 语句分析方便 将 collection 类型 和 普通类型的消息计算 分开。
                types = GetTypesByViewTab(tab, false, true);
                query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings(categorys) + ") AND type in (" + MessageTypesToStrings(types) + ")";
                // Collection reports are counted separately, and later add only 1 to the total
                // however many rows exist.
                reportCountTmp = GetMessageCountByQuery(query);

				types = this.GetTypesByViewTab( tab , false, false);
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND type in (" + MessageTypesToStrings( types ) + ") ";
				break;
			case MessageViewTab.MONSTER_REPORT :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND type in (" + MessageTypesToStrings( types ) + ") ";
				break;
			case MessageViewTab.MAILBOX :
				// Counts conversations, the grouped (category, type) pairs, not single mails.
				query = "SELECT COUNT(1) as cnt FROM (SELECT * FROM " + this.messageTableName + " where category in (" + MessageCategorysToStrings( categorys ) + ") group by category,type)";
				break;
		}

        // For example, 12 ordinary reports and 5 gathering rows give 13; the other tabs add
        // nothing because reportCountTmp stays 0.
        return GetMessageCountByQuery(query) + (reportCountTmp > 0 ? 1 : 0);
	}

	public int GetUnReadMessageCountByCategoryAndType( int category , long type )
	{
		string query = string.Empty;
		// Mail and alliance counts skip this player's own sent messages; other categories count
		// every unread row.
		if(category == (int)WelveLia.MessageCategory.MC_MAIL || category == (int)WelveLia.MessageCategory.MC_ALLIANCE )
		{
			query ="SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category=" + category + " AND type=" + type + " AND read_at=0 AND from_id !=" + PlayerProxy.Instance.playerId ;
		}
		else
		{
			query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category=" + category + " AND type=" + type + " AND read_at=0" ;
		}

		return GetMessageCountByQuery( query );
	}

    // 这个方法依赖UI的变化，更改时需同时检查/更改MessageDialog来保证一致
    public int GetUnReadMessageCountByViewTab( MessageViewTab tab )
	{
		string query = string.Empty;
		int[] categorys = this.GetCategorysByViewTab( tab );
		long[] types = this.GetTypesByViewTab( tab );

		// REPORTS here uses the default type list, so gathering and ordinary reports are counted
		// per row.
		switch( tab )
		{
			case MessageViewTab.NEWS :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND read_at=0";
				break;
			case MessageViewTab.REPORTS :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND type in (" + MessageTypesToStrings( types ) + ") AND read_at=0";
				break;
			case MessageViewTab.MONSTER_REPORT :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND type in (" + MessageTypesToStrings( types ) + ") AND read_at=0";
				break;
			case MessageViewTab.MAILBOX :
				query = "SELECT COUNT(1) as cnt FROM " + this.messageTableName + " WHERE category in (" + MessageCategorysToStrings( categorys ) + ") AND read_at=0 AND from_id !=" + PlayerProxy.Instance.playerId;
				break;
		}

		return GetMessageCountByQuery( query );
	}

	
	/// <summary>
	/// The query must alias its count as cnt and return at least one row; reader and connection are
	/// closed before returning.
	/// </summary>
	private int GetMessageCountByQuery( string query )
	{
		SqliteDataReader reader = DB.ExecuteQuery( query );
		reader.Read();
		int var = reader.GetOrdinal( "cnt" );
		int count = reader.GetInt32( var );
		reader.Close();
		
		DB.CloseSqlConnection();
		
		return count;
	}

    // 这个方法依赖UI的变化，更改时需同时检查/更改MessageDialog来保证一致
    private int[] GetCategorysByViewTab(MessageViewTab tab)
	{
		// Tabs not listed here return null.
		int[] list =null;
		switch( tab )
		{
		case MessageViewTab.NEWS :
			list = new int[]{ (int)WelveLia.MessageCategory.MC_SYSTEM };
			break;
		case MessageViewTab.REPORTS :
			list = new int[]{ (int)WelveLia.MessageCategory.MC_REPORT };
			break;
		case MessageViewTab.MONSTER_REPORT :
			list = new int[]{ (int)WelveLia.MessageCategory.MC_REPORT };
			break;
		case MessageViewTab.MAILBOX :
			list = new int[]{ (int)WelveLia.MessageCategory.MC_MAIL , (int)WelveLia.MessageCategory.MC_ALLIANCE };
			break;
		}
		// REPORTS and MONSTER_REPORT share one category and are told apart only by the types from
		// GetTypesByViewTab.
		return list;
	}

    // 这个方法依赖UI的变化，更改时需同时检查/更改MessageDialog来保证一致
    //需要注意的，ReportGathering2属于ReportContent
    private long[] GetTypesByViewTab( MessageViewTab tab , bool isAll = true, bool isSingleItem = false)
	{
		// With isAll, REPORTS gets gathering plus ordinary types. Otherwise isSingleItem selects
		// the gathering types alone, and false selects the ordinary ones.
		long[] list = null;
		switch( tab )
		{
		case MessageViewTab.NEWS :
			list = new long[]{ (long) WelveLia.SystemMessageType.MSGTYPE_SYS_EVENT };
			break;
		case MessageViewTab.REPORTS :
			if(isAll)
			{
				list = new long[]{ (long) WelveLia.ReportType.ReportGathering , (long)WelveLia.ReportType.ReportGathering2 , (long)WelveLia.ReportType.ReportGathering3 , //collection
                                   3L, 4L, 5L, 7L, 8L, 14L, 15L };
			}
			else
			{
				if(isSingleItem)
				{
					//同类项只针对战争结算collection报告类型
					list = new long[]{(long) WelveLia.ReportType.ReportGathering , (long)WelveLia.ReportType.ReportGathering2 , (long)WelveLia.ReportType.ReportGathering3 };
				}
				else
				{
					list = new long[]{ 3L, 4L, 5L, 7L, 8L, 14L, 15L };
				}
			}
			break;
		case MessageViewTab.MONSTER_REPORT :
			list = new long[]{ (long)WelveLia.SystemMessageType.MSGTYPE_SYS_WING_ATTACK };
			break;
		case MessageViewTab.MAILBOX :
			// MAILBOX gets an empty array; its queries never pass types to MessageTypesToStrings.
			list = new long[0];
			break;
		}
		
		return list;
	}

	/// <summary>
	/// Joins ids with commas for an IN clause, for example {3, 5} gives "3,5". The array needs at
	/// least one element because the last one is always read.
	/// </summary>
	private string MessageCategorysToStrings( int[] categorys )
	{
		string category = string.Empty;
		if(categorys.Length > 1)
		{
			for( int i = 0 ; i < categorys.Length - 1 ; i ++ ){
				category = category + categorys[i] + ",";
			}
		}
		category += categorys [categorys.Length - 1];
		return category;
	}

	/// <summary>
	/// Joins like MessageCategorysToStrings, for example {3, 4, 5} gives "3,4,5"; it also needs a
	/// non-empty array.
	/// </summary>
	private string MessageTypesToStrings( long[] types  )
	{
		string type = string.Empty;
		if(types.Length > 1)
		{
			for( int i = 0 ; i < types.Length - 1 ; i ++ ){
				type = type + types[i] + ",";
			}
		}
		type += types [types.Length - 1];
		return type;
	}
    
    public void CollectReward(NewsContent content,Action<int> callBack,Action errorCallBack )
    {
        // Forwards the message id and category to NetProxy, which reports back through the given
        // success and error callbacks.
        NetProxy.Instance.CollectReward(content.id,content.category,callBack, errorCallBack);
    }
}
