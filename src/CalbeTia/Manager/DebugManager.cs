/*
 * Optional on-screen panel showing memory and frame time. A runtime-initialize hook creates a
 * persistent object carrying the component, but only when IS_ACTIVE is true, and it is false here.
 * Each OnGUI pass reads Unity's profiler memory totals and the frame delta, tracks their peaks,
 * and prints them together with the static note string, which other code can set.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace CalbeTia.Manager
{
    public class DebugManager : MonoBehaviour
    {
        private const bool IS_ACTIVE = false;
        /// <summary>
        /// 1024 * 1024; integer division truncates, e.g. 1,572,864 bytes shows as 1 MB.
        /// </summary>
        private const int MB = 1048576; // bytes
        public static string note = string.Empty;

        private long maxAlloc;
        private float maxDelta;
        private bool isShow = true;

        [RuntimeInitializeOnLoadMethod]
        private static void Initialize()
        {
            if (!IS_ACTIVE) return;
            var ui = GameObject.Instantiate(new GameObject("DebugManager-UI"), null);
            ui.AddComponent<DebugManager>();
            GameObject.DontDestroyOnLoad(ui);
        }

        public void ResetMax()
        {
            maxAlloc = 0;
            maxDelta = 0;
        }

        private void OnGUI()
        {
            GUILayout.BeginVertical(GUI.skin.box);
            if (GUILayout.Button("hide"))
            {
                isShow = !isShow;
            }
            // The vertical group must still be closed when hidden, which leaves only the hide
            // button on screen.
            if (!isShow)
            {
                GUILayout.EndVertical();
                return;
            }
            if (GUILayout.Button("reset max"))
            {
                ResetMax();
            }
            long alloc = Profiler.GetTotalAllocatedMemoryLong();
            if (maxAlloc < alloc) maxAlloc = alloc;
            float delta = Time.deltaTime;
            // Peaks persist until reset max is pressed; delta is shown in milliseconds, e.g.
            // 0.0167 s as 16.7 ms.
            if (maxDelta < delta) maxDelta = delta;
            // 参考: https://docs.unity3d.com/jp/2018.2/Manual/profiler-record-analyze-recordings.html
            GUILayout.Label(string.Format("TOTAL:\nAlloc={0}(MAX={1})MB\nReserved={2}MB\nUnused={3}MB\nMONO:\nUsed={4}MB\nHeap={5}MB\nDeltaTime={6:0.0}ms(MAX={7:0.0}ms)",
                alloc / MB, maxAlloc / MB,
                Profiler.GetTotalReservedMemoryLong() / MB,
                Profiler.GetTotalUnusedReservedMemoryLong() / MB,
                Profiler.GetMonoUsedSizeLong() / MB,
                Profiler.GetMonoHeapSizeLong() / MB,
                delta * 1000, maxDelta * 1000));
            GUILayout.Label("---NOTE---");
            GUILayout.Label(note);
            GUILayout.EndVertical();
        }
    }
}
