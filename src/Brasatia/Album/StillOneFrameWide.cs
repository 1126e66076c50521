/*
 * Shows one sprite full screen with the header hidden. Tapping the image plays the cancel sound,
 * restores the header, fires BackAction once and hides the view.
 */
using CalbeTia;
using CalbeTia.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    // 回想ビューアの静止画 フルモード専用
    // @1175 StillOneFrame.csからコピペで今回対応として必要な部分のみ作成(特にの部分の画像サイズ取得処理)
    public class StillOneFrameWide : MonoBehaviour
    {
        // 本体
        [System.NonSerialized]
        public Sprite sprite;

        // packageがそのまま使われるように
        public Image imageFull;

        // 終了時のコールバック
        public System.Action BackAction;

        /// <summary>
        /// Call once per display, because each call adds another click listener to the image
        /// button.
        /// </summary>
        public void Initialize(Sprite tipImage)
        {
            imageFull.sprite = tipImage;

            HeaderManager.controller.headerVisible = false;
            imageFull.GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundConfigure.Play(SeId.ID_00002_CANCEL);
                HeaderManager.controller.headerVisible = true;
                if (BackAction != null) BackAction();
                // Cleared after use, so a later tap does nothing until a new callback is assigned.
                BackAction = null;
                gameObject.SetActive(false);
            });
        }
    }
}
