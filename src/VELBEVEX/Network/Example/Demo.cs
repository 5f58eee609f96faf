/*
 * Debug screen for trying network commands by hand. It lists the command types, lets the user edit
 * the chosen command's request JSON and send it, and shows the network log for each API. The
 * selected command and the JSON text are kept in fields that OnGUI reads and rewrites every frame,
 * so edits persist between frames.
 */
using VELBEVEX.Network;
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace VELBEVEX.Network.Example
{
    public class Demo : MonoBehaviour
    {
        public class Hoge
        {
            [SerializeField]
            string hoge;
        }

        CommandBase currentCommand;

        string currentLogName = string.Empty;

        string requestJson = string.Empty;

        Type[] apiTypes;

        Vector2 leftScrollPos = Vector2.zero;

        Vector2 rightScrollPos = Vector2.zero;

        // Use this for initialization
        void Start()
        {
            // The command list: the concrete commands of the game's assembly that can be made with no arguments.
            apiTypes = typeof(CommandBase).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(CommandBase)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToArray();
        }

        void PlayCommand()
        {
            // The edited text is written back into the command's request before sending, and the
            // log panel switches to this API's log.
            currentCommand.RequestJson = requestJson;
            currentLogName = currentCommand.ApiName;
            currentCommand.OnRequestAsObservable()
                .Subscribe(c =>
                    {
                        Debug.Log("Succeeded");
                    }, ex => 
                    {
                        Debug.LogError(ex);
                    });
        }

        void OnGUI()
        {
            float leftWidth = 100;
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical(GUILayout.Width(leftWidth));
            leftScrollPos = GUILayout.BeginScrollView(leftScrollPos);
            if (this.apiTypes != null)
            {
                foreach (var t in this.apiTypes)
                {
                    // Buttons show the type name without its namespace prefix.
                    if (GUILayout.Button(t.ToString().Replace("VELBEVEX.Network.", string.Empty)))
                    {
                        // Picking a type creates a fresh command and fills the text area with its
                        // default request JSON, which replaces any unsent edits.
                        currentCommand = Activator.CreateInstance(t) as CommandBase;
                        requestJson = currentCommand.RequestJson;
                    }
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndVertical();

            // The right column takes the screen width left over after the fixed 100-pixel list.
            GUILayout.BeginVertical(GUILayout.Width(Screen.width - leftWidth));
            if (currentCommand != null)
            {
                requestJson = GUILayout.TextArea(requestJson);
                if (GUILayout.Button("Play"))
                {
                    PlayCommand();
                }
            }

            var indexes = NetworkLog.LogIndexes;
            GUILayout.BeginHorizontal();
            foreach (var n in indexes)
            {
                if (GUILayout.Button(n, GUILayout.Width(100)))
                {
                    currentLogName = n;
                }
            }
            GUILayout.EndHorizontal();

            rightScrollPos = GUILayout.BeginScrollView(rightScrollPos);
            // currentLogName starts empty. After that it follows either the last sent command's
            // ApiName or the last log tab clicked.
            GUILayout.Label(NetworkLog.GetLog(currentLogName));
            GUILayout.EndScrollView();

            GUILayout.FlexibleSpace();
            if (GUILayout.Button("LogOut"))
            {
                NetworkLog.Clear();
                NetworkManager.LogOut();
            }
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }
    }
}
