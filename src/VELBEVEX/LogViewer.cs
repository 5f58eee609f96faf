/*
 * Shows the registered debug logs on screen after a drag gesture: press near the left edge, then
 * move into the right 100 pixels while still holding. The open panel lists one button per log on
 * the left and the chosen log's Output on the right. Reset empties every log, and Close hides the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELBEVEX
{
	public class LogViewer : SingletonMonoBehaviour<LogViewer>
	{
		bool isLeftOver;
		bool isShowLog;

		Vector2 scrollPosA;
		Vector2 scrollPosB;

		List<LHDebug> debugList = new List<LHDebug>();
		LHDebug showLog;

		private void Update()
		{
			if (!isShowLog)
			{
				// Releasing the button before reaching the right edge cancels the gesture, so both
				// stages must happen within one press.
				if (Input.GetMouseButtonUp(0))
				{
					Reset();
				}
				else if (isLeftOver)
				{
					if (Input.GetMouseButton(0))
					{
						if (Screen.width - 100 < Input.mousePosition.x)
						{
							isShowLog = true;
						}
					}
				}
				else if (Input.GetMouseButton(0))
				{
					if (Input.mousePosition.x < 100)
					{
						isLeftOver = true;
					}
				}
			}
		}

		public void Add(LHDebug debug)
		{
			debugList.Add(debug);
			// The log named BasicLog becomes the one shown by default when the panel opens.
			if (debug.LogName == "BasicLog")
			{
				showLog = debug;
			}
		}

		private void Reset()
		{
			isLeftOver = isShowLog = false;
		}

		private void OnGUI()
		{
			if (isShowLog)
			{
				using (new GUILayout.HorizontalScope(GUILayout.Height(Screen.height)))
				{
					scrollPosA = GUILayout.BeginScrollView(scrollPosA);
					using (new GUILayout.VerticalScope())
					{
						foreach (var debug in debugList)
						{
							if (GUILayout.Button(debug.LogName, GUILayout.Width(150), GUILayout.Height(80)))
							{
								showLog = debug;
							}
						}
					}
					GUILayout.EndScrollView();

					scrollPosB = GUILayout.BeginScrollView(scrollPosB);
					using (new GUILayout.VerticalScope())
					{
						if (showLog != null)
						{
							var style = GUI.skin.box;
							// This changes the shared skin's box style, so every later box drawn
							// with the default skin is also top-left aligned.
							style.alignment = TextAnchor.UpperLeft;
							GUILayout.Box(showLog.Output, style, GUILayout.Width(Screen.width - 140));
						}
					}
					GUILayout.EndScrollView();
				}

				if (GUI.Button(new Rect(Screen.width - 80, Screen.height - 80, 78, 38), "Reset"))
				{
					foreach (var debug in debugList)
					{
						debug.Clear();
					}
				}
				if (GUI.Button(new Rect(Screen.width - 80, Screen.height - 40, 78, 38), "Close"))
				{
					Reset();
				}
			}
		}
	}
}
