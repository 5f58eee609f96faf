// Stand-in for the Adjust SDK's AdjustConfig (com.adjust.sdk): the app token, environment and the callbacks set on it.
using System;

namespace com.adjust.sdk
{
	/// <summary>
	/// Holds the app token, environment and the callbacks that Adjust.start and trackEvent call;
	/// each callback setter also overwrites the one shared SceneName, so the last setter called
	/// decides it.
	/// </summary>
	public class AdjustConfig
	{
		public string AppToken { get; }
		public AdjustEnvironment Environment { get; }
		public bool AllowSuppressLogLevel { get; }
		public bool LaunchDeferredDeeplink { get; private set; }
		public string SceneName { get; private set; }

		internal Action<AdjustAttribution> AttributionChangedDelegate;
		internal Action<AdjustEventSuccess> EventSuccessDelegate;
		internal Action<AdjustEventFailure> EventFailureDelegate;
		internal Action<AdjustSessionSuccess> SessionSuccessDelegate;
		internal Action<AdjustSessionFailure> SessionFailureDelegate;
		internal Action<string> DeferredDeeplinkDelegate;

		public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
		{
			AppToken = appToken;
			Environment = environment;
			AllowSuppressLogLevel = allowSuppressLogLevel;
		}

		public void setAttributionChangedDelegate(Action<AdjustAttribution> callback, string sceneName)
		{
			AttributionChangedDelegate = callback;
			SceneName = sceneName;
		}

		public void setEventSuccessDelegate(Action<AdjustEventSuccess> callback, string sceneName)
		{
			EventSuccessDelegate = callback;
			SceneName = sceneName;
		}

		public void setEventFailureDelegate(Action<AdjustEventFailure> callback, string sceneName)
		{
			EventFailureDelegate = callback;
			SceneName = sceneName;
		}

		public void setSessionSuccessDelegate(Action<AdjustSessionSuccess> callback, string sceneName)
		{
			SessionSuccessDelegate = callback;
			SceneName = sceneName;
		}

		public void setSessionFailureDelegate(Action<AdjustSessionFailure> callback, string sceneName)
		{
			SessionFailureDelegate = callback;
			SceneName = sceneName;
		}

		public void setLaunchDeferredDeeplink(bool launch)
		{
			LaunchDeferredDeeplink = launch;
		}

		public void setDeferredDeeplinkDelegate(Action<string> callback, string sceneName)
		{
			DeferredDeeplinkDelegate = callback;
			SceneName = sceneName;
		}
	}
}
