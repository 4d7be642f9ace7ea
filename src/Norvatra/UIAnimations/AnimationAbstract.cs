/*
 * Shared timing engine for single animations: subclasses supply durations, delays and
 * UpdateAnimation, and their Play override calls StartAnimation. Each frame Update advances one of
 * three timers in order (start delay, then loop delay, then running time) and calls
 * UpdateAnimation. Once running time passes CurrentDuration it draws a final clamped frame, then
 * either restarts for a loop or stops and calls OnEnd. Timers follow scaled or unscaled time
 * according to TimeChannel. The enable and disable flags let the component start or stop itself.
 */
using UnityEngine;

namespace Norvatra.UIAnimations
{
	public abstract class AnimationAbstract : AnimationUnit
	{		
		[HideInInspector]
		public int TargetType;

		public enum AlphaTargetTypes
		{
			CanvasGroup,
			Image,
			SpriteRenderer,			
			Text,
			TextMesh,
			TextMeshProUI,
			TextMeshPro
		}
		
		public enum ColorTargetTypes
		{
			Image,
			SpriteRenderer,
			MeshRenderer,			
			Text,
			TextMesh,
			TextMeshProUI,
			TextMeshPro
		}

		public enum TextTargetTypes
		{
			Text,
			TextMesh,
			TextMeshProUI,
			TextMeshPro
		}
		
		public enum TextureTargetTypes
		{
			Image,
			SpriteRenderer,
			MeshRenderer
		}
		
		public enum TimeTypes
		{
			Unscaled,
			Scaled
		}
		
		public bool HasInitiated { get; private set; }
		
		[HideInInspector]
		public bool UseCustomTarget;
		[HideInInspector]
		public GameObject CustomTarget;
		[HideInInspector]
		public bool Loop;
		[HideInInspector]
		public float LoopDelay;
		
		[HideInInspector]
		public bool StartOnEnable;
		[HideInInspector]
		public bool StopOnDisable;
		
		[HideInInspector]
		public TimeTypes TimeChannel;
		
		public virtual float CurrentDuration { get { return 0.0f; } }
		public virtual float Delay { get { return 0.0f; } }
		public virtual bool CanEase { get { return true; } }
		public virtual bool HasDuration { get { return true; } }
		public virtual bool CanStop { get { return true; } }
		
		protected bool _isPlaying;
		protected float _runningTimer;
		public float RuningTimer {
			get { return _runningTimer; }
		}
		protected float _delayTimer;
		public float DelayTimer {
			get { return _delayTimer; }
		}
		protected float _loopDelayTimer;
		
		Component _cachedTarget;
		bool _cachedTargetSet;
		
		public GameObject TargetObject
		{
			get
			{
				// Falls back to this object when the custom target is switched off or left
				// unassigned.
				return (UseCustomTarget && this.CustomTarget != null ? this.CustomTarget : this.gameObject);
			}
		}
				
		public bool EditorShowEaseGraph { get; set; }
		
		public float DeltaTime
		{
			get
			{
				return TimeChannel == TimeTypes.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			}
		}
		
		public float GameTime
		{
			get
			{
				return TimeChannel == TimeTypes.Unscaled ? Time.unscaledTime : Time.time;
			}
		}
		
		public T GetTarget<T>() where T : Component
		{
			if (!_cachedTargetSet)
			{
				// don't save in editor as that will leave a reference behind in the prefab/object which will mean that this object
				// will never be marked dirty or ever serialized
				_cachedTargetSet = Application.isPlaying;
				// Only one component is cached per instance, whatever T is, so a later call with
				// another type casts the first result; a missing component is cached as null.
				_cachedTarget = this.TargetObject.GetComponent<T>();
			}
					
			return (T) _cachedTarget;
		}

		void Update()
		{
			if (!_isPlaying)
			{
				return;
			}

			// Only one timer moves per frame, so the frame that finishes the delay does not also
			// advance the running timer.
			if (_delayTimer < Delay)
			{
				_delayTimer += DeltaTime;
			}
			else if (_loopDelayTimer > 0)
			{
				_loopDelayTimer -= DeltaTime;
			}
			else
			{
				_runningTimer += DeltaTime;
			}

			// Example: with CurrentDuration 1 and 0.3 s frames the timer reads 0.3, 0.6, 0.9, then
			// 1.2, which is clamped to 1 so the last frame shows the exact end pose.
			if (_runningTimer > CurrentDuration)
			{
				_runningTimer = CurrentDuration;
				UpdateAnimation();
				if (Loop)
				{
					_loopDelayTimer = LoopDelay;
					// Back at 0, later frames draw the start pose while the loop delay counts
					// down.
					_runningTimer = 0;
					OnLoop();
				}
				else
				{
					_isPlaying = false;
					OnEnd();
				}
			}
			else
			{
				UpdateAnimation();
			}
		}
		

		protected abstract void UpdateAnimation();
		
		public virtual void Init() { } //Use this if you need to set default values that are accessed in other places, like what UI Toggle is active by default
		public virtual void OnStart() { }
		public virtual void OnEnd() { }
		public virtual void OnLoop() { }
		public virtual void ResetToDefaultState() { }

		protected void StartAnimation()
		{
            _runningTimer = 0;
			_delayTimer = 0;
			_isPlaying = true;
			
			// Init runs once per component lifetime, before the first OnStart, however many times
			// Play is called.
			if (!HasInitiated)
			{
				HasInitiated = true;
				this.Init();
			}			
			
			OnStart();
			// Drawing right away shows the starting pose on this frame, even while a start delay
			// is still pending.
			UpdateAnimation();
		}
		
		public override void Play(bool isInTransition = true) { }
		
		public override void Stop(){
			_isPlaying = false;
			
			if (HasInitiated)
			{
				// Skipped until Init has run, so a component that never played is left as it is.
				ResetToDefaultState();
			}
		}
		
		public override bool IsPlaying()
		{
			// Update does not run on an inactive object, so the flag alone could stay true;
			// checking the hierarchy reports such an object as stopped.
			return _isPlaying && this.gameObject.activeInHierarchy;
		}

		void OnEnable()
		{
			if(StartOnEnable){
				this.Play();
			}
		}
		
		void OnDisable()
		{
			if(StopOnDisable){
				this.Stop();
			}
		}
	}
}
