namespace CalbeTia.NovelEngine.Command
{
    /// <summary>
    /// テキスト状態
    /// </summary>
    internal enum TextStatus
    {
        /// <summary> 停止 </summary>
        STOP = 1,

        /// <summary> 再生 </summary>
        PLAY
    };
}
