// Stand-in for NGUI's UIGrid: lays out its active children in cells, in a row or a column,
// when it starts and whenever it is enabled; after a frame it turns itself off, so that the
// game's `grid.enabled = true` lays it out again.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells in a line before the next line starts; 0 for one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Children in the order of their names, else in their order under the grid.</summary>
	public bool sorted;

	void OnEnable()
	{
		Reposition();
	}

	void Update()
	{
		enabled = false;
	}

	/// <summary>
	/// Places the active children: a horizontal grid fills a row left to right, then starts a
	/// row cellHeight below; a vertical grid fills a column downwards, then starts a column
	/// cellWidth to the right. Each child keeps its local z.
	/// </summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
				children.Add(child);
		}
		if (sorted)
			children = children.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		int cell = 0;
		foreach (Transform child in children)
		{
			int along = maxPerLine > 0 ? cell % maxPerLine : cell;
			int line = maxPerLine > 0 ? cell / maxPerLine : 0;
			int column = arrangement == Arrangement.Horizontal ? along : line;
			int row = arrangement == Arrangement.Horizontal ? line : along;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
			cell++;
		}
	}
}
