/*
 * Checks the chart, the UI animations and the example network message without loading a scene:
 * each test builds its objects on new GameObjects, moves time on through Host.Frame and reads the
 * results back from properties or from the panel's children. The chart helpers read y-axis labels
 * as the MidlineRight texts and x-axis labels as the Midline texts, and count segments as cloned
 * lines. The test-only Fade and Beat subclasses exist so the abstract animation bases can be added
 * as components.
 */
using System.Linq;
using LiteNetLib.Utils;
using Norvatra.UIAnimations;
using NORSAREL.Networking;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Norvatra.UIAnimations.AnimationEasing;

namespace Tests
{
	/// <summary>What only the example uses: the chart, animations, serializable message.</summary>
	public class ExampleTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so Host is reset before every test and no
		/// frames or time carry over.
		/// </summary>
		public ExampleTests()
		{
			Host.Reset();
		}

		/// <summary>
		/// Its per-frame update does nothing, so AnimationProgress is the only thing these tests
		/// read.
		/// </summary>
		class Fade : AnimationInOut
		{
			protected override void UpdateAnimation() { }
		}

		class Beat : AnimationPulse
		{
			protected override void UpdateAnimation() { }
		}

		/// <summary>
		/// Builds a 400 by 200 panel whose point i has x = i and y = ys[i], then runs one 0.1 s
		/// frame so labels and segments exist before the caller reads them.
		/// </summary>
		static GraphUI Graph(params float[] ys)
		{
			var graph = new GameObject("Graph").AddComponent<GraphUI>();
			graph.PanelGraph = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
			graph.PanelGraph.sizeDelta = new Vector2(400, 200);
			graph.LineModel = (RectTransform)new GameObject("Line", typeof(RectTransform)).transform;
			graph.LineModel.SetParent(graph.PanelGraph);
			graph.LabelAxisModel = new GameObject("Label").AddComponent<TextMeshProUGUI>();
			graph.LabelAxisModel.transform.SetParent(graph.PanelGraph);
			for (int i = 0; i < ys.Length; i++)
			{
				graph.AddData(new GraphData { Coords = new Vector2(i, ys[i]) });
			}
			Host.Frame(0.1f);
			return graph;
		}

		static string Labels(GraphUI graph, TextAlignmentOptions alignment)
		{
			// Label texts are joined in child order; the asserts rely on that order being axis
			// order.
			var texts = graph.PanelGraph.GetComponentsInChildren<TextMeshProUGUI>().Where(t => t.alignment == alignment);
			return string.Join(" ", texts.Select(t => t.text));
		}

		static int Segments(GraphUI graph)
		{
			// Unity names instantiated copies with a (Clone) suffix, so the model named Line is
			// never counted.
			return graph.PanelGraph.GetComponentsInChildren<RectTransform>().Count(r => r.name == "Line(Clone)");
		}

		[Fact]
		public void YAxisIncludesZeroSnapsToAReadableIntervalAndLabelsUseTheFormatter()
		{
			// The y axis starts at 0 and ends at 40, the first multiple of the 10 step above the
			// largest value 37; four points give x labels 0 to 3 and three segments.
			var graph = Graph(0, 12, 37, 25);
			Assert.Equal("0 10 20 30 40", Labels(graph, TextAlignmentOptions.MidlineRight));
			Assert.Equal("0 1 2 3", Labels(graph, TextAlignmentOptions.Midline));
			Assert.Equal(3, Segments(graph));

			// A largest value of 130 gives a step of 40 and an axis that ends at 160.
			Assert.Equal("0 40 80 120 160", Labels(Graph(50, 130), TextAlignmentOptions.MidlineRight));

			// With MaxY at 90 the axis ends at 100 in steps of 25, and the formatter's percent
			// sign is applied to the x labels as well.
			graph.MaxY = 90;
			graph.SetNumberFormatter(value => value + "%");
			graph.AddData(new GraphData { Coords = new Vector2(4, 5) });
			Host.Frame(0.1f);
			Assert.Equal("0% 25% 50% 75% 100%", Labels(graph, TextAlignmentOptions.MidlineRight));
			Assert.Equal("0% 1% 2% 3% 4%", Labels(graph, TextAlignmentOptions.Midline));
		}

		[Fact]
		public void RangeAndRecentCountDropPointsAndAResizeRebuilds()
		{
			var graph = Graph();
			// Points go in out of x order; after MaxX = 4 the point at x = 5 is gone and the
			// labels read 0 1 2 3.
			foreach (float x in new[] { 3f, 0f, 5f, 2f, 1f })
			{
				graph.AddData(new GraphData { Coords = new Vector2(x, x) });
			}
			graph.MaxX = 4;
			Host.Frame(0.1f);
			Assert.Equal("0 1 2 3", Labels(graph, TextAlignmentOptions.Midline));

			// MinX, MaxRecentDataCount and a smaller panel change in the same frame; what is left
			// is the labels 2 and 3 with one segment joining them.
			graph.MinX = 1;
			graph.MaxRecentDataCount = 2;
			graph.PanelGraph.sizeDelta = new Vector2(200, 100);
			Host.Frame(0.1f);
			Assert.Equal("2 3", Labels(graph, TextAlignmentOptions.Midline));
			Assert.Equal(1, Segments(graph));
		}

