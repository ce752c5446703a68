/*
 * Turns localization keys and argument dictionaries into on-screen toasts or notice alerts.
 * ParseToaster and ParseAlert first pass each argument through ParseValue, which replaces ids with
 * localized names, and then localize the key with those values. The toast icon comes from the
 * key's second dot-separated segment via ParseIcon. ShowToaster sends the SHOW_TOASTER
 * notification only once the player's FTEComplete flag is set, so toasts raised before then are
 * dropped.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Collections.Generic;
using WelveLia;

public class ToasterProxy : Proxy
{
	public const string NAME = "ToasterProxy";
	
	public ToasterProxy () : base(ToasterProxy.NAME)
	{
	}

	public override void OnRegister ()
	{
		
	}

	public override void OnRemove ()
	{
		
	}
	
	public static ToasterProxy Instance 
	{
		get 
		{ 
			return Facade.Instance.RetrieveProxy(ToasterProxy.NAME) as ToasterProxy;
		}
	}

	public void ShowToaster(string msg, string icon = "common_tanhao", float delayTime = 0) 
	{
		if (PlayerProxy.Instance.FTEComplete) {
			SendNotification (new ToasterNotification ("SHOW_TOASTER", new string[] { msg, icon }, delayTime));
		}
	}
	
	public void ParseToaster(string key, Dictionary<string, object> args)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> kvp in args) {
			properties.Add(kvp.Key, ParseValue(kvp.Key, kvp.Value));
		}
		// Keys with fewer than two dot-separated parts are skipped because ParseIcon reads index
		// 1; for example, "toaster.quest.done" yields "quest".
		if (!string.IsNullOrEmpty(key) && key.Split('.').Length >= 2)
		{
			ShowToaster(I18n.T(key,properties), ParseIcon(key));
		}
	}
	
	public void ParseAlert(string key, Dictionary<string, object> args)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> kvp in args) {
			properties.Add(kvp.Key, ParseValue(kvp.Key, kvp.Value));
		}
		if (!string.IsNullOrEmpty(key) && key.Split('.').Length >= 2)
		{
			GKAlert.Show (I18n.T(key,properties),string.Empty,WelveLia.ALERT_LEVEL.NOTICE,2,string.Empty,null,null,string.Empty,NGUIText.Alignment.Center);
		}
	}
	
	/// <summary>
	/// The argument name is matched by substring in this order: building_id, item_id, skill_id,
	/// tech_id. Building and item values are unboxed with a direct int cast, so they must hold
	/// boxed ints. Skill or tech ids missing from their tables fall through to an empty string, and
	/// any other name is returned as text.
	/// </summary>
	private object ParseValue(string keys, object values)
	{
		if(keys.Contains("building_id"))
		{
			string name = GDSManager.Instance.FindBuildingType((int)values);
			return I18n.T("building." + name + ".name");
		}
		else if(keys.Contains("item_id"))
		{
			return ItemProxy.Instance.getGdsItemVO((int)values).name;
		}
		else if(keys.Contains("skill_id"))
		{
			string skill_id = Convert.ToString(values);
			if(GDSManager.Instance.skillGDS.ContainsKey(skill_id))
			{
				string NAME = GDSManager.Instance.skillGDS[skill_id].NAME;
				return I18n.T(NAME);
			}
		}
		else if(keys.Contains("tech_id"))
		{
			string tech_id = Convert.ToString(values);
			if(GDSManager.Instance.researchGDS.ContainsKey(tech_id))
			{
				string NAME = GDSManager.Instance.researchGDS[tech_id].NAME;
				return I18n.T(NAME);
			}
		}
		else
		{
			return Convert.ToString(values);
		}
		return string.Empty;
	}
	
	public string ParseIcon(string values)
	{
		// The second segment selects the icon; "item" and any unlisted segment share the same
		// default icon.
		string type = values.Split('.')[1];
		switch(type)
		{
		case "item":
			return "common_tanhao";
		case "reinforce":
			return "ico_reinforce";
		case "quest":
			return "ico_quest";
		case "research":
			return "ico_research";
		case "train":
			return "ico_train";
		case "war":
			return "ico_rally_attack";
		case "hospital":
			return "ico_hospital";
		case "scout":
			return "ico_scout";
		case "market":
			return "ico_resourcehelp";
		case "alliancehelp":
			return "common_help";
		case "drop":
			return "ico_drop_item";
		default:
			return "common_tanhao";
		}
	}
}
