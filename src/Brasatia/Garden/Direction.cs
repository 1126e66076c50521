/*
 * Direction to a neighbouring cell; INVALID, value 0, means there is no movable cell.
 */
namespace Brasatia.Garden
{
    /// <summary>
    /// 隣のセルへの方向。INVALIDは移動できるセルがないとき
    /// </summary>
    public enum Direction
    {
        INVALID,
        UP,
        DOWN,
        LEFT,
        RIGHT,
    }
}
