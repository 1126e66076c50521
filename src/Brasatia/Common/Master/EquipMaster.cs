using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// 神通（装備）マスタデータ
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class EquipMaster
    {
        /// <summary>
        /// 装備ID
        /// 1以上の整数 (マスタ内で一意)
        /// </summary>
        public int equip_id { get; set; }
        /// <summary>
        /// 装備に紐付けたホトケID
        /// 1以上の整数
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// レアリティ
        /// 1以上の整数
        /// </summary>
        public int rarity { get; set; }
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
        /// イラストレーター名
        /// 64文字以内の文字列
        /// </summary>
        public string artist { get; set; }
        /// <summary>
        /// 基礎攻撃力
        /// 0以上の整数
        /// </summary>
        public int atk { get; set; }
        /// <summary>
        /// 基礎防御力
        /// 0以上の整数
        /// </summary>
        public int def { get; set; }
        /// <summary>
        /// 攻撃力の成長係数
        /// 1000分率の整数
        /// </summary>
        public int atk_coefficient { get; set; }
        /// <summary>
        /// 防御力の成長係数
        /// 1000分率の整数
        /// </summary>
        public int def_coefficient { get; set; }
        /// <summary>
        /// スキルID
        /// 0以上の整数（0:スキルなし）
        /// </summary>
        public int skill_id { get; set; }
        /// <summary>
        /// 覚醒後のスキルID
        /// 0以上の整数
        /// </summary>
        public int awake_skill_id { get; set; }
        /// <summary>
        /// 売値
        /// 0以上の整数
        /// </summary>
        public int selling_price { get; set; }
        /// <summary>
        /// 売却時もらえる交換用ポイント
        /// 0以上の整数
        /// </summary>
        public int selling_exchange_point { get; set; }
    }
}
