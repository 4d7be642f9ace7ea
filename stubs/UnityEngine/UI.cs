// Stand-in for Unity's UI (Button, Text, InputField, Slider, Image): plain state, nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
