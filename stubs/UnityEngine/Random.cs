// Stand-in for UnityEngine.Random (Unity 4.x): a seedable source of random numbers.
namespace UnityEngine
{
	public sealed class Random
	{
		static int _seed = System.Environment.TickCount;
		static System.Random _random = new System.Random(_seed);

		// Setting the seed restarts the sequence, so a run can be repeated.
		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return _random.Next(0x1000001) / (float)0x1000000; }
		}

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min..max-1: the max is left out; min when max is not above it.
		public static int Range(int min, int max)
		{
			return max > min ? _random.Next(min, max) : min;
		}

		// A random point in the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}
	}
}
