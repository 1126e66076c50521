/*
 * Hides the background on layer 1 through ScreenImageHideBase, and for rewinding builds the record
 * that recreates what was showing before.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
    /// <summary>
    /// ID
    /// 背景非表示
    /// </summary>
    public class BackgroundHide : ScreenImageHideBase
    {
        /// <summary>
        /// レイヤーNo取得処理
        /// </summary>
        protected override float GetLayerId()
        {
            return 1f;
        }

        /// <summary>
        /// レイヤーアイテム取得処理
        /// </summary>
        protected override LayerItem GetLayerItem()
        {
            return LayerItem.BACKGROUND;
        }

        /// <summary>
        /// ルーティング用コマンド生成
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand()
        {
            var data = LayerManager.GetData(layerId);
            // With nothing stored on the layer, the rewind record hides the background. Otherwise
            // it shows the stored image id again, taken from the second tab-separated field, with
            // a fade time of 0.
            if (data == string.Empty)
            {
                return new string[] { "背景非表示", "0" };
            }
            var param = data.Split('\t');
            return new string[] { "背景表示", param[1], "0" };
        }
    }
}
