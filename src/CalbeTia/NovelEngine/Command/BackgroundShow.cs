/*
 * Shows a background image on layer 1 through ScreenImageShowBase, which calls LoadLayer with the
 * alpha to start from.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
    /// <summary>
    /// ID
    /// 背景表示
    /// </summary>
    public class BackgroundShow : ScreenImageShowBase
    {
        // 画像ID
        private string imageId = string.Empty;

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
        /// レイヤー生成
        /// </summary>
        protected override GameObject LoadLayer(float alpha)
        {
            return Background.LoadLayer(imageId, alpha);
        }

        public override void Validate()
        {
            // Expects exactly three fields: the command name, the image id and the fade time in
            // seconds.
            if (parameters.Length != 3)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }
            imageId   = parameters[1];
            fadeTime  = float.Parse(parameters[2]);
            // A fade time of 0 starts fully opaque; any other time starts from transparent. For
            // example, 0.5 fades in from alpha 0.
            fromAlpha = fadeTime == 0f ? 1f : 0f;
            layerId   = GetLayerId();
        }

        /// <summary>
        /// ルーティング用コマンド生成
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand()
        {
            // Rewinding restores the record the layer held before this command, or hides the
            // background when it held none.
            var data = LayerManager.GetData(layerId);
            if (data == string.Empty)
            {
                return new string[] { "背景非表示", "0" };
            }
            return data.Split('\t');
        }
    }
}
