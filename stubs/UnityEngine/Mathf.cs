// Stand-in for Unity's Mathf: plain maths, only what the game calls.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin(float f)
		{
			return MathF.Sin(f);
		}

		public static float Atan2(float y, float x)
		{
			return MathF.Atan2(y, x);
		}

		public static float Sqrt(float f)
		{
			return MathF.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return MathF.Abs(f);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Ceil(float f)
		{
			return MathF.Ceiling(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)MathF.Floor(f);
		}

		public static float Log10(float f)
		{
			return MathF.Log10(f);
		}

		public static float Pow(float f, float p)
		{
			return MathF.Pow(f, p);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			float diff = target - current;
			if (MathF.Abs(diff) <= maxDelta)
			{
				return target;
			}
			return current + MathF.Sign(diff) * maxDelta;
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - MathF.Floor(t / length) * length, 0f, length);
		}
	}
}
