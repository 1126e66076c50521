/*
 * A sprite image whose asset bundle id, atlas and file name come from serialized fields, read back
 * through the three overrides. The Load coroutine first waits for the bundle download, then sets
 * those fields and calls the parameterless Load, so the fields change only after the bundle
 * arrives.
 */
using CalbeTia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Common
{
    /// <summary>
    /// 共通アイコン画像
    /// </summary>
    public class CommonIconImage : AssetBundleLoadImage
    {
        public string assetBundleID;
        public string atlasName;
        public string fileName;

        override protected string GetAssetBundleID()
        {
            return assetBundleID;
        }

        override protected string GetAtlasName()
        {
            return atlasName;
        }

        override protected string GetFileName()
        {
            return this.fileName;
        }

        public IEnumerator Load(string bundle_id, string file_name, string atlas_name = null)
        {
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { bundle_id }, false);
            this.assetBundleID = bundle_id;
            this.fileName = file_name;
            this.atlasName = atlas_name;
            Load();
        }
    }
}
