// Stand-in for UnityEngine.MonoBehaviour (Unity 4.x): a script. The engine's messages (Awake,
// OnEnable, Start, Update, ...) are found by name, public or not, and sent by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Run(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			foreach (MethodInfo m in Methods(methodName))
				if (m.GetParameters().Length == 0)
					return Run((IEnumerator)m.Invoke(this, null), methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this) c.done = true;
		}

		/// <summary>Methods named <paramref name="name"/> on the script's own classes, the most derived first.</summary>
		MethodInfo[] Methods(string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(GetType(), name);
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) list.Add(m);
			return methods[key] = list.ToArray();
		}

		/// <summary>Sends an engine message: the first method taking these arguments or none. An exception is logged.</summary>
		internal void Send(string message, params object[] args)
		{
			foreach (MethodInfo m in Methods(message))
			{
				int n = m.GetParameters().Length;
				if (n != args.Length && n != 0) continue;
				try { m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : args, null); }
				catch (Exception e) { Debug.LogException(e); }
				return;
			}
		}

		/// <summary>The object became active in the scene (or the script was added to an active one).</summary>
		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabled && !destroyed && gameObject.activeInHierarchy) Enable();
		}

		void Enable()
		{
			Send("OnEnable");
			if (!started) Engine.starts.Add(this);
		}

		/// <summary>The object stopped being active in the scene, or is being destroyed.</summary>
		internal void Deactivate()
		{
			if (awoken && enabled) Send("OnDisable");
			StopAllCoroutines();
		}

		internal override void EnabledChanged()
		{
			if (!awoken || !gameObject.activeInHierarchy) return;
			if (enabled) Enable();
			else Send("OnDisable");
		}
	}
}
