using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 家具マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class FurnitureMaster
    {
        /// <summary>
        /// 設置場所：屋内
        /// </summary>
        public const int PUT_AREA_INDOOR = 1;

        /// <summary>
        /// 家具ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int furniture_id { get; set; }
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 二つ名
        /// 256文字以内の文字列
        /// </summary>
        public string alias { get; set; }
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 大分類
        /// 0以上の整数（FurnitureCategory1の値）
        /// </summary>
        public FurnitureCategory1 category1 { get; set; }
        /// <summary>
        /// 小分類
        /// 1以上の整数（カテゴリアイコンの番号）
        /// </summary>
        public int category2 { get; set; }
        /// <summary>
        /// 横幅（マス数）
        /// 1以上の整数
        /// </summary>
        public int width { get; set; }
        /// <summary>
        /// 奥行き（マス数）
        /// 1以上の整数
        /// </summary>
        public int height { get; set; }
        /// <summary>
        /// 所持上限数
        /// 1以上の整数
        /// </summary>
        public int capacity { get; set; }
        /// <summary>
        /// 設置場所のタイプ
        /// 1以上の整数（1:屋内、2:屋外）
        /// </summary>
        public int put_area_type { get; set; }
        /// <summary>
        /// 売値
        /// 0以上の整数
        /// </summary>
        public int selling_price { get; set; }
        /// <summary>
        /// 左右非対称か（反転時に専用の画像 "ID_R" を使う）
        /// 0:対称、1:非対称
        /// </summary>
        public int is_asymmetry { get; set; }

        /// <summary>
        /// 1つだけ置ける家具か（床タイル/壁タイル/背景/リンデン）
        /// </summary>
        [IgnoreMember]
        public bool IsSingletonFurniture
        {
            get { return IsSingletonFurnitureCategory(this.category1); }
        }

        /// <summary>
        /// 屋内に置く家具か
        /// </summary>
        [IgnoreMember]
        public bool IsIndoorFurniture
        {
            get { return this.put_area_type == PUT_AREA_INDOOR; }
        }

        /// <summary>
        /// 左右非対称の家具か
        /// </summary>
        [IgnoreMember]
        public bool IsAsymmetry
        {
            get { return this.is_asymmetry == 1; }
        }

        /// <summary>
        /// 1つだけ置ける（置くと差し替わる）分類か
        /// </summary>
        public static bool IsSingletonFurnitureCategory(FurnitureCategory1 category)
        {
            switch (category)
            {
                case FurnitureCategory1.FLOOR_TILE:
                case FurnitureCategory1.WALL_TILE:
                case FurnitureCategory1.BACKGROUND:
                case FurnitureCategory1.LINDEN:
                    return true;
                default:
                    return false;
            }
        }
    }
}
