/*
 * Adds a "Configure" panel to the runtime debugger at load time, so a tester can change the asset
 * bundle URL suffix and flip two preload flags in FrameworkConfigure while the game runs. The text
 * field's value lives in the instance captured by the registered lambda, so it persists between
 * GUI frames. In non-debug builds RuntimeDebugger.Register returns without storing the panel, so
 * nothing is shown.
 */
using UnityEngine;

namespace CalbeTia
{
    public class RuntimeConfigurer
    {
        private string assetServerSuffix;

        [RuntimeInitializeOnLoadMethod]
        private static void Initialize()
        {
            var instance = new RuntimeConfigurer();
            RuntimeDebugger.Register("Configure", () => instance.Content());
        }

        private void Content()
        {
            GUILayout.BeginVertical("box");
            GUILayout.Label("Configure Setting");

            assetServerSuffix = GUILayout.TextField(assetServerSuffix);

            // The caption shows the suffix in effect, so an apply is visible on the next GUI pass.
            if (GUILayout.Button("Apply\nAssetServer\nSuffix\ncurrent:" + FrameworkConfigure.assetBundleUrlSuffix))
            {
                ApplyAssetServerSuffix(assetServerSuffix);
            }

            if (GUILayout.Button("Toggle Bundle Preload:\n" + FrameworkConfigure.enablePreloadAssetsBundleOnInitializeScene))
            {
                FrameworkConfigure.enablePreloadAssetsBundleOnInitializeScene = !FrameworkConfigure.enablePreloadAssetsBundleOnInitializeScene;
            }

            if (GUILayout.Button("Toggle Asset Preload:\n" + FrameworkConfigure.enablePreloadAssetsOnLoadAssetBundle))
            {
                FrameworkConfigure.enablePreloadAssetsOnLoadAssetBundle = !FrameworkConfigure.enablePreloadAssetsOnLoadAssetBundle;
            }
            GUILayout.EndVertical();
        }
        private void ApplyAssetServerSuffix(string suffix)
        {
            // An empty field restores the base suffix; otherwise the field text is appended after
            // an underscore, so base "abc" and field "dev" give "abc_dev". Both branches build
            // from GetAssetBundleUrlSuffix, not from the current value.
            if (string.IsNullOrEmpty(assetServerSuffix))
            {
                FrameworkConfigure.assetBundleUrlSuffix = FrameworkConfigure.GetAssetBundleUrlSuffix();
            }
            else
            {
                FrameworkConfigure.assetBundleUrlSuffix = FrameworkConfigure.GetAssetBundleUrlSuffix() + "_" + assetServerSuffix;
            }
        }
    }
}
