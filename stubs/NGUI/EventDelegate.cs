// Stands in for NGUI's EventDelegate: the list-of-callbacks type NGUI widgets and tweens fire
// (onClick, onChange, onSubmit, onFinished). Only delegate callbacks are kept; the inspector's
// target/method-name form is not rebuilt.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;
	public bool oneShot;

	public EventDelegate(Callback call) { callback = call; }

	public bool Execute()
	{
		if (callback == null) return false;
		callback();
		return true;
	}

	/// <summary>Adding a callback that is already in the list returns the existing entry, as NGUI does.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list)
			if (d != null && d.callback == callback) return d;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		foreach (EventDelegate d in list)
			if (d != null && d.callback == ev.callback) return;
		EventDelegate copy = new EventDelegate(ev.callback);
		copy.oneShot = oneShot;
		list.Add(copy);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	/// <summary>
	/// Runs every entry; one-shot entries are dropped after they ran. A callback may change the
	/// list while it runs (e.g. a window reopened from its own close callback clears it).
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate d = list[i];
			if (d != null)
			{
				d.Execute();
				if (i >= list.Count) break;
				if (list[i] != d) continue;
				if (d.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}
}
