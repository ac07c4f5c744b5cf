// Small working replacement of the iTween tween library: MoveTo, ScaleTo, RotateTo and StopByName
// with the keys and ease curves the game uses. Each tween is an iTween component on its object;
// destroying the component stops the tween. Callbacks go out by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only six curves exist here; the real iTween enum has many more, easeOutExpo and spring among
	/// them.
	/// </summary>
	public enum EaseType { linear, easeInOutSine, easeOutBack, easeInOutBack, easeInOutCubic, easeInOutQuart }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	Vector3 from, to;
	bool[] axes = { true, true, true };
	bool local, begun;
	float delay, duration, elapsed;
	/// <summary>
	/// A tween without an easetype key eases with easeOutBack here; the real iTween defaults to
	/// easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.easeOutBack;
	public string tweenName;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponentsInChildren<iTween>(true))
			if (t.gameObject == target && t.tweenName == name) Destroy(t);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		// A new tween of the same kind replaces the one running on the object; one identical to it is discarded.
		foreach (iTween old in target.GetComponentsInChildren<iTween>(true))
			if (old.gameObject == target && old.kind == kind)
			{
				if (Same(old.args, args)) return;
				Destroy(old);
			}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.delay = Number(args, "delay", 0f);
		t.tweenName = args["name"] as string;
		if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
		if (t.delay <= 0f) t.Begin();
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a)
			if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case Kind.Move: return local ? transform.localPosition : transform.position;
				case Kind.Scale: return transform.localScale;
				default: return local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
			}
		}
		set
		{
			switch (kind)
			{
				case Kind.Move: if (local) transform.localPosition = value; else transform.position = value; break;
				case Kind.Scale: transform.localScale = value; break;
				default: if (local) transform.localRotation = Quaternion.Euler(value); else transform.rotation = Quaternion.Euler(value); break;
			}
		}
	}

	void Begin()
	{
		begun = true;
		from = Current;
		string whole = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
		if (args.ContainsKey(whole))
		{
			object v = args[whole];
			// A Transform value always gives its world position, whatever the kind, so a rotation
			// or scale target given as a Transform gets a position here; the real iTween takes
			// that Transform's rotation or scale.
			to = v is Transform ? ((Transform)v).position : (Vector3)v;
		}
		else
		{
			to = from;
			string[] keys = { "x", "y", "z" };
			for (int i = 0; i < 3; i++)
			{
				axes[i] = args.ContainsKey(keys[i]);
				if (axes[i]) to = With(to, i, Number(args, keys[i], 0f));
			}
		}
		if (kind == Kind.Rotate)
		{
			// Turns the short way round, as the engine's rotations do.
			for (int i = 0; i < 3; i++)
			{
				float d = Mathf.Repeat(Get(to, i) - Get(from, i) + 180f, 360f) - 180f;
				to = With(to, i, Get(from, i) + d);
			}
		}
		if (args.ContainsKey("speed")) duration = (to - from).magnitude / Number(args, "speed", 1f);
		else duration = Number(args, "time", 1f);
	}

	static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	static Vector3 With(Vector3 v, int i, float value)
	{
		if (i == 0) v.x = value; else if (i == 1) v.y = value; else v.z = value;
		return v;
	}

	void Update()
	{
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Current = Vector3.LerpUnclamped(from, to, Ease(p));
		Callback("onupdate", null);
		if (p < 1f) return;
		Destroy(this);
		Callback("oncomplete", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
	}

	void Callback(string key, object value)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
				{
					float s2 = s * 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				}
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
			default: return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
		}
	}
}
