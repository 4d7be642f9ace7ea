/*
 * Flies a currency image from StartPosition out to a random burst point and then on to EndPosition
 * over one pulse, spinning it on the way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvatra.UIAnimations
{
	public class AnimationCurrencyParticle : AnimationPulse
	{
		public Image ImageCurrency;
		
		[HideInInspector]
		public Vector3 StartPosition;
		[HideInInspector]
		public Vector3 EndPosition;
		[Range(0,1)]
		public float ExplosionProgressRatio = 0.2f;
		public float ExplosionMinRange;
		public float ExplosionMaxRange;
		public AnimationCurve ExplosionCurve;
		public AnimationCurve DestinationCurve;
		
		public float MinRotationSpeed;
		public float MaxRotationSpeed;
		
		Vector3 _explosionPosition;
		float _rotationSpeed;
		
		public int HeldValue { get; set; }
		
		public override bool CanEase { get { return false; } }
		
		public override void OnStart()
		{
			base.OnStart();
			// Picks a random direction at a distance between the min and max ranges; this point
			// and the spin speed stay fixed for the run.
			_explosionPosition = StartPosition + (Vector3)Random.insideUnitCircle.normalized * Random.Range(ExplosionMinRange, ExplosionMaxRange);
			_rotationSpeed = Random.Range(MinRotationSpeed, MaxRotationSpeed);
		}

		protected override void UpdateAnimation()
		{
			Transform myTransform = this.GetTarget<Transform>();

			// CanEase is false, so AnimationProgress is the raw time ratio; with a ratio of 0.2, a
			// progress of 0.1 is halfway along the burst curve.
			if(AnimationProgress < this.ExplosionProgressRatio)
			{
				float explosionAnimationProgress = AnimationProgress / ExplosionProgressRatio;

				myTransform.position = StartPosition + ExplosionCurve.Evaluate(explosionAnimationProgress) * (_explosionPosition - StartPosition);
			}
			else
			{
				// The remaining time is remapped to 0..1: a progress of 0.6 gives (0.6 - 0.2) /
				// 0.8 = 0.5 on the destination curve.
				float destinationAnimationProgress = (AnimationProgress - ExplosionProgressRatio) / (1.0f - ExplosionProgressRatio);
				myTransform.position = _explosionPosition + DestinationCurve.Evaluate(destinationAnimationProgress) * (EndPosition - _explosionPosition);
			}
			
			// Progress stays 0 through the start delay, so the image stays hidden until it starts
			// moving.
			ImageCurrency.enabled = AnimationProgress > 0;
			
			// The spin uses scaled Time.deltaTime whatever TimeChannel is set to.
			myTransform.Rotate(0 , 0, _rotationSpeed * Time.deltaTime);
		}
	}
}
