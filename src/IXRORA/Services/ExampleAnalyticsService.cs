/*
 * Subscribes to analytics events when constructed and logs each payload only when debug output is
 * switched on.
 */
using UnityEngine;
using IXRORA.Utilities;

namespace IXRORA.Services
{
	public class ExampleAnalyticsService 
	{
		public ExampleAnalyticsService()
		{
			IXRORA.Utilities.Events.instance.AddListener<AnalyticEvent>(OnAnalyticEvent);
		}

		private void OnAnalyticEvent(AnalyticEvent evt)
		{
			if (DebugUtils.showDebug)
				Debug.Log("-- OnAlanlyticEvent: " + evt.payload);
		}
	}
}
