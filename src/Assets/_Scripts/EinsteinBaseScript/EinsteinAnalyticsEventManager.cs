/*
 * Sends each analytics event to both Firebase Analytics and Unity Analytics under the same name,
 * taken from the event enum's ToString or given directly as an error code string.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class EinsteinAnalyticsEventManager {
	private EinsteinGameManager einsteinGame;

	public EinsteinAnalyticsEventManager(EinsteinGameManager einsteinGameManager) 
	{
		einsteinGame = einsteinGameManager;
	}

	public void SendEvent(EinsteinAnalyticsEventType eventType) 
	{
		FirebaseAnalytics.LogEvent (eventType.ToString());
		Analytics.CustomEvent (eventType.ToString());
	}

	public void SendEventWithParam(EinsteinAnalyticsEventType eventType, string paramName, int paramVal) 
	{
		// The same name and single integer parameter go to both services; Unity takes it as a
		// one-entry dictionary.
		FirebaseAnalytics.LogEvent (eventType.ToString(), paramName, paramVal);
		Analytics.CustomEvent (eventType.ToString(), new Dictionary<string, object>
			{{ paramName, paramVal }} );
	}

	public void SendErrorCode(string errorCode, string extraInfo)
	{
		// A null extraInfo logs the bare error code, with no extrainfo parameter.
		if (extraInfo == null) {
			FirebaseAnalytics.LogEvent (errorCode);
			Analytics.CustomEvent (errorCode);
			return;
		}

		FirebaseAnalytics.LogEvent (errorCode, "extrainfo", extraInfo);

		Analytics.CustomEvent (errorCode, new Dictionary<string, object>
			{{ "extrainfo", extraInfo }} );
	}
}
