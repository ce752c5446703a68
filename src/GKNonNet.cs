/*
 * Serves requests from local data instead of a socket. Open calls its callback at once with a
 * success object parsed from a fixed JSON string. Send takes a JSON payload for the api code from
 * the LocalData singleton and deserializes it into the caller's type with JsonFx, calling back
 * before it returns.
 */
using System;
public class GKNonNet
{
	/// <summary>
	/// 连接到服务器 连接成功触发callback
	/// </summary>
	public void Open<T>(string urlWithPort, Action<T> callBack)
	{
		callBack(this.ParsePayLoad<T>("{'ok':'success'}"));
	}
	
	public void Send<T>(int apiCode, System.Collections.Generic.IDictionary<string, object> dic, Action<T> onReceive)
	{		
		onReceive(this.ParsePayLoad<T>(LocalData.Instance.GetLocalData(apiCode, dic)));
	}
	
	/// <summary>
	/// 接受所有某侦听编号的广播
	/// </summary>
	/// <param name="apiCode">API code.</param>
	/// <param name="onReceive">On receive.</param>
	public void Reveive<T>(int apiCode, Action<T> onReceive)
	{
	}
	
	/// <summary>
	/// 断开连接
	/// </summary>
	public void Close()
	{
	}
	
	private T ParsePayLoad<T>(string payLoad){
		return JsonFx.Json.JsonReader.Deserialize<T>(payLoad);
	}
	
	//---------------------------------------------
	protected static volatile GKNonNet m_instance;
	protected static readonly object m_staticSyncRoot = new object();
	public static GKNonNet Instance
	{
		get
		{
			if (m_instance == null)
			{
				lock (m_staticSyncRoot)
				{
					// Checked again inside the lock so two threads that both saw null cannot each
					// create an instance.
					if (m_instance == null)
					{
						m_instance = new GKNonNet();
					}
				}
			}
			return m_instance;
		}
	}
}
