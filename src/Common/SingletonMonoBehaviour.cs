using UnityEngine;

namespace Common
{
	/// <summary>
	/// One script of type T for the whole game. The copy that wakes first is the instance; a later
	/// copy, for example from a reloaded scene, destroys itself. When no copy has woken, the first use
	/// of Instance makes one on a new game object that is kept across scene loads.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					T created = go.AddComponent<T>();
					// Awake registers it; this covers a copy whose Awake did not run.
					if (instance == null)
						instance = created;
				}
				return instance;
			}
		}

		public static bool DoesInstanceExist()
		{
			return instance != null;
		}

		protected virtual void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(this);
				return;
			}
			instance = (T)this;
		}

		protected virtual void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
	}
}
