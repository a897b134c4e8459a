// Stand-in for the iTween tweening plug-in. Each static call except RotateUpdate adds an iTween
// component to the target; it waits "delay" scaled seconds, moves (or fades) the object over
// "time" scaled seconds with a linear ease, sets the exact target and removes itself. Keys are
// matched regardless of case; numbers may be int, float or double.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind
	{
		MoveTo,
		MoveBy,
		FadeTo,
	}

	Kind kind;
	float delay;
	float duration;
	// MoveTo: the position to reach; MoveBy: the offset along the object's own axes.
	Vector3 target;
	bool isLocal;
	float targetAlpha;
	float clock;
	bool running;
	Vector3 from;
	float fromAlpha;
	// MoveBy: the share of the offset already applied.
	float applied;

	/// <summary>Moves to "position" (world, or local with "islocal" true).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween tween = Launch(target, Kind.MoveTo, a);
		tween.target = (Vector3)a["position"];
		tween.isLocal = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Hashtable args = new Hashtable();
		args.Add("position", position);
		args.Add("time", time);
		MoveTo(target, args);
	}

	/// <summary>Moves by "amount" along the object's own axes, as transform.Translate does.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween tween = Launch(target, Kind.MoveBy, a);
		tween.target = (Vector3)a["amount"];
	}

	/// <summary>As MoveBy.</summary>
	public static void MoveAdd(GameObject target, Hashtable args)
	{
		MoveBy(target, args);
	}

	/// <summary>Fades the alpha of the object's GUITexture color to "alpha".</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Keys(args);
		iTween tween = Launch(target, Kind.FadeTo, a);
		tween.targetAlpha = Number(a, "alpha", 0f);
	}

	/// <summary>
	/// Called every frame: turns the object from its rotation toward the euler angles by the
	/// share deltaTime / time of the way (all of it when time is at most deltaTime).
	/// </summary>
	public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
	{
		float share = time <= Time.deltaTime ? 1f : Time.deltaTime / time;
		Transform t = target.transform;
		Quaternion to = Quaternion.Euler(rotation);
		if (share >= 1f)
		{
			t.rotation = to;
			return;
		}
		// The turn from here to there, the short way round, as an angle about an axis.
		Quaternion turn = to * Quaternion.Inverse(t.rotation);
		if (turn.w < 0f)
			turn = new Quaternion(-turn.x, -turn.y, -turn.z, -turn.w);
		Vector3 axis = new Vector3(turn.x, turn.y, turn.z);
		if (axis.magnitude < 1e-6f)
			return;
		float angle = 2f * Mathf.Acos(Mathf.Clamp(turn.w, -1f, 1f)) * Mathf.Rad2Deg;
		t.rotation = Quaternion.AngleAxis(angle * share, axis) * t.rotation;
	}

	static Dictionary<string, object> Keys(Hashtable args)
	{
		var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args)
			a[(string)entry.Key] = entry.Value;
		return a;
	}

	static float Number(Dictionary<string, object> a, string key, float fallback)
	{
		object value;
		return a.TryGetValue(key, out value) ? Convert.ToSingle(value) : fallback;
	}

	static iTween Launch(GameObject target, Kind kind, Dictionary<string, object> a)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.delay = Number(a, "delay", 0f);
		tween.duration = Number(a, "time", 1f);
		return tween;
	}

	void Update()
	{
		clock += Time.deltaTime;
		// A little slack, as the engine's timers have: frame steps add up with rounding errors.
		if (clock + 1e-5f < delay)
			return;
		if (!running)
		{
			running = true;
			from = isLocal ? transform.localPosition : transform.position;
			if (kind == Kind.FadeTo && guiTexture != null)
				fromAlpha = guiTexture.color.a;
		}
		float t = clock - delay + 1e-5f >= duration ? 1f : (clock - delay) / duration;
		switch (kind)
		{
			case Kind.MoveTo:
				Vector3 position = t >= 1f ? target : Vector3.Lerp(from, target, t);
				if (isLocal)
					transform.localPosition = position;
				else
					transform.position = position;
				break;
			case Kind.MoveBy:
				transform.Translate(target * (t - applied));
				applied = t;
				break;
			case Kind.FadeTo:
				if (guiTexture != null)
				{
					Color c = guiTexture.color;
					c.a = t >= 1f ? targetAlpha : Mathf.Lerp(fromAlpha, targetAlpha, t);
					guiTexture.color = c;
				}
				break;
		}
		if (t >= 1f)
			Destroy(this);
	}
}
