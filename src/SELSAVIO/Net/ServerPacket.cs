using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One message from a server: the reply to a request (sn set) or a push (no sn), carrying a
/// payload, an error or a notice.
/// </summary>
public class ServerPacket
{
	public int cmd;
	public int sn;
	public JToken payload;
	public SELSAVIO.Net.ServerPacket.Error error;
	public Notice notice;

	public bool errorResponse { get { return error != null; } }
	public bool noticeResponse { get { return notice != null; } }

	public static ServerPacket Parse(string json)
	{
		JObject o = JObject.Parse(json);
		ServerPacket p = new ServerPacket();
		p.cmd = (int)o["cmd"];
		p.sn = Value(o["sn"]) == null ? 0 : (int)o["sn"];
		p.payload = Value(o["payload"]);
		if (Value(o["error"]) != null)
		{
			p.error = o["error"].ToObject<SELSAVIO.Net.ServerPacket.Error>();
		}
		if (Value(o["notice"]) != null)
		{
			JToken args = Value(o["notice"]["args"]);
			p.notice = new Notice() {
				id = (string)o["notice"]["id"],
				args = args == null ? new Dictionary<string, object>() : JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(args.ToString())
			};
		}
		return p;
	}

	static JToken Value(JToken t)
	{
		return t == null || t.Type == JTokenType.Null ? null : t;
	}

	public class Error
	{
		public int error_no;
		public int error_type;
		public string error_msg;
		public List<object> error_args;

		/// <summary>
		/// The reason text shown for the error: an I18n key or plain text.
		/// </summary>
		public string errStr { get { return error_msg ?? string.Empty; } }

		public override string ToString()
		{
			return error_no + " " + errStr;
		}
	}

	public class Notice
	{
		public string id;
		public object args;
	}
}
