namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// コマンドタグ
    /// </summary>
    internal static class CommandTag
    {
        /// <summary> テキスト </summary>
        public const string TEXT = "テキスト";

        /// <summary> テキスト2 </summary>
        public const string TEXT2 = "テキスト2";

        /// <summary> ネームプレート </summary>
        public const string NAMEPLATE = "ネームプレート";

        /// <summary> BGM再生 </summary>
        public const string BGMPLAY = "BGM再生";

        /// <summary> BGM停止 </summary>
        public const string BGMSTOP = "BGM停止";

        /// <summary> SE再生 </summary>
        public const string SEPLAY = "SE再生";

        /// <summary> SE停止 </summary>
        public const string SESTOP = "SE停止";

        /// <summary> 背景表示 </summary>
        public const string BGSHOW = "背景表示";

        /// <summary> 背景非表示 </summary>
        public const string BGHIDE = "背景非表示";

        /// <summary> スチル表示 </summary>
        public const string STEELSHOW = "スチル表示";

        /// <summary> スチル非表示 </summary>
        public const string STEELHIDE = "スチル非表示";

        /// <summary> 分岐 </summary>
        public const string BRANCHMENU = "分岐";

        /// <summary> 分岐キャンセル </summary>
        public const string BRANCHCANCEL = "分岐キャンセル";

        /// <summary> 分岐ジャンプ </summary>
        public const string BRANCHJUMP = "分岐ジャンプ";

        /// <summary> 親密度ジャンプ </summary>
        public const string FRIENDLYJUMP = "親密度ジャンプ";

        /// <summary> ジャンプ </summary>
        public const string JUMP = "ジャンプ";

        /// <summary> ジャンプ２ </summary>
        public const string JUMP2 = "ジャンプ2";

        /// <summary> ラベル </summary>
        public const string LABEL = "ラベル";

        /// <summary> キャラクター表示 </summary>
        public const string CHARSHOW = "キャラクター表示";

        /// <summary> キャラクター非表示 </summary>
        public const string CHARHIDE = "キャラクター非表示";

        /// <summary> キャラクター更新 </summary>
        public const string CHARUPDATE = "キャラクター更新";

        /// <summary> 雨表示 </summary>
        public const string RAINSTART = "雨表示";

        /// <summary> 雨非表示 </summary>
        public const string RAINSTOP = "雨非表示";

        /// <summary> 炎表示 </summary>
        public const string FIRESTART = "炎表示";

        /// <summary> 炎非表示 </summary>
        public const string FIRESTOP = "炎非表示";

        /// <summary> 雪表示 </summary>
        public const string SNOWSTART = "雪表示";

        /// <summary> 雪非表示 </summary>
        public const string SNOWSTOP = "雪非表示";

        /// <summary> カットイン表示 </summary>
        public const string CUTINSHOW = "カットイン表示";

        /// <summary> カットイン非表示 </summary>
        public const string CUTINHIDE = "カットイン非表示";

        /// <summary> シート表示 </summary>
        public const string SHEETSHOW = "シート表示";

        /// <summary> シート非表示 </summary>
        public const string SHEETHIDE = "シート非表示";

        /// <summary> シート更新 </summary>
        public const string SHEETUPDATE = "シート更新";

        /// <summary> トランジション001 </summary>
        public const string TRANSITION001 = "トランジション001";

        /// <summary> トランジション002 </summary>
        public const string TRANSITION002 = "トランジション002";

        /// <summary> トランジション003 </summary>
        public const string TRANSITION003 = "トランジション003";

        /// <summary> UI表示 </summary>
        public const string UISHOW = "UI表示";

        /// <summary> UI非表示 </summary>
        public const string UIHIDE = "UI非表示";

        /// <summary> NULL </summary>
        public const string NULL = "NULL";

        /// <summary> ウェイト </summary>
        public const string WAIT = "ウェイト";

        /// <summary> 名前入力 </summary>
        public const string NAMEINPUT = "名前入力";

        /// <summary> LIVE2D表示 </summary>
        public const string CHARSHOW_LIVE2D = "LIVE2D表示";

        /// <summary> LIVE2D非表示 </summary>
        public const string CHARHIDE_LIVE2D = "LIVE2D非表示";

        /// <summary> LIVE2D更新 </summary>
        public const string CHARUPDATE_LIVE2D = "LIVE2D更新";

        /// <summary> 吹き出し表示 </summary>
        public const string BALLOONSHOW = "吹き出し表示";

        /// <summary> 吹き出し非表示 </summary>
        public const string BALLOONHIDE = "吹き出し非表示";


        /// <summary>
        /// Scenario rows are matched against these literal Japanese strings, so changing any value
        /// breaks existing scenario data that uses the old spelling. NULL marks a no-op row. Each
        /// show tag has a matching hide tag, and scenarios are expected to pair them. TEXT and
        /// TEXT2, and JUMP and JUMP2, are separate commands and not aliases. The three transition
        /// tags differ only in their number suffix and must stay unique. Live2D show, hide and
        /// update use their own tags, separate from the sprite character tags, and place models in
        /// a layer band of their own. VOICETEXT is the only tag without a summary comment and reads
        /// as voiced text. Names such as STEELSHOW keep their existing spelling, since code refers
        /// to the constant names. Adding a tag means adding handling for it wherever scenario rows
        /// are dispatched.
        /// </summary>
        public const string VOICETEXT = "ボイステキスト";
    };
}
