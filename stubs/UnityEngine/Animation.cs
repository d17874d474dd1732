// Stand-in for UnityEngine.Animation (Unity 4.x): animates nothing; keeps whether it plays and the
// state of each clip asked for by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public bool isPlaying { get; private set; }

		/// <summary>The state of the named clip, made the first time it is asked for and kept.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					_states[name] = state;
				}
				return state;
			}
		}

		public bool Play()
		{
			isPlaying = true;
			return true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
