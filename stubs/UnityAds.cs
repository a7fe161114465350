// Stand-in for the Unity Ads service: no ad is fetched or played. A placement is ready once the
// service is initialised, and showing it prints its name and reports Finished at once.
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
		internal static bool inicializado;

		public static void Initialize(string gameId, bool testMode) { inicializado = true; }

		public static bool isReady(string placementId) { return inicializado; }

		/// <summary>The ad ends at once, so it is never showing.</summary>
		public static bool isShowing { get { return false; } }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Ad shown: " + placementId);
			showOptions.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
