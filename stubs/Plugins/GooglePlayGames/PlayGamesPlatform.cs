// Stand-in for the Google Play Games plug-in (GooglePlayGames) on a device never signed in.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate() { return Instance; }

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			if (callback != null) callback(new LeaderboardScoreData(ResponseStatus.NotAuthorized));
		}

		public void SignOut() { }
	}
}
