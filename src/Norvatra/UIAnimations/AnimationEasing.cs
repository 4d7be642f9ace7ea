using UnityEngine;

namespace Norvatra.UIAnimations
{
	/// <summary>
	/// Easing curves for in/out animations and pulse curves (0 up to the amplitude and back) for pulses.
	/// customAnimationCurve is evaluated by the animation itself from its own curve.
	/// </summary>
	public static class AnimationEasing
	{
		public enum EaseType
		{
			linear,
			quadraticIn,
			quadraticOut,
			quadraticInOut,
			customAnimationCurve
		}

		public enum PulseType
		{
			linear,
			quadratic,
			customAnimationCurve
		}

		public static float CalculateEasing(EaseType type, float start, float end, float value)
		{
			float progress;
			switch (type)
			{
				case EaseType.quadraticIn:
					progress = value * value;
					break;
				case EaseType.quadraticOut:
					progress = value * (2f - value);
					break;
				case EaseType.quadraticInOut:
					progress = value < 0.5f ? 2f * value * value : 1f - 2f * (1f - value) * (1f - value);
					break;
				default:
					progress = value;
					break;
			}
			return start + (end - start) * progress;
		}

		public static float CalculatePulse(PulseType type, float amplitude, float value)
		{
			float distanceFromPeak = Mathf.Abs(2f * value - 1f);
			float progress = type == PulseType.quadratic ? 1f - distanceFromPeak * distanceFromPeak : 1f - distanceFromPeak;
			return amplitude * progress;
		}
	}
}
