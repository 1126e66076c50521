using System.Collections.Generic;
using System.Linq;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 漢柱セット(まとめて購入できるなにか)
    /// </summary>
    [MessagePackObject(true)]
    public class ShopFurnitureBulkMaster
    {
        /// <summary>
        /// 商品ID
        /// 0以上の整数
        /// </summary>
        public int goods_id;
        /// <summary>
        /// 名前
        /// 64文字以内の文字列
        /// </summary>
        public string name;
        /// <summary>
        /// ぜんばん説明
        /// </summary>
        public string alias;
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// 家具群：家具IDのリストを表す文字列
        /// </summary>
        public string furniture_ids;
        /// <summary>
        /// リリース日
        /// </summary>
        public string released_at;

        //家具群のIDの部分を直接リストで叶えるようにするもの
        public List<int> GetFurnitureIdList()
        {
            //[,]のみ消して残りをリストにして返してくれる
            return furniture_ids.Replace("[", string.Empty).Replace("]", string.Empty).Split(',').Select(int.Parse).ToList();
        }
    }
}
