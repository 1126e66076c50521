namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// キャラクター更新タイプ
    /// </summary>
    enum CharacterUpdateType
    {
        /// <summary> フェード </summary>
        FADE = 1,

        /// <summary> 移動１ </summary>
        MOVE = 2,

        /// <summary> 移動２（ジャンプ有り） </summary>
        MOVE2 = 3,

        /// <summary> フェードの別名 (Live2Dの透明度、立ち絵のフィルター) </summary>
        ALPHA = FADE,
        FILTER = FADE,

    };
}
