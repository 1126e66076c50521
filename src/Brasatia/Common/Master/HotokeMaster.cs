using System;
using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// Rows are MessagePack records keyed by member name. MasterBase.SetField finds members via
    /// GetProperty, and the fields here are properties.
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public class HotokeMaster
    {
        /// <summary>
        /// ホトケID
        /// 0以上の整数 (マスタ内で一意) 一意にしないとエラーレスポンス返却
        /// </summary>
        public int hotoke_id { get; set; }
        /// <summary>
        /// ベースID
        /// 0以上の整数 　　ベースID (hotoke_idの一の位を0にした、0以上の整数)
        /// </summary>
        public int base_id { get; set; }
        /// <summary>
        /// 名前
        /// 16文字以内の文字列
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 二つ名
        /// 16文字以内の文字列
        /// </summary>
        public string alias { get; set; }
        /// <summary>
        /// レアリティ
        /// 1〜6
        /// </summary>
        public int rarity { get; set; }
        /// <summary>
        /// ホトケのタイプ
        /// 1: バランス
        /// 2:オールラウンダー
        /// 3:スペシャリスト
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// ホトケの属性
        /// 1: 火の
        /// 2: 水の
        /// 3: 水晶の
        /// 4: 地の
        /// 5: 風の
        /// 6: 空の
        /// 7: 雷の
        /// 8: 光の
        /// 9: 闇の
        /// </summary>
        public int element { get; set; }
        /// <summary>
        /// 攻撃タイプ
        /// 1: 近距離
        /// 2: 遠距離
        /// </summary>
        public int attack_type { get; set; }
        /// <summary>
        /// 最大HP
        /// </summary>
        public int hp { get; set; }
        /// <summary>
        /// 攻撃力
        /// </summary>
        public int atk { get; set; }
        /// <summary>
        /// 防御力
        /// </summary>
        public int def { get; set; }
        /// <summary>
        /// ステータスの「クリティカル発生率」のパーセンテージ
        /// </summary>
        public int cri { get; set; }
        /// <summary>
        /// 命中率補正のパーセンテージ
        /// </summary>
        public int hit_ratio { get; set; }
        /// <summary>
        /// 穢れの最大値
        /// </summary>
        public int pollution_max { get; set; }
        /// <summary>
        /// イラスト
        /// 50文字以内の文字列 (クライアントでは利用していないので不要)
        /// </summary>
        public string artist { get; set; }
        /// <summary>
        /// 声優
        /// 50文字以内の文字列 (クライアントでは不要)
        /// </summary>
        public string voice { get; set; }
        /// <summary>
        /// 説明文
        /// 128文字以内の文字列
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 立ち絵ID
        /// 0以上の整数 (ホトケの表示に使われる1/2サイズの立ち絵、指定されたid+3000が、実際に表示される画像id)
        /// </summary>
        public int image_id { get; set; }
        /// <summary>
        /// マンダラボードID
        /// 0以上の整数 (指定されたマンダラボードIDはマスタに存在しないとエラーレスポンス返却)
        /// </summary>
        public int mandala_id { get; set; }
    }
}
