/*
 * Holds an id, an int type and an optional string-to-object map under one fixed name; args is null
 * when it is omitted.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNoticeNotication : SELSAVIO.MVC.Notification {

	public static string PUSH_NOTICE = "PushNoticeNotication";
	public string id;
	public int type;
	public Dictionary<string,object> args;

	public PushNoticeNotication(string id,int type,Dictionary<string,object> args = null) : base(PUSH_NOTICE)
	{
		this.id = id;
		this.type = type;
		this.args = args;
	}
	
}
