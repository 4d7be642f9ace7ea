/*
 * One-directional animation with a single duration, delay and pulse easing. AnimationProgress maps
 * elapsed time through the chosen pulse type or through a custom curve.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{	
	public abstract class AnimationPulse : AnimationAbstract
	{	
		[HideInInspector]
		public float Duration = 1.0f;
		[HideInInspector]
		public float StartDelay;
		[HideInInspector]
		public int EaseType;
		[HideInInspector]
		public AnimationCurve CustomCurve;	
		
		
		public override float CurrentDuration { get { return Duration; } }
		public override float Delay { get { return StartDelay; } }
		
		public AnimationEasing.PulseType CurrentEaseType
		{
			get
			{
				return (AnimationEasing.PulseType)EaseType;
			}
		}
		
		public float AnimationProgress
		{
			get
			{
				float animationProgress = _runningTimer / this.CurrentDuration;
				if(!this.CanEase)
				{
					// Returns before the zero-duration guard, so subclasses that cannot ease get
					// the raw time ratio.
					return animationProgress;
				}
				
				///if input == 0 animation timer of 0 would not update
				if(this.CurrentDuration <= 0 )	animationProgress = 1;
				
				if(this.CurrentEaseType == AnimationEasing.PulseType.customAnimationCurve)
				{
					return CustomCurve.Evaluate(animationProgress);
				}
				return AnimationEasing.CalculatePulse(this.CurrentEaseType, 1, animationProgress);
			}
		}
		
		public override void Play(bool isIn = true)
		{
			// Playing out does nothing, so a pulse runs only when played in, and a container that
			// passes false leaves it idle.
			if(isIn)
			{
				StartAnimation();					
			}
		}
	}	
}
