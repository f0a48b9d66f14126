// Stand-in for UnityEngine.Advertisements (Unity Ads): plays nothing and reports the video watched unless a test set another result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Test hook: the result the next Show reports; it goes back to Finished after each Show.
		public static ShowResult NextResult = ShowResult.Finished;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = NextResult;
			NextResult = ShowResult.Finished;
			Host.Report("Advertisement.Show " + placementId + " " + result);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
