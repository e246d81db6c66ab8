// Stand-in for UnityEngine.Behaviour and MonoBehaviour: the lifecycle calls by name and Invoke on
// the frame clock.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, active;

		internal void Call(string method)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					try { m.Invoke(this, null); }
					catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
					return;
				}
			}
		}

		internal void Activate()
		{
			if (active) return;
			active = true;
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (active && gameObject.activeInHierarchy) Call("OnEnable");
		}

		internal void Deactivate()
		{
			if (!active) return;
			active = false;
			// Runs whenever active was set, even if OnEnable was skipped because the object was
			// inactive in the hierarchy; Unity calls OnDisable only after OnEnable.
			Call("OnDisable");
		}

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
	}
}
