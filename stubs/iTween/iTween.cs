// Stands in for iTween (the tweening plug-in): ValueTo adds a named iTween component to the target
// that eases a float from "from" to "to" over "time" seconds, sending the target its "onupdate"
// message with the value every frame and "oncomplete" at the end, then removes itself. Hash,
// StopByName and the EaseType members the scripts use are kept; only float values are tweened.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic, easeInOutSine, easeOutExpo }

	static List<iTween> tweens = new List<iTween>();

	public string _name;
	Hashtable args;
	float from, to, time, elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	bool stopped;

	/// <summary>Pairs of key and value. Keys are matched case-insensitively by ValueTo.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Keys are lower-cased and whole numbers become floats, as iTween cleans its arguments.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
			clean[e.Key.ToString().ToLowerInvariant()] = (e.Value is int || e.Value is double) ? Convert.ToSingle(e.Value) : e.Value;
		if (!clean.ContainsKey("from") || !clean.ContainsKey("to") || !clean.ContainsKey("onupdate"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		iTween t = target.AddComponent<iTween>();
		t.args = clean;
		t._name = clean["name"] as string;
		t.from = (float)clean["from"];
		t.to = (float)clean["to"];
		t.time = clean.ContainsKey("time") ? (float)clean["time"] : 1f;
		if (clean.ContainsKey("easetype")) t.easeType = (EaseType)clean["easetype"];
		tweens.Add(t);
	}

	/// <summary>Stops every running tween of that name at once (its callbacks no longer run).</summary>
	public static void StopByName(string name)
	{
		foreach (iTween t in tweens.ToArray())
			if (t._name == name) t.Stop();
	}

	void Stop()
	{
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	protected void OnDestroy() { tweens.Remove(this); }

	protected void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		gameObject.SendMessage((string)args["onupdate"], Mathf.Lerp(from, to, Ease(p)), SendMessageOptions.DontRequireReceiver);
		if (p < 1f) return;
		Stop();
		if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float p)
	{
		switch (easeType)
		{
			case EaseType.easeOutCubic: return 1f - (1f - p) * (1f - p) * (1f - p);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(p * Mathf.PI);
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			default: return p;
		}
	}
}
