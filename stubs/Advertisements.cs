// Stand-in for Unity Ads: no ad is shown; a "shown" video hands its result to the caller.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool allowPrecache;
		// Whether an ad is ready, and how the next video ends; a caller may set either.
		public static bool ready;
		public static ShowResult result = ShowResult.Finished;

		public static void Initialize(string appId, bool testMode)
		{
			ready = true;
		}
		public static bool isReady(string zoneId)
		{
			return ready;
		}
		public static void Show(string zoneId, ShowOptions options)
		{
			options.resultCallback(result);
		}
	}
}
