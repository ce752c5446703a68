/*
 * Keeps process-wide settings: a lazily created singleton, a mobile id stored in PlayerPrefs, and
 * a server clock estimated from the local clock.
 */
using System;
using System.Diagnostics;
using UnityEngine;


public class Settings
{
	protected static volatile Settings m_instance;
	protected static readonly object m_staticSyncRoot = new object();
    public static bool InitDone = false;
	public System.Diagnostics.Stopwatch timeWatch;
	
	public enum Resolution
	{
		SD,
		HD,
	}
	
	public Resolution resolution = Resolution.HD;

    public static string testMobileId
    {
        get
        {
            if (PlayerPrefs.HasKey("mobile_id"))
                return PlayerPrefs.GetString("mobile_id");
            else
                return null;
        }
        set
        {
            PlayerPrefs.SetString("mobile_id", value);
        }
    }
	
	private static int localTime;
	private static int serverTime;
	/// <summary>
	/// Adds the local time elapsed since the setter ran to the stored value; setting 1000 and
	/// reading once ToUnixTime has advanced by 30 gives 1000 + 1 + 30 = 1031.
	/// </summary>
	public static int ServerTime
	{
		get
		{
			return serverTime + (DateTime.Now.ToUnixTime() - localTime);
		}
		set
		{
			localTime = DateTime.Now.ToUnixTime();
			serverTime = value + 1;
		}
	}
	
	public static Settings Instance {
		get
		{
			// Double-checked locking: m_instance is volatile, so the second check sees an instance
			// written by another thread.
			if (m_instance == null)
			{
				lock(m_staticSyncRoot)
				{
					if (m_instance == null)
						m_instance = new Settings();
				}
			}
			
			return m_instance;
		}
	}
}
