namespace Brasatia.Common.Master
{
    /// <summary>
    /// ホトケ巡礼クエストマスタデータ
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public class HotokeQuestMaster
    {
        /// <summary>
        /// ホトケID
        /// </summary>
        public int hotoke_id;
        /// <summary>
        /// クエストID
        /// 0以上の整数、参照対象がない場合はエラー
        /// マスタ内で一意(ただし、場所探索ミッションと同じクエストとなっては場合は別途指定が必要)
        /// 変更不可
        /// 他ゲームに適応させるとき設定しなおす
        /// 4500000以下は捕食機能使わない特別巡礼
        /// </summary>
        public int quest_id;
        /// <summary>
        /// クエスト名 
        /// 64文字以内の文字列
        /// </summary>
        public string name;
        /// <summary>
        /// クエストの説明文
        /// 1024文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// クエストに登場する敵キャラの属性
        /// 4以上の整数、マスタで指定されている値を超えているとエラー
        /// </summary>
        public int enemy_attribute;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int difficulty;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int route_num;
        /// <summary>
        /// ホトケレベル
        /// 0: 最大レベル
        /// 20以上の整数
        /// </summary>
        public int hotoke_level;
        /// <summary>
        /// 0以上の整数
        /// </summary>
        public int hotoke_equip;
        /// <summary>
        /// 0: 最大レベル
        /// 20以上の整数
        /// </summary>
        public int equip_level;
        /// <summary>
        /// BGM
        /// 0以上の整数
        /// </summary>
        public int bgm_id;
    }
}
