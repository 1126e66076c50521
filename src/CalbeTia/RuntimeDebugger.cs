/*
 * Hosts an in-game IMGUI debug window in debug builds. Other classes register named panel
 * callbacks, and each GUI pass draws a scroll view with one header button per panel that expands
 * or collapses it. At load it creates a persistent GameObject carrying this component; in
 * non-debug builds both that step and Register do nothing. Shift+D or a touch with four or more
 * fingers toggles the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia
{
    public class RuntimeDebugger : MonoBehaviour
    {
        public static bool enableDebugUi = true;

        /// <summary>
        /// Read by RuntimeProfiler when it sets up its refresh timer.
        /// </summary>
        public static float cacheUpdateIntervalSeconds = 0.2f;

        private static Dictionary<string, Action> guiContent = new Dictionary<string, Action>();
        private static Dictionary<string, bool> guiContentVisible = new Dictionary<string, bool>();

        private Vector2 scrollCoord = Vector2.zero;


        public static void Register(string name, Action uguiContents)
        {
            if (Debug.isDebugBuild == false)
            {
                return;
            }

            // Dictionary.Add throws if the same name is registered twice.
            guiContent.Add(name, uguiContents);
        }

        [RuntimeInitializeOnLoadMethod]
        private static void Initialize()
        {
            if (Debug.isDebugBuild == false)
            {
                return;
            }

            var profilerObject = new GameObject("RuntimeDebugger");
            var profiler = profilerObject.AddComponent<RuntimeDebugger>();
            // DontDestroyOnLoad keeps the window alive across scene changes.
            DontDestroyOnLoad(profilerObject);
        }

        private void Update()
        {
            if (GetToggleProfilerInput())
            {
                enableDebugUi = !enableDebugUi;
            }
        }

        private bool GetToggleProfilerInput()
        {
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D))
            {
                return true;
            }
            // Mouse button 0 going down while at least four touches are active counts as the
            // four-finger gesture.
            if (Input.GetMouseButtonDown(0) && Input.touchCount >= 4)
            {
                return true;
            }

            return false;
        }

        private void OnGUI()
        {
            if (enableDebugUi == false)
            {
                return;
            }
            scrollCoord = GUILayout.BeginScrollView(scrollCoord, GUI.skin.box);
            GUILayout.Label("Runtime Debugger\nPress [Shift+D] or touch with 4 fingers to show/hide debugger.");
            if (GUILayout.Button("Disable Debug UI"))
            {
                enableDebugUi = false;
            }
            foreach (var view in guiContent)
            {
                // New panels start collapsed; their visibility entry is created here on first
                // draw.
                if (guiContentVisible.ContainsKey(view.Key) == false)
                {
                    guiContentVisible.Add(view.Key, false);
                }

                GUILayout.BeginVertical(GUI.skin.box);

                if (GUILayout.Button(string.Format("[{0}]", view.Key)))
                {
                    guiContentVisible[view.Key] = !guiContentVisible[view.Key];
                }

                if (guiContentVisible[view.Key])
                {
                    view.Value.Invoke();
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndScrollView();
        }
    }
}
