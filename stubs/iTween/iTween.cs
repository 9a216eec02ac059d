// Stand-in for the iTween tweening library (not available here): each call adds an iTween component to the target
// that eases its scale, position or rotation over the frames with Time.deltaTime, loops when asked, and at the end
// sends the "oncomplete" message with "oncompleteparams" to the components of "oncompletetarget" (else of the
// tweened object). Keys are read without regard to case; int and double values other than
// oncompleteparams count as float.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInSine, easeOutSine, easeInCubic, easeOutCubic, easeOutExpo, linear }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Scale, MoveBy, PunchRotation }

	/// <summary>The tween the latest call added; SerialPlay chains its next step to it.</summary>
	internal static iTween lastAdded;
	internal System.Action onFinished;

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool running, reverse, disposed;
	Vector3 from, to, applied;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args) => launch(target, clean(args), Kind.Scale);
	public static void MoveBy(GameObject target, Hashtable args) => launch(target, clean(args), Kind.MoveBy);
	public static void PunchRotation(GameObject target, Hashtable args) => launch(target, clean(args), Kind.PunchRotation);

	/// <summary>Sets the given scale at once, then tweens back to the scale the object had.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = clean(args);
		var tr = target.transform;
		Vector3 original = tr.localScale;
		tr.localScale = vector(args, "scale", original);
		args.Remove("x"); args.Remove("y"); args.Remove("z");
		args["scale"] = original;
		launch(target, args, Kind.Scale);
	}

	/// <summary>Warms a target up with an empty move.</summary>
	public static void Init(GameObject target) => MoveBy(target, Hash("amount", Vector3.zero, "time", 0f));

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) tween.dispose();
	}

	static Hashtable clean(Hashtable args)
	{
		var h = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			string key = e.Key.ToString().ToLowerInvariant();
			h[key] = key == "oncompleteparams" ? e.Value : e.Value is int i ? (float)i : e.Value is double d ? (float)d : e.Value;
		}
		return h;
	}

	static Vector3 vector(Hashtable args, string key, Vector3 v)
	{
		if (args[key] is Vector3 given) v = given;
		if (args["x"] is float x) v.x = x;
		if (args["y"] is float y) v.y = y;
		if (args["z"] is float z) v.z = z;
		return v;
	}

	static void launch(GameObject target, Hashtable args, Kind kind)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args["time"] is float t) tween.time = t;
		if (args["delay"] is float d) tween.delay = d;
		if (args["easetype"] is EaseType e) tween.easeType = e;
		if (args["looptype"] is LoopType l) tween.loopType = l;
		lastAdded = tween;
	}

	void Update()
	{
		if (disposed) return;
		if (!running)
		{
			if (delay > 0f) { delay -= Time.deltaTime; return; }
			begin();
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		apply(reverse ? 1f - p : p);
		if (p >= 1f) complete();
	}

	/// <summary>Takes the start values; a newer tween of the same kind on the object replaces a running one.</summary>
	void begin()
	{
		running = true;
		foreach (var other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind) other.dispose();
		if (kind == Kind.Scale) { from = transform.localScale; to = vector(args, "scale", from); }
		else to = vector(args, "amount", Vector3.zero);
	}

	void apply(float p)
	{
		switch (kind)
		{
			case Kind.Scale:
				transform.localScale = from + (to - from) * ease(p);
				break;
			case Kind.MoveBy:
				Vector3 moved = to * ease(p);
				transform.Translate(moved - applied, Space.Self);
				applied = moved;
				break;
			case Kind.PunchRotation:
				Vector3 turned = new Vector3(punch(to.x, p), punch(to.y, p), punch(to.z, p));
				transform.Rotate(turned - applied, Space.Self);
				applied = turned;
				break;
		}
	}

	void complete()
	{
		if (loopType == LoopType.none)
		{
			dispose();
			sendComplete();
			onFinished?.Invoke();
			return;
		}
		elapsed = 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
		else apply(0f);
		sendComplete();
	}

	void sendComplete()
	{
		if (!(args["oncomplete"] is string method)) return;
		var target = args["oncompletetarget"] as GameObject ?? gameObject;
		target.transform.SendMessage(method, args["oncompleteparams"]);
	}

	void dispose()
	{
		if (disposed) return;
		disposed = true;
		running = false;
		Destroy(this);
	}

	float ease(float v)
	{
		switch (easeType)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(v * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(v * Mathf.PI / 2f);
			case EaseType.easeInCubic: return v * v * v;
			case EaseType.easeOutCubic: v -= 1f; return v * v * v + 1f;
			case EaseType.easeOutExpo: return v >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * v);
			default: return v;
		}
	}

	/// <summary>A swing of the given size that dies away and is back at rest at both ends.</summary>
	static float punch(float amplitude, float v)
	{
		if (v <= 0f || v >= 1f) return 0f;
		const float period = 0.3f;
		return amplitude * Mathf.Pow(2f, -10f * v) * Mathf.Sin(v * 2f * Mathf.PI / period);
	}
}
