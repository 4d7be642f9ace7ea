/*
 * Runs the game from text commands. Start registers the loaders for scenes 0 to 2, loads the first
 * scene and runs one frame. Execute splits a line into a verb and the rest, resolves object names
 * through Find, and turns each action into Host input calls followed by one or more frames. Screen
 * and Where print objects with PathOf, in the same slash-separated form that Find reads. Reachable
 * and Usable check visibility and covering before input is sent. When they refuse an action they
 * print a message instead of sending input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// The Unity player's part: registers the build list's three scenes, runs frames of 1/30 s and turns the
	/// typed commands into input. Frames are paced in real time when Paced is set.
	/// </summary>
	public static class Commands
	{
		public const float FrameTime = 1f / 30f;
		public static bool Paced;
		static readonly Stopwatch Clock = Stopwatch.StartNew();
		static double _nextFrame;

		public static void Start()
		{
			Host.Reset();
			Host.RegisterScene(0, MenuScene.Load);
			Host.RegisterScene(1, ShipScene.Load);
			Host.RegisterScene(2, MiniGamesScene.Load);
			Host.LoadFirstScene();
			Frame();
		}

		public static void Frame()
		{
			Host.Frame(FrameTime);
			if (Paced)
			{
				// _nextFrame moves forward by one frame but is never set earlier than the clock,
				// so after a slow frame pacing restarts from the current time rather than skipping
				// sleeps to catch up. For example, with _nextFrame at 1.000 and the clock at
				// 1.050, it becomes max(1.033, 1.050) = 1.050 and no wait happens.
				_nextFrame = Math.Max(_nextFrame + FrameTime, Clock.Elapsed.TotalSeconds);
				double wait = _nextFrame - Clock.Elapsed.TotalSeconds;
				if (wait > 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
			}
		}

		public static void Frames(float seconds)
		{
			// The frame count is rounded and is at least 1. For example, "wait 0.05" gives
			// round(1.5) = 2 frames and "wait 0.01" gives 1 frame. The loop stops early once the
			// game has asked to quit.
			for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0 && !Host.QuitRequested; i--)
			{
				Frame();
			}
		}

		/// <summary>Runs one command line. Returns false on quit or once the game has quit.</summary>
		public static bool Execute(string line)
		{
			// Splitting into at most two pieces keeps every later space inside rest, which "type"
			// depends on.
			var words = line.Trim().Split(' ', 2);
			string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
			// parts drops empty words, so double spaces between arguments do not shift parts[1].
			var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (verb)
			{
				// A blank line runs no frame.
				case "":
					break;
				case "quit":
					return false;
				case "wait":
					Frames(Number(rest));
					break;
				case "key":
					Host.PressKey(Key(rest));
					Frame();
					break;
				case "hold":
					// The key stays held for the frames that match the given seconds and is
					// released after them.
					Host.HoldKey(Key(parts[0]), true);
					Frames(Number(parts[1]));
					Host.HoldKey(Key(parts[0]), false);
					break;
				case "mouse":
					Host.SetAxis("Mouse X", Number(parts[0]));
					Host.SetAxis("Mouse Y", Number(parts[1]));
					Frame();
					break;
				case "face":
					Act(rest, Face);
					break;
				case "click":
					Act(rest, Click);
					break;
				case "drag":
					// Both names are resolved. If either one is not found, a message is printed
					// and no input is sent.
					Act(parts[0], g => Act(parts[1], target => Drag(g, target)));
					break;
				case "type":
					// The text is whatever follows the first word of rest, spaces included. For
					// example, "type Chat hello there" types "hello there" into Chat.
					Act(parts[0], g => TypeInto(g, rest.Substring(parts[0].Length).Trim()));
					break;
				case "choose":
					Act(parts[0], g => Choose(g, (int)Number(parts[1])));
					break;
				case "screen":
					Screen();
					break;
				case "where":
					Act(rest, Where);
					break;
				default:
					Host.Output("Unknown command: " + verb);
					break;
			}
			// The result is false once the game has quit, even if this command ran.
			return !Host.QuitRequested;
		}

		static float Number(string text)
		{
			// float.Parse throws on text that is not a number. The invariant culture means the
			// decimal separator is read as a point.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		static KeyCode Key(string name)
		{
			return Enum.Parse<KeyCode>(name, true);
		}

		static void Act(string name, Action<GameObject> action)
		{
			var g = Find(name);
			if (g == null)
			{
				Host.Output("No object named " + name);
				return;
			}
			action(g);
		}

		#region Objects

		static IEnumerable<GameObject> All()
		{
			return Host.Roots().SelectMany(r => Descendants(r, true));
		}

		/// <summary>
		/// The walk is breadth-first, so Find's index and ordering see nearer levels before deeper
		/// ones. The root itself is only returned when self is true.
		/// </summary>
		static IEnumerable<GameObject> Descendants(GameObject root, bool self = false)
		{
			var queue = new Queue<Transform>();
			queue.Enqueue(root.transform);
			while (queue.Count > 0)
			{
				var t = queue.Dequeue();
				if (t != root.transform || self)
				{
					yield return t.gameObject;
				}
				foreach (Transform child in t)
				{
					queue.Enqueue(child);
				}
			}
		}

		/// <summary>
		/// A name, or a path A/B/C where each segment after the first is searched among the descendants of the
		/// one before it; `Name[k]` picks the k-th match, from 0. Without an index, visible objects come first.
		/// </summary>
		public static GameObject Find(string path)
		{
			GameObject found = null;
			foreach (var segment in path.Split('/'))
			{
				// "Cell[3]" gives the name "Cell" and the index 3. Because bracket must be above
				// 0, a segment that starts with '[' is read as a plain name.
				int bracket = segment.LastIndexOf('[');
				bool indexed = bracket > 0 && segment.EndsWith("]");
				string name = indexed ? segment.Substring(0, bracket) : segment;
				int index = indexed ? int.Parse(segment.Substring(bracket + 1, segment.Length - bracket - 2)) : 0;
				var matches = (found == null ? All() : Descendants(found)).Where(g => g.name == name);
				if (!indexed)
				{
					// The sort is stable and puts true before false: visible objects come first,
					// then active ones, and otherwise the search order is kept. Index 0 then takes
					// the first of them.
					matches = matches.OrderByDescending(Host.IsVisible).ThenByDescending(g => g.activeInHierarchy);
				}
				// An index past the last match gives null and ends the search.
				found = matches.ElementAtOrDefault(index);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}

		/// <summary>The path from the root, with [k] where siblings share the name.</summary>
		public static string PathOf(GameObject g)
		{
			var t = g.transform;
			string segment = t.name;
			if (t.parent != null)
			{
				// k is the position among same-named siblings in child order. For example, two
				// children named Title are printed as Title[0] and Title[1].
				var same = Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).Where(s => s.name == t.name).ToList();
				if (same.Count > 1)
				{
					segment += "[" + same.IndexOf(t) + "]";
				}
				return PathOf(t.parent.gameObject) + "/" + segment;
			}
			return segment;
		}

		/// <summary>An element is covered, as for the UI's clicks, when an active Image comes after it or after one of its parents among the siblings.</summary>
		static bool Covered(GameObject g)
		{
			// Each ancestor level is checked too, so an Image placed after any parent also covers
			// the element.
			for (var t = g.transform; t.parent != null; t = t.parent)
			{
				var siblings = Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).ToList();
				if (siblings.Skip(siblings.IndexOf(t) + 1).Any(s => s.gameObject.activeInHierarchy && s.GetComponent<Image>() != null))
				{
					return true;
				}
			}
			return false;
		}

		static bool Usable(GameObject g)
		{
			// A covered element gets the same "cannot be reached" message as a hidden one.
			return Reachable(g, !Covered(g));
		}

		static bool Reachable(GameObject g, bool uncovered = true)
		{
			if (!Host.IsVisible(g) || !uncovered)
			{
				Host.Output(g.name + " cannot be reached");
				return false;
			}
			return true;
		}

		#endregion

		#region Actions

		static void Face(GameObject target)
		{
			var janitor = UnityEngine.Object.FindObjectOfType<FirstPersonCharacter>();
			if (janitor == null)
			{
				Host.Output("The janitor is not in view");
				return;
			}
			// The body turns only about y, using atan2 of x and z. The head pitch is negated
			// because a positive x rotation tilts down. For example, a target 1 up and 1 ahead
			// gives a pitch of -45, which looks up 45°.
			Vector3 direction = target.transform.position - janitor.Head.position;
			float flat = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
			janitor.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
			janitor.Head.localRotation = Quaternion.Euler(-Mathf.Atan2(direction.y, flat) * Mathf.Rad2Deg, 0, 0);
			Frame();
		}

		static void PointAt(GameObject g)
		{
			// Without a main camera the mouse position is left as it was.
			if (Camera.main != null)
			{
				Host.SetMousePosition(Camera.main.WorldToScreenPoint(g.transform.position));
			}
		}

		static void Click(GameObject g)
		{
			var button = g.GetComponent<Button>();
			if (button != null)
			{
				// Host.Click is only tried when the button is usable. When it is not, Reachable
				// has already printed why. A frame runs either way.
				if (Usable(g) && !Host.Click(button))
				{
					Host.Output(g.name + " cannot be clicked");
				}
				Frame();
				return;
			}
			if (!Reachable(g))
			{
				return;
			}
			// Objects that are not buttons get a real press: point at them, press, run a frame,
			// release, run a frame.
			PointAt(g);
			Host.MouseDown(g);
			Frame();
			Host.MouseUp(g);
			Frame();
		}

		static void Drag(GameObject g, GameObject target)
		{
			if (!Reachable(g))
			{
				return;
			}
			PointAt(g);
			Host.MouseDown(g);
			Frame();
			PointAt(target);
			Host.MouseDrag(g);
			Frame();
			Host.MouseUp(g);
			Frame();
			Frame();
		}

		static void TypeInto(GameObject g, string text)
		{
			var field = g.GetComponentInChildren<TMP_InputField>();
			var plainField = g.GetComponentInChildren<InputField>();
			// A TMP field takes precedence, and the plain InputField is only used when no TMP
			// field exists. When a field exists but is covered, only Reachable's message is
			// printed.
			if (field != null && Usable(field.gameObject))
			{
				if (!Host.Type(field, text))
				{
					Host.Output(g.name + " is read-only");
				}
			}
			else if (field == null && plainField != null && Usable(plainField.gameObject))
			{
				plainField.text = text;
			}
			else if (field == null && plainField == null)
			{
				Host.Output(g.name + " has no input field");
			}
			Frame();
		}

		static void Choose(GameObject g, int option)
		{
			var dropdown = g.GetComponentInChildren<TMP_Dropdown>();
			if (dropdown == null)
			{
				Host.Output(g.name + " has no dropdown");
			}
			else if (Usable(dropdown.gameObject))
			{
				dropdown.value = option;
			}
			Frame();
		}

		#endregion

		#region Output

		/// <summary>Prints each visible text: its path and its text.</summary>
		public static void Screen()
		{
			foreach (var g in All().Where(Host.IsVisible))
			{
				var dropdown = g.GetComponent<TMP_Dropdown>();
				// The first text found in this order is used. A dropdown shows the text of its
				// selected option. Newlines are printed as " | ".
				string text = g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text ?? g.GetComponent<Text>()?.text
					?? g.GetComponent<InputField>()?.text ?? (dropdown != null ? dropdown.options[dropdown.value].text : null);
				if (!string.IsNullOrEmpty(text))
				{
					Host.Output(PathOf(g) + ": " + text.Replace("\n", " | "));
				}
			}
		}

		static void Where(GameObject g)
		{
			var t = g.transform;
			// The colour is read from the Renderer, then the Image, then the Light, and "none" is
			// printed when none of them is present.
			Color? colour = g.GetComponent<Renderer>()?.material.color ?? g.GetComponent<Image>()?.color ?? g.GetComponent<Light>()?.color;
			Host.Output(string.Format(CultureInfo.InvariantCulture, "{0}: position {1} rotation {2} scale {3} colour {4} active {5}",
				PathOf(g), t.position, t.eulerAngles, t.lossyScale, colour?.ToString() ?? "none", g.activeInHierarchy));
		}

		#endregion
	}
}
