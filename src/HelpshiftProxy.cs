/*
 * Wraps the Helpshift SDK in a lazily created singleton: initHelpshift fetches and installs the
 * SDK instance, and each show method opens its screen only after that instance is set.
 */
using SELSAVIO.MVC;
using Helpshift;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO.Net;

public class HelpshiftProxy : Proxy
{
    /// <summary>
    /// Instance builds the object on first access instead of retrieving it from the facade.
    /// </summary>
    private static HelpshiftProxy _instance = null;
	private HelpshiftSdk _support;

	public HelpshiftProxy(): base()
	{
	}

    public static HelpshiftProxy Instance
    {
        get
        {
			if(_instance == null)
			{
				_instance = new HelpshiftProxy();
			}
			return _instance;
        }
    }

	/// <summary>
	/// Must run before the show methods; until _support is set they do nothing.
	/// </summary>
	public void initHelpshift()
	{
		_support =  HelpshiftSdk.getInstance();
		if(_support != null)
		{
			_support.install();
		}
	}

	public void showFAQs()
	{
		if(_support != null)
		{
			// Each screen is opened with a config asking for full-screen presentation on iPad.
			Dictionary<string, object> configMap = new Dictionary<string, object>();
				configMap.Add("presentFullScreenOniPad", "yes");
			_support.showFAQs(configMap);
		}
	}

	public void showAlertToRateAppWithURL()
	{
		if(_support != null)
		{
			_support.showAlertToRateAppWithURL("market://details?id=com.elvaza.rok");
		}
	}

	public void showConversationWithMeta()
	{
		if(_support != null)
		{
			Dictionary<string, object> configMap = new Dictionary<string, object>();
			configMap.Add("presentFullScreenOniPad", "yes");
			_support.showConversationWithMeta(configMap);
		}
	}

	public void showConversation()
	{
		if(_support != null)
		{
			Dictionary<string, object> configMap = new Dictionary<string, object>();
			configMap.Add("presentFullScreenOniPad", "yes");
			_support.showConversation(configMap);
		}
	}

	/// <summary>
	/// Null until initHelpshift has stored an SDK instance.
	/// </summary>
	public HelpshiftSdk HelpshiftSdk
	{
		get
		{
			return _support;
		}
	}
}
