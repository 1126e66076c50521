/*
 * How a gacha entry is displayed: plain, SATORI mode or step-up mode.
 */
namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャ項目の表示モード
    /// </summary>
    public enum GachaMode
    {
        NONE,
        SATORI,
        STEP_UP,
    }
}
