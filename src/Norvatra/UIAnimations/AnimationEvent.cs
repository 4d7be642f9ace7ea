using UnityEngine;

namespace Norvatra.UIAnimations
{
	/// <summary>
	/// An animation unit that runs ExecuteEvent once it has played, after its delay.
	/// </summary>
	public abstract class AnimationEvent : AnimationAbstract
	{
		[HideInInspector]
		public float StartDelay;

		public override float Delay { get { return StartDelay; } }

		public abstract void ExecuteEvent();

		protected override void UpdateAnimation() { }

		public override void Play(bool isIn = true)
		{
			StartAnimation();
		}

		public override void OnEnd()
		{
			ExecuteEvent();
		}
	}
}
