using UnityEngine;

/// <summary>
/// One point of a GraphUI chart: its channel (one line per channel) and its coordinates.
/// </summary>
public class GraphData
{
	public int Channel;
	public Vector2 Coords;
}
