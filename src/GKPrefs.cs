using UnityEngine;

/// <summary>
/// Flags kept in PlayerPrefs: the new-game flag sent at login (1 after the player chose to start
/// a new game) and whether the bookmark list has been opened.
/// </summary>
public static class GKPrefs
{
	private const string NEW_GAME = "new_game_flag";
	private const string OPEN_BOOKMARK = "open_bookmark_flag";

	public static int GetNewGameFlag()
	{
		return PlayerPrefs.GetInt(NEW_GAME, 0);
	}

	public static void SetNewGameFlag(int flag)
	{
		PlayerPrefs.SetInt(NEW_GAME, flag);
		PlayerPrefs.Save();
	}

	public static bool GetOpenBookMarkFlag()
	{
		return PlayerPrefs.GetInt(OPEN_BOOKMARK, 0) == 1;
	}

	public static void SetOpenBookMarkFlag(bool flag)
	{
		PlayerPrefs.SetInt(OPEN_BOOKMARK, flag ? 1 : 0);
		PlayerPrefs.Save();
	}
}
