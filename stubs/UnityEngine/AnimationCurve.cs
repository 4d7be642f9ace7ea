// Stand-in for Unity's AnimationCurve and Keyframe: plain maths, only what the game calls.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		private Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])_keys.Clone(); }
			set
			{
				_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(_keys, (p, q) => p.time.CompareTo(q.time));
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			int n = _keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (time <= _keys[0].time)
			{
				return _keys[0].value;
			}
			if (time >= _keys[n - 1].time)
			{
				return _keys[n - 1].value;
			}
			int i = 1;
			while (_keys[i].time < time)
			{
				i++;
			}
			Keyframe k0 = _keys[i - 1];
			Keyframe k1 = _keys[i];
			float span = k1.time - k0.time;
			if (span <= 0f)
			{
				return k1.value;
			}
			// Keys are joined by straight lines in this stub, unlike Unity, which draws a smooth
			// curve from each key's tangents.
			float t = (time - k0.time) / span;
			return k0.value + (k1.value - k0.value) * t;
		}
	}
}
