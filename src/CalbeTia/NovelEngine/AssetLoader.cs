using System;
using System.Collections.Generic;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// アセットの読み込み基底クラス
    /// The ids of an asset (from a script line) become a bundle name and an asset name through
    /// the two delegates, which FrameworkConfigure sets per loader. Loaded assets are kept until
    /// Unload.
    /// </summary>
    public class AssetLoader
    {
        public Func<string[], string> AssetBundleNameDelegate;
        public Func<string[], string> AssetNameDelegate = (string[] ids) => ids[0];

        private Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

        public T Load<T>(params string[] ids) where T : UnityEngine.Object
        {
            var bundleName = AssetBundleName(ids);
            var assetName = AssetName(ids);
            var key = bundleName + "/" + assetName;
            UnityEngine.Object asset;
            if (!assets.TryGetValue(key, out asset) || !(asset is T))
            {
                asset = AssetBundleManager.LoadAsset<T>(bundleName, assetName);
                assets[key] = asset;
            }
            return (T)asset;
        }

        public string AssetBundleName(string[] ids)
        {
            if (AssetBundleNameDelegate == null)
            {
                throw new InvalidOperationException(GetType().Name + ": AssetBundleNameDelegate is not set.");
            }
            return AssetBundleNameDelegate(ids);
        }

        public string AssetName(string[] ids)
        {
            return AssetNameDelegate(ids);
        }

        /// <summary>
        /// 読み込んだアセットの参照を破棄する
        /// </summary>
        public void Unload()
        {
            assets.Clear();
        }
    }

    /// <summary>
    /// XxxImpl.Instance: the loader that SingletonObject&lt;XxxImpl&gt; holds, so Background,
    /// Character, Cutin and Steel load with the delegates set on it.
    /// </summary>
    public static class AssetLoaderInstance
    {
        extension<T>(T) where T : AssetLoader, new()
        {
            public static T Instance
            {
                get { return SingletonObject<T>.Instance; }
            }
        }
    }
}