		[Fact]
		public void EasingAndPulseProgress()
		{
			// quadraticOut at t = 0.25 covers 1 - 0.75² = 0.4375 of the way, so 10 + 10 × 0.4375 =
			// 14.375; quadraticInOut covers 2 × 0.25² = 0.125 at 0.25 and 1 - 2 × 0.25² = 0.875 at
			// 0.75.
			Assert.Equal(14.375f, CalculateEasing(EaseType.quadraticOut, 10, 20, 0.25f), 4);
			Assert.Equal(11.25f, CalculateEasing(EaseType.quadraticInOut, 10, 20, 0.25f), 4);
			Assert.Equal(18.75f, CalculateEasing(EaseType.quadraticInOut, 10, 20, 0.75f), 4);
			Assert.Equal(1.5f, CalculatePulse(PulseType.quadratic, 2, 0.75f), 4);

			var fade = new GameObject("Fade").AddComponent<Fade>();
			fade.EaseTypeIn = (int)EaseType.quadraticIn;
			// Half a second of a quadraticIn play-in gives 0.5² = 0.25.
			fade.Play(true);
			Host.Frame(0.5f);
			Assert.Equal(0.25f, fade.AnimationProgress, 4);
			fade.Play(false);
			Host.Frame(0.25f);
			Assert.Equal(0.75f, fade.AnimationProgress, 4);
			// No frame runs after the ease-out curve changes, yet progress reads 7.5, which is
			// 0.75 on a linear 0-to-10 curve, so the ease is applied when the property is read.
			fade.EaseTypeOut = (int)EaseType.customAnimationCurve;
			fade.CustomCurveEaseOut = AnimationCurve.Linear(0, 0, 1, 10);
			Assert.Equal(7.5f, fade.AnimationProgress, 4);

			var beat = new GameObject("Beat").AddComponent<Beat>();
			// With a 2 s pulse, progress reads 0.5 after half a second and 1 after a full second.
			beat.Duration = 2;
			beat.Play();
			Host.Frame(0.5f);
			Assert.Equal(0.5f, beat.AnimationProgress, 4);
			Host.Frame(0.5f);
			Assert.Equal(1f, beat.AnimationProgress, 4);
		}

		[Fact]
		public void SequencePlaysItsUnitsInTurn()
		{
			var coin = new GameObject("Coin").AddComponent<AnimationCurrencyParticle>();
			coin.ImageCurrency = coin.gameObject.AddComponent<Image>();
			coin.ExplosionCurve = coin.DestinationCurve = AnimationCurve.Linear(0, 0, 1, 1);
			coin.EndPosition = new Vector3(300, 150, 0);
			var fade = new GameObject("Fade").AddComponent<Fade>();
			var sequence = new GameObject("Sequence").AddComponent<AnimationContainerSequence>();
			// Units play in array order: the coin first, the fade only after the coin has
			// finished.
			sequence.Animations = new AnimationUnit[] { coin, fade };

			sequence.Play();
			Host.Frame(0.6f);
			Assert.True(coin.IsPlaying());
			Assert.False(fade.IsPlaying());
			// After 0.6 s the coin alone is running at 0.6; after 1.2 s it sits on EndPosition and
			// the fade has started, and the sequence still plays until the fade ends within a
			// further 1.1 s.
			Assert.Equal(0.6f, coin.AnimationProgress, 4);
			Host.Frame(0.6f);
			Assert.Equal(coin.EndPosition, coin.transform.position);
			Assert.False(coin.IsPlaying());
			Assert.True(fade.IsPlaying());
			Assert.True(sequence.IsPlaying());
			Host.Frame(1.1f);
			Assert.False(sequence.IsPlaying());
		}

		[Fact]
		public void SerializableExampleRoundTripsAndReplacesOldContents()
		{
			// Two messages are written back to back into one writer, so a single reader must take
			// them in turn.
			var message = new INetSerializableExample { Value = 42 };
			message.ListValue.AddRange(new[] { 1, 2, 3 });
			message.DictValue.Add("fuse", 12);
			message.DictValue.Add("door", 1001);
			var writer = new NetDataWriter();
			message.Serialize(writer);
			new INetSerializableExample { Value = 7 }.Serialize(writer);

			var reader = new NetDataReader(writer);
			var copy = new INetSerializableExample();
			// The copy starts with stale entries; the first read must replace them rather than
			// append, and the second read of an empty message must leave the list and dictionary
			// empty.
			copy.ListValue.Add(9);
			copy.DictValue.Add("old", 1);
			copy.Deserialize(reader);
			Assert.Equal(42, copy.Value);
			Assert.Equal(message.ListValue, copy.ListValue);
			Assert.Equal(message.DictValue, copy.DictValue);
			copy.Deserialize(reader);
			Assert.Equal(7, copy.Value);
			Assert.Empty(copy.ListValue);
			Assert.Empty(copy.DictValue);
			// EndOfData shows the two reads used up exactly the bytes that were written.
			Assert.True(reader.EndOfData);
		}
	}
}
