// Stand-in: a small replacement of the iTween plugin, holding only Hash and ScaleTo, written from
// their callers.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float start, time;

	// name/value pairs
	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// grows localScale from where it is to "x", "y", "z" over "time" seconds, after "delay" seconds
	public static void ScaleTo (GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = new Vector3(Value(args, "x", tween.from.x), Value(args, "y", tween.from.y), Value(args, "z", tween.from.z));
		tween.time = Value(args, "time", 1);
		tween.start = Time.time + Value(args, "delay", 0);
	}

	static float Value (Hashtable args, string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update () {
		float t = Math.Clamp((Time.time - start) / time, 0, 1);
		transform.localScale = from + (to - from) * t;
	}
}
