/*
 * Plays a fixed set of child animations together in one direction and counts as playing while any
 * child still plays, so an empty array never reports playing.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{
	public class AnimationContainerGroup : AnimationUnit
	{	
		public bool IsIn { get; private set; }	
		public AnimationUnit[] Animations;
		
		public override bool IsPlaying()
		{
			for(int i = 0; i < Animations.Length; i++)
			{
				if(Animations[i].IsPlaying())
				{
					return true;
				}
			}
			
			return false;
		}
		
		public override void Play(bool isIn = true)
		{ 	
			// Records only the last direction requested.
			IsIn = isIn;	
			for(int i = 0; i < Animations.Length; i++)
			{
				Animations[i].Play(isIn);
			}
		}

		public override void Stop()
		{
			for(int i = 0; i < Animations.Length; i++)
			{
				Animations[i].Stop();
			}
		}
	}	
}
