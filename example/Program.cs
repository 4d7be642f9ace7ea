/*
 * Builds a line chart, a flying coin, a pair of tabbed windows and a network message in code, then
 * prints what each one produces. Frames are run through Host, and each printout follows a Frame
 * call so the components have run a frame first. The chart gets two channels of points and is
 * printed. It is then given a number formatter and a cap on recent data, and printed again. The
 * coin and an event trigger are chained in a sequence and run for 45 frames. The two windows are
 * shown in turn and then all closed, and the message is written to bytes and read back into a
 * fresh instance.
 */
using System;
using LiteNetLib.Utils;
using Norvatra.UIAnimations;
using NORSAREL.Networking;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Runs the UI library parts that no scene of the game uses: a chart, a coin flying in a sequence, a window
	/// group and a serializable message.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			var graph = new GameObject("Graph").AddComponent<GraphUI>();
			// The panel is the chart's drawing area. The line and label models are parented under
			// it, so PrintChart walks them along with whatever the chart adds.
			var panel = graph.PanelGraph = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
			panel.SetParent(graph.transform);
			panel.sizeDelta = new Vector2(400, 200);
			graph.LineModel = (RectTransform)new GameObject("Line", typeof(RectTransform)).transform;
			graph.LineModel.SetParent(panel);
			graph.LabelAxisModel = new GameObject("Label").AddComponent<TextMeshProUGUI>();
			graph.LabelAxisModel.transform.SetParent(panel);
			// Channel 0 has four points and channel 1 has three. Each point's x is its index in
			// the array and its y is the stored value, so channel 1's third point is (2, 15).
			float[][] channels = { new float[] { 0, 12, 37, 25 }, new float[] { 5, 30, 15 } };
			for (int c = 0; c < channels.Length; c++)
			{
				for (int i = 0; i < channels[c].Length; i++)
				{
					graph.AddData(new GraphData { Channel = c, Coords = new Vector2(i, channels[c][i]) });
				}
			}
			Console.WriteLine("Chart, two channels:");
			Frame();
			PrintChart(panel);

			// With this formatter a value of 12 is shown as "12.0 u".
			graph.SetNumberFormatter(value => value.ToString("0.0") + " u");
			graph.MaxRecentDataCount = 2;
			// This adds a fourth point to channel 1, at x 3, after the cap of 2 has been set.
			graph.AddData(new GraphData { Channel = 1, Coords = new Vector2(3, 20) });
			Console.WriteLine("Chart, formatted, the 2 highest-x points a channel:");
			Frame();
			PrintChart(panel);

			var coin = new GameObject("Coin");
			var particle = coin.AddComponent<AnimationCurrencyParticle>();
			particle.ImageCurrency = coin.AddComponent<Image>();
			// Both curves rise linearly from 0 to 1 over a time of 0 to 1.
			particle.ExplosionCurve = AnimationCurve.Linear(0, 0, 1, 1);
			particle.DestinationCurve = AnimationCurve.Linear(0, 0, 1, 1);
			particle.ExplosionMinRange = 20;
			particle.ExplosionMaxRange = 40;
			particle.EndPosition = new Vector3(300, 150, 0);
			var arrived = coin.AddComponent<AnimationEventTrigger>();
			arrived.Event = new UnityEvent();
			arrived.Event.AddListener(() => Console.WriteLine("Coin arrived at " + coin.transform.position));
			var sequence = new GameObject("Sequence").AddComponent<AnimationContainerSequence>();
			// The trigger comes after the particle in the array, so its listener, which prints the
			// coin's position, is placed after the flight.
			sequence.Animations = new AnimationUnit[] { particle, arrived };
			Console.WriteLine("Coin from " + particle.StartPosition + " to " + particle.EndPosition + ", 1 s:");
			sequence.Play();
			// 45 frames of 1/30 s make 1.5 s of game time, which is more than the 1 s named in the
			// printed line.
			for (int i = 0; i < 45; i++)
			{
				Frame();
			}

			// A UIManager is present in the scene before any window is made or shown.
			new GameObject("UIManager").AddComponent<UIManager>();
			var group = new GameObject("Tabs").AddComponent<UIWindowGroup>();
			foreach (var name in new[] { "Inventory", "Map" })
			{
				var window = new GameObject(name).AddComponent<UIWindow>();
				window.transform.SetParent(group.transform);
				// Each window gets a child named Content, as the scene builders also give their
				// windows.
				new GameObject("Content").transform.SetParent(window.transform);
				window.UIWindowGroup = group;
			}
			foreach (var window in group.WindowsInGroup)
			{
				window.Show();
				Frame();
				// Name prints "none" when no window of the group is open.
				Console.WriteLine("Shown " + window.name + ", open: " + Name(group.CurrentOpenedWindow()));
			}
			group.CloseAllWindows();
			Frame();
			Console.WriteLine("CloseAllWindows, open: " + Name(group.CurrentOpenedWindow()));

			// The copy is a new, empty instance, so every value it shows after Deserialize comes
			// only from the written bytes.
			var message = new INetSerializableExample { Value = 42 };
			message.ListValue.AddRange(new[] { 1, 2, 3 });
			message.DictValue.Add("fuse", 12);
			message.DictValue.Add("door", 1001);
			var writer = new NetDataWriter();
			message.Serialize(writer);
			var copy = new INetSerializableExample();
			copy.Deserialize(new NetDataReader(writer));
			// writer.Length is the number of bytes Serialize wrote for the int, the three list
			// entries and the two dictionary pairs.
			Console.WriteLine("Wrote " + writer.Length + " bytes, read back: " + copy.Value + ", [" + string.Join(", ", copy.ListValue) + "], {" + string.Join(", ", copy.DictValue) + "}");
		}

		static void Frame()
		{
			// The fixed step is 1/30 s, the same as Commands.FrameTime.
			Host.Frame(1f / 30f);
		}

		static string Name(UIWindow window)
		{
			return window == null ? "none" : window.name;
		}

		/// <summary>
		/// Prints each active child of the panel. A child with a TextMeshProUGUI is printed as a
		/// label with its text. Any other child is printed as a segment, with its width taken from
		/// sizeDelta.x and its z rotation. Every child is shown with its local position as a 2D
		/// vector.
		/// </summary>
		static void PrintChart(Transform panel)
		{
			foreach (Transform child in panel)
			{
				if (!child.gameObject.activeSelf)
				{
					continue;
				}
				var label = child.GetComponent<TextMeshProUGUI>();
				string what = label == null ? "segment, length " + ((RectTransform)child).sizeDelta.x.ToString("0.0") + ", angle " + child.localEulerAngles.z.ToString("0.0") : "label " + label.text;
				Console.WriteLine("  " + what + ", at " + (Vector2)child.localPosition);
			}
		}
	}
}
