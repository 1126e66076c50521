/*
 * Shows a bill sprite from the Common atlas in the common bundle, named bill_ plus Id with no
 * padding; for example, Id 7 gives bill_7.
 */
using UnityEngine;
using CalbeTia;
using Brasatia.Common;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class BillImage : AssetBundleLoadImage
    {
        protected override string GetAssetBundleID()
        {
            return AssetbundleID.COMMON;
        }

        protected override string GetAtlasName()
        {
            return "Common";
        }

        protected override string GetFileName()
        {
            return "bill_" + Id.ToString();
        }
    }
}
