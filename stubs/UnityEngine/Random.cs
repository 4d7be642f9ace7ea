// Stand-in for Unity's Random: plain maths, only what the game calls.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _rng = new System.Random();

		public static void InitState(int seed)
		{
			// A seed yields other numbers here than in Unity, whose generator is not
			// System.Random.
			_rng = new System.Random(seed);
		}

		// Inclusive of both 0 and 1, in steps of 2^-24.
		public static float value
		{
			get { return _rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return _rng.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float radius = MathF.Sqrt((float)_rng.NextDouble());
				float angle = (float)_rng.NextDouble() * 2f * MathF.PI;
				return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
			}
		}
	}
}
