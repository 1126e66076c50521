using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 敵図鑑マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EnemyAlbumMaster
    {
        /// <summary>
        /// 画像ID
        /// 画像ファイル名の先頭部分
        /// </summary>
        public string image_id { get; set; }
        /// <summary>
        /// 属性
        /// 1以上の整数
        /// </summary>
        public int element { get; set; }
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
        /// 声優名
        /// 64文字以内の文字列
        /// </summary>
        public string voice { get; set; }
        /// <summary>
        /// イラストレーター名
        /// 64文字以内の文字列
        /// </summary>
        public string artist { get; set; }
        /// <summary>
        /// 図鑑の並び順
        /// </summary>
        public int order_num { get; set; }
    }
}
