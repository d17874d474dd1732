// Stand-in for UnityEngine.Object (Unity 4.x): the base of everything the engine owns. A destroyed
// object compares equal to null; copies, destroys and searches go through the frame loop (Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool destroyed;

		/// <summary>
		/// Still readable after destruction in this stub, unlike Unity, which throws when a
		/// destroyed object's name is read.
		/// </summary>
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (go == null && c == null)
			{
				// A shallow copy: reference fields, such as a Material's value tables, stay shared
				// with the original, unlike Unity, which gives the clone its own data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Transform t = go != null ? go.transform : c.transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					Component.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (copy.activeInHierarchy) Engine.ActiveChanged(copy);
			return map[original];
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		/// <summary>Active objects of the scene only; the array's element type is <paramref name="type"/>.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}
}
