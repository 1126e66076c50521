/*
 * Integer codes that MandalaSquareMaster.category values and MandalaSquare.SquareType are compared
 * against.
 */
namespace Brasatia.Upgrade {
    public class SquareCategory
    {
        public const int STORY = 1;       // ストーリー
        public const int ATK = 2;         // 攻撃
        public const int DEF = 3;         // 防御
        public const int CRI = 4;         // クリ
    }
}
