/*
 * Two-direction animation whose duration, delay and easing come from either the In or the Out
 * fields, chosen by the direction passed to Play. AnimationProgress turns elapsed time into an
 * eased 0..1 value that runs backwards when playing out.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{
	public abstract class AnimationInOut : AnimationAbstract
	{		
		[HideInInspector]
		public float DurationIn = 1.0f;
		[HideInInspector]
		public float StartDelayIn;
		[HideInInspector]
		public int EaseTypeIn;
		[HideInInspector]
		public AnimationCurve CustomCurveEaseIn;
		
		[HideInInspector]
		public float DurationOut = 1.0f;
		[HideInInspector]
		public float StartDelayOut;
		[HideInInspector]
		public int EaseTypeOut;
		[HideInInspector]
		public AnimationCurve CustomCurveEaseOut;
		
		public bool IsIn { get; private set; }
		
		public override float CurrentDuration { get { return this.IsIn ? this.DurationIn : this.DurationOut; } }
		public AnimationEasing.EaseType CurrentEaseType
		{
			get
			{
				// Ease types are stored as ints and cast to the enum here.
				return (AnimationEasing.EaseType)(this.IsIn ? EaseTypeIn : EaseTypeOut);
			}
		}
		public AnimationCurve CurrentCustomEaseCurve
		{
			get
			{
				return (this.IsIn ? CustomCurveEaseIn : CustomCurveEaseOut);
			}
		}
		public override float Delay { get { return this.IsIn ? this.StartDelayIn : this.StartDelayOut; } }
		
		public float AnimationProgress
		{
			get
			{
				// Example: duration 2 and running timer 0.5 give 0.25, or 0.75 when playing out,
				// so playing out runs the same curve from 1 down to 0.
				float animationProgress = _runningTimer / CurrentDuration;
				///if input == 0 animation timer of 0 would not update
				if(this.CurrentDuration <= 0 )	animationProgress = 1; 
				if(this.IsIn == false)
				{
					animationProgress = 1.0f - animationProgress;
				}
				
				if(this.CurrentEaseType == AnimationEasing.EaseType.customAnimationCurve)
				{
					return CurrentCustomEaseCurve.Evaluate(animationProgress);
				}
				return AnimationEasing.CalculateEasing(this.CurrentEaseType, 0, 1, animationProgress);
			}
		}
		
		public override void Play(bool isIn = true)
		{
			// The direction must be set before StartAnimation, because Delay and CurrentDuration
			// both read it.
			IsIn = isIn;
			StartAnimation();
		}
		
	}	
}
