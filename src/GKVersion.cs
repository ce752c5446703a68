using System;
using UnityEngine;

/// <summary>
/// Build identity and environment. Dev mode (login through DevLogin before start-up) is on when
/// the environment variable GAME_DEV is 1, the command line holds -dev, or PlayerPrefs "game_dev"
/// is 1; it is off by default.
/// </summary>
public static class GKVersion
{
	public const string GAME_VERSION = "1.0.0";
	public const string BUILD_VERSION = "1";

	public static bool IsDev
	{
		get
		{
			return Environment.GetEnvironmentVariable("GAME_DEV") == "1"
				|| Array.IndexOf(Environment.GetCommandLineArgs(), "-dev") >= 0
				|| PlayerPrefs.GetInt("game_dev", 0) == 1;
		}
	}

	public static bool IsProdEnv
	{
		get { return !IsDev; }
	}
}
