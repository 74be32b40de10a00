/*
 * Sends each analytics event and screen view to both Unity Analytics and a Google Analytics
 * instance. That instance is created from a prefab in Awake and parented under this object. Awake
 * must run before any logging, since every method uses googleAnalytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class LogController : MonoBehaviour {
	public GoogleAnalyticsV4 googleAnalyticsPrefab;
	[HideInInspector]
	public GoogleAnalyticsV4 googleAnalytics;

	void Awake() {
		//Instantiate google analytics prefab
		googleAnalytics = Instantiate (googleAnalyticsPrefab) as GoogleAnalyticsV4;
		googleAnalytics.transform.SetParent (gameObject.transform);
	}

	//Log event
	public void LogEvent(string category, string action) {
		// Zero means no level, so this overload logs without a level value.
		LogEvent (category, action, 0);
	}

	public void LogEvent(string category, string action, int level) {
		// Only a positive level is attached, as a "level" parameter for Unity Analytics and as the
		// event label for Google Analytics; zero or negative values send the event without it.
		if (level > 0) {

			//Unity analytics
			Analytics.CustomEvent(action, new Dictionary<string, object> { { "level", level } } );

			//Google analytics
			googleAnalytics.LogEvent(
				new EventHitBuilder()
				.SetEventCategory(category)
				.SetEventAction(action)
				.SetEventLabel(level.ToString()));
		}else{

			//Unity analytics
			Analytics.CustomEvent(action, null);

			//Google analytics
			googleAnalytics.LogEvent(
				new EventHitBuilder()
				.SetEventCategory(category)
				.SetEventAction(action));
		}
	}

	//Log page
	public void LogPageView(string page) {

		//Unity analytics
		Analytics.CustomEvent("PageView - " + page, null);

		//Google analytics
		googleAnalytics.LogScreen(page);
	}

}
