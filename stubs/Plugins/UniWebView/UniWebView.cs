// Stand-in for the UniWebView plug-in's web view component: a page is "shown" by recording its URL;
// loading completes (OnLoadComplete) and Show/Hide finish at the next frame of the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

	public event LoadCompleteDelegate OnLoadComplete;

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	/// <summary>Stand-in only: the last URL loaded.</summary>
	public string Url { get; private set; }

	/// <summary>Stand-in only: whether the web view is shown.</summary>
	public bool IsShowing { get; private set; }

	private bool loadPending;
	private readonly List<Action> finishActions = new List<Action>();

	public void Load(string url)
	{
		Url = url;
		loadPending = true;
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		IsShowing = true;
		if (finishAction != null) finishActions.Add(finishAction);
	}

	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		IsShowing = false;
		if (finishAction != null) finishActions.Add(finishAction);
	}

	private void Update()
	{
		if (loadPending)
		{
			loadPending = false;
			OnLoadComplete?.Invoke(this, true, null);
		}
		if (finishActions.Count > 0)
		{
			var actions = finishActions.ToArray();
			finishActions.Clear();
			foreach (var action in actions) action();
		}
	}
}
