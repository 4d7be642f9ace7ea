/*
 * Plays one randomly picked child on each Play and reports only that child's state.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{	
	public class AnimationContainerRandom : AnimationUnit
	{	
		public AnimationUnit[] Animations;

		private AnimationUnit _currentlyPlayingAnimation;
		
		public override bool IsPlaying()
		{ 	
			return _currentlyPlayingAnimation != null && _currentlyPlayingAnimation.IsPlaying();
		}

		public override void Play(bool isIn = true)
		{ 	 	
			if(Animations.Length == 0)
			{
				return;
			}		
			
			// Integer Random.Range excludes its upper bound, so every index from 0 to Length - 1
			// is equally likely.
			_currentlyPlayingAnimation = Animations[Random.Range(0, Animations.Length)];
			_currentlyPlayingAnimation.Play(isIn);
		}
		public override void Stop()
		{
			// Stops every child, not only the current pick.
			for(int i = 0; i < Animations.Length; i++)
			{
				Animations[i].Stop();
			}
		}
	}	
}
