namespace CalbeTia.NovelEngine
{
    // 演出モード
    public enum PlayMode
    {
        /// <summary>
        /// Starts at 1, so a default of 0 matches no mode.
        /// </summary>
        NORMAL = 1, // 通常
        FORWARD, // 早送り
        REWIND,  // 巻き戻し
        SKIP,    // スキップ
        AUTO     // オート
    }
}
