// Stand-in for the analytics service: events are logged, not sent.
using System.Collections;
using UnityEngine;

public class GoogleAnalytics
{
	static private GoogleAnalytics instance;

	public IEnumerator Track(string name, int value)
	{
		Debug.Log("analytics: " + name + " " + value);
		yield break;
	}

	static public GoogleAnalytics Instance()
	{
		if(instance == null) instance = new GoogleAnalytics();
		return instance;
	}
}
