/*
 * Plays child animations one after another in the same direction. Play starts the first child, and
 * Update starts the next one once the current child stops reporting that it is playing.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{
	public class AnimationContainerSequence : AnimationUnit
	{	
		public AnimationUnit[] Animations;
		
		private int _currentAnimationIndex = -1;
		
		public override bool IsPlaying()
		{
			return (_currentAnimationIndex > -1 && _currentAnimationIndex < Animations.Length
				&& Animations[_currentAnimationIndex].IsPlaying());
		}
		
		private bool _isIn;
		public override void Play(bool isIn = true)
		{ 	 	
			if(Animations.Length == 0)
			{
				return;
			}
			
			_hasStarted = true;
			_isIn = isIn;
			_currentAnimationIndex = 0;			
			Animations[_currentAnimationIndex].Play(_isIn);
		}

		void Update()
		{
			// With three children, finishing the last one moves the index to 3 and ends the run; a
			// child that is not playing right after its Play is passed over on the next frame.
			if(_hasStarted && !IsPlaying())
			{
				_currentAnimationIndex++;
				if(_currentAnimationIndex < Animations.Length)
				{
					Animations[_currentAnimationIndex].Play(_isIn);
				}				
				else
				{			
					_hasStarted = false;
				}						
			}
		}
		
		private bool _hasStarted = false;
		
		public override void Stop()
		{
			for(int i = 0; i < Animations.Length; i++)
			{
				Animations[i].Stop();
			}
			
			_hasStarted = false;
			// -1 keeps IsPlaying false until the next Play.
			_currentAnimationIndex = -1;
		}
	}	
}
