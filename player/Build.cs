/*
 * Creates GameObjects and components for the scene builders, which call these helpers through a
 * using static. Obj gives each object a name, a parent, a local position and an active state. The
 * other helpers add a component on a new or given object and fill in its text, size, colour or
 * click wiring.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// What a scene file would hold, made in code: objects, components, texts, buttons and boxes.
	/// </summary>
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
		{
			var g = new GameObject(name);
			// Passing false keeps x, y and z as offsets from the parent. With a null parent they
			// are world coordinates.
			g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, z);
			// Objects can be made inactive from the start, as BOX and Switch_StateB are.
			g.SetActive(active);
			return g;
		}

		public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
		{
			return Obj(name, parent, x, y, z).AddComponent<T>();
		}

		public static TextMeshProUGUI Label(string name, Transform parent, string text)
		{
			var label = Add<TextMeshProUGUI>(name, parent);
			label.text = text;
			return label;
		}

		public static TextMeshPro Text3D(string name, Transform parent, string text, float x = 0, float y = 0, float z = 0)
		{
			var label = Add<TextMeshPro>(name, parent, x, y, z);
			label.text = text;
			return label;
		}

		/// <summary>A button named as its label; a click calls method on target and plays the click sound.</summary>
		public static Button Button(string label, Transform parent, UnityEngine.Object target, string method)
		{
			var button = Add<Button>(label, parent);
			// The listener is persistent and names the target's method as a string. The button
			// object itself takes the label text as its name, so Commands.Find can reach it by
			// that text.
			button.onClick.AddPersistentListener(target, method);
			// The click clip comes from MenuScene.Clip, which creates it on first use.
			button.gameObject.AddComponent<ButtonAudio>().AudioButtonClick = MenuScene.Clip("Click");
			Label("Label", button.transform, label);
			return button;
		}

		public static BoxCollider Box(GameObject g, float sx = 1, float sy = 1, float sz = 1, bool trigger = false)
		{
			var box = g.AddComponent<BoxCollider>();
			box.size = new Vector3(sx, sy, sz);
			box.isTrigger = trigger;
			return box;
		}

		public static Renderer Solid(GameObject g, Color color)
		{
			// The colour is set on the renderer's material.
			var renderer = g.AddComponent<Renderer>();
			renderer.material.color = color;
			return renderer;
		}

		public static ParticleSystem Particles(string name, Transform parent)
		{
			return Add<ParticleSystem>(name, parent);
		}
	}
}
