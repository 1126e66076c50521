using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// アルバム詳細画面の基底
    /// </summary>
    public abstract class AlbumViewBase : MonoBehaviour
    {
        /// <summary>
        /// 詳細画面で切り替える画像の種類
        /// </summary>
        public enum ImageType
        {
            Live2DImage,    // Live2D
            NormalImage,    // 静止画
        }
    }
}
