namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャタイプ（マスターの type）。0 は通常ガチャ
    /// </summary>
    public enum GachaType
    {
        // 悟り（レアフェス）
        FEVER = 1,
        STEP_UP = 2,
    }
}
