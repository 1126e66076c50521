namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// レイヤー
    /// </summary>
    public static class Layer
    {
        // ネームプレート、テキスト、ボイスログボタン等は 0-300の枠で固定になります

        /// <summary> 最小値 </summary>
        public const float MIN = 0;

        /// <summary> 最大値 </summary>
        public const float MAX = 10000;

        /// <summary> 背景 </summary>
        public const float BACKGROUND = 1;

        /// <summary> 待機 </summary>
        public const float WAIT = 2;

        /// <summary> キャラクター </summary>
        public const float CHARACTER = 300;

        /// <summary> キャラクター終了値 </summary>
        public const float CHARACTER_END = 900;

        /// <summary> スチル </summary>
        public const float STEEL = 501;

        /// <summary> 遷移 </summary>
        public const float TRANSITION = 901;

        /// <summary> LIVE2D </summary>
        public const float LIVE2D = 400;
        /// <summary> LIVE2D終了値 </summary>
        public const float LIVE2D_END = 500;
    };
}
