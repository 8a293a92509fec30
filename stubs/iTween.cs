// Stand-in for iTween, the outside tweening asset (no package registry serves it): a small working
// replacement written from its callers, with only the members they call. Each tween is a component on
// the tweened object and advances each frame; a new tween of the same kind replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, punch }

	enum Kind { Move, Rotate, Scale, Color, Punch }

	Kind kind;
	Hashtable args;
	float duration = 1f;
	float delay;
	float elapsed;
	bool isLocal;
	bool begun;
	EaseType easeType = EaseType.linear;
	Vector3 from;
	Vector3 to;
	Color fromColor;
	Color toColor;
	Material material;

	/// <summary>Pairs of name and value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>"position", "islocal", "time", "delay", "easetype", "oncomplete".</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	/// <summary>"rotation" in Euler degrees, the shortest way round; "islocal", "time", "delay", "easetype", "oncomplete".</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	/// <summary>"scale" (local), "time", "delay", "easetype", "oncomplete".</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	/// <summary>"color" of the object's renderer material, "time", "delay", "easetype", "oncomplete".</summary>
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.Color, args); }

	/// <summary>"x", "y", "z" amounts: the object swings by them and settles back where it started over "time".</summary>
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (Component c in target.components.ToArray())
		{
			iTween running = c as iTween;
			if (running != null && running.kind == kind)
			{
				DestroyImmediate(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		if (args.Contains("easetype"))
		{
			tween.easeType = (EaseType)args["easetype"];
		}
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	/// <summary>The start values are taken when the delay has passed.</summary>
	void Begin()
	{
		switch (kind)
		{
			case Kind.Move:
				from = isLocal ? transform.localPosition : transform.position;
				to = (Vector3)args["position"];
				break;
			case Kind.Rotate:
				from = (isLocal ? transform.localRotation : transform.rotation).eulerAngles;
				Vector3 target = (Vector3)args["rotation"];
				to = new Vector3(from.x + Mathf.DeltaAngle(from.x, target.x), from.y + Mathf.DeltaAngle(from.y, target.y), from.z + Mathf.DeltaAngle(from.z, target.z));
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.Color:
				material = GetComponent<Renderer>().material;
				fromColor = material.color;
				toColor = (Color)args["color"];
				break;
			case Kind.Punch:
				from = transform.localPosition;
				to = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
				break;
		}
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) * 0.5f;
			// Overshoots and swings in to the target.
			case EaseType.punch: return 1f - (1f - t) * Mathf.Cos(t * Mathf.PI * 3f);
			default: return t;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
		{
			return;
		}
		if (!begun)
		{
			begun = true;
			Begin();
		}
		float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		float e = Ease(t);
		Vector3 value = from + (to - from) * e;
		switch (kind)
		{
			case Kind.Move:
				if (isLocal) transform.localPosition = value; else transform.position = value;
				break;
			case Kind.Rotate:
				if (isLocal) transform.localRotation = Quaternion.Euler(value); else transform.rotation = Quaternion.Euler(value);
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			case Kind.Color:
				material.color = Color.Lerp(fromColor, toColor, e);
				break;
			case Kind.Punch:
				transform.localPosition = from + to * ((1f - t) * Mathf.Sin(t * Mathf.PI * 3f));
				break;
		}
		if (t >= 1f)
		{
			DestroyImmediate(this);
			if (args.Contains("oncomplete"))
			{
				gameObject.SendMessage((string)args["oncomplete"]);
			}
		}
	}
}
