// Stand-in for the Adjust SDK's Adjust component (com.adjust.sdk): records start and tracked events and calls the config's success callbacks.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public class Adjust : MonoBehaviour
	{
		private static AdjustConfig config;

		/// <summary>Stand-in only: the config given to start, null before.</summary>
		public static AdjustConfig StartedConfig => config;

		/// <summary>Stand-in only: every event tracked since start.</summary>
		public static List<AdjustEvent> TrackedEvents { get; } = new List<AdjustEvent>();

		public static void start(AdjustConfig adjustConfig)
		{
			config = adjustConfig;
			TrackedEvents.Clear();
			config.SessionSuccessDelegate?.Invoke(new AdjustSessionSuccess());
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			if (config == null)
			{
				return;
			}
			TrackedEvents.Add(adjustEvent);
			config.EventSuccessDelegate?.Invoke(new AdjustEventSuccess { EventToken = adjustEvent.eventToken });
		}
	}
}
