// Stand-in for NGUI 2's UIDrawCall: one batch a UIPanel would draw (its widgets that share a material).
// A plain object here, not a component: nothing is drawn, so no hidden objects are added to the scene.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	// How a panel cuts its widgets to its clip area.
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}

	Material mMaterial;
	List<UIWidget> mWidgets = new List<UIWidget>();

	internal UIDrawCall(Material mat)
	{
		mMaterial = mat;
	}

	public Material material
	{
		get { return mMaterial; }
	}

	// Widgets in this batch.
	public List<UIWidget> widgets
	{
		get { return mWidgets; }
	}
}
