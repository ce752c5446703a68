/*
 * Builds fixed server responses as JSON strings, chosen by api code. GetLocalData sends a code to
 * one builder. The builder fills a GKServer response object with constant values and serializes it
 * with JsonFx. Codes with no case get a literal default string. The result is returned as text, so
 * callers such as GKNonNet.Send parse it into their own type.
 */
using System;

public class LocalData
{
	public string GetLocalData(int apiCode, System.Collections.Generic.IDictionary<string, object> dic)
	{
		string payLoad = string.Empty;

		// A code with no case gets processDefault's literal rather than an error, so a new
		// response needs both a case here and a builder.
		switch(apiCode){
		case 10000:
			payLoad = process10000();
			break;
		case 11000:
			payLoad = process11000();
			break;
		case 11001:
			payLoad = process11001();
			break;
		case 11002:
			payLoad = process11002();
			break;
		case 13001:
			payLoad = process13001();
			break;
		case 13002:
			payLoad = process13002();
			break;
		case 13003:
			payLoad = process13003();
			break;
		case 13008:
			payLoad = process13008();
			break;
		case 13090:
			payLoad = process13090();
			break;
		default:
			payLoad = processDefault();
			break;
		}
		
		return payLoad;
	}
	
	private string process10000(){
		GKServer.ReceiveVerifyLineServerVO stream = new GKServer.ReceiveVerifyLineServerVO();
		stream.succ = 1;
		stream.userid = 1;		
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);	
		return returnValue;
	}
	
	private string process11000(){
		GKServer.ReceiveVerifyGameServerVO stream = new GKServer.ReceiveVerifyGameServerVO();
		stream.code = 1;
		// The epoch is built as UTC and compared against UtcNow, so the local time zone does not
		// shift the result.
		System.DateTime startTime = new System.DateTime(1970, 01, 01, 00, 00, 00, System.DateTimeKind.Utc);

		// Derive the current Unix timestamp.
		int timestamp = System.Convert.ToInt32((System.DateTime.UtcNow - startTime).TotalSeconds);
		// Convert.ToInt32 rounds the elapsed seconds to the nearest whole number (ties to even),
		// so 12.6 s gives 13; this is the only builder whose output changes between calls.
		stream.server_time = timestamp;
		
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process11001(){
		GKServer.ReceiveCheckPlayerVO stream = new GKServer.ReceiveCheckPlayerVO();
		stream.succ = 1;
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process11002(){
		GKServer.ReceiveStartGameVO stream = new GKServer.ReceiveStartGameVO();
		stream.succ = 1;
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process13001(){
		GKServer.ReceiveInitPlayerVO stream = new GKServer.ReceiveInitPlayerVO();
		// Every 13001 request gets the same player, id 1, with these constant values.
		stream.player_id = 1;
		stream.player_name = "abc";
		stream.avatar = 1;
		stream.level = 1;
		stream.exp = 0;
		stream.gold = 1000;
		stream.power = 0;
		stream.stamina = 1000;
		stream.food = 1000;
		stream.wood = 1000;
		stream.stone = 1000;
		stream.ore = 1000;
		stream.monster_level = 0;
		stream.hero_monster_point = 0;
		stream.hero_skill_point = 0;
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process13002(){
		GKServer.ReceiveInitCityVO stream = new GKServer.ReceiveInitCityVO();
		stream.city_id = 1;
		stream.name = "city_1";
		stream.xCoord = 1;
		stream.yCoord = 1;
		stream.level = 1;
		stream.states = new System.Collections.Generic.List<int>{1};
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process13003(){
		GKServer.ReceiveInitBuildingVO stream = new GKServer.ReceiveInitBuildingVO();
		stream.succ = 1;
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process13008(){
		GKServer.ReceiveInitItemVO stream = new GKServer.ReceiveInitItemVO();
		// No fields are set, so the JSON carries only the defaults that ReceiveInitItemVO has.
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string process13090(){
		GKServer.ReceiveInitBuffVO stream = new GKServer.ReceiveInitBuffVO();
		string returnValue = JsonFx.Json.JsonWriter.Serialize(stream);
		return returnValue;
	}
	
	private string processDefault(){
		// Not produced by JsonWriter: a hand-written string with single-quoted keys, returned
		// unchanged for every unlisted code.
		string payLoad = "[0,{'ok':'success'}]";
		return payLoad;
	}
	//---------------------------------------------
	protected static volatile LocalData m_instance;
	protected static readonly object m_staticSyncRoot = new object();
	public static LocalData Instance
	{
		get
		{
			if (m_instance == null)
			{
				lock (m_staticSyncRoot)
				{
					// Checked again inside the lock so racing threads cannot each create an
					// instance.
					if (m_instance == null)
					{
						m_instance = new LocalData();
					}
				}
			}
			return m_instance;
		}
	}
}
