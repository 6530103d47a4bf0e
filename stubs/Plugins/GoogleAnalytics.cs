// Stand-in for the Google Analytics plug-in: nothing leaves the machine; each sent hit is kept for the
// host (GoogleAnalytics.SentHits) and logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public class Hit
	{
		public GoogleAnalyticsHitType type;
		public string category;
		public string action;
		public string label;
		public int? value;

		public override string ToString()
		{
			return type + " category=" + category + " action=" + action + " label=" + label + " value=" + value;
		}
	}

	public static readonly GoogleAnalytics Client = new GoogleAnalytics();
	public static readonly List<Hit> SentHits = new List<Hit>();

	Hit hit = new Hit();

	static GoogleAnalytics()
	{
		StandIn.ResettingLibraries += () =>
		{
			SentHits.Clear();
			Client.hit = new Hit();
		};
	}

	public GoogleAnalytics CreateHit(GoogleAnalyticsHitType type)
	{
		hit = new Hit { type = type };
		return this;
	}

	public GoogleAnalytics SetEventCategory(string category)
	{
		hit.category = category;
		return this;
	}

	public GoogleAnalytics SetEventAction(string action)
	{
		hit.action = action;
		return this;
	}

	public GoogleAnalytics SetEventLabel(string label)
	{
		hit.label = label;
		return this;
	}

	public GoogleAnalytics SetEventValue(int value)
	{
		hit.value = value;
		return this;
	}

	public void Send()
	{
		SentHits.Add(hit);
		Debug.Log("GoogleAnalytics hit: " + hit);
		hit = new Hit { type = hit.type };
	}
}
