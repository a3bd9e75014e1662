// Stand-in for the iTween plug-in: each tween is an iTween component on the tweened GameObject that
// advances with the frame clock (after its delay), applies its value each frame, and at the end
// calls oncomplete and destroys itself. Hash keys are matched without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeInBack, easeOutBack, easeOutElastic }

	enum Kind { Value, Move, Scale }

	Kind mKind;
	Dictionary<string, object> mArgs;
	string mName;
	float mTime, mDelay, mElapsed;
	EaseType mEase;
	bool mIsLocal, mStarted, mDone;
	Vector3 mFromV, mToV;
	float mFrom, mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Tweens a float from "from" to "to", passing it to "onupdate".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tw = _Launch(target, args, Kind.Value);
		tw.mFrom = _Float(tw.mArgs, "from", 0f);
		tw.mTo = _Float(tw.mArgs, "to", 0f);
	}

	// Moves to "position" or to "x"/"y"/"z" (the others kept); the start is taken after the delay.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		_Launch(target, args, Kind.Move);
	}

	// Puts the object at "position" or "x"/"y"/"z" now and moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween tw = _Launch(target, args, Kind.Move);
		tw.mToV = tw._Position();
		tw.mFromV = tw._Target(tw.mToV, "position");
		tw._SetPosition(tw.mFromV);
		tw.mStarted = true;
	}

	// Sets localScale to "x"/"y"/"z" now (the others kept) and grows it back to what it was.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tw = _Launch(target, args, Kind.Scale);
		tw.mToV = target.transform.localScale;
		tw.mFromV = tw._Target(tw.mToV, "scale");
		target.transform.localScale = tw.mFromV;
		tw.mStarted = true;
	}

	public static int Count(GameObject target)
	{
		int n = 0;
		foreach (iTween tw in target.GetComponents<iTween>())
		{
			if (tw != null && !tw.mDone) n++;
		}
		return n;
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tw in target.GetComponents<iTween>())
		{
			if (tw != null && !tw.mDone && tw.mName == name) tw._Stop();
		}
	}

	static iTween _Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mArgs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) tw.mArgs[e.Key.ToString()] = e.Value;
		tw.mName = tw.mArgs.TryGetValue("name", out object name) ? name as string : null;
		tw.mTime = _Float(tw.mArgs, "time", 1f);
		tw.mDelay = _Float(tw.mArgs, "delay", 0f);
		tw.mIsLocal = tw.mArgs.TryGetValue("islocal", out object local) && (bool)local;
		tw.mEase = EaseType.easeOutExpo;
		if (tw.mArgs.TryGetValue("easetype", out object ease))
		{
			if (ease is EaseType) tw.mEase = (EaseType)ease;
			else if (ease != null) Enum.TryParse(ease.ToString(), true, out tw.mEase);
		}
		return tw;
	}

	static float _Float(Dictionary<string, object> args, string key, float def)
	{
		return args.TryGetValue(key, out object v) && v != null ? Convert.ToSingle(v) : def;
	}

	// v with the given Vector3 key, else its x/y/z replaced by those keys.
	Vector3 _Target(Vector3 v, string vectorKey)
	{
		if (mArgs.TryGetValue(vectorKey, out object o) && o is Vector3) return (Vector3)o;
		return new Vector3(_Float(mArgs, "x", v.x), _Float(mArgs, "y", v.y), _Float(mArgs, "z", v.z));
	}

	Vector3 _Position()
	{
		return mIsLocal ? transform.localPosition : transform.position;
	}

	void _SetPosition(Vector3 v)
	{
		if (mIsLocal) transform.localPosition = v;
		else transform.position = v;
	}

	void _Stop()
	{
		mDone = true;
		Destroy(this);
	}

	void Update()
	{
		if (mDone) return;
		if (mArgs == null) { _Stop(); return; }	// a copy made by Instantiate: nothing to play
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) return;
		if (!mStarted)
		{
			mStarted = true;
			if (mKind == Kind.Move)
			{
				mFromV = _Position();
				mToV = _Target(mFromV, "position");
			}
		}
		float t = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
		float e = t >= 1f ? 1f : _Ease(mEase, t);
		switch (mKind)
		{
		case Kind.Value:
			_Call("onupdate", mFrom + (mTo - mFrom) * e);
			break;
		case Kind.Move:
			_SetPosition(mFromV + (mToV - mFromV) * e);
			break;
		case Kind.Scale:
			transform.localScale = mFromV + (mToV - mFromV) * e;
			break;
		}
		if (t >= 1f)
		{
			mDone = true;
			_Call("oncomplete", null);
			Destroy(this);
		}
	}

	// Calls the method named by args[key] on every component of this object that has it, private ones
	// too, passing value when the method takes a parameter.
	void _Call(string key, object value)
	{
		if (!mArgs.TryGetValue(key, out object nameObj) || !(nameObj is string name) || gameObject == null) return;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			MethodInfo m = Engine.FindMethod(mb.GetType(), name, -1);
			if (m == null) continue;
			EventDelegate.Invoke(m, mb, m.GetParameters().Length == 0 ? null : new object[] { value });
		}
	}

	static float _Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutElastic:
			return t <= 0f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
		default: return 1f - Mathf.Pow(2f, -10f * t);	// easeOutExpo
		}
	}
}
