// Stand-in for TextMeshPro (texts, input field, dropdown): plain state, nothing is drawn. The input field
// filters what is typed by its content type, as the real one does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		Left,
		Center,
		Midline,
		MidlineRight
	}

	public class TMP_Text : Behaviour
	{
		private Material _fontMaterial;

		public string text = "";
		public TextAlignmentOptions alignment;
		public Color color = Color.white;

		public Material fontMaterial
		{
			get { return _fontMaterial ?? (_fontMaterial = new Material()); }
		}
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TMP_InputField : Behaviour
	{
		public enum ContentType
		{
			Standard,
			IntegerNumber,
			DecimalNumber
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public bool readOnly;
		public ContentType contentType;
		public SubmitEvent onEndEdit = new SubmitEvent();

		public bool isFocused { get; private set; }

		/// <summary>Takes the characters the content type allows; when none is taken the text stays. Then ends the edit.</summary>
		internal void Type(string typed)
		{
			isFocused = true;
			string taken = "";
			foreach (char c in typed)
			{
				bool digit = char.IsDigit(c);
				bool sign = c == '-' && taken.Length == 0;
				bool point = c == '.' && !taken.Contains('.') && contentType == ContentType.DecimalNumber;
				if (contentType == ContentType.Standard || digit || sign || point)
				{
					taken += c;
				}
			}
			if (taken.Length > 0)
			{
				text = taken;
			}
			isFocused = false;
			onEndEdit.Invoke(text);
		}
	}

	public class TMP_Dropdown : Behaviour
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		private int _value;

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();

		/// <summary>Setting a new value notifies onValueChanged, as the real dropdown does.</summary>
		public int value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void SetValueWithoutNotify(int input)
		{
			_value = input;
		}
	}
}
