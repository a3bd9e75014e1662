// Stand-in for NGUI's EventDelegate: a method bound by name on a target MonoBehaviour, with
// arguments (each parameter passes its value, else its obj). The method is found on first use,
// so a delegate filled in field by field (target, method) works like one built by the constructor.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		object mValue;

		public object value
		{
			get { return mValue != null ? mValue : obj; }
			set { mValue = value; }
		}
	}

	public MonoBehaviour target;
	public string method;
	[SerializeField] Parameter[] mParameters;

	MethodInfo mMethod;
	MonoBehaviour mMethodTarget;
	string mMethodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.method = methodName;
		_Resolve();
	}

	public Parameter[] parameters
	{
		get
		{
			_Resolve();
			return mParameters;
		}
	}

	// Finds the method (most derived declaration first, private ones too) and sizes the parameters.
	bool _Resolve()
	{
		if (target == null || string.IsNullOrEmpty(method)) return false;
		if (mMethod != null && ReferenceEquals(mMethodTarget, target) && mMethodName == method) return true;

		mMethod = Engine.FindMethod(target.GetType(), method, -1);
		mMethodTarget = target;
		mMethodName = method;
		if (mMethod == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + method);
			return false;
		}
		int count = mMethod.GetParameters().Length;
		Parameter[] ps = new Parameter[count];
		for (int i = 0; i < count; i++)
		{
			ps[i] = (mParameters != null && i < mParameters.Length && mParameters[i] != null) ? mParameters[i] : new Parameter();
		}
		mParameters = ps;
		return true;
	}

	public bool Execute()
	{
		if (!_Resolve()) return false;
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			args[i] = _Convert(mParameters[i].value, infos[i].ParameterType);
		}
		Invoke(mMethod, target, args);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null) list[i].Execute();
		}
	}

	// Invokes, letting the method's own exception through unwrapped.
	internal static void Invoke(MethodInfo m, object target, object[] args)
	{
		try
		{
			m.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	static object _Convert(object v, Type type)
	{
		UnityEngine.Object uo = v as UnityEngine.Object;
		if (v == null || (uo is object && uo == null))
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type.IsInstanceOfType(v)) return v;
		GameObject go = v as GameObject;
		if (go != null && typeof(Component).IsAssignableFrom(type))
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		Component comp = v as Component;
		if (comp != null && type == typeof(GameObject)) return comp.gameObject;
		return Convert.ChangeType(v, type);
	}
}
