// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a platform that is never signed in (authentication fails, nothing is reported).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } Texture2D image { get; } }
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		bool authenticated { get; }
		bool underage { get; }
		IUserProfile[] friends { get; }
	}
	public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } bool hidden { get; } DateTime lastReportedDate { get; } void ReportProgress(Action<bool> callback); }
	public interface IAchievementDescription { string id { get; set; } string title { get; } }
	public interface IScore { string leaderboardID { get; set; } long value { get; set; } void ReportScore(Action<bool> callback); }
	public interface ILeaderboard { string id { get; set; } }
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public class LocalUser : ILocalUser
	{
		public string userName => "";
		public string id => "";
		public bool isFriend => false;
		public Texture2D image => null;
		public bool authenticated => false;
		public bool underage => false;
		public IUserProfile[] friends => new IUserProfile[0];
		public void Authenticate(Action<bool> callback) => Authenticate((ok, _) => callback?.Invoke(ok));
		public void Authenticate(Action<bool, string> callback) => EngineLoop.Post(() => callback?.Invoke(false, "No social platform on this machine"));
	}

	class NoPlatform : ISocialPlatform
	{
		public ILocalUser localUser { get; } = new LocalUser();
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => EngineLoop.Post(() => callback?.Invoke(false));
		public void LoadAchievements(Action<IAchievement[]> callback) => EngineLoop.Post(() => callback?.Invoke(new IAchievement[0]));
		public void ReportScore(long score, string board, Action<bool> callback) => EngineLoop.Post(() => callback?.Invoke(false));
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;
	public static class Social
	{
		static ISocialPlatform active;
		/// <summary>
		/// Unless the host assigns one, the default is a platform that fails every call; Unity
		/// picks a platform-specific default instead.
		/// </summary>
		public static ISocialPlatform Active { get => active ??= new NoPlatform(); set => active = value; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}
