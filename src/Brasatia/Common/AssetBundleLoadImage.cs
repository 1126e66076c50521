/*
 * A UI Image base that shows a sprite from an asset bundle, taken either directly or from a sprite
 * atlas, using three keys that subclasses supply. Load compares those keys and the size field with
 * the ones from the previous load, and skips reloading while a sprite is still shown. Otherwise it
 * clears the image, records the new keys and loads synchronously through GetLoadCoroutine, which
 * passes the result to LoadComplete.
 */
using UnityEngine.U2D;

namespace Brasatia.Common
{
    /// <summary>
    /// アセットバンドルからスプライトをロードする かつ Imageに表示するクラス
    /// </summary>
    public abstract class AssetBundleLoadImage : UnityEngine.UI.Image
    {
        /// <summary>
        /// 画像サイズ
        /// </summary>
        public enum Size
        {
            large,
            medium,
            small,
        }
        public Size size;
        public int Id;
        string lastAssetBundleID = string.Empty;
        string lasetFileName = string.Empty;
        string lastAtlasName = string.Empty;

        private Size lastSize;

        protected abstract string GetAssetBundleID();
        protected abstract string GetFileName();
        protected abstract string GetAtlasName();

        public virtual void Load()
        {
            // 同じスプライトを表示しようとしている場合はそのまま出しておく
            if (this.sprite != null && 
                lastAssetBundleID == GetAssetBundleID() && 
                lastAtlasName == GetAtlasName() &&
                lasetFileName == GetFileName() &&
                lastSize == size)
            {
                // Clear sets sprite to null, so after Clear the next Load always reloads, even
                // when the keys are unchanged.
                return;
            }

            Clear();

            // The keys are stored before loading. If loading throws, sprite stays null, so the
            // next Load retries instead of matching these keys.
            lastSize = size;
            lastAssetBundleID = GetAssetBundleID();
            lasetFileName = GetFileName();
            lastAtlasName = GetAtlasName();
            GetLoadCoroutine();
        }

        public void GetLoadCoroutine()
        {
            // A null or empty atlas name loads the sprite asset named by GetFileName. Otherwise it
            // loads the atlas and looks the sprite up in it by that file name.
            if (string.IsNullOrEmpty(GetAtlasName()))
            {
                this.LoadComplete(CalbeTia.AssetBundleManager.LoadAsset<UnityEngine.Sprite>(GetAssetBundleID(), GetFileName()));
            }
            else
            {
                this.LoadComplete(CalbeTia.AssetBundleManager.LoadAsset<SpriteAtlas>(GetAssetBundleID(), GetAtlasName()).GetSprite(GetFileName()));
            }
        }

        protected virtual void LoadComplete(UnityEngine.Sprite loadSprite)
        {
            preserveAspect = true;
            this.sprite = loadSprite;
        }

        public virtual void Clear()
        {
            this.sprite = null;
        }
    }
}
