/*
 * Adds a "Profiler" panel to the runtime debugger that shows frame rate, memory and asset bundle
 * lists, with buttons to unload assets and handle the sprite-atlas late-binding queue. The text is
 * rebuilt on a UniRx timer rather than in OnGUI, and only while the debug UI is enabled, so the
 * panel shows cached strings up to one interval old. The timer period is read once at load, so
 * later changes to cacheUpdateIntervalSeconds have no effect.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.U2D;
using UniRx;
using CalbeTia.MVC;

namespace CalbeTia
{
    public class RuntimeProfiler
    {
        private string headerText;
        private string sceneManagedBundlesText;
        private string loadedBundlesText;

        private static RuntimeProfiler instance;

        [RuntimeInitializeOnLoadMethod]
        private static void Initialize()
        {
            instance = new RuntimeProfiler();

            RuntimeDebugger.Register("Profiler", () => instance.Content());

            Observable.Interval(TimeSpan.FromSeconds(RuntimeDebugger.cacheUpdateIntervalSeconds))
                .Where(_ => RuntimeDebugger.enableDebugUi)
                .Subscribe(_ => instance.UpdateCache());
        }

        private void UpdateCache()
        {
            // Byte counts are divided by 1024 twice to give megabytes; for example, 268435456
            // bytes gives 256.0.
            float totalReservedMemory = Profiler.GetTotalReservedMemoryLong() / 1024f / 1024f;
            float monoHeapSize = Profiler.GetMonoHeapSizeLong() / 1024f / 1024f;
            float totalAllocatedMemory = Profiler.GetTotalAllocatedMemoryLong() / 1024f / 1024f;
            float monoUsedSize = Profiler.GetMonoUsedSizeLong() / 1024f / 1024f;

            // FPS is the reciprocal of the last frame's delta, so 0.02 s shows 50. The Total line
            // reports allocated memory as Used and reserved memory as Alloc.
            headerText = string.Format(
                "FPS: {4:0}\nTotal(Used/Alloc): {0:0.0}MB / {1:0.0}MB\nMono(Used/Alloc): {2:0.0}MB / {3:0.0}MB", totalAllocatedMemory, totalReservedMemory, monoUsedSize, monoHeapSize, 1 / UnityEngine.Time.deltaTime);

            // Names are sorted so the list order stays stable between refreshes.
            sceneManagedBundlesText = "SceneManagedBundles:" + ControllerBase.sceneManagedAssetBundleNames.Count() + "\n" + string.Join("\n", ControllerBase.sceneManagedAssetBundleNames.OrderBy(a => a).ToArray());
            loadedBundlesText = "LoadedBundles:" + AssetBundleManager.LoadedAssetBundles.Count() + "\n" + string.Join("\n", AssetBundleManager.LoadedAssetBundles.Keys.OrderBy(a => a).ToArray());
        }

        private void Content()
        {
            GUILayout.Label(headerText);
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label(sceneManagedBundlesText);
            GUILayout.Label(loadedBundlesText);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            if (GUILayout.Button("UnloadUnusedAssets"))
            {
                Resources.UnloadUnusedAssets();
            }
            // The queue count in each caption is read when the button is drawn, not taken from the
            // cache.
            if (GUILayout.Button("Clear LateBindQueue:" + AssetBundleManager.spriteAtlasLateBindingRequestQueue.Count()))
            {
                AssetBundleManager.spriteAtlasLateBindingRequestQueue.Clear();
            }
            if (GUILayout.Button("Process LateBindQueue:" + AssetBundleManager.spriteAtlasLateBindingRequestQueue.Count()))
            {
                AssetBundleManager.ProcessSpriteAtlasLateBindingRequestQueue();
            }
        }
    }
}
