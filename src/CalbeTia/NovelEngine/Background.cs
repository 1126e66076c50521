/*
 * Static access to background images. Sprites are loaded through the shared BackgroundImpl asset
 * loader and shown as a UI Image on layer 1 of LayerManager, and Restore rebuilds that layer from
 * a rewind record.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// 背景クラス
    /// </summary>
    public class Background : Object.SingletonObject<BackgroundImpl>
    {
        /// <summary>
        /// レイヤーを読み込む
        /// </summary>
        /// <param name="id">画像ID</param>
        /// <return>生成したゲームオブジェクト</return>
        public static GameObject LoadLayer(string id, float alpha)
        {
            Sprite    s   = Instance.Load<Sprite>(id);
            GameObject obj = LayerManager.Get<UnityEngine.UI.Image>(LayerItem.BACKGROUND, 1f);
            RectTransform    trans  = obj.GetComponent<RectTransform>();

            obj.GetComponent<UnityEngine.UI.Image>().sprite = s;
            
            // The rect is sized to the sprite and anchored at the top-left corner. For example, a
            // 1920x1080 sprite is placed at (960, -540), half its size right and down from that
            // anchor.
            trans.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            trans.localPosition  = new Vector3(s.rect.width / 2, s.rect.height / 2 * -1);
            trans.anchoredPosition = new Vector2(s.rect.width / 2, s.rect.height / 2 * -1);
            trans.anchoredPosition3D = new Vector3(s.rect.width / 2, s.rect.height / 2 * -1);
            trans.anchorMax = new Vector2(0f, 1f);
            trans.anchorMin = new Vector2(0f, 1f);
            obj.GetComponent<UnityEngine.UI.Image>().color = new Color(1,1,1,alpha);
            
            return obj;
        }

        /// <summary>
        /// 画像を読み込む
        /// </summary>
        /// <param name="id">画像ID</param>
        /// <return>ロード済みのデータ</return>
        public static Sprite LoadImage(string id)
        {
            return Instance.Load<Sprite>(id);
        }

        /// <summary>
        /// ロールバック用のバックグランド更新
        /// </summary>
        /// <param name="data"></param>
        public static void Restore(string[] data)
        {
            // A record starting with 背景表示 reloads the image named in its second field at full
            // opacity; any other record removes layer 1. Layer sorting is refreshed in both cases.
            if (data[0] == "背景表示")
            {
                LoadLayer(data[1], 1.0f);
            }
            else
            {
                LayerManager.Remove(1);
            }
            LayerManager.UpdateSort();
        }
    }
}
