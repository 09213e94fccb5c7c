// Stand-in for UnityEngine.Random (Unity engine): seedable xorshift128 generator (Random.seed, Range, value, insideUnitSphere).
using System;

namespace UnityEngine {
	public static class Random {
		static int seedValue;
		static uint s0, s1, s2, s3;

		static Random() { seed = Environment.TickCount; }

		public static int seed {
			get { return seedValue; }
			set {
				seedValue = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		static uint Next() {
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1, both ends included.
		public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }

		public static float Range(float min, float max) {
			float t = value;
			return min * (1f - t) + max * t;
		}

		// min included, max excluded; min when they are equal; (max, min] when max < min.
		public static int Range(int min, int max) {
			if (min < max) return (int)(min + Next() % (uint)((long)max - min));
			if (min > max) return (int)(min - Next() % (uint)((long)min - max));
			return min;
		}

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
