// Stand-in for the Google Analytics plugin: the tracker prints the hits it would send.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void LogScreen(string title) {
		Console.WriteLine("ga screen " + title);
	}

	public void LogEvent(EventHitBuilder builder) {
		Console.WriteLine("ga event " + builder.category + "/" + builder.action + (builder.label == null ? string.Empty : "/" + builder.label));
	}
}

/// <summary>
/// The plugin's builder can also carry an event value, through SetEventValue; this stub keeps only
/// category, action and label, and has no setter for a value.
/// </summary>
public class EventHitBuilder {
	internal string category;
	internal string action;
	internal string label;

	public EventHitBuilder SetEventCategory(string eventCategory) {
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction) {
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel) {
		label = eventLabel;
		return this;
	}
}
