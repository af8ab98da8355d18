// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialised; a shown video finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed, Skipped, Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized;
		}

		/// <summary>
		/// The placement id is ignored in this stub; real Unity Ads reports readiness for each
		/// placement separately.
		/// </summary>
		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[ads] video " + placementId + " shown");
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(ShowResult.Finished);
			}
		}
	}
}
