// Stand-in for the Prime31 Flurry analytics plug-in; not the real thing.
// Nothing is sent: each call is recorded in events and printed.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static List<string> events = new List<string>();

	// The two options of the real service have nothing to set here.
	public static void onStartSession(string apiKey, bool option1, bool option2)
	{
		Record("onStartSession " + apiKey);
	}

	public static void onEndSession()
	{
		Record("onEndSession");
	}

	public static void logEvent(string eventName)
	{
		Record(eventName);
	}

	static void Record(string entry)
	{
		events.Add(entry);
		Debug.Log("Flurry: " + entry);
	}
}
