/*
 * Auto-play speed and animation-rate tuning values, shared as compile-time float constants.
 */
namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// ノベルエンジン設定
    /// </summary>
    public static class NovelEngineSetting
    {
        public const float autoPlaySpeed = 0.1f;
        public const float autoOnPlaySpeed = 3f;
        public const float autoAnimationRate = 5f;
    };
}
