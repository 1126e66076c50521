namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// レイヤー種類
    /// </summary>
    public enum LayerItem
    {
        /// <summary> なし </summary>
        NONE = -1,

        /// <summary> どこでも </summary>
        ANY = 0,

        /// <summary> 背景 </summary>
        BACKGROUND,

        /// <summary> キャラクター </summary>
        CHARACTER,

        /// <summary> カットイン </summary>
        CUTIN,

        /// <summary> シート </summary>
        SHEET,

        /// <summary> トランジション </summary>
        TRANSITION,

        /// <summary> スチル </summary>
        STEEL,

        /// <summary> 待機 </summary>
        WAIT,

        /// <summary> LIVE2D </summary>
        LIVE2D,
    };
}
