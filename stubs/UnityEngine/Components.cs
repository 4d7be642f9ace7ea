// Stand-in for Unity's camera, light, renderer, particles, animator and audio: plain state, nothing is drawn
// or heard; sounds and animator triggers are printed as lines.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		/// <summary>One plain invertible mapping: the camera's local x and y times 100 around (400, 300); z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(local.x * 100f + 400f, local.y * 100f + 300f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.TransformPoint(new Vector3((position.x - 400f) / 100f, (position.y - 300f) / 100f, position.z));
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

		public Color color { get; set; } = Color.white;

		/// <summary>
		/// Names other than _Color are ignored in this stub, unlike Unity, which sets whichever
		/// colour property is named.
		/// </summary>
		public void SetColor(string name, Color value)
		{
			if (name == "_Color")
			{
				color = value;
			}
		}

		public void SetFloat(string name, float value)
		{
			_floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return _floats.TryGetValue(name, out float value) ? value : 0f;
		}
	}

	public class Renderer : Component
	{
		private Material _material;

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			Host.Output("[animator] " + gameObject.name + ": " + name);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>Makes a silent clip of lengthSamples / frequency seconds.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private double _endTime = double.MinValue;

		public bool isPlaying
		{
			get { return loop ? _endTime > double.MinValue : Host.Clock < _endTime; }
		}

		public void Play()
		{
			_endTime = Host.Clock + (clip == null ? 0 : clip.length);
			Host.Output("[sound] " + (clip == null ? "" : clip.name));
		}

		public void Stop()
		{
			_endTime = double.MinValue;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Host.Output("[sound] " + clip.name);
		}
	}
}
