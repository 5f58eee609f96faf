// Stand-in for the UniWebView plug-in's small types: insets, transition edge and the screen helper.
using UnityEngine;

public struct UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public enum UniWebViewTransitionEdge
{
	None = 0,
	Top,
	Left,
	Bottom,
	Right,
}

public class UniWebViewHelper
{
	/// <summary>Points to pixels: the stand-in's screen has one pixel a point.</summary>
	public static int screenScale => 1;

	/// <summary>Screen width in points.</summary>
	public static int screenWidth => Screen.width / screenScale;
}
