// Stand-in for NGUI 2's UIGrid: lays its children out in cells of cellWidth x cellHeight.
// This happens on Start and whenever repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	// Horizontal fills rows left to right, Vertical fills columns top to bottom.
	public Arrangement arrangement = Arrangement.Horizontal;

	// Cells per row (or column) before starting the next one; 0 = a single line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Set to lay the children out again on the next Update.
	public bool repositionNow = false;

	// Order the children by name (otherwise by their order under the grid).
	public bool sorted = false;

	// Leave inactive children out (they take no cell).
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Moves each child to its cell; the first cell is at the grid's origin and rows go down. z is kept.
	public void Reposition()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf)
			{
				continue;
			}
			children.Add(child);
		}
		if (sorted)
		{
			// Stable, so children with the same name keep their order.
			List<Transform> byName = new List<Transform>(children);
			children.Sort((a, b) =>
			{
				int c = string.CompareOrdinal(a.name, b.name);
				return (c != 0) ? c : byName.IndexOf(a).CompareTo(byName.IndexOf(b));
			});
		}
		int x = 0;
		int y = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
			{
				child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			}
			else
			{
				child.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			}
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
