/*
 * Assigns sprites from asset bundles to UI Images and localized strings to UI Text. Both sprite
 * methods build the asset name the same way. They then load it as a Sprite or, when an atlas name
 * is given, load the atlas and take the sprite from it by name. The plain method loads and assigns
 * at once; the async one returns immediately and assigns inside the callback of a coroutine run on
 * UniRx's MainThreadDispatcher.
 */
using CalbeTia;
using UniRx;
using UnityEngine;
using UnityEngine.U2D;

namespace CalbeTia
{
    public static class AssetExtension
    {
        public static void SetSpriteByAsset(this UnityEngine.UI.Image image, string assetBundleName, string assetName = null, string atlasName = null, bool localize = false, bool asNativeSize = true)
        {
            // Null means the Image's GameObject name is used, so an Image named after its sprite
            // needs only the bundle name.
            if (assetName == null)
                assetName = image.name;

            // The suffix goes after any default name, e.g. "title" becomes "title" plus what
            // GetCurretLangAsShort returns, so each language needs its own asset or atlas entry.
            if (localize)
                assetName += Localization.GetCurretLangAsShort();

            if (atlasName == null)
            {
                Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(assetBundleName, assetName);
                image.sprite = sprite;
            }
            else
            {
                SpriteAtlas atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(assetBundleName, atlasName);
                image.sprite = atlas.GetSprite(assetName);
            }

            if (asNativeSize)
                image.SetNativeSize();
        }

        public static void SetSpriteByAssetAsync(this UnityEngine.UI.Image image, string assetBundleName, string assetName = null, string atlasName = null, bool localize = false, bool asNativeSize = true)
        {
            if (assetName == null)
                assetName = image.name;

            if (localize)
                assetName += Localization.GetCurretLangAsShort();

            if (atlasName == null)
            {
                MainThreadDispatcher.StartCoroutine(AssetBundleManager.LoadAssetAsync<Sprite>(assetBundleName, assetName, (Sprite a) =>
                {
                    image.sprite = a;

                    // Resizing happens inside the callback because the new sprite only exists once
                    // loading finishes, and SetNativeSize measures the current sprite.
                    if (asNativeSize)
                        image.SetNativeSize();
                }));
            }
            else
            {
                MainThreadDispatcher.StartCoroutine(AssetBundleManager.LoadAssetAsync<SpriteAtlas>(assetBundleName, atlasName, (SpriteAtlas a) =>
                {
                    image.sprite = a.GetSprite(assetName);

                    if (asNativeSize)
                        image.SetNativeSize();
                }));
            }
        }

        public static void SetTextByKey(this UnityEngine.UI.Text text, string key)
        {
            text.text = Localization.GetText(key);
        }
    }
}
