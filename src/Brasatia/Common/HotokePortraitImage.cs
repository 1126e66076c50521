/*
 * Image that loads a character portrait from that character's common asset bundle, choosing the
 * large or small portrait file by size, with no atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CalbeTia;

namespace Brasatia.Common
{
    public class HotokePortraitImage : AssetBundleLoadImage
    {
        private HotokePortraitImage() : base()
        {
            // Size starts as large, and GetFileName maps any other size to portrait_small.
            size = Size.large;
        }

        protected override string GetAssetBundleID()
        {
            return AssetbundleID.CHARACTER_COMMON(Id);
        }

        protected override string GetAtlasName()
        {
            return null;
        }

        protected override string GetFileName()
        {
            return (size == Size.large) ? "portrait_large" : "portrait_small";
        }
    }
}
