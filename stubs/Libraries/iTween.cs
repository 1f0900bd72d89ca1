// Stand-in for the iTween tweening library: each running tween is a component on its target, run on the engine's frames. See README.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each Launch adds one iTween component to the target and reads its settings from the hashtable;
/// the component waits out the delay, starts on the first frame past it (stopping other started,
/// unfinished tweens of the same kind on that object) and removes itself when done. Unlike iTween,
/// it reads no "looptype", so every tween runs once, and it offers only moves, value tweens and
/// position shakes.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, elastic, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	enum Kind
	{
		Move, Value, Shake
	}

	Kind mKind;
	Hashtable mArgs;
	string mName;
	float mTime;
	float mDelay;
	float mClock;
	EaseType mEase;
	bool mIgnoreTimeScale;
	bool mIsLocal;
	bool mStarted;
	bool mDone;
	Vector3 mFrom;
	Vector3 mTo;
	Vector3[] mPath;
	Quaternion mStartRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An odd count of arguments drops the last one here, whereas iTween logs an error and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		ShakePosition(target, Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Shake, args);
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in FindObjectsOfType<iTween>())
		{
			if (tween.mName == name)
			{
				tween.Stop();
			}
		}
	}

	// Catmull-Rom spline through the points, with a mirrored control point added before the first and after the last.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int n = path.Length;
		if (n < 2)
		{
			return path[0];
		}
		Vector3[] pts = new Vector3[n + 2];
		Array.Copy(path, 0, pts, 1, n);
		pts[0] = path[0] + (path[0] - path[1]);
		pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		int sections = n - 1;
		int i = Math.Clamp((int)MathF.Floor(percent * sections), 0, sections - 1);
		float u = percent * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return ((d - a + (b - c) * 3f) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (c - a) * u + b * 2f) * 0.5f;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mName = args["name"] as string;
		tween.mTime = Number("time", 1f, args);
		tween.mDelay = Number("delay", 0f, args);
		tween.mIgnoreTimeScale = Flag("ignoretimescale", false, args);
		tween.mIsLocal = Flag("islocal", false, args);
		object ease = args["easetype"];
		tween.mEase = ease == null ? EaseType.easeOutExpo : ease is EaseType type ? type : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
	}

	static float Number(string key, float fallback, Hashtable args)
	{
		return args[key] == null ? fallback : Convert.ToSingle(args[key]);
	}

	static bool Flag(string key, bool fallback, Hashtable args)
	{
		return args[key] == null ? fallback : (bool)args[key];
	}

	void Stop()
	{
		mDone = true;
		Destroy(this);
	}

	Vector3 Position
	{
		get { return mIsLocal ? transform.localPosition : transform.position; }
		set
		{
			if (mIsLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	void Update()
	{
		if (mDone)
		{
			return;
		}
		// With ignoretimescale the clock is deltaTime over timeScale, so it stops at a timeScale
		// of 0, whereas iTween keeps running on real time then.
		mClock += mIgnoreTimeScale ? (Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f) : Time.deltaTime;
		if (mClock < mDelay)
		{
			return;
		}
		if (!mStarted)
		{
			Begin();
		}
		float p = mTime > 0f ? Math.Min(1f, (mClock - mDelay) / mTime) : 1f;
		float e = Ease(mEase, p);
		object value = mArgs["onupdateparams"];
		if (mKind == Kind.Move)
		{
			Vector3 pos = mPath != null ? PointOnPath(mPath, e) : mFrom + (mTo - mFrom) * e;
			Position = pos;
			Orient(pos, e, p);
		}
		else if (mKind == Kind.Shake)
		{
			Vector3 a = (Vector3)mArgs["amount"] * (1f - p);
			Position = p < 1f ? mFrom + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)) : mFrom;
		}
		else
		{
			value = Blend(mArgs["from"], mArgs["to"], e);
		}
		Call("onupdate", value);
		if (p >= 1f)
		{
			mDone = true;
			Call("oncomplete", mArgs["oncompleteparams"]);
			Destroy(this);
		}
	}

	void Begin()
	{
		mStarted = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.mStarted && !other.mDone && other.mKind == mKind && (mKind != Kind.Value || Equals(other.mArgs["onupdate"], mArgs["onupdate"])))
			{
				other.Stop();
			}
		}
		mFrom = Position;
		mStartRotation = transform.rotation;
		if (mKind == Kind.Move)
		{
			object path = mArgs["path"];
			if (path != null)
			{
				Vector3[] points = path as Vector3[] ?? Array.ConvertAll((Transform[])path, t => t.position);
				if (Flag("movetopath", true, mArgs) && !(points[0] == mFrom))
				{
					Vector3[] joined = new Vector3[points.Length + 1];
					joined[0] = mFrom;
					points.CopyTo(joined, 1);
					points = joined;
				}
				mPath = points;
			}
			else
			{
				object to = mArgs["position"];
				mTo = to is Transform t ? (mIsLocal ? t.localPosition : t.position) : (Vector3)to;
			}
			if (mArgs["speed"] != null)
			{
				mTime = Length() / Number("speed", 1f, mArgs);
			}
		}
		Call("onstart", mArgs["onstartparams"]);
	}

	float Length()
	{
		if (mPath == null)
		{
			return Vector3.Distance(mFrom, mTo);
		}
		float length = 0f;
		int steps = mPath.Length * 20;
		for (int i = 0; i < steps; i++)
		{
			length += Vector3.Distance(PointOnPath(mPath, (float)i / steps), PointOnPath(mPath, (float)(i + 1) / steps));
		}
		return length;
	}

	// "looktarget" turns the object to the target (blended from its start rotation over "looktime"); otherwise
	// "orienttopath" looks "lookahead" further along the move.
	void Orient(Vector3 pos, float e, float p)
	{
		object target = mArgs["looktarget"];
		if (target != null)
		{
			Vector3 point = target is Transform t ? t.position : (Vector3)target;
			Quaternion look = Quaternion.LookRotation(point - transform.position);
			float lookTime = Number("looktime", 0f, mArgs);
			transform.rotation = lookTime > 0f ? Quaternion.Slerp(mStartRotation, look, Math.Min(1f, (mClock - mDelay) / lookTime)) : look;
		}
		else if (Flag("orienttopath", false, mArgs) && !mIsLocal && p < 1f)
		{
			float ahead = Math.Min(1f, e + Number("lookahead", 0.05f, mArgs));
			Vector3 next = mPath != null ? PointOnPath(mPath, ahead) : mFrom + (mTo - mFrom) * ahead;
			if (!(next == pos))
			{
				transform.LookAt(next);
			}
		}
	}

	void Call(string key, object arg)
	{
		string method = mArgs[key] as string;
		if (method != null)
		{
			GameObject target = mArgs[key + "target"] as GameObject;
			(target != null ? target : gameObject).SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	static object Blend(object from, object to, float e)
	{
		if (from is Vector3 v3)
		{
			return v3 + ((Vector3)to - v3) * e;
		}
		if (from is Vector2 v2)
		{
			return v2 + ((Vector2)to - v2) * e;
		}
		if (from is Color c)
		{
			Color d = (Color)to;
			return new Color(c.r + (d.r - c.r) * e, c.g + (d.g - c.g) * e, c.b + (d.b - c.b) * e, c.a + (d.a - c.a) * e);
		}
		// Any other value, a Rect included, goes through Convert.ToSingle, which throws for a
		// Rect; iTween's ValueTo blends Rect values.
		float f = Convert.ToSingle(from);
		return f + (Convert.ToSingle(to) - f) * e;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.spring:
				return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.punch:
				return MathF.Pow(2f, -10f * t) * MathF.Sin(t * 6f * MathF.PI);
			case EaseType.bounce:
				return Ease(EaseType.easeOutBounce, t);
			case EaseType.elastic:
				return Ease(EaseType.easeOutElastic, t);
		}
		string name = type.ToString();
		if (name.StartsWith("easeInOut"))
		{
			string curve = name.Substring(9);
			return t < 0.5f ? EaseIn(curve, t * 2f) / 2f : 1f - EaseIn(curve, 2f - t * 2f) / 2f;
		}
		return name.StartsWith("easeIn") ? EaseIn(name.Substring(6), t) : 1f - EaseIn(name.Substring(7), 1f - t);
	}

	static float EaseIn(string curve, float t)
	{
		switch (curve)
		{
			case "Quad":
				return t * t;
			case "Cubic":
				return t * t * t;
			case "Quart":
				return t * t * t * t;
			case "Quint":
				return t * t * t * t * t;
			case "Sine":
				return 1f - MathF.Cos(t * MathF.PI / 2f);
			case "Expo":
				return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case "Circ":
				return 1f - MathF.Sqrt(1f - t * t);
			case "Back":
				return t * t * (2.70158f * t - 1.70158f);
			case "Bounce":
				return 1f - BounceOut(1f - t);
			default:
				return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1.075f) * 2f * MathF.PI / 0.3f);
		}
	}

	static float BounceOut(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f)
		{
			return k * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}
}
