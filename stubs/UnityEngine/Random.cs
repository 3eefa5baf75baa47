// Stand-in for UnityEngine.Random (engine maths): the engine's random numbers from a xorshift128 generator
// with a fixed seed (0) at start, so that runs repeat exactly.
namespace UnityEngine
{
	public static class Random
	{
		private static uint _x, _y, _z, _w;

		// The state drawn from the seed 0.
		static Random()
		{
			_x = 0u;
			_y = _x * 1812433253u + 1u;
			_z = _y * 1812433253u + 1u;
			_w = _z * 1812433253u + 1u;
		}

		private static uint NextUInt()
		{
			uint t = _x ^ (_x << 11);
			_x = _y;
			_y = _z;
			_z = _w;
			_w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
			return _w;
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		// A float in [min, max], both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int in [min, max): the max is excluded; max <= min gives min.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return min + (int)(NextUInt() % (uint)(max - min));
		}

		// The old name of Range(int, int).
		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}
	}
}
