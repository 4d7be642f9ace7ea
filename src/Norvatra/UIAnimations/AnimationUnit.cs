/*
 * Common contract for animations and containers: play in a direction, stop, and report whether
 * still playing.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{
	public abstract class AnimationUnit : MonoBehaviour
	{	
		public abstract void Play(bool isIn = true);
		
		public abstract void Stop();
		
		public abstract bool IsPlaying();
	}
}
