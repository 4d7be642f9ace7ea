/*
 * Draws line graphs into a UI panel from GraphData points, each carrying a channel and x/y
 * coordinates. Adding or clearing points only marks the graph dirty. LateUpdate rebuilds it at
 * most once per frame, when the data changed or the panel was resized. Each channel is sorted by
 * x, filtered, and mapped from a value rectangle onto the panel's local rectangle. Line segments
 * and axis labels are clones of hidden templates, hidden and reused on every rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class GraphUI : MonoBehaviour
{
	[Header("Title Panel")]
	public GameObject PanelTitle;
	public TextMeshProUGUI LabelTitle;
	[Header("Graph Panel")]
	public RectTransform PanelGraph;
	public RectTransform LineModel;
	[Header("Legend Panel")]
	public GameObject PanelLegend;
	public TextMeshProUGUI LabelLegend;
	[Header("Axis")]
	public TextMeshProUGUI LabelAxisModel;

	/// <summary>
	/// Minimum per X to show.
	/// </summary>
	public float MinX { get; set; }
	/// <summary>
	/// Maximum per X to show.
	/// </summary>
	public float MaxX { get; set; } = float.MaxValue;
	/// <summary>
	/// Maximum per Y to include in scale.
	/// </summary>
	public float MaxY { get; set; }
	/// <summary>
	/// Maximum number of items in the layer. Set less than or equal to 0 for unlimited items.
	/// </summary>
	public int MaxRecentDataCount { get; set; } = -1;
	/// <summary>
	/// How many items in Y axis want to appear.
	/// </summary>
	public int WantedLabelCount
	{
		// Fixed at four. It divides the Y range when choosing the label step, and the Y axis top
		// is raised to at least four steps.
		get
		{
			return 4;
		}
	}

	/// <summary>
	/// Raw points in insertion order; grouping and sorting happen anew on each rebuild.
	/// </summary>
	private List<GraphData> _graphData = new List<GraphData>();
	private bool _isDirty;
	private List<RectTransform> _lines = new List<RectTransform>();
	/// <summary>
	/// Compared with the panel size every frame, so a resize forces a rebuild even without new
	/// data.
	/// </summary>
	private Vector2 _lastViewRectSize;

	private List<TextMeshProUGUI> _axisTexts = new List<TextMeshProUGUI>();

	public delegate string NumberFormatter(float value);
	/// <summary>
	/// Holds a single formatter that SetNumberFormatter replaces rather than combines; when it is
	/// null, labels use float.ToString().
	/// </summary>
	private event NumberFormatter OnFormat;

	private void Start()
	{
		// Templates are hidden so they never show as a stray line or label themselves.
		LineModel.gameObject.SetActive(false);
		LabelAxisModel.gameObject.SetActive(false);
	}

	public void ClearData()
	{
		_graphData.Clear();
		_isDirty = true;
	}
	public void AddData(GraphData data)
	{
		_graphData.Add(data);
		_isDirty = true;
	}

	private void LateUpdate()
	{
		RefreshGraph();
	}

	public void SetNumberFormatter(NumberFormatter methode)
	{
		OnFormat = methode;
	}

	private void RefreshGraph()
	{
		Vector2 viewRectSize = GetViewRectSize();
		if (viewRectSize != _lastViewRectSize)
		{
			_isDirty = true;
		}

		if (_isDirty)
		{
			// Everything pooled is hidden first; objects reused in this pass are reactivated, and
			// any leftovers stay hidden.
			foreach (var line in _lines)
			{
				line.gameObject.SetActive(false);
			}
			foreach (var text in _axisTexts)
			{
				text.gameObject.SetActive(false);
			}

			// This rect is centred on the local origin, which matches the panel's local corners
			// when its pivot is centred.
			Rect positionRectView = new Rect(-viewRectSize.x / 2f, -viewRectSize.y / 2f, viewRectSize.x, viewRectSize.y);

			Dictionary<int, List<GraphData>> layeredGraphData = new Dictionary<int, List<GraphData>>();
			foreach (var item in _graphData)
			{
				if (!layeredGraphData.ContainsKey(item.Channel))
				{
					layeredGraphData.Add(item.Channel, new List<GraphData>());
				}
				layeredGraphData[item.Channel].Add(item);
			}
			foreach (var layerKey in layeredGraphData.Keys)
			{
				// Sorting by x lets consecutive points be joined into a left-to-right polyline.
				List<GraphData> singleLayerData = layeredGraphData[layerKey].OrderBy(o => o.Coords.x).ToList();
				Rect dataRect = new Rect();
				dataRect.xMin = float.MaxValue;
				dataRect.yMin = float.MaxValue;
				dataRect.xMax = float.MinValue;
				dataRect.yMax = float.MinValue;
				int itemCount = 0;
				// Walking down from the largest x means the count limit keeps the highest-x
				// points: with MaxRecentDataCount 3 and x = 1..5 in range, only 3, 4 and 5 remain.
				// Removing while iterating backwards leaves the unvisited indexes unchanged.
				for (int i = singleLayerData.Count - 1; i >= 0; i--)
				{
					float x = singleLayerData[i].Coords.x;
					float y = singleLayerData[i].Coords.y;

					if (x < MinX || x > MaxX || ((MaxRecentDataCount > 0) && (itemCount >= MaxRecentDataCount)))
					{
						singleLayerData.RemoveAt(i);
					}
					else
					{
						if (x < dataRect.xMin)
						{
							dataRect.xMin = x;
						}
						if (x > dataRect.xMax)
						{
							dataRect.xMax = x;
						}
						if (y < dataRect.yMin)
						{
							dataRect.yMin = y;
						}
						if (y > dataRect.yMax)
						{
							dataRect.yMax = y;
						}

						itemCount++;
					}
				}
				// Zero is always included on the Y axis.
				dataRect.yMin = Mathf.Min(dataRect.yMin, 0);
				if (MaxY > 0)
				{
					dataRect.yMax = Mathf.Max(dataRect.yMax, MaxY);
				}
				// For a 0..130 range: 130 / 4 = 32.5, which snaps to 40; the top becomes max(130,
				// 160) = 160.
				float yInterval = GetAppropriateYAxisInterval(dataRect.yMin, dataRect.yMax);
				dataRect.yMax = Mathf.Max(dataRect.yMax, yInterval * WantedLabelCount);

				// Keeps the later division by width or height nonzero, for example when only one
				// point survives.
				dataRect.width = Mathf.Max(dataRect.width, 0.001f);
				dataRect.height = Mathf.Max(dataRect.height, 0.001f);
				// Each segment is a stretched line: length set to the point distance along local
				// x, placed at the midpoint and rotated by the segment angle.
				for (int i = 1; i < singleLayerData.Count; i++)
				{
					GraphData item1 = singleLayerData[i - 1];
					GraphData item2 = singleLayerData[i];

					Vector2 position1 = ValuePositionToRectPosition(item1.Coords, dataRect, positionRectView);
					Vector2 position2 = ValuePositionToRectPosition(item2.Coords, dataRect, positionRectView);

					Vector2 diff = position2 - position1;

					RectTransform line = GetLine();
					line.sizeDelta = new Vector2(Vector2.Distance(position1, position2), line.sizeDelta.y);
					line.localPosition = Vector3.Lerp(position1, position2, 0.5f);
					line.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg);
				}

				foreach (var item in singleLayerData)
				{
					TextMeshProUGUI text = GetAxisText();
					text.alignment = TextAlignmentOptions.Midline;
					text.text = OnFormat == null ? item.Coords.x.ToString() : OnFormat(item.Coords.x);
					// Each point gets an x label 25 units below the bottom of the axis.
					text.transform.localPosition = ValuePositionToRectPosition(new Vector2(item.Coords.x, dataRect.yMin), dataRect, positionRectView) + new Vector2(0, -25);
				}
				// Continuing 0..160 with step 40: floor(160 / 40) + 1 = 5 labels, at 0, 40, 80,
				// 120 and 160.
				int yLabelCount = Mathf.FloorToInt((dataRect.yMax - dataRect.yMin) / yInterval) + 1;
				for (int i = 0; i < yLabelCount; i++)
				{
					float value = dataRect.yMin + i * yInterval;
					TextMeshProUGUI text = GetAxisText();
					text.alignment = TextAlignmentOptions.MidlineRight;
					text.text = OnFormat == null ? value.ToString() : OnFormat(value);
					// Y labels sit 52 units left of the smallest x, right-aligned toward the axis.
					text.transform.localPosition = ValuePositionToRectPosition(new Vector2(dataRect.xMin, value), dataRect, positionRectView) + new Vector2(-52, 0);
				}
			}
			_isDirty = false;
			_lastViewRectSize = viewRectSize;
		}
	}

	private Vector2 GetViewRectSize()
	{
		Vector3[] corners = new Vector3[4];
		PanelGraph.GetLocalCorners(corners);
		// GetLocalCorners fills bottom-left, top-left, top-right, bottom-right, so top-right minus
		// bottom-left is the size.
		return (Vector2)corners[2] - (Vector2)corners[0];

	}

	private Vector2 ValuePositionToRectPosition(Vector2 coords, Rect valueRect, Rect positionRect)
	{
		// Linear mapping: with x from 0 to 10 on a 400-wide rect starting at -200, x = 5 gives
		// ratio 0.5 and position 0.
		float xRatio = (coords.x - valueRect.xMin) / valueRect.width;
		float yRatio = (coords.y - valueRect.yMin) / valueRect.height;
		return new Vector2(positionRect.xMin + positionRect.width * xRatio, positionRect.yMin + positionRect.height * yRatio);
	}

	private float GetAppropriateYAxisInterval(float minY, float maxY)
	{
		float interval = (maxY - minY) / WantedLabelCount;
		// For a 0..100 range: interval 25, log10 ≈ 1.4, exponent 2, base 0.25, which stays 0.25
		// and gives a step of 25.
		float exponent = Mathf.Ceil(Mathf.Log10(interval));
		float baseValue = interval / Mathf.Pow(10, exponent);

		// Base values are snapped up to the next value in a fixed list of round steps.
		if (baseValue <= 0.1f)
		{
			baseValue = 0.1f;
		}
		else if (baseValue <= 0.2f)
		{
			baseValue = 0.2f;
		}
		else if (baseValue <= 0.25f)
		{
			baseValue = 0.25f;
		}
		else if (baseValue <= 0.3f)
		{
			baseValue = 0.3f;
		}
		else if (baseValue <= 0.4f)
		{
			baseValue = 0.4f;
		}
		else if (baseValue <= 0.5f)
		{
			baseValue = 0.5f;
		}
		else if (baseValue <= 0.6f)
		{
			baseValue = 0.6f;
		}
		else if (baseValue <= 0.7f)
		{
			baseValue = 0.7f;
		}
		else if (baseValue <= 0.75f)
		{
			baseValue = 0.75f;
		}
		else if (baseValue <= 0.8f)
		{
			baseValue = 0.8f;
		}
		else if (baseValue <= 0.9f)
		{
			baseValue = 0.9f;
		}
		else if (baseValue <= 1f)
		{
			baseValue = 1f;
		}

		return baseValue * Mathf.Pow(10, exponent);
	}

	private RectTransform GetLine()
	{
		// Reuses the first hidden pooled line before cloning a new one.
		foreach (var item in _lines)
		{
			if (!item.gameObject.activeInHierarchy)
			{
				item.gameObject.SetActive(true);
				return item;
			}
		}

		RectTransform line = Instantiate(LineModel);
		line.gameObject.SetActive(true);
		// Clones sit beside the template so they share its coordinate space.
		line.SetParent(LineModel.parent);
		line.localScale = Vector3.one;
		line.localPosition = Vector3.zero;
		_lines.Add(line);
		return line;
	}

	private TextMeshProUGUI GetAxisText()
	{
		foreach (var item in _axisTexts)
		{
			if (!item.gameObject.activeInHierarchy)
			{
				item.gameObject.SetActive(true);
				return item;
			}
		}

		TextMeshProUGUI text = Instantiate(LabelAxisModel);
		text.gameObject.SetActive(true);
		// Labels are parented under the line template's parent, so lines and labels use the same
		// positions.
		text.transform.SetParent(LineModel.parent);
		text.transform.localScale = Vector3.one;
		text.transform.localPosition = Vector3.zero;
		_axisTexts.Add(text);
		return text;
	}
}
