// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi types.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }

	public enum LeaderboardCollection { Public = 1, Social = 2 }

	public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

	public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }

	public class LeaderboardScoreData
	{
		internal LeaderboardScoreData(ResponseStatus status) { Status = status; }
		public ResponseStatus Status { get; private set; }
		public bool Valid { get { return Status > 0; } }
		/// <summary>
		/// Always null here, unlike the plug-in, which fills in the player's score.
		/// </summary>
		public IScore PlayerScore { get; private set; }
	}
}
