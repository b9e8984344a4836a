// Stand-in for the GameAnalytics SDK: each event is logged; nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Undefined, Source, Sink }

	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void SetCustomDimension01(string dimension)
		{
			Debug.Log("GameAnalytics: dimension " + dimension);
		}

		public static void NewResourceEvent(GAResourceFlowType flow, string currency, float amount, string itemType, string itemId)
		{
			// itemId is ignored here; the real SDK sends it with the resource event.
			Debug.Log("GameAnalytics: " + flow + " " + amount + " " + currency + " " + itemType);
		}

		public static void NewProgressionEvent(GAProgressionStatus status, string progression, int score)
		{
			Debug.Log("GameAnalytics: " + status + " " + progression + " " + score);
		}
	}
}
