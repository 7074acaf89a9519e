// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no network and no video.
// Initialized with a game ID it is ready, and Show reports a finished ad to the callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		[Flags]
		public enum DebugLevel
		{
			None = 0,
			Info = 1,
			Debug = 2,
			Warning = 4,
			Error = 8
		}

		public static DebugLevel debugLevel;

		private static string s_sGameID;

		public static bool isInitialized { get { return !string.IsNullOrEmpty(s_sGameID); } }

		public static void Initialize(string gameId, bool testMode)
		{
			s_sGameID = gameId;
		}

		public static bool isReady(string zone = null)
		{
			return isInitialized;
		}

		public static void Show(string zone, ShowOptions options)
		{
			if(null != options && null != options.resultCallback)
				options.resultCallback(ShowResult.Finished);
		}

		// The host's empty world: the service forgets its game ID.
		internal static void Reset()
		{
			s_sGameID = null;
		}
	}
}
