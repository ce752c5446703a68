// Stand-in for the Facebook SDK for Unity (Facebook.Unity) on a device never signed in to Facebook.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IGraphResult : IResult { }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	internal class Result : ILoginResult, IGraphResult
	{
		public Result(string error, bool cancelled)
		{
			Error = error;
			Cancelled = cancelled;
			ResultDictionary = new Dictionary<string, object>();
			if (cancelled) ResultDictionary["cancelled"] = true;
			if (error != null) ResultDictionary["error"] = error;
			RawResult = JsonConvert.SerializeObject(ResultDictionary);
		}
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>
		/// Calls onInitComplete at once, before Init returns, and ignores onHideUnity and
		/// authResponse; the real SDK finishes initializing later.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { }

		// No Facebook account on this device: the login dialog is closed without signing in.
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null) callback(new Result(null, true));
		}

		/// <summary>
		/// Sends no request: every call gets an error result naming the query.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null) callback(new Result("Not logged in: " + query, false));
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }
	}
}
