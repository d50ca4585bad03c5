// Stand-in for iTween (the tweening library): each call adds an iTween component to the target
// that tweens it over "time" (1 s by default) through Update and ends exactly on the target;
// punch and shake end where they began. The camera fade only keeps its amount.
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Rotate, PunchPosition, PunchScale, Shake, CameraFade }

	static GameObject _fader;

	// The camera fade: 0 clear, 1 fully faded.
	public static float cameraFadeAmount { get; private set; }

	Kind _kind;
	bool _isLocal;
	float _time;
	float _elapsed;
	EaseType? _ease;
	Vector3 _from;
	Vector3 _to;
	bool _done;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
			throw new ArgumentException("iTween.Hash needs key/value pairs");
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void PunchPosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchPosition, time, null, target.transform.localPosition, amount, true);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchScale, time, null, target.transform.localScale, amount, true);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Shake, Duration(args), null, target.transform.localPosition, (Vector3)args["amount"], true);
	}

	public static void CameraFadeTo(float amount, float time)
	{
		if (_fader == null)
		{
			_fader = new GameObject("iTween Camera Fade");
			DontDestroyOnLoad(_fader);
		}
		Launch(_fader, Kind.CameraFade, time, null, new Vector3(cameraFadeAmount, 0, 0), new Vector3(amount, 0, 0), false);
	}

	public static void CameraFadeTo(Hashtable args)
	{
		CameraFadeTo(Convert.ToSingle(args["amount"]), Duration(args));
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, time, null, target.transform.localScale, scale, true);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		Launch(target, Kind.Scale, Duration(args), Ease(args), current, Vector(args, "scale", current), true);
	}

	// Puts the given scale at once and goes back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.localScale;
		Vector3 from = Vector(args, "scale", current);
		target.transform.localScale = from;
		Launch(target, Kind.Scale, Duration(args), Ease(args), from, current, true);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Kind.Move, time, null, target.transform.position, position, false);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 current = isLocal ? target.transform.localPosition : target.transform.position;
		Launch(target, Kind.Move, Duration(args), Ease(args), current, Vector(args, "position", current), isLocal);
	}

	// Turns by the given Euler angles, added to the current local ones.
	public static void RotateAdd(GameObject target, Vector3 amount, float time)
	{
		Vector3 current = target.transform.localEulerAngles;
		Launch(target, Kind.Rotate, time, null, current, current + amount, true);
	}

	static float Duration(Hashtable args)
	{
		return args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	static EaseType? Ease(Hashtable args)
	{
		return args.ContainsKey("easetype") ? (EaseType)args["easetype"] : null;
	}

	// The value under key, else the current value with "x", "y", "z" put in.
	static Vector3 Vector(Hashtable args, string key, Vector3 current)
	{
		if (args.ContainsKey(key))
			return (Vector3)args[key];
		Vector3 v = current;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	// A new tween replaces a running one of the same kind on the target.
	static void Launch(GameObject target, Kind kind, float time, EaseType? ease, Vector3 from, Vector3 to, bool isLocal)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running._kind == kind && !running._done)
			{
				running.Stop();
				if (kind == Kind.PunchPosition || kind == Kind.Shake)
					from = target.transform.localPosition;
				else if (kind == Kind.PunchScale)
					from = target.transform.localScale;
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._time = time;
		tween._ease = ease;
		tween._from = from;
		tween._to = to;
		tween._isLocal = isLocal;
		if (time <= 0f)
			tween.Finish();
	}

	void Update()
	{
		if (_done)
			return;
		_elapsed += Time.deltaTime;
		if (_elapsed >= _time)
			Finish();
		else
			Apply(_elapsed / _time);
	}

	// Punch and shake go back to where they began; the others end on the target.
	void Stop()
	{
		if (_kind == Kind.PunchPosition || _kind == Kind.PunchScale || _kind == Kind.Shake)
			Apply(1f);
		_done = true;
		Destroy(this);
	}

	void Finish()
	{
		Apply(1f);
		_done = true;
		Destroy(this);
	}

	void Apply(float t)
	{
		bool end = t >= 1f;
		switch (_kind)
		{
			case Kind.Move:
				Vector3 p = end ? _to : Vector3.Lerp(_from, _to, Eased(t));
				if (_isLocal)
					transform.localPosition = p;
				else
					transform.position = p;
				break;
			case Kind.Scale:
				transform.localScale = end ? _to : Vector3.Lerp(_from, _to, Eased(t));
				break;
			case Kind.Rotate:
				transform.localEulerAngles = end ? _to : Vector3.Lerp(_from, _to, Eased(t));
				break;
			case Kind.PunchPosition:
				transform.localPosition = end ? _from : _from + _to * Punch(t);
				break;
			case Kind.PunchScale:
				transform.localScale = end ? _from : _from + _to * Punch(t);
				break;
			case Kind.Shake:
				transform.localPosition = end ? _from : _from + Shake(_to, t);
				break;
			case Kind.CameraFade:
				cameraFadeAmount = end ? _to.x : Mathf.Lerp(_from.x, _to.x, t);
				break;
		}
	}

	float Eased(float t)
	{
		if (_ease == null)
			return 1f - MathF.Pow(2f, -10f * t);
		switch (_ease.Value)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			default: return 1f - MathF.Pow(1f - t, 4f);
		}
	}

	// Out toward the amount, then dying swings back to rest.
	static float Punch(float t)
	{
		return MathF.Sin(t * MathF.PI * 3f) * (1f - t);
	}

	// A fading jitter within the amount on each axis (no random numbers: the game's are seeded).
	static Vector3 Shake(Vector3 amount, float t)
	{
		float a = t * 60f;
		float fade = 1f - t;
		return new Vector3(amount.x * MathF.Sin(a) * fade, amount.y * MathF.Sin(a * 1.3f + 1f) * fade, amount.z * MathF.Sin(a * 1.7f + 2f) * fade);
	}

	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeOutQuart,
	}
}
