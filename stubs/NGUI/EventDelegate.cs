// Replacement for NGUI's EventDelegate: a callback kept in a list and executed on an event.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public void Execute()
	{
		if (callback != null)
		{
			callback();
		}
	}

	// Adds the callback once; returns its delegate.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (var d in list)
		{
			if (d.callback == callback)
			{
				return d;
			}
		}
		var ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (var d in list.ToArray())
		{
			d.Execute();
		}
	}
}
