using MessagePack;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// ミッションマスタデータ
    /// </summary>
    [MessagePackObject(true)]
    public class MissionMaster
    {
        /// <summary>
        /// 完了条件タイプ（complete_type）
        /// </summary>
        public const int COMP_TYPE_GARDEN_LEVELUP = 1;
        public const int COMP_TYPE_PARTY_HOTOKE_RARE = 2;
        public const int COMP_TYPE_ALBUM_TEACHING_COMP = 3;
        public const int COMP_TYPE_GARDEN_SEAT = 4;
        public const int COMP_TYPE_GARDEN_DECORATION = 5;
        public const int COMP_TYPE_PARTY_HOTOKE_KIND = 6;
        public const int COMP_TYPE_GARDEN_CUSTUMIZATION = 7;
        public const int COMP_TYPE_DEVOTION = 8;
        public const int COMP_TYPE_HOTOKE_LEVELUP = 9;

        /// <summary>
        /// ミッションID
        /// 0以上の整数
        /// </summary>
        public int mission_id;
        /// <summary>
        /// カテゴリ
        /// 0以上の整数(default:0)
        /// </summary>
        public int category;
        /// <summary>
        /// ミッション群ID
        /// 0以上の整数(default:0)
        /// </summary>
        public int group_id;
        /// <summary>
        /// クリア済みのミッションに対する再挑戦のタイプ
        /// 0以上の整数
        /// </summary>
        public int repeat_type;
        /// <summary>
        /// ミッションタイトル
        /// 128文字以内
        /// </summary>
        public string title;
        /// <summary>
        /// 説明文
        /// 3096文字以内の文字列
        /// </summary>
        public string description;
        /// <summary>
        /// 分母
        /// 0以上の整数(default:0)
        /// </summary>
        public int denominator;
        /// <summary>
        /// 前提ミッション
        /// 0以上の整数
        /// csvでの指定は、"[30700500,50400100]"の形でOR条件で設定する
        /// (default:[])
        /// </summary>
        public string prev_mission;
        /// <summary>
        /// 前提条件の種類
        /// (前提条件に、ミッション完了条件以外が入ってくる可能性があるために用意,
        /// ミッション完了条件のReport時は0で良い)
        /// 0以上の整数(default:0)
        /// </summary>
        public int premise_type;
        /// <summary>
        /// 前提条件レベル
        /// 0以上の整数(default:0)
        /// </summary>
        public int premise_value1;
        /// <summary>
        /// 前提条件文字列1
        /// 0以上の整数(勢力_EventId)(default:0)
        /// </summary>
        public string premise_string1;
        /// <summary>
        /// 完了条件タイプ
        /// 0以上の整数
        /// </summary>
        public int complete_type;
        /// <summary>
        /// 完了条件値1（必要な速度、クエストクリアに紐づく)
        /// 0以上の整数(default:0)
        /// </summary>
        public int complete_value1;
        /// <summary>
        /// 完了条件値2（倒した数など）
        /// 0以上の整数(default:0)
        /// (complete_value2,3、値が複数必要な完了条件はほとんどないだろうけど
        /// 今後必要な完了条件なパターンが出てきたら足していく
        /// (複数の値で完了条件を定義しなければならない場合、case段増やして対応)
        /// </summary>
        public int complete_value2;
        /// <summary>
        /// 完了条件値3
        /// 0以上の整数(default:0)
        /// </summary>
        public int complete_value3;
        /// <summary>
        /// 完了条件に必要なindex
        /// 0以上の整数(ﾎﾄｹ系ターゲットID, ﾍﾟｰｼﾞID, 勢力EventID, PartyIconID)(default:0)
        /// </summary>
        public string complete_string1;
        /// <summary>
        /// 完了条件に必要なindex
        /// 0以上の整数(クエストパラメータ,ｸｴｽﾄID(4桁まで), ExpedID, アイテムID,ChapterID
        /// </summary>
        public string complete_string2;
        /// <summary>
        /// 完了条件に必要なindex
        /// 0以上の整数(HotokeQuestMissionMaster)
        /// </summary>
        public string complete_string3;
        /// <summary>
        /// 解放時刻
        /// (クリアできなくても表示する)(string形式)
        /// </summary>
        public string start_at;
        /// <summary>
        /// 消滅時刻
        /// (クリアできなくても表示する)(ｻｰﾊﾞ起因で受取が遅延する場合もあるので消滅時に自動的に終了はない)
        /// (string形式)
        /// </summary>
        public string end_at;
    }
}
